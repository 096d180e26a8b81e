// Stand-in for NGUI: NGUITools, the two helpers the game calls. No sound is made: PlaySound logs
// "NGUITools.PlaySound: <clip name>".
using UnityEngine;

public static class NGUITools
{
    public static void PlaySound(AudioClip clip)
    {
        if (clip != null) Debug.Log("NGUITools.PlaySound: " + clip.name);
    }

    public static void SetActive(GameObject go, bool state)
    {
        if (go != null) go.SetActive(state);
    }
}
