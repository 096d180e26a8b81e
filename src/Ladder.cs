/*
 * Gives the unit climbing direction from downPoint to upPoint, computed on first read and cached;
 * a zero result is recomputed on every read.
 */
using UnityEngine;

public class Ladder : MonoBehaviour {
    public GameObject upPoint;
    public GameObject downPoint;

    private Vector3 dirction = Vector3.zero;

    public void ClimbDirction()
    {
        dirction = (upPoint.transform.position - downPoint.transform.position).normalized;
    }

   public Vector3 Dirction
    {
        get
        {
            if (dirction == Vector3.zero) ClimbDirction();
            return dirction;
        }
    }
}
