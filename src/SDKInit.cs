/*
 * A scene-persistent singleton. Awake initializes the ad SDK, and the class shows ads by placement
 * name. hasFree decides whether free-view buttons appear. Reward-ad events are routed to callbacks
 * registered by id.
 */
using System;
using System.Collections;
using UnityEngine;

public class SDKInit : MonoBehaviour {
    private static SDKInit _instance;

    private bool hasInit;

    public bool hasFree = true;
    public bool hasGetExtraData = true;

    public static SDKInit Instance {
        get {
            return _instance;
        }
    }

    /// <summary>
    /// Only the first instance is stored. Later ones are destroyed after 0.1 seconds, though each
    /// is still marked to survive loads.
    /// </summary>
    void Awake(){
        if(_instance == null){
            _instance = this;
        }else{
            Destroy(gameObject, 0.1f);
        }
        DontDestroyOnLoad(gameObject);

        InitRiseSdk();
    }

    private void InitRiseSdk(){
        RiseSdk.Instance.Init();
        hasInit     = true;
        hasFree     = true;
        // Four slots: reward ids 1 to 4 map to indices 0 to 3.
        freeviewCallbacks = new Action[4];
    }

    private void GetExtraData(){
        string pdata            = RiseSdk.Instance.GetExtraData();
        Hashtable phash         = null;
        bool isFree             = true;
        // hasFree ends up true only if the data is non-empty, parses to a Hashtable without error,
        // and contains the "hasFree" key. That key's value is not read.
        if (string.IsNullOrEmpty(pdata)){
            isFree = false;
        }else {
            phash           = MiniJSON.jsonDecode(pdata) as Hashtable;
            if (MiniJSON.getLastErrorIndex() != -1 || phash == null){
                isFree      = false;
            } else if (!phash.ContainsKey("hasFree")){
                isFree      = false;
            }
        }

        hasFree             = isFree;
        hasGetExtraData     = true;
    }

    public void ShowCustomAd()
    {
        // Each show call initializes the SDK first if Awake has not done so.
        if (!hasInit)
            RiseSdk.Instance.Init();
        RiseSdk.Instance.ShowAd("custom");
    }

    public void ShowPasslevelAD() {
        if (!hasInit)
            RiseSdk.Instance.Init();
        RiseSdk.Instance.ShowAd("passlevel");
    }

    public void ShowPauseAD() {
        if (!hasInit)
            RiseSdk.Instance.Init();
        RiseSdk.Instance.ShowAd("pause");
    }

    public void ShowStartAD() {
        if (!hasInit)
            RiseSdk.Instance.Init();
        RiseSdk.Instance.ShowAd("start");
    }

    public void HasFreeViewAd(GameObject go){
        NGUITools.SetActive(go, hasFree);
    }

    private Action[] freeviewCallbacks;

    public void PrepareFreeView(int id, Action callback){
        // Removing the handler before adding it keeps a single subscription. Registering the same
        // id again replaces its callback.
        RiseSdkListener.OnAdEvent -= GetFreeCoin;
        RiseSdkListener.OnAdEvent += GetFreeCoin;
        freeviewCallbacks[id - 1] = callback;
    }

    public void ShowFreeViewAd(int id = 1){
        RiseSdk.Instance.ShowRewardAd(id);
    }

    private void GetFreeCoin(RiseSdk.AdEventType success, int rewardId, string tag){
        // The handler unsubscribes on its first event of any type, so one preparation covers one
        // event.
        RiseSdkListener.OnAdEvent -= GetFreeCoin;
        if(success == RiseSdk.AdEventType.Reward){
            // The callback runs only for a Reward event with an in-range id and an assigned
            // callback. It stays registered afterwards.
            if(rewardId - 1 < freeviewCallbacks.Length && freeviewCallbacks[rewardId - 1] != null){
                freeviewCallbacks[rewardId - 1]();
            }
        }
    }

}
