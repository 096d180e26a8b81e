/*
 * Divides the touch pad axis speeds by the zoom level. Awake registers the instance and applies
 * level 1.
 */
using UnityEngine;

public class ZoomSensitivity : MonoBehaviour {
	public Vector2 Sensitivitis;
	ETCTouchPad pad;

	public static ZoomSensitivity Instance;
	void Awake(){
		Instance = this;

		pad = GetComponent<ETCTouchPad>();

		ChangeZoomSensitivity(1);
	}


	public static void ChangeZoomSensitivity(int zoom){
		// For example, Sensitivitis.x of 4 at zoom 2 gives an axis speed of 2.
		Instance.pad.axisX.speed = Instance.Sensitivitis.x / zoom;
		Instance.pad.axisY.speed = Instance.Sensitivitis.y / zoom;
	}
}
