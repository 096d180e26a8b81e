// Stand-in for the sniper kit: AS_BulletHiter, only its BodyRegion enum is used.
using UnityEngine;

public class AS_BulletHiter : MonoBehaviour
{
    public enum BodyRegion { Head, Body, Leg, Arm }
}
