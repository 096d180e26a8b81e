/*
 * Runs one play session: Awake picks the mission for the chosen mode, spawns its level prefab and
 * places the player, then Update ticks a one-second clock down, or up in Survival, while the
 * action camera is off. Hits, kills and car hits come in through HurtPlayer, KillEnemy and
 * DestroyCar; a time out, zero HP or a set person opens the free revive prompt with time frozen.
 * TryGameOver and TryNextLevel set the gameOver and nextLevel flags that stop Update, wait for the
 * action camera to close, then freeze time and show the over panel. A win also saves stars, unlock
 * flags and progress to PlayerPrefs.
 */
using UnityEngine;
using System.Collections;

public class GameManager : MonoBehaviour {
    public enum GameMode
    {
        Level,
        Challenge,
        Survival,
        None,
        Story,
    }

    public Transform[] StartPos;
    /// <summary>
    /// Set in Awake to this GameManager; ButtonCtrl and other components reach the session through
    /// it.
    /// </summary>
    public static GameManager instance;
    public GameObject player;
    public GameObject point;
    /// <summary>
    /// Set by TryGameOver and TryNextLevel; while either is true, Update only listens for the quit
    /// keys and ShowFree does nothing.
    /// </summary>
    [HideInInspector]
    public bool gameOver, nextLevel;
    public UIInit  GamePlane;
	public OverPanelInit OverPlane;
	public ButtonCtrl ctrl;
    public GameObject PausePanel;

    public GameObject GunZoom;
    public GameObject Crosshair;
    public GameObject ActionCamera;
    public GameObject GunView;
    public GameObject FPSCamera;

    public Vector3 localCameraPositionTemp;
    public Vector3 localCameraRotationTemp;

    public GameObject ShowFreeRivive;
    public Assets.Scripts.FPS.SWAT_LevelData LevelDatas;
    public ParticleSystem HitHeroParticle;

    [HideInInspector]
    public int curLevel;
    private int curScore;
    
    /// <summary>
    /// time holds the mission's limit, curTime is the live clock in seconds, and lastTime is the
    /// Time.time of the last tick.
    /// </summary>
    private float time,curTime,lastTime;
    /// <summary>
    /// 1-based start slot into StartPos.
    /// </summary>
    private int curPosition;

    public float curZoom;
    public int HeroHP =100;
    public int curHP = 100;

    [HideInInspector]
    public int DestroyCarsNum;
    [HideInInspector]
    public int KillEnemyNum;


    [HideInInspector]
    public int headShotNum;
    /// <summary>
    /// Set by the pause button and cleared by continue or revive; while true, Update and ShowFree
    /// do nothing but handle the quit keys.
    /// </summary>
    [HideInInspector]
    public bool IsGamePause = true;
    

    public GameObject[] weapons;
    /// <summary>
    /// Sets the star rating on a win: 0 gives 3 stars, 1 gives 2, and more gives 1.
    /// </summary>
    public int ReviveCount;

    private Camera cameraOfAction;
    /// <summary>
    /// Clock value stored by SaveTime and put back by SetTime.
    /// </summary>
    private float saveTime;

    public GameObject enemyHpSliderParent;
    public Camera UICamera;
    /// <summary>
    /// Any non-null value makes Update open the revive prompt; FreeRevive hides that object and
    /// clears the field.
    /// </summary>
    public States.Person person;

    void Awake()
    {
        Application.targetFrameRate = 45;
        instance = this;
        player = GameObject.FindGameObjectWithTag("MainPlayer");

        // Level index is 1-based and Missions is 0-based, so level 3 reads Missions[2]; Challenge
        // and Survival reset this to 0 in GameInit.
        curLevel = Global.CurLevel.index - 1;
        // GameInit needs player to be found first, because SetStartPosition moves it.
        GameInit();
        gameOver = false;
        nextLevel = false;
        IsGamePause = false;
    }

    void Start()
    {
        RiseSdk.Instance.CloseBanner();
        if (ActionCamera)
        {
            cameraOfAction = ActionCamera.GetComponent<Camera>();
        }
        lastTime = Time.time;
      
    }

