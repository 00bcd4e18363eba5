/*
 * Loads a scene and keeps the parameters of the last request, so the new scene can read them
 * through GetParam.
 */
using System.Collections.Generic;
using UnityEngine.SceneManagement;

public class NavigationManager : INavigationManager, IManager
{
    private Dictionary<string, object> _parameters = new Dictionary<string, object>();

    public NavigationRequest To(string scene)
    {
        return new NavigationRequest(scene, (name, parameters) =>
        {
            _parameters = parameters;
            SceneManager.LoadScene(name);
        });
    }

    public T GetParam<T>(string key)
    {
        object value;
        // A missing key or a value of another type gives default(T); for example, GetParam<int> on
        // a stored string returns 0.
        return _parameters.TryGetValue(key, out value) && value is T ? (T)value : default(T);
    }
}
