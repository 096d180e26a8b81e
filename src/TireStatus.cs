/*
 * Knocks a tire away when it is hit, either along a transform's combined forward, right and up
 * axes or along each contact normal. Each push is scaled by kickPower, points upward and adds a
 * random spin.
 */
using UnityEngine;

public class TireStatus : MonoBehaviour
{
    private Rigidbody rgd;
    public int kickPower = 100;
    // Use this for initialization
    void Awake()
    {
        rgd = GetComponent<Rigidbody>();
    }

    public void OnHit(Transform transform)
    {
        TakeAway(transform);
    }

    public void OnHit(ContactPoint[] contacts)
    {
        TakeAway(contacts);
    }

    void TakeAway(Transform transform)
    {
        var dir = (transform.forward + transform.right + transform.up) * kickPower;
        // The push never points downward: a y of -100 becomes 100.
        dir.y = Mathf.Abs(dir.y);
        rgd.AddForce(dir);
        rgd.AddTorque(Random.rotation.eulerAngles * kickPower);
    }

    void TakeAway(ContactPoint[] contacts)
    {
        foreach (var contact in contacts)
        {
            var dir = contact.normal * kickPower;
            dir.y = Mathf.Abs(dir.y);
            rgd.AddForce(dir);
            rgd.AddTorque(Random.rotation.eulerAngles * kickPower);
        }
    }

    void OnTriggerEnter(Collider other)
    {
        // The push follows the axes of the collider that entered, not the tire's own.
        OnHit(other.transform);
    }
}