    void Update()
    {
        if (gameOver || nextLevel || IsGamePause)
        {
            // While stopped, the back or home key leaves for the start page; timeScale is reset
            // first because a pause, prompt or end panel may have left it at 0.
            if (Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(KeyCode.Home))
            {
                Time.timeScale = 1;
                Application.LoadLevel(Global.startPage);
            }

            return;
        }
        if (Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(KeyCode.Home))
        {
            ctrl.OnPauseClick();
        }

        // Global.isContinue is dropped on the first frame more than 0.01 s of scaled time after
        // Start.
        if (Time.time > lastTime + 0.01f && Global.isContinue)
        {
            Global.isContinue = false;
        }
        // The clock ticks at most once per second of scaled time, only while time runs, the action
        // camera is off and curTime is above 0; a 60 s level reaches 0 after 60 ticks, and then
        // the branch below takes over.
        if (Time.time > lastTime + 1 && curTime > 0 && Time.timeScale > 1e-6f && !cameraOfAction.enabled)
        {
            lastTime = Time.time;
            if (Global.CurrentMode == GameMode.Survival)
            {
                curTime++;
                if (Global.isContinue)
                {
                    Global.isContinue = false;
                }
            }
            else
            {
                curTime--;
                if (Global.isContinue)
                {
                    Global.isContinue = false;
                }
            }

        }
        // A death or a dead person that came while the action camera showed opens the prompt here
        // once the camera is off, as the time out does.
        else if ((Global.CurrentMode != GameMode.Survival && curTime <= 0) || curHP <= 0 || person != null)
        {
            ShowFree();
        }
    }

    public void ShowFree()
    {
        if (gameOver || nextLevel || IsGamePause)
        {
            return;
        }
        // Returns while the action camera is on; Update keeps calling, so the prompt opens as soon
        // as the camera closes.
        if (cameraOfAction.enabled)
        {
            return;
        }
        // Once time is frozen here, repeated calls from Update fail this check, so the prompt is
        // set up only once.
        if (Time.timeScale > 1e-6f && !nextLevel)
        {
            if (GameManager.instance.person != null)
            {
                StartCoroutine(Wait(1));
            }
            Time.timeScale = 0.0f;
            ShowFreeRivive.SetActive(true);
            ActionCamera.SetActive(false);
        }
    }

    IEnumerator Wait(float time)
    {
        yield return new WaitForSeconds(time);
    }

    public void FreeRevive()
    {
        ActionCamera.SetActive(true);
        IsGamePause = false;
        Time.timeScale = 1;
        GamePlane.gameObject.SetActive(true);
        OverPlane.gameObject.SetActive(false);
        ShowFreeRivive.SetActive(false);
        // HP is restored in full and the life bar is set straight to full.
        curHP = HeroHP;
        GamePlane.transform.Find("Life/LifeBar_Top").GetComponent<UISprite>().fillAmount = 1;
        // Timed modes get at least 30 seconds back: 0 becomes 30, while 45 stays 45; Survival's
        // rising clock is left alone.
        if (Global.CurrentMode != GameMode.Survival && curTime < 30)
        {
            curTime = 30;
        }
        // Clearing person stops Update from reopening the prompt straight away.
        if (person != null)
        {
            person.gameObject.SetActive(false);
            person = null;
        }
    }

    public void GameOver()
    {
        StartCoroutine("TryGameOver");
    }
    IEnumerator TryGameOver()
    {
        // Set before waiting, so Update stops ticking and ShowFree stays shut during the wait.
        gameOver = true;

        // Waits frame by frame until the action camera has finished showing.
        while (cameraOfAction.enabled)
        {
            yield return null;
        }

        yield return new WaitForSeconds(0.5f);
        ActionCamera.SetActive(false);
        ShowFreeRivive.SetActive(false);
		Time.timeScale = 0;
		GamePlane.gameObject.SetActive(false);
        PausePanel.SetActive(false);
		OverPlane.gameObject.SetActive(true);
        RiseSdk.Instance.ShowAd("passlevel");
            
       
    }

