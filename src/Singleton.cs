using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One live component per name, each on its own GameObject kept across scenes.
/// </summary>
public class Singleton {

	private static Dictionary<string, MonoBehaviour> instances = new Dictionary<string, MonoBehaviour>();

	public static MonoBehaviour getInstance(string typeName) {
		MonoBehaviour instance;
		// A destroyed instance compares equal to null, so it is made again.
		if(instances.TryGetValue(typeName, out instance) && instance != null) {
			return instance;
		}
		GameObject go = new GameObject(typeName);
		Object.DontDestroyOnLoad(go);
		switch(typeName) {
		case "Data":
			instance = go.AddComponent<Data>();
			break;
		case "CommonUIManager":
			instance = go.AddComponent<CommonUIManager>();
			break;
		case "ChapterController":
			instance = go.AddComponent<ChapterController>();
			break;
		}
		instances[typeName] = instance;
		return instance;
	}

	public static void RemoveInstance(string typeName) {
		MonoBehaviour instance;
		if(instances.TryGetValue(typeName, out instance)) {
			if(instance != null) {
				Object.Destroy(instance.gameObject);
			}
			instances.Remove(typeName);
		}
	}
}
