/*
 * Drag handler for the chapter strip: each drag moves the panel sideways within
 * ChapterController's limit, and the end of the drag steps Global.ChapterCurrentIndex by one and
 * refreshes the level select and chapter label.
 */
using UnityEngine;

public class Move : MonoBehaviour {

    public LevelSelect levelSelect;
    
    private Vector3 pos;
    protected static bool isOnDrag = false;
    protected bool isRight;
    protected ChapterController chapterController;

    void Awake()
    {
        chapterController = Singleton.getInstance("ChapterController")
                as ChapterController;
    }

    void OnDragStart()
    {
        isOnDrag = true;
    }

    void OnDrag(Vector2 delta)
    {
       
        // Only deltas beyond 0.5 change the direction; smaller ones keep the last one, and a drag
        // with none leaves isRight false.
        if (delta.x < -0.5f)
        {
            isRight = false;
        }
        else if (delta.x > 0.5f)
        {
            isRight = true;
        }
       


        chapterController.ChapterPanel.transform.localPosition += new Vector3(delta.x,0,0);
        RangeLimit();
      
    }

    void OnDragEnd()
    {
        isOnDrag = false;
        // A leftward drag moves to the next chapter and a rightward one to the previous, kept
        // within 1 to ChapterCount.
        if (Global.ChapterCurrentIndex < Global.ChapterCount
            && !isRight)
        {
            Global.ChapterCurrentIndex++;
        }
        if (Global.ChapterCurrentIndex > 1
            && isRight)
        {
            Global.ChapterCurrentIndex--;
        }
        levelSelect.CheckWards();
        chapterController.SetChapterIndexLbl(Global.ChapterCurrentIndex);
        isRight = false;
       
    }


    private void RangeLimit()
    {
        pos = chapterController.ChapterPanel.transform.localPosition;
        // limit.x is the lower x bound and limit.y the upper.
        pos.x = Mathf.Clamp(pos.x,chapterController.limit.x,chapterController.limit.y);
        chapterController.ChapterPanel.transform.localPosition = pos;
        
    }
}
