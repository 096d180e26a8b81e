using UnityEngine;

/// <summary>
/// Shows the scope sprite of each zoom step.
/// </summary>
public class ChangeSprite : MonoBehaviour {

	public static ChangeSprite _instance;

	public UISprite sprite;
	public string[] spriteNames;

	void Awake() {
		_instance = this;
	}

	// index is zero-based: 0 is the unzoomed step.
	public void SetImageSprite(int index) {
		sprite.spriteName = spriteNames[index];
	}
}