    public void NextLevel()
    {
        var eventMsg = new States.StateEvent
        {
            msg = States.EventType.GameWin
        };
        // Enemies hear GameWin at once; the panel only comes after the wait below.
        States.AIContainer.Instance.BroadCastToEnemies(eventMsg);
       
        StartCoroutine("TryNextLevel");
    }
    IEnumerator TryNextLevel()
    {
        nextLevel = true;
        
        while (cameraOfAction.enabled)
        {
            yield return null;
        }

        // Four seconds of play time pass before time is frozen and the over panel replaces the
        // game view.
        yield return new WaitForSeconds(4);
        Time.timeScale = 0.0f;
        ActionCamera.SetActive(false);
        ShowFreeRivive.SetActive(false);
		GamePlane.gameObject.SetActive(false);
		OverPlane.gameObject.SetActive(true);
        PausePanel.SetActive(false);

        // curLevel is 0-based, so adding 2 gives the 1-based number of the next level: clearing
        // level 5 (curLevel 4) gives 6.
        var nextLevelNum = curLevel + 2;
        // GetStarNumByTime already stores a better rating, so the check below can only find it
        // equal.
        var stars = GetStarNumByTime();
        if (Global.CurLevel.starNum < stars)
        {
            Global.CurLevel.starNum = stars;
        }

        if(Global.CurrentMode == GameMode.Level)
        {
            Global.CurLevel.state = Level.State.Complete;
            // Level holds one bit per level index, and a clear bit means this is the first clear;
            // index 3 tests 1 << 3 = 8.
            if ((PlayerPrefs.GetInt("Level") & (1 << Global.CurLevel.index)) == 0)//new passed
            {
                // Levels stop at 20, so clearing the last one unlocks nothing.
                if (nextLevelNum <= 20)
                {
                    Data.levelMap[Global.CurLevel.index + 1].state = Level.State.UnLock;
                }

                if (nextLevelNum > PlayerPrefs.GetInt("MaxLevel", 1))
                {
                    PlayerPrefs.SetInt("MaxLevel", nextLevelNum);
                }

                // Challenge unlocks on the first clear of level 10, when MaxLevel has just become
                // 11.
                if (PlayerPrefs.GetInt("MaxLevel", 1) == 11 && curLevel + 1 == 10)
                {
                    Global.ChallengeUnlocking = true;
                }

                // Survival unlocks the same way on the first clear of level 15 (MaxLevel 16).
                if (curLevel + 1 == 15 && PlayerPrefs.GetInt("MaxLevel", 1) == 16)
                {
                    Global.SurvivalUnlocking = true;
                }
            }
            // The bit is set on every win, so later clears skip the unlock block.
            PlayerPrefs.SetInt("Level", PlayerPrefs.GetInt("Level") | (1 << Global.CurLevel.index));
        }
        // The saved next level is capped at the mission count; with 20 missions, clearing level 20
        // saves 20, not 21.
        PlayerPrefs.SetInt("CurLevel", nextLevelNum >= LevelDatas.Missions.Length ? LevelDatas.Missions.Length : nextLevelNum);

        RiseSdk.Instance.ShowAd("passlevel");
    }

    /// <summary>
    /// Rates the win only by revives: none gives 3 stars, one gives 2, and two or more give 1. A
    /// rating better than the stored one is kept in Global.CurLevel and saved under StarNum plus
    /// the level index.
    /// </summary>
    private int GetStarNumByTime()
    {
        var result = 0;
        if (ReviveCount == 0)
        {
            result = 3;
        }
        else if (ReviveCount == 1)
        {
            result = 2;
        }
        else
        {
            result = 1;
        }

        if (result > Global.CurLevel.starNum)
        {
            Global.CurLevel.starNum = result;
            PlayerPrefs.SetInt("StarNum" + Global.CurLevel.index, result);
        }

        return result;
    }

    /// <summary>
    /// Deducts cost from the saved Coin balance and refreshes the coin label only when the balance
    /// covers it; otherwise it returns false and changes nothing. A cost equal to the balance
    /// leaves 0.
    /// </summary>
    public bool CostCoin(int cost)
    {
        if (PlayerPrefs.GetInt("Coin", 0) >= cost)
        {
            PlayerPrefs.SetInt("Coin", PlayerPrefs.GetInt("Coin", 0) - cost);
            GamePlane.UpdateTotalCoin();
            return true;
        }

        return false;
    }

    IEnumerator ShowPasslevelAD()
    {
        yield return new WaitForSeconds(2);
        RiseSdk.Instance.ShowAd("passlevel");
    }
   

    /// <summary>
    /// position is 1-based: PlayerPos 1 uses StartPos[0].
    /// </summary>
    private void SetStartPosition(int position)
    {
       
        player.transform.position = StartPos[position - 1].position;
        player.transform.rotation = StartPos[position - 1].rotation;

    }

