/*
 * Loading screen that frees unused assets, starts the menu music, shows one random tip and loads
 * the play scene in the background. A frame counter drives the progress bar rather than the load's
 * own progress, and the scene is held back from activating until the bar is full.
 */
using System;
using UnityEngine;
using System.Collections;

public class Loading : MonoBehaviour
{
    public Transform slider;
    public Transform percetage;
    public GameObject[] Messages;
    void Awake()
    {
        Resources.UnloadUnusedAssets();
        GC.Collect();
        AudioManager.Instance.Play("MainBgm");
    }
    void Start()
    {
        var index = UnityEngine.Random.Range(0, Messages.Length);
        // The last tip always shows Global.message3.
        Messages[Messages.Length-1].GetComponent<UILabel>().text = Global.message3;
        for (int i = 0; i < Messages.Length; ++i) Messages[i].SetActive(i == index);
        LoadGame();


    }

    public void LoadGame()
    {
        switch (Global.CurrentMode)
        {
            case GameManager.GameMode.Level:
                StartCoroutine(StartLoading(Global.mainScene1));
                break;
            case GameManager.GameMode.Challenge:
                StartCoroutine(StartLoading(Global.mainScene1));
                break;
            case GameManager.GameMode.Survival:
                StartCoroutine(StartLoading(Global.mainScene1));
                break;
        }

    }

    IEnumerator StartLoading(string sceneName)
    {
        int displayProgress = 0;
        int toProgress = 0;

        AsyncOperation op = Application.LoadLevelAsync(sceneName);

        op.allowSceneActivation = false;

        toProgress = 200;
        // Advances one step per rendered frame for 200 frames, so at frame 100 the slider reads
        // 0.5; the new scene activates only after that, even if it loaded sooner.
        while (displayProgress < toProgress)
        {
            ++displayProgress;
            SetLoadingPercentage(displayProgress);
            yield return new WaitForEndOfFrame();
        }

        op.allowSceneActivation = true;
    }

    void SetLoadingPercentage(int progress)
    {
        slider.GetComponent<UISlider>().value = progress / 200f;
    }
}
