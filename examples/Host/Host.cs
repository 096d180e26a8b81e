using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading;
using UnityEngine;

/// <summary>
/// Does the engine's part: registers the scenes and resources, loads StartPage, runs the frame loop
/// and takes the player's typed commands (see the README).
/// </summary>
static class Host
{
	static void Main()
	{
		Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
		Scenes.Register();
		Application.LoadLevel(Global.startPage);
		while(Engine.CurrentScene != Global.startPage)
			Engine.Frame();
		Engine.Frame();
		Show("");
		string line;
		while(!Engine.HasQuit && (line = Console.ReadLine()) != null) {
			string[] a = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if(a.Length == 0)
				continue;
			Console.WriteLine("> " + line.Trim());
			if(a[0] == "quit")
				break;
			try {
				Command(a);
			}catch(Exception e) {
				Console.WriteLine("  " + e.Message);
			}
		}
		if(Engine.HasQuit)
			Console.WriteLine("  the game quit");
	}

	static void Command(string[] a)
	{
		List<KeyValuePair<string, string>> before = Snapshot();
		string scene = Engine.CurrentScene;
		int frames = 3;
		switch(a[0]) {
		case "show":
			Show(a.Length > 1 ? a[1] : "");
			return;
		case "prefs":
			Prefs();
			return;
		case "click":
			Find(a[1]).SendMessage("OnClick");
			break;
		case "drag":
			GameObject go = Find(a[1]);
			go.SendMessage("OnDragStart");
			go.SendMessage("OnDrag", new Vector2(float.Parse(a[2]), 0));
			go.SendMessage("OnDragEnd");
			break;
		case "slide":
			Find(a[1]).GetComponent<UISlider>().value = float.Parse(a[2]);
			break;
		case "key":
			Engine.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), a[1]));
			break;
		case "wait":
			Engine.Run(float.Parse(a[1]));
			frames = 0;
			break;
		case "hit":
			Hit(Find(a[1]), int.Parse(a[2]), a.Length > 3 ? a[3] : "Body");
			break;
		default:
			Console.WriteLine("  commands: show [PATH], click PATH, drag PATH DX, slide PATH VALUE, key NAME, wait SECONDS, hit PATH DAMAGE [REGION], prefs, quit");
			return;
		}
		for(int i = 0; i < frames; i++)
			Engine.Frame();
		Changes(before, scene);
	}

	// A bullet of the gun kit: the player's hit has no hitter.
	static void Hit(GameObject go, int damage, string region)
	{
		AS_BulletHiter.BodyRegion r = (AS_BulletHiter.BodyRegion)Enum.Parse(typeof(AS_BulletHiter.BodyRegion), region);
		BaseStatus status = go.GetComponent<BaseStatus>();
		if(status != null)
			status.ApplyDamage(damage, r, null);
		else
			go.GetComponent<BASE_Status>().ApplyDamage(damage, r);
	}

	// What the player can touch: an object on screen.
	static GameObject Find(string path)
	{
		GameObject go = FindAny(path);
		if(!go.activeInHierarchy)
			throw new Exception(path + " is not on screen");
		return go;
	}

	// PATH starts with a live root's name (clones too); the rest is found below it, inactive parts too.
	static GameObject FindAny(string path)
	{
		string[] parts = path.Split('/', 2);
		foreach(GameObject root in Engine.Roots()) {
			if(root.name != parts[0])
				continue;
			Transform t = parts.Length == 1 ? root.transform : root.transform.Find(parts[1]);
			if(t != null)
				return t.gameObject;
		}
		throw new Exception("no object " + path);
	}

	// What the screen shows: every active widget by path.
	static List<KeyValuePair<string, string>> Snapshot()
	{
		List<KeyValuePair<string, string>> list = new List<KeyValuePair<string, string>>();
		foreach(GameObject root in Engine.Roots())
			Walk(root.transform, root.name, list);
		return list;
	}

	static void Walk(Transform t, string path, List<KeyValuePair<string, string>> list)
	{
		if(!t.gameObject.activeInHierarchy)
			return;
		List<string> parts = new List<string>();
		UILabel label = t.GetComponent<UILabel>();
		if(label != null)
			parts.Add("\"" + label.text + "\"");
		UISprite sprite = t.GetComponent<UISprite>();
		if(sprite != null)
			parts.Add("[" + sprite.spriteName + "]" + (sprite.fillAmount < 1 ? " fill " + sprite.fillAmount.ToString("0.##") : "") + (sprite.color == Color.yellow ? " yellow" : ""));
		UITexture texture = t.GetComponent<UITexture>();
		if(texture != null)
			parts.Add("[" + (texture.mainTexture != null ? texture.mainTexture.name : "") + "]");
		UISlider slider = t.GetComponent<UISlider>();
		if(slider != null)
			parts.Add("slider " + slider.value.ToString("0.##"));
		if(parts.Count > 0)
			list.Add(new KeyValuePair<string, string>(path, string.Join(" ", parts)));
		foreach(Transform child in t)
			Walk(child, path + "/" + child.name, list);
	}

	static void Show(string path)
	{
		Console.WriteLine("  scene " + Engine.CurrentScene);
		foreach(KeyValuePair<string, string> e in Snapshot())
			if(path == "" || e.Key == path || e.Key.StartsWith(path + "/"))
				Console.WriteLine("  " + e.Key + ": " + e.Value);
	}

	// Prints what appeared (+), changed (~) and went (-); after a scene change, the new screen.
	static void Changes(List<KeyValuePair<string, string>> before, string scene)
	{
		List<KeyValuePair<string, string>> after = Snapshot();
		Dictionary<string, string> was = new Dictionary<string, string>(), now = new Dictionary<string, string>();
		foreach(KeyValuePair<string, string> e in before)
			was[e.Key] = e.Value;
		foreach(KeyValuePair<string, string> e in after)
			now[e.Key] = e.Value;
		bool newScene = Engine.CurrentScene != scene;
		int n = 0;
		if(newScene)
			Console.WriteLine("  scene " + Engine.CurrentScene);
		foreach(KeyValuePair<string, string> e in after) {
			string old;
			if(!was.TryGetValue(e.Key, out old)) {
				Console.WriteLine("  + " + e.Key + ": " + e.Value);
				n++;
			}else if(old != e.Value) {
				Console.WriteLine("  ~ " + e.Key + ": " + old + " -> " + e.Value);
				n++;
			}
		}
		foreach(KeyValuePair<string, string> e in before) {
			if(!newScene && !now.ContainsKey(e.Key)) {
				Console.WriteLine("  - " + e.Key + ": " + e.Value);
				n++;
			}
		}
		if(n == 0 && !newScene)
			Console.WriteLine("  (nothing changed on screen)");
	}

	// The keys the game saves; a key never saved is left out.
	static void Prefs()
	{
		List<string> keys = new List<string> { "Coin", "Gift", "Weapon", "SelectGun", "Level", "MaxLevel", "CurLevel" };
		for(int i = 1; i <= 22; i++)
			keys.Add("StarNum" + i);
		foreach(string key in keys) {
			int v = PlayerPrefs.GetInt(key, int.MinValue);
			if(v != int.MinValue)
				Console.WriteLine("  " + key + " = " + v + (key == "Level" || key == "Weapon" ? " (bits " + Convert.ToString(v, 2) + ")" : ""));
		}
		float sound = PlayerPrefs.GetFloat("Sound", float.NaN);
		if(!float.IsNaN(sound))
			Console.WriteLine("  Sound = " + sound);
	}
}

/// <summary>
/// The gun kit's part in the match scene: equipping the gun leaves its sight active, which shows the
/// crosshair and hides the GunZoom overlay (OpticalSight.SetActive(true)).
/// </summary>
public class GunKit : MonoBehaviour
{
	public OpticalSight sight;

	void Start()
	{
		sight.SetActive(true);
	}
}

/// <summary>
/// NGUI's inspector wiring of a button: the OnClick goes to a method of the target
/// script. The target is a field, so Instantiate points it at the clone's script.
/// </summary>
public class ButtonMessage : MonoBehaviour
{
	public MonoBehaviour target;
	public string method;

	void OnClick()
	{
		target.gameObject.SendMessage(method);
	}
}
