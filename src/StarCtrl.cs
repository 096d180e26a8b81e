/*
 * Colors the first amount stars yellow; the remaining stars keep their color.
 */
using UnityEngine;
using UnityEngine.UI;

public class StarCtrl : MonoBehaviour {
    public UISprite[] stars;

    public void SetStar(int amount)
    {
        for (int i = 0; i < amount; i++)
            stars[i].color = Color.yellow;
    }
}
