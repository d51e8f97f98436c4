// Stand-in for the game engine's API (objects, coroutines, time, scenes, resources, sound): it lets
// the screens run, and draws and plays nothing. Only the members that this program calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name = string.Empty;

        public static void Destroy(Object obj)
        {
            Component c = obj as Component;
            if (c != null) c.gameObject.components.Remove(c);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;

        public T GetComponent<T>() where T : class { return gameObject.GetComponent<T>(); }

        public T[] GetComponents<T>() where T : class { return gameObject.components.FindAll(c => c is T).ConvertAll(c => c as T).ToArray(); }
    }

    public class GameObject : Object
    {
        internal List<Component> components = new List<Component>();

        /// <summary>Adds the component named: an engine type such as "AudioSource", or a screen.</summary>
        public Component AddComponent(string className)
        {
            Assembly asm = typeof(GameObject).Assembly;
            Type t = asm.GetType("UnityEngine." + className) ?? asm.GetType(className);
            if (t == null) return null;
            Component c = (Component)Activator.CreateInstance(t);
            c.gameObject = this;
            components.Add(c);
            return c;
        }

        public T GetComponent<T>() where T : class
        {
            foreach (Component c in components) if (c is T) return c as T;
            return null;
        }

        /// <summary>Calls the method of that name, private too, on each component that has one; an
        /// exception in it is printed, as the engine logs it, and the others still run.</summary>
        public void SendMessage(string methodName)
        {
            foreach (Component c in components.ToArray())
            {
                MethodInfo m = c.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
                try { if (m != null) m.Invoke(c, null); }
                catch (TargetInvocationException ex) { Console.Error.WriteLine(ex.InnerException); }
            }
        }
    }

    public class MonoBehaviour : Component
    {
        class Routine { public MonoBehaviour owner; public IEnumerator body; public float resumeAt; }
        static List<Routine> routines = new List<Routine>();

        /// <summary>Runs the coroutine to its first yield at once; RunCoroutines resumes it.</summary>
        public void StartCoroutine(IEnumerator routine) { Step(new Routine { owner = this, body = routine }); }

        public void StopAllCoroutines() { routines.RemoveAll(r => r.owner == this); }

        /// <summary>Called by the host each frame: resumes each coroutine whose wait has passed.</summary>
        public static void RunCoroutines()
        {
            foreach (Routine r in routines.ToArray())
                if (Time.time >= r.resumeAt - 0.0001f && routines.Remove(r)) Step(r);
        }

        static void Step(Routine r)
        {
            try
            {
                if (!r.body.MoveNext()) return;
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine(ex);
                return;
            }
            WaitForSeconds wait = r.body.Current as WaitForSeconds;
            r.resumeAt = Time.time + (wait == null ? 0 : wait.seconds);
            routines.Add(r);
        }
    }

    public class WaitForSeconds
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public static class Time
    {
        public static float time, deltaTime;
    }

    public static class Random
    {
        static System.Random random = new System.Random();

        public static int Range(int min, int max) { return random.Next(min, max); }
    }

    public static class Application
    {
        /// <summary>The scene a screen asked for, opened by the host at the frame's end.</summary>
        public static string levelToLoad;
        /// <summary>Set when a screen cancels the quit now being asked for.</summary>
        public static bool quitCancelled;

        public static void CancelQuit() { quitCancelled = true; }

        public static void LoadLevel(string name) { levelToLoad = name; }
    }

    public class TextAsset : Object
    {
        public string text;
    }

    public class AudioClip : Object
    {
        public float length;
    }

    public class AudioSource : Component
    {
        public AudioClip clip;

        public void Play() { if (clip != null) Screen.text.AppendLine("sound: " + clip.name); }
    }

    public static class Resources
    {
        /// <summary>Resources/path.txt beside the program as a TextAsset, Resources/path.wav as an
        /// AudioClip; null when neither is there.</summary>
        public static Object Load(string path)
        {
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path);
            if (File.Exists(file + ".txt"))
                return new TextAsset { name = Path.GetFileName(path), text = File.ReadAllText(file + ".txt") };
            if (!File.Exists(file + ".wav")) return null;
            byte[] wav = File.ReadAllBytes(file + ".wav");
            // The canonical header: bytes per second at 28, the data's size at 40.
            return new AudioClip { name = Path.GetFileName(path), length = BitConverter.ToInt32(wav, 40) / (float)BitConverter.ToInt32(wav, 28) };
        }
    }
}
