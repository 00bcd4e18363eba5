using System;
using System.Collections.Generic;

/// <summary>
/// Service locator of the assistants (the player's settings and profile).
/// </summary>
public static class AssistantLocator
{
    private static readonly Dictionary<Type, object> _assistants = new Dictionary<Type, object>();

    public static void Register<T>(T assistant)
    {
        _assistants[typeof(T)] = assistant;
    }

    public static T Get<T>()
    {
        object assistant;
        return _assistants.TryGetValue(typeof(T), out assistant) ? (T)assistant : default(T);
    }
}
