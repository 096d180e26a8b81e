// Stand-in for the spline kit: Spline (a road the cars drive) and CarAnimator (drives a car along
// its spline); only the spline reference is used.
using UnityEngine;

public class Spline : MonoBehaviour
{
}

public class CarAnimator : MonoBehaviour
{
    public Spline spline;
}
