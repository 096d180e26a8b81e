/*
 * Holds an explosion flag and caches its own Rigidbody on Awake.
 */
using UnityEngine;

public class Obstacle : MonoBehaviour
{
    public bool CanExplosion = false;
    private Rigidbody rgb;
    void Awake()
    {
        rgb = GetComponent<Rigidbody>();
    }
}