    private void GameInit()
    {
        HitHeroParticle.gameObject.SetActive(false);
        
        AudioManager.Instance.Play("GameBgm");
        curHP = HeroHP;
        // This is integer division; curHP equals HeroHP here, so the bar is full.
        GamePlane.transform.Find("Life/LifeBar_Top").GetComponent<UISprite>().fillAmount = curHP / HeroHP;

        // Keeps the FPS camera's starting local pose.
        localCameraPositionTemp = FPSCamera.transform.localPosition;
        localCameraRotationTemp = FPSCamera.transform.localRotation.eulerAngles;
        

        DestroyCarsNum = 0;
        KillEnemyNum = 0;
        Global.gunshooted = false;

        switch (Global.CurrentMode)
        {
            case GameMode.Level:
                // Level mode uses the scene's own LevelDatas and spawns the prefab Levels/Level N,
                // where N is curLevel + 1.
                curTime = time = LevelDatas.Missions[curLevel].LimitTime;
                _CurPosition = LevelDatas.Missions[curLevel].PlayerPos;
                Object.Instantiate(Resources.Load("Levels/Level " + (curLevel + 1)), Vector3.zero, Quaternion.identity);
                break;
            case GameMode.Challenge:
                curLevel = 0;
                var goC = Object.Instantiate(Resources.Load("Challenge/Challenge"), Vector3.zero, Quaternion.identity) as GameObject;
                // Challenge and Survival take their mission list from the spawned prefab,
                // replacing the scene's list, and use mission 0.
                LevelDatas = goC.GetComponent<Assets.Scripts.FPS.SWAT_LevelData>();
                curTime = time = LevelDatas.Missions[0].LimitTime;
                _CurPosition = LevelDatas.Missions[0].PlayerPos;
                break;
            case GameMode.Survival:
                curLevel = 0;
                // Survival starts its clock at 1 so the tick test curTime > 0 holds; from there it
                // counts up and never times out.
                curTime = 1;
                var goS = Object.Instantiate(Resources.Load("Survival/Survival"), Vector3.zero, Quaternion.identity) as GameObject;
                LevelDatas = goS.GetComponent<Assets.Scripts.FPS.SWAT_LevelData>();
                _CurPosition = LevelDatas.Missions[0].PlayerPos;
                break;
        }

        SetStartPosition(_CurPosition);
    }

    public int _CurPosition
    {
        get
        {
            return curPosition;
        }
        set
        {
            curPosition = value;
        }
    }

    public int _CurScore
    {
        get
        {
            return curScore;
        }
        set
        {
            curScore = value;
        }
    }

    /// <summary>
    /// Read-only view of the clock; from outside, only SetTime writes it, by restoring the saved
    /// value.
    /// </summary>
    public float _CurTime
    {
        get
        {

            return curTime;
        }
    }


    public void HurtPlayer(int AttackDamage)
    {
        // Hits after death are ignored, so the death sound and the GameOver broadcast happen once
        // per life.
        if (curHP <= 0)
        {
            return;
        }
        HitHeroParticle.gameObject.SetActive(true);
        HitHeroParticle.Play(true);
        NGUITools.PlaySound(Resources.Load("Audio/Hurt") as AudioClip);
        if (GamePlane.gameObject.activeInHierarchy)
        {
            GamePlane.GetHurt();
        }
        curHP -= AttackDamage;
        // This is float division: 70 HP of 100 fills the bar to 0.7.
        GamePlane.transform.Find("Life/LifeBar_Top").GetComponent<UISprite>().fillAmount = (float)curHP / HeroHP;
        if (curHP <= 0)
        {
            curHP = 0;
            NGUITools.PlaySound(Resources.Load("Audio/Sound_Death") as AudioClip);
            var eventMsg = new States.StateEvent
            {
                msg = States.EventType.GameOver
            };
            States.AIContainer.Instance.BroadCastToEnemies(eventMsg);
            // If the action camera is showing, ShowFree returns and Update opens the prompt later.
            ShowFree();
        }
    }

    internal void DestroyCar(int score, bool isTarget)
    {
        // Only target cars count toward DestroyCarsNum, but every car adds its score.
        if (isTarget)
        {
            DestroyCarsNum++;
        }
        _CurScore += score;
    }

    internal void KillEnemy(int score)
    {
        KillEnemyNum++;
        _CurScore += score;
        // Every kill can end the level.
        CheckPassLevel();
    }

    internal void KillPerson()
    {
    }
    
    public void CheckPassLevel()
    {
        // The level passes once the current mission's kill target is met, the hero is alive, the
        // action camera is off and the match is not already won or lost.
        if (KillEnemyNum >= LevelDatas.Missions[curLevel].KillEnemy &&
            curHP>0 &&!cameraOfAction.enabled && !gameOver && !nextLevel)
        {
            NextLevel();
        }
    }

    public void DestroyDestructibleObject(int score)
    {
        _CurScore += score;
    }

    /// <summary>
    /// Pairs with SetTime to put the clock back to the stored value.
    /// </summary>
    public void SaveTime()
    {
        saveTime = curTime;
    }

    public void SetTime()
    {
        curTime = saveTime;
    }
}
