/*
 * Collects parameters for a scene change, then hands the scene and the dictionary to the callback
 * that NavigationManager supplies.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// A scene change being built: To(scene).WithParam(key, value)...Go().
/// </summary>
public class NavigationRequest
{
    private readonly string _scene;
    private readonly Dictionary<string, object> _parameters = new Dictionary<string, object>();
    private readonly Action<string, Dictionary<string, object>> _go;

    public NavigationRequest(string scene, Action<string, Dictionary<string, object>> go)
    {
        _scene = scene;
        _go = go;
    }

    public NavigationRequest WithParam(string key, object value)
    {
        // A repeated key keeps its last value. The manager holds on to this same dictionary after
        // Go, so a later WithParam changes what GetParam reads.
        _parameters[key] = value;
        return this;
    }

    public void Go()
    {
        _go(_scene, _parameters);
    }
}
