/*
 * Holds hit points, score and a destroy delay, with empty virtual hooks for damage and death, and
 * a helper that copies position and rotation down a hierarchy by child name.
 */
using UnityEngine;

public class BASE_Status : MonoBehaviour 
{
    public int hp = 200;

    public int score = 10;
    public float DestroyTime = 3.0f;

    public virtual void ApplyDamage(int damage, AS_BulletHiter.BodyRegion region)
    {

    }

    public virtual void Dead()
    {

    }

    public void CopyTransformsRecurse(Transform src, GameObject dst)
    {
        dst.transform.position = src.position;
        dst.transform.rotation = src.rotation;

        // A child of dst with no direct child of the same name under src is skipped, and so is its
        // whole subtree.
        foreach (Transform child in dst.transform)
        {
            var curSrc = src.Find(child.name);
            if (curSrc)
            {
                CopyTransformsRecurse(curSrc, child.gameObject);
            }
        }
    }
}
