/*
 * Each frame zeroes this object's local Y and Z Euler angles, so only its local X rotation
 * remains.
 */
using UnityEngine;

namespace Assets.Scripts.SWAT
{
    public class KeepYZRotation : MonoBehaviour
    {

        private Transform mTransform;
        private Vector3 rotation;

        void Awake()
        {
            mTransform = transform;
        }

        void Update()
        {
            rotation = mTransform.localEulerAngles;
            rotation.y = rotation.z = 0;

            mTransform.localEulerAngles = rotation;
        }
    }
}
