/*
 * MessageBox defines the result and style enums and a callback delegate. CommonUIDetail keeps one
 * button group per style and forwards each button click to its Action field, doing nothing when
 * that field is unset. At start, if the replay group is showing, it places the replay button
 * according to whether the free-view button is shown.
 */
using System;
using UnityEngine;

public class MessageBox {
    public enum Result {
        Buy = 0,
        Replay = 1,
        Close = 2,
        OK = 3,
        FreeCoin = 4,

        /// <summary>
        /// eNumCount equals the number of entries before it and is used to size arrays.
        /// </summary>
        eNumCount,
    }

    public enum Style {
        OnlyBuy = 0,
        OnlyReplay,
        OnlyOK,

        eNumCount,
    }
    public delegate void messageBoxCallback(Result result);
}

public class CommonUIDetail : MonoBehaviour {
    /// <summary>
    /// One slot per Style (3 slots), indexed by (int)MessageBox.Style.
    /// </summary>
    public GameObject[] buttonGroups = new GameObject[(int)MessageBox.Style.eNumCount];
    public GameObject replay;
    public GameObject freeview;

    public TweenAlpha _tween;

    public UILabel _titleLbl;
    public UILabel _contentLbl;


    public Action messageBoxConfirmCallback;
    public Action messageBoxBuyCallback;

    public Action messageBoxReplayCallback;
    public Action messageBoxCancleCallback;

    public Action messageBoxFreeCoinCallback;

    void Start(){
        if (buttonGroups[(int)MessageBox.Style.OnlyReplay].activeInHierarchy) {
            ReplayPos();
        }
    }

    private void ReplayPos(){
        Vector3 pos = replay.transform.localPosition;

        // This shows or hides freeview from hasFree. The replay button then goes to x -80 when
        // hasFree is true, otherwise to x 0.
        SDKInit.Instance.HasFreeViewAd(freeview);

        if (SDKInit.Instance.hasFree) {
            pos.x = -80;
        } else {
            pos.x = 0;
        }

        replay.transform.localPosition = pos;
    }
    /// <summary>
    /// Each click handler calls its callback only when one is assigned.
    /// </summary>
    public void OnBuyClick() {
        if (messageBoxBuyCallback == null) 
            return;
        messageBoxBuyCallback();
    }
    public void OnOKClick() {
        if (messageBoxConfirmCallback == null) 
            return;
        messageBoxConfirmCallback();
    }

    public void OnReplayClick() {
        if (messageBoxReplayCallback == null) 
            return;
        messageBoxReplayCallback();
    }

    public void OnCancleClick() {
        if (messageBoxCancleCallback == null) 
            return;
        messageBoxCancleCallback();
    }

    public void OnFreeCoinClick() {
        if (messageBoxFreeCoinCallback == null) 
            return;
        messageBoxFreeCoinCallback();
    }
}
