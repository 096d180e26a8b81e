// Stand-in for NGUI: UIPlaySound, the click sound of a button; only its volume is used.
using UnityEngine;

public class UIPlaySound : MonoBehaviour
{
    public float volume = 1f;
}
