// Stand-in for Easy Touch Controls: ETCTouchPad with its two axes; only the axis speeds are set.
using UnityEngine;

[System.Serializable]
public class ETCAxis
{
    public float speed;
}

public class ETCTouchPad : MonoBehaviour
{
    public ETCAxis axisX = new ETCAxis();
    public ETCAxis axisY = new ETCAxis();
}
