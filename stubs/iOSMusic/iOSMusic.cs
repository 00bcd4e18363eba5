// Stand-in for iOSMusic (iOS music library picker plugin): this platform has no device music library, so nothing is ever picked and onUpdateView is never raised.
using System;
using UnityEngine;

public class iOSMusic : MonoBehaviour
{
    static iOSMusic _instance;

    /// <summary>The plugin object; one is made (and kept across scenes) the first time it is asked for.</summary>
    public static iOSMusic instance
    {
        get
        {
            if (_instance == null)
            {
                var go = new GameObject("iOSMusic");
                DontDestroyOnLoad(go);
                _instance = go.AddComponent<iOSMusic>();
            }
            return _instance;
        }
    }

    /// <summary>Raised when a picked song changes what the picker shows; with no library it never is.</summary>
#pragma warning disable 0067
    public event Action onUpdateView;
#pragma warning restore 0067

    void Awake()
    {
        if (_instance == null) _instance = this;
    }

    void OnDestroy()
    {
        if (_instance == this) _instance = null;
    }
}
