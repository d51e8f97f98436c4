// The start: plays the engine's part for the quiz's screens in a console. It opens a scene, feeds it
// one command a line from standard input, runs a frame after each and prints the screen text.
using System;
using System.Reflection;
using UnityEngine;

public static class Program
{
    const float FrameTime = 0.1f;
    public static GameObject scene;
    static int frames;

    static int Main(string[] args)
    {
        if (Array.IndexOf(args, "exam") >= 0) pubvar.xmode = 2;
        string name = args.Length > 0 && args[0] != "exam" ? args[0] : "t1Scene";
        if (!Open(name))
        {
            Console.Error.WriteLine("usage: dotnet run --project host -- [t1Scene…t6Scene] [exam]");
            return 1;
        }
        Console.Write(Show());
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            string shown = Do(line);
            if (shown == null) return 0;
            Console.Write(shown);
        }
        return 0;
    }

    /// <summary>Opens a scene as the engine would: its screen, with what the scene file would give
    /// its public fields, then Awake and Start. False when there is no such scene.</summary>
    public static bool Open(string name)
    {
        GameObject next = new GameObject();
        Component screen = next.AddComponent(name + "Code");
        if (!(screen is MonoBehaviour)) return false;
        if (scene != null) scene.GetComponent<MonoBehaviour>().StopAllCoroutines();
        scene = next;
        scene.name = name;
        foreach (FieldInfo field in screen.GetType().GetFields())
        {
            if (field.FieldType == typeof(Texture2D))
            {
                Texture2D blank = new Texture2D(1, 1);
                blank.name = field.Name;
                field.SetValue(screen, blank);
            }
            else if (field.FieldType == typeof(GUISkin))
            {
                GUISkin skin = new GUISkin();
                skin.customStyles = new GUIStyle[6];
                for (int i = 0; i < skin.customStyles.Length; i++) skin.customStyles[i] = new GUIStyle();
                field.SetValue(screen, skin);
            }
            else if (field.FieldType == typeof(string) && field.GetValue(screen) == null)
            {
                field.SetValue(screen, string.Empty);
            }
        }
        scene.SendMessage("Awake");
        scene.SendMessage("Start");
        return true;
    }

    /// <summary>Carries out one command and returns the screen text after it; null when a quit
    /// was not cancelled.</summary>
    public static string Do(string line)
    {
        string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        string command = words.Length > 0 ? words[0] : string.Empty;
        KeyCode key;
        float x, y, seconds;
        if (command == "type" && words.Length > 1)
        {
            foreach (char c in line.Trim().Substring(5)) Send(new Event { type = EventType.KeyDown, character = c });
            Frame();
        }
        else if (command == "key" && words.Length > 1 && Enum.TryParse(words[1], out key))
        {
            Send(new Event { type = EventType.KeyDown, keyCode = key, control = words.Length > 2 && words[2] == "ctrl" });
            Frame();
        }
        else if (command == "click" && words.Length == 3 && float.TryParse(words[1], out x) && float.TryParse(words[2], out y))
        {
            Send(new Event { type = EventType.MouseDown, mousePosition = new Vector2(x, y) });
            Frame();
        }
        else if (command == "wait" && words.Length == 2 && float.TryParse(words[1], out seconds))
        {
            for (int i = (int)Math.Round(seconds / FrameTime); i > 0; i--) Frame();
        }
        else if (command == "quit")
        {
            Application.quitCancelled = false;
            scene.SendMessage("OnApplicationQuit");
            if (!Application.quitCancelled) return null;
            Screen.text.AppendLine("(the screen cancelled the quit)");
        }
        else
        {
            return "commands: type TEXT | key NAME [ctrl] | click X Y | wait SECONDS | quit\n";
        }
        return Show();
    }

    static void Send(Event e)
    {
        Event.current = e;
        scene.SendMessage("OnGUI");
    }

    // One frame: the clock moves on, then Update, the coroutines, and the scene a screen asked for.
    static void Frame()
    {
        frames++;
        Time.deltaTime = FrameTime;
        Time.time = frames * FrameTime;
        scene.SendMessage("Update");
        MonoBehaviour.RunCoroutines();
        string level = Application.levelToLoad;
        Application.levelToLoad = null;
        if (level != null) Open(level);
    }

    /// <summary>A Repaint pass; returns the screen text and clears it.</summary>
    public static string Show()
    {
        Send(new Event { type = EventType.Repaint });
        string shown = "--- " + scene.name + ", " + Time.time.ToString("0.0") + " s ---\n" + Screen.text;
        Screen.text.Clear();
        return shown;
    }
}
