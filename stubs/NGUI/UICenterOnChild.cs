// Stand-in for NGUI: UICenterOnChild. CenterOn moves the child's parent panel at once so that the
// child sits at the panel's centre (no spring).
using UnityEngine;

public class UICenterOnChild : MonoBehaviour
{
    GameObject mCenteredObject;

    public GameObject centeredObject { get { return mCenteredObject; } }

    public void CenterOn(Transform target)
    {
        mCenteredObject = target.gameObject;
        Transform panel = target.parent;
        panel.localPosition = new Vector3(-target.localPosition.x, -target.localPosition.y, panel.localPosition.z);
    }
}
