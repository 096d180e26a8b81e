/*
 * Drives a weapon scope. IndexZoom is a 1-based zoom level, where 1 means unzoomed and level n
 * uses ZoomFOVLists[n-1]. The zoom methods set the level and call TurnZoomingTo, which switches
 * the crosshair, zoom overlay and infrared laser objects, divides touch sensitivity by the level
 * and updates a sprite. ComputeZoomFOV eases the camera field of view one fifth of the way toward
 * its target per call. Active blocks zoom input, and SetActive resets to level 1.
 */
using UnityEngine;

public class OpticalSight : MonoBehaviour {
    public bool Active;
    public float[] ZoomFOVLists;

    private bool _zooming;
    public int IndexZoom = 1;

    public Texture2D CrosshairImage;
    public Texture2D CrosshairZoomImage;
    public GameObject Crosshair;
    public GameObject CrosshairZoom;

    public GameObject target;    
    public GameObject point;
    public Transform firePoint;

    public bool Infrarae = false;
    public Camera FPSCamera;

    public bool isDiscrete = true;

    [HideInInspector]
    public float fovTemp;

    void Awake() {
        Crosshair = GameObject.Find("Crosshair");
        CrosshairZoom = GameObject.Find("GunZoom");
        FPSCamera = GameObject.FindWithTag("FPSCamera").GetComponent<Camera>();
        // fovTemp keeps the unzoomed field of view that ComputeZoomFOV eases back to.
        fovTemp = FPSCamera.fieldOfView;
    }

    public void ZoomForShooting() {
        // The level is left unchanged. The Zooming setter already hides the overlay, so the next
        // line repeats that.
        Zooming = false;
        CrosshairZoom.SetActive(Zooming);
    }

    public void InfraredTarget() {
        Infrarae = !Infrarae;
        if (!Zooming)
            SetLaserAndCrosshairState();
    }

    public void Zoom(){
        if (!Active) return;

        // Cycles the level. With three FOV entries it goes 1, 2, 3, 1.
        if (IndexZoom >= ZoomFOVLists.Length) {
            IndexZoom = 1;
        } else {
            IndexZoom ++;
        }

        TurnZoomingTo(IndexZoom != 1);
    }

    public void Zoom(float flag){
        if (!Active) return;
        MobileZoomDelta(flag);
        TurnZoomingTo(IndexZoom != 1);
    }

    private void TurnZoomingTo(bool zooming) {
        Zooming         = zooming;

        // In infrared mode the laser is hidden while zoomed; otherwise the plain crosshair is
        // hidden.
        if(Infrarae)
            ShowOrHideLaser(!zooming);
        else
            SetCrosshairImg(!zooming);

        CrosshairZoom.SetActive(zooming);

        // Sensitivity is divided by the level, and the sprite index is the level minus 1.
        ZoomSensitivity.ChangeZoomSensitivity(IndexZoom);
        ChangeSprite._instance.SetImageSprite(IndexZoom - 1);
    }

    public void Zoom(int index) {
        if (!Active) return;

        IndexZoom = index;
        if (index == 1) {
            TurnZoomingTo(false);
        } else {
            TurnZoomingTo(true);
        }
    }

    private void MobileZoomDelta(float flag){
        // Flags above the entry count are ignored, and flags of 1 or less keep the current level.
        // Otherwise the flag is floored, so 2.7 gives level 2.
        if (flag > ZoomFOVLists.Length) return;
        if(flag > 1)
            IndexZoom = Mathf.FloorToInt(flag);
    }

    public void SetLaserAndCrosshairState(){
        Crosshair.SetActive(!Infrarae);
        target.SetActive(Infrarae);
        point.SetActive(Infrarae);
        firePoint.gameObject.SetActive(Infrarae);
    }

    public void ShowOrHideLaser(bool isShow){
        // Does nothing outside infrared mode.
        if(Infrarae){
            firePoint.gameObject.SetActive(isShow);
            point.SetActive(isShow);
            target.SetActive(isShow);
        }
    }

    private void SetCrosshairImg(bool isShow) {        
        Crosshair.SetActive(isShow);
    }

    private void SetCrosshairZoom()
    {
        // Sets the zoom texture, then leaves the overlay hidden until zooming starts.
        CrosshairZoom.GetComponent<UITexture>().mainTexture = CrosshairZoomImage;
        CrosshairZoom.SetActive(false);
    }

    public bool Zooming{
        set {
            // The setter keeps the overlay's visibility in step with the flag.
            _zooming = value;
            CrosshairZoom.SetActive(value);
        }
        get{
            return _zooming;
        }
    }
 
    /// <summary>
    /// Set zoom effect and crosshair state according to the state of zoom button.
    ///
    /// </summary>
    /// <param name="active">If set to <c>true</c> active.</param>
    public void SetActive(bool active) {
        // Active is true for Zoom(1), because Zoom returns early when inactive, and takes the
        // given value after it.
        Active = true;
        if (true == active) {
            SetCrosshairImg(true);
            SetCrosshairZoom();
            Zoom(1);
        } else {
            // Deactivating turns off infrared and restores the plain crosshair before resetting to
            // level 1.
            Infrarae = false;
            SetLaserAndCrosshairState();
            Zoom(1);
        }
        Active = active;
    }

    public void ComputeZoomFOV() {
        if (Zooming) {
            // With an empty list, nothing changes while zooming.
            if(ZoomFOVLists.Length > 0)
            if (isDiscrete) {
                // Moves one fifth of the gap per call. For example, FOV 60 with target 20 becomes
                // 52.
                FPSCamera.fieldOfView += (ZoomFOVLists[IndexZoom - 1] - FPSCamera.fieldOfView) /5;
            } else {
                // Continuous mode: away from the weapon's zoom, the target blends
                // ZoomFOVLists[IndexZoom-1] toward ZoomFOVLists[IndexZoom] by curZoom - IndexZoom.
                // With entries 40 and 20, level 1 and curZoom 1.5, the target is 30. This reads
                // entry IndexZoom, so that entry must exist.
                if(IndexZoom == Global.CurWeapon.zoom)
                    FPSCamera.fieldOfView += (ZoomFOVLists[IndexZoom - 1] - FPSCamera.fieldOfView) / 5;
                else
                    FPSCamera.fieldOfView += (ZoomFOVLists[IndexZoom - 1] + (GameManager.instance.curZoom - IndexZoom) * (ZoomFOVLists[IndexZoom] - ZoomFOVLists[IndexZoom - 1]) - FPSCamera.fieldOfView) / 5;
            }
        } else {
            FPSCamera.fieldOfView += (fovTemp - FPSCamera.fieldOfView) / 5;
        }
        
    }

    public Vector3 BulletPoint(){
        Vector3 pos = Vector3.zero;
        // Uses the screen center at depth 0 unless infrared is on and not zoomed. In that case it
        // uses firePoint, or Vector3.zero with an error log when firePoint is missing.
        if(!Infrarae || Zooming){
            pos = FPSCamera.ScreenToWorldPoint(new Vector3(Screen.width / 2, Screen.height / 2, 0));
        }else if(firePoint){
            pos = firePoint.position;
        }else{
            Debug.LogError("The gun do not have a firepoint.");
        }
        return pos;
    }

    public void OnShooting(){
        // The shoot animation plays only on the plain crosshair.
        if (!Zooming && !Infrarae)
            Crosshair.GetComponent<Animator>().SetTrigger("shoot");
        // The laser is hidden only when isShake is false, and isShake is then set.
        if (!Global.isShake) {

            ShowOrHideLaser(false);
            Global.isShake = true;

        }
        Global.gunshooted = true;
    }
}
