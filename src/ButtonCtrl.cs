/*
 * Handles the in-game pause, continue, home, restart, next and get-coin buttons. Pause freezes
 * time, turns off the action camera and marks the GameManager paused; continue undoes this unless
 * the revive prompt is open, which keeps time frozen. The scene-leaving buttons set timeScale back
 * to 1 before their coroutine waits, since WaitForSeconds counts scaled time and would never
 * finish at 0.
 */
using UnityEngine;
using System.Collections;

public class ButtonCtrl : MonoBehaviour {
    public GameObject PauseButton;
    public GameObject PausePlane;
    public GameObject OverPlane;

    void Start()
    {
        PausePlane.SetActive(false);

        var uiSounds = GameObject.FindObjectsOfType<UIPlaySound>();
        foreach (var item in uiSounds)
        {
            // Every UIPlaySound takes the saved Sound volume, or 1 if none is saved.
            item.volume = PlayerPrefs.GetFloat("Sound", 1);
        }
    }

    public void OnHomeClick()
    {
        Time.timeScale = 1;
        if (GameManager.instance.IsGamePause)
        {
            // From the pause panel it leaves after 0.1 s and leaves OverPlane as it is; otherwise
            // it hides the over panel and waits 0.6 s.
            StartCoroutine(LoadLevel(Global.selectLevel, 0.1f));
            return;
        }
        OverPlane.SetActive(false);
        StartCoroutine(LoadLevel(Global.selectLevel, 0.6f));
    }

    IEnumerator LoadLevel(string level, float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        Application.LoadLevel(level);
    }

	public void OnRestartClick()
	{
        Time.timeScale = 1;
        OverPlane.SetActive(false);
        StartCoroutine(LoadLevel(Global.loading, 0.6f));      
    }

	public void OnNextClick()
	{
        Time.timeScale = 1;
        OverPlane.SetActive(false);
        StartCoroutine(LoadLevel(Global.selectLevel, 0.6f));
    }

  
	public void OnPauseClick()
	{
        Time.timeScale = 0;
        // If the action camera is showing, its target is cleared before the camera object is
        // switched off.
        if (GameManager.instance.ActionCamera.GetComponent<Camera>().enabled)
        {
            GameManager.instance.ActionCamera.GetComponent<AS_ActionCamera>().ClearTarget();
        }
        GameManager.instance.ActionCamera.SetActive(false);
        GameManager.instance.IsGamePause = true;
        RiseSdk.Instance.ShowAd("pause");
        PauseButton.SetActive(false);
		PausePlane.SetActive(true);
	}
	
	public void OnContinueClick()
	{
        GameManager.instance.IsGamePause = false;
        // With the revive prompt open, time stays frozen and the action camera stays off, so the
        // prompt keeps waiting for an answer.
        if (GameManager.instance.ShowFreeRivive.activeInHierarchy)
        {
            Debug.Log(Time.timeScale);
        }
        else
        {
            Time.timeScale = 1;
            GameManager.instance.ActionCamera.SetActive(true);
        }
        PauseButton.SetActive(true);
		PausePlane.SetActive(false);
	}

    public void GetCoinClick()
    {
        var commonUIManager = Singleton.getInstance("CommonUIManager") as CommonUIManager;
        commonUIManager.ShowMessageBox(Global.GetCoinTitle, Global.GetCoinTip, MessageBox.Style.OnlyReplay, RecieveMessageBoxCallBack);
    }

    void RecieveMessageBoxCallBack(MessageBox.Result result)
    {
        switch (result)
        {
            case MessageBox.Result.Replay:
                // Only Replay leads to level select; any other result closes the box with no
                // action.
                Application.LoadLevel(Global.selectLevel);
                break;
            default:
                break;
        }
    }
}
