// Stand-in for NGUI: UIWidget and the widgets the game uses (UILabel, UISprite, UITexture). Nothing
// is drawn; the widgets only hold what the scripts set.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    public int width = 100;
    public Color color = Color.white;

    public float alpha
    {
        get { return color.a; }
        set { color.a = value; }
    }
}

public class UILabel : UIWidget
{
    public string text = "";
}

public class UISprite : UIWidget
{
    public string spriteName = "";
    float fill = 1f;

    public float fillAmount
    {
        get { return fill; }
        set { fill = Mathf.Clamp01(value); }
    }
}

public class UITexture : UIWidget
{
    public Texture mainTexture;
}
