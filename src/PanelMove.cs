/*
 * Each frame, unless a drag is under way, it resets time scale and eases the chapter panel toward
 * x = -(index-1) × offset.
 */
using UnityEngine;

public class PanelMove : Move {

	private void Update () {
		if (isOnDrag)
			return;

		Time.timeScale = 1; 
		chapterController.ChapterPanel.transform.localPosition = Vector3.Lerp (chapterController.ChapterPanel.transform.localPosition, new Vector3(-((Global.ChapterCurrentIndex-1) * Global.ChapterOffset),0), Time.deltaTime * 8.0f);
	}
}
