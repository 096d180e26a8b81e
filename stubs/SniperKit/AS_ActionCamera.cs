// Stand-in for the sniper kit: AS_ActionCamera, the bullet-follow camera. It is on only while it
// follows a target; ClearTarget drops the target and turns its Camera off.
using UnityEngine;

public class AS_ActionCamera : MonoBehaviour
{
    public void ClearTarget()
    {
        Camera cam = GetComponent<Camera>();
        if (cam != null) cam.enabled = false;
    }
}
