// Stand-in for NGUI: UICenterOnChild. CenterOn moves the child's parent panel at once so that the
// child sits at the panel's centre (no spring).
using UnityEngine;

public class UICenterOnChild : MonoBehaviour
{
    public void CenterOn(Transform target)
    {
        Transform panel = target.parent;
        panel.localPosition = new Vector3(-target.localPosition.x, -target.localPosition.y, panel.localPosition.z);
    }
}
