using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The typed commands of the start: each turns into what the scene's buttons, touches and keys
/// would send, and runs the frames.
/// </summary>
public static class Commands
{
    /// <summary>Registers the scenes and opens the first one, scIntro.</summary>
    public static void Boot()
    {
        Scenes.Register();
        SceneManager.Load("scIntro");
    }

    /// <summary>Runs one command line; false once the game has quit.</summary>
    public static bool Execute(string line, TextWriter output)
    {
        string[] words = line.Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return true;
        try
        {
            switch (words[0])
            {
                case "call": Call(words[1], words[2], words.Skip(3).ToArray()); EngineLoop.Run(EngineLoop.FrameTime); break;
                case "tap": Tap(Float(words[1]), Float(words[2])); break;
                case "key":
                    Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), words[1], true));
                    EngineLoop.Frame();
                    break;
                case "wait": EngineLoop.Run(Float(words[1])); break;
                case "show": Show(output); break;
                case "quit": Application.Quit(); break;
                default: output.WriteLine("unknown command: " + words[0]); break;
            }
        }
        catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException || e is ArgumentException || e is MissingMethodException || e is InvalidCastException)
        {
            output.WriteLine("bad command: " + line.Trim() + " (" + e.Message + ")");
        }
        return !Application.HasQuit;
    }

    static float Float(string s) => float.Parse(s, CultureInfo.InvariantCulture);

    // A button's or an event trigger's listener: the public method on the active object that carries the
    // component (Component:n, the n-th, 0 first; Component:name, the one of that name). On an object with
    // a Toggle the tap flips the Toggle first, as Unity's toggle does before its listener runs. A last
    // string argument takes the rest of the line; event data is the event system's.
    static void Call(string component, string method, string[] args)
    {
        string[] parts = component.Split(':');
        Type type = typeof(WorldMgr).Assembly.GetTypes().Concat(typeof(GameObject).Assembly.GetTypes())
                        .FirstOrDefault(t => t.Name == parts[0] && typeof(Component).IsAssignableFrom(t))
                    ?? throw new ArgumentException("no component " + parts[0]);
        var found = UnityEngine.Object.FindObjectsOfType(type).Cast<Component>();
        var target = (parts.Length < 2 ? found.FirstOrDefault()
                      : int.TryParse(parts[1], out int index) ? found.ElementAtOrDefault(index) : found.FirstOrDefault(c => c.name == parts[1]))
                     ?? throw new ArgumentException("no active object " + component);
        MethodInfo m = type.GetMethods(BindingFlags.Public | BindingFlags.Instance)
                           .Where(x => x.Name == method)
                           .FirstOrDefault(x => Typed(x).Length == args.Length
                               || Typed(x).Length > 0 && Typed(x).Length < args.Length && Typed(x).Last().ParameterType == typeof(string))
                       ?? throw new MissingMethodException(parts[0], method);
        var typed = Typed(m);
        if (args.Length > typed.Length)
            args = args.Take(typed.Length - 1).Append(string.Join(" ", args.Skip(typed.Length - 1))).ToArray();
        object[] values = m.GetParameters().Select(p => typeof(BaseEventData).IsAssignableFrom(p.ParameterType)
            ? Activator.CreateInstance(p.ParameterType)
            : Convert.ChangeType(args[Array.IndexOf(typed, p)], p.ParameterType, CultureInfo.InvariantCulture)).ToArray();
        Toggle toggle = target.GetComponent<Toggle>();
        if (toggle != null && !(target is Toggle)) toggle.isOn = !toggle.isOn;
        try { m.Invoke(target, values); }
        catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
    }

    static ParameterInfo[] Typed(MethodInfo m) => m.GetParameters().Where(p => !typeof(BaseEventData).IsAssignableFrom(p.ParameterType)).ToArray();

    // A finger on the world point (x, y) of the grid plane: the pointer moves there through the camera,
    // and the camera's touch handler gets down, then up, as its event trigger sends them.
    static void Tap(float x, float y)
    {
        Camera cam = Camera.main ?? throw new ArgumentException("no camera");
        Input.mousePosition = cam.WorldToScreenPoint(new Vector3(x, y, 0));
        TouchLast touch = cam.GetComponent<TouchLast>();
        Input.SetMouseButton(0, true);
        if (touch != null) touch.OnTouchDown();
        EngineLoop.Frame();
        Input.SetMouseButton(0, false);
        if (touch != null) touch.TouchUp();
        EngineLoop.Frame();
    }

    // The screen: every active Text with its object's name, then each placement outline with the x y a tap takes.
    static void Show(TextWriter output)
    {
        foreach (Text text in UnityEngine.Object.FindObjectsOfType<Text>())
            if (!string.IsNullOrEmpty(text.text)) output.WriteLine(text.name + ": " + text.text.Replace("\n", " / "));
        foreach (GameObject line in GameObject.FindGameObjectsWithTag("EVENT_PANEL"))
            output.WriteLine(FormattableString.Invariant($"outline: tap {line.transform.position.x} {line.transform.position.y}"));
    }
}
