/*
 * Empty component with no fields or behaviour.
 */
using UnityEngine;

public class Lookmotion : MonoBehaviour
{
}
