/*
 * Holds static state shared across scenes: the chosen level, weapon and mode, chapter paging,
 * unlock flags, scene names for Application.LoadLevel, message box texts and a few tuning numbers.
 * These values live only while the process runs; lasting progress goes through PlayerPrefs.
 */
using UnityEngine;

public static class Global
{
    /// <summary>
    /// 1-based chapter shown on the select screen; Move keeps it between 1 and ChapterCount.
    /// </summary>
    public static int ChapterCurrentIndex = 1;
    /// <summary>
    /// Set by GameManager on the first clear of level 10.
    /// </summary>
    public static bool ChallengeUnlocking = false;
    /// <summary>
    /// Set by GameManager on the first clear of level 15.
    /// </summary>
    public static bool SurvivalUnlocking = false;

    public static int ChapterCount = 4;
    public static int ChapterOffset = 900;
    public static string ChapterTitle = "Chapter locked";
    public static string ChapterLockedTip = "Complete previous missions to unlock this chapter.";

    public static string ChallengeLockedTip = "Please complete chapter 2 to unlock it.";
    public static string SurvivalLockTip = "Please complete chapter 3 to unlock it.";

    public static string GetCoinTitle = "";
    public static string GetCoinTip = "Replay previous chapter to get more coins.";

    public static string UnlockTitle = "Congratulation";
    public static string ChallengeUnlockTip = "Congratulation you have completed the second chapter to unlock the challenge mode.";
    public static string SurvivalUnlockTip = "Congratulation you have completed the third chapter to unlock the survival mode.";

    public static string BuyGunTitle = "Buy Gun";
    public static string BuyGunTip = "Are you sure to buy the gun";

    public static string GiftTitle = "Gift";
    public static string GiftTip = "You have got 2000 coins.";

    public static int HeadshotScore = 5;
    public static int maxPower = 250;
    public static float maxRate = 3.0f;
    public static int maxZoom = 10;
    public static int maxClip = 10;
    public static int weaponCount = 6;
    public static int flowRate = 80;

    /// <summary>
    /// GameManager treats CurLevel.index as 1-based and writes back the star count and state on a
    /// win.
    /// </summary>
    public static Level CurLevel;
    public static Weapon CurWeapon;
    public static int weaponIndex;
    /// <summary>
    /// Chooses the mission data, prefab and clock direction in GameManager.GameInit.
    /// </summary>
    public static GameManager.GameMode CurrentMode;

    public static string startPage = "StartPage";
    public static string gunShop = "GunShop";
    public static string selectLevel = "SelectLevel";
    public static string loading = "Loading";
    /// <summary>
    /// Loading uses mainScene1 for all three play modes.
    /// </summary>
    public static string  mainScene1 = "MainScene3.2";
    public static string mainScene2 = "Traffic Sniper Shooter01";
    public static string mainScene3 = "MainScene3.2";

    public static bool isShake;
    public static bool gunshooted;
    /// <summary>
    /// Cleared by GameManager's Update just after a session starts.
    /// </summary>
    public static bool isContinue;

    public static string titlename = "tiger_title";
    public static string iconname = "laohu_tubiao"; 
    public static string message3 = "Watch Out The Tiger Around!";
    public static string enemycome = "Tiger is Coming soon...";
}
