using System;
using System.Collections.Concurrent;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Threading;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Does the engine's part: starts the game on the first scene (or on the build index given as the
/// argument: 0 is the expansion-file build's loader), steps the frame loop in real time and reads
/// commands, one a line:
///   tap Type[.index].Method [args]   call a public handler of an open dialog or scene script
///   set Type[.index].field value     change a slider, toggle or input field of it
///   key KeyCode                      press a key for one frame (Escape is the back button)
///   wait seconds                     let the game run
///   screen                           print the open dialogs and their visible texts
///   quit
/// </summary>
public static class Program
{
    private const float FRAME = 1f / 30f;

    public static int Main(string[] args)
    {
        var commands = new BlockingCollection<string>();
        new Thread(() =>
        {
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                commands.Add(line);
            }
            commands.Add("quit");
        }) { IsBackground = true }.Start();

        GameScenes.Start(args.Length > 0 ? int.Parse(args[0]) : GameScenes.FIRST_SCENE);
        var clock = System.Diagnostics.Stopwatch.StartNew();
        double busyUntil = 0;
        while (!Application.isQuitting)
        {
            string command;
            if (clock.Elapsed.TotalSeconds >= busyUntil && commands.TryTake(out command))
            {
                busyUntil = clock.Elapsed.TotalSeconds + Run(command.Trim());
                continue;
            }
            EngineLoop.Step(FRAME);
            Thread.Sleep((int)(FRAME * 1000));
        }
        return 0;
    }

    /// <summary>
    /// Runs one command and gives how many seconds the next one waits.
    /// </summary>
    public static float Run(string command)
    {
        var words = command.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0 || words[0].StartsWith("#"))
        {
            return 0;
        }
        try
        {
            switch (words[0])
            {
                case "tap": Tap(words[1], words.Skip(2).ToArray()); break;
                case "set": Set(words[1], string.Join(" ", words.Skip(2))); break;
                case "key": Input.Press((KeyCode)Enum.Parse(typeof(KeyCode), words[1], true)); break;
                case "wait": return float.Parse(words[1], CultureInfo.InvariantCulture);
                case "screen": Console.WriteLine(ScreenText()); break;
                case "quit": Application.Quit(); break;
                default: Console.WriteLine("? unknown command: " + words[0]); break;
            }
        }
        catch (Exception e)
        {
            Console.WriteLine("? " + command + ": " + (e.InnerException ?? e).Message);
            Console.Error.WriteLine(e.InnerException ?? e);
        }
        return 0;
    }

    /// <summary>
    /// The open dialogs, last opened last, each with the texts a player sees in it.
    /// </summary>
    public static string ScreenText()
    {
        var text = "scene " + UnityEngine.SceneManagement.SceneManager.GetActiveScene().name;
        foreach (var dialog in UnityEngine.Object.FindObjectsOfType<BaseDialog>().Where(d => d.IsOpened))
        {
            text += "\n== " + dialog.GetType().Name;
            foreach (var label in dialog.GetComponentsInChildren<Text>().Where(t => t.enabled && !string.IsNullOrEmpty(t.text)))
            {
                text += "\n   " + label.name + ": " + label.text;
            }
        }
        return text;
    }

    private static void Tap(string target, string[] args)
    {
        var dot = target.LastIndexOf('.');
        var script = Find(target.Substring(0, dot));
        var name = target.Substring(dot + 1);
        // A pointer handler (OnPointerClick ...) gets the pointer's event data.
        var method = script.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance)
            .First(m => m.Name == name && m.GetParameters().Count(p => p.ParameterType != typeof(PointerEventData)) == args.Length);
        int next = 0;
        var values = method.GetParameters()
            .Select(p => p.ParameterType == typeof(PointerEventData) ? new PointerEventData(EventSystem.current) : Convert(args[next++], p.ParameterType))
            .ToArray();
        method.Invoke(script, values);
    }

    private static void Set(string target, string value)
    {
        var dot = target.LastIndexOf('.');
        var script = Find(target.Substring(0, dot));
        var field = script.GetType().GetField(target.Substring(dot + 1), BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
        var widget = field.GetValue(script);
        if (widget is Slider) ((Slider)widget).value = float.Parse(value, CultureInfo.InvariantCulture);
        else if (widget is Toggle) ((Toggle)widget).isOn = bool.Parse(value);
        else if (widget is InputField) ((InputField)widget).text = value;
        else field.SetValue(script, Convert(value, field.FieldType));
    }

    /// <summary>
    /// "Type" or "Type.index": an active script of that type, open dialogs first.
    /// </summary>
    private static MonoBehaviour Find(string name)
    {
        var parts = name.Split('.');
        int index = parts.Length > 1 ? int.Parse(parts[1]) : 0;
        var found = UnityEngine.Object.FindObjectsOfType<MonoBehaviour>()
            .Where(m => m.GetType().Name == parts[0])
            .OrderByDescending(m => m is BaseDialog && ((BaseDialog)m).IsOpened)
            .ToList();
        if (index >= found.Count)
        {
            throw new ArgumentException("no active " + name);
        }
        return found[index];
    }

    private static object Convert(string value, Type type)
    {
        if (type.IsEnum) return Enum.Parse(type, value, true);
        if (type == typeof(string)) return value;
        return System.Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
    }
}
