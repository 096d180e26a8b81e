using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Loads the guns and levels from the json files at weaponPath and levelPath. Made by Singleton,
/// so it lives across scenes and loads once.
/// </summary>
public class Data : MonoBehaviour {

	public string weaponPath;
	public string levelPath;

	public static List<Weapon> weaponList;
	public static Dictionary<int, Level> levelMap;

	// Start runs a frame after StartHunt.Awake has set the paths.
	void Start() {
		LoadWeapons();
		LoadLevels();
	}

	private void LoadWeapons() {
		weaponList = new List<Weapon>();
		ArrayList list = MiniJSON.jsonDecode(LoadText(weaponPath)) as ArrayList;
		foreach(Hashtable item in list) {
			Weapon weapon = new Weapon();
			weapon.name = (string)item["name"];
			weapon.power = Convert.ToInt32(item["power"]);
			weapon.rate = Convert.ToSingle(item["rate"]);
			weapon.zoom = Convert.ToInt32(item["zoom"]);
			weapon.clip = Convert.ToInt32(item["clip"]);
			weapon.sellPrice = Convert.ToInt32(item["sellPrice"]);
			weaponList.Add(weapon);
		}
	}

	private void LoadLevels() {
		levelMap = new Dictionary<int, Level>();
		int levelMask = PlayerPrefs.GetInt("Level", 0);
		int maxLevel = PlayerPrefs.GetInt("MaxLevel", 1);
		ArrayList list = MiniJSON.jsonDecode(LoadText(levelPath)) as ArrayList;
		foreach(Hashtable item in list) {
			Level level = new Level();
			level.index = Convert.ToInt32(item["index"]);
			level.title = (string)item["title"];
			level.content = (string)item["content"];
			level.targetEnemy = Convert.ToInt32(item["targetEnemy"]);
			level.PassageReward = Convert.ToInt32(item["PassageReward"]);
			level.FirstPassageReward = Convert.ToInt32(item["FirstPassageReward"]);
			level.starNum = PlayerPrefs.GetInt("StarNum" + level.index, 0);
			// The challenge and survival entries name their own state.
			if(item.ContainsKey("state")) {
				level.state = (Level.State)Enum.Parse(typeof(Level.State), (string)item["state"]);
			}else if((levelMask & (1 << level.index)) != 0) {
				level.state = Level.State.Complete;
			}else if(level.index <= maxLevel) {
				level.state = Level.State.UnLock;
			}else {
				level.state = Level.State.Lock;
			}
			levelMap[level.index] = level;
		}
	}

	private string LoadText(string path) {
		TextAsset asset = Resources.Load(path) as TextAsset;
		return asset.text;
	}
}
