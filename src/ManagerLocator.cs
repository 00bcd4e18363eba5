using System;
using System.Collections.Generic;

/// <summary>
/// Service locator of the game's managers (dialogs, navigation, credits, settings). MainBootstrapper
/// registers each service before the first dialog wakes up.
/// </summary>
public static class ManagerLocator
{
    private static readonly Dictionary<Type, object> _services = new Dictionary<Type, object>();

    public static void Register<T>(T service)
    {
        _services[typeof(T)] = service;
    }

    public static T Get<T>()
    {
        object service;
        return _services.TryGetValue(typeof(T), out service) ? (T)service : default(T);
    }
}
