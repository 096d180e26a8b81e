/*
 * Caches Resources.Load results by path.
 */
using UnityEngine;
using System.Collections;
using System;

public class ResourcesMgr : MonoBehaviour {
    public Hashtable resoucersTable = new Hashtable();

    public UnityEngine.Object GetResouceLoad(string path) {
        if (resoucersTable.Contains(path)) {
            return (UnityEngine.Object)resoucersTable[path];
        } else {
            UnityEngine.Object obj = Resources.Load(path);
            // Failed loads are logged and return null. They are not cached, so later calls try
            // loading again.
            if (obj != null) {
                resoucersTable.Add(path, obj);
                return obj;
            } else {
                Debug.LogError(path + "is wrong!");
            }
        }
        return null;
    }
}
