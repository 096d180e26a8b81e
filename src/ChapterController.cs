/*
 * Finds the chapter panel at start, then writes chapter titles into its label on request.
 */
using UnityEngine;


public class ChapterController : MonoBehaviour {
    public GameObject ChapterPanel;

    public UILabel _chapterIndexLbl;
    public Vector2 limit = new Vector2(-2700, 0);

    public string[] chapterIndex = { "Chapter One", "Chapter Two", "Chapter Three", "Chapter Four", "Chapter Five" };

    // Use this for initialization
    void Start () {
        ChapterPanel            = GameObject.Find("ChapterPanel");
        if(ChapterPanel){
            // The label is looked up from the panel's root object by the path
            // "Chapter/ChapterIndexLbl".
            _chapterIndexLbl    = ChapterPanel.transform.root.Find("Chapter/ChapterIndexLbl").GetComponent<UILabel>();
        }
    }

    public void SetChapterIndexLbl(int index){
        if (!_chapterIndexLbl)
            return;

        // index is 1-based: 1 shows chapterIndex[0], "Chapter One".
        _chapterIndexLbl.text = chapterIndex[index - 1];
    }
}
