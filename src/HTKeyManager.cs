using UnityEngine;
using System.Collections.Generic;
using HT.Common.Unity;

/// <summary>
/// Calls the action kept for a key when that key goes down.
/// </summary>
public class HTKeyManager : SingletonBehaviour<HTKeyManager> {
    private Dictionary<KeyCode, System.Action> actions = new Dictionary<KeyCode, System.Action>();
    public void add(KeyCode key, System.Action action)
    {
        actions[key] = action;
    }
    void Update()
    {
        foreach (var keyAction in actions)
        {
            if (Input.GetKeyDown(keyAction.Key))
            {
                keyAction.Value();
            }
        }
    }
}
