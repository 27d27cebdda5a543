// stands in for the Unity engine: the frame, time, input, levels and the GUI
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    // the engine's side that the host program drives: levels, frames, what was drawn
    public static class Engine
    {
        public static List<GameObject> objects = new List<GameObject>();
        public static Action<string> buildLevel;
        public static bool quit;
        public static List<string> labels = new List<string>();
        internal static List<(Object, float)> destroying = new List<(Object, float)>();
        internal static string levelToLoad;
        static List<(MonoBehaviour owner, IEnumerator body, float wake, int frame)> routines = new List<(MonoBehaviour, IEnumerator, float, int)>();
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
        static int frame;

        // every object and coroutine of the level goes, and the host builds the named one
        public static void Load(string level)
        {
            objects.Clear();
            routines.Clear();
            destroying.Clear();
            touching.Clear();
            levelToLoad = null;
            Application.loadedLevelName = level;
            buildLevel(level);
        }

        public static void Frame()
        {
            List<MonoBehaviour> scripts = objects.SelectMany(go => go.components.OfType<MonoBehaviour>()).ToList();
            foreach (MonoBehaviour s in scripts.Where(s => !s.started))
            {
                s.started = true;
                s.Send("Start");
            }
            scripts.ForEach(s => s.Send("Update"));
            Triggers();
            foreach (var r in routines.Where(r => r.frame < frame && Time.time >= r.wake).ToList())
            {
                routines.Remove(r);
                Resume(r.owner, r.body);
            }
            scripts.ForEach(s => s.Send("LateUpdate"));
            labels.Clear();
            scripts.ForEach(s => s.Send("OnGUI"));
            foreach (var d in destroying.Where(d => d.Item2 <= Time.time).ToList())
            {
                destroying.Remove(d);
                if (d.Item1 is Component c)
                    c.gameObject.components.Remove(c);
                else if (d.Item1 is GameObject go)
                {
                    go.transform.p?.children.Remove(go.transform);
                    go.Tree().ToList().ForEach(g => objects.Remove(g));
                }
            }
            routines.RemoveAll(r => !objects.Contains(r.owner.gameObject));
            if (levelToLoad != null)
                Load(levelToLoad);
            Input.pressed.Clear();
            Time.time += Time.deltaTime;
            frame++;
        }

        internal static void Resume(MonoBehaviour owner, IEnumerator body)
        {
            if (body.MoveNext())
                routines.Add((owner, body, Time.time + (body.Current is WaitForSeconds w ? w.seconds : 0), frame));
        }

        // a CharacterController and another collider overlap when closer than their two radii
        static void Triggers()
        {
            List<Collider> all = objects.SelectMany(go => go.components.OfType<Collider>()).ToList();
            HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
            foreach (CharacterController a in all.OfType<CharacterController>())
                foreach (Collider b in all.Where(b => b != a && !now.Contains((b, a))))
                    if ((a.transform.position - b.transform.position).magnitude < a.radius + b.radius)
                        now.Add((a, b));
            foreach (var (a, b) in now.Except(touching))
                Touch(a, b, "OnTriggerEnter");
            // a destroyed collider triggers nothing more
            foreach (var (a, b) in touching.Except(now).Where(t => all.Contains(t.Item1) && all.Contains(t.Item2)))
                Touch(a, b, "OnTriggerExit");
            touching = now;
        }

        static void Touch(Collider a, Collider b, string message)
        {
            a.gameObject.components.OfType<MonoBehaviour>().ToList().ForEach(s => s.Send(message, b));
            b.gameObject.components.OfType<MonoBehaviour>().ToList().ForEach(s => s.Send(message, a));
        }
    }

    public static class Time
    {
        public static float time { get; internal set; }
        /// <summary>
        /// Fixed at 0.02 s, so 50 frames make one second; in Unity, deltaTime is measured anew each
        /// frame.
        /// </summary>
        public static float deltaTime => 0.02f;
    }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0, -9.81f);
    }

    public enum KeyCode
    {
        Escape,
    }

    // true in the one frame for which the host pressed the button or key
    public static class Input
    {
        internal static HashSet<string> pressed = new HashSet<string>();

        public static void Press(string buttonOrKey) => pressed.Add(buttonOrKey);
        public static bool GetButtonDown(string buttonName) => pressed.Contains(buttonName);
        public static bool GetKeyDown(KeyCode key) => pressed.Contains(key.ToString());
    }

    public static class Application
    {
        public static string loadedLevelName { get; internal set; }

        // at the end of the frame
        public static void LoadLevel(string name) => Engine.levelToLoad = name;
        public static void Quit() => Engine.quit = true;
    }

    public class WaitForSeconds
    {
        internal float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public enum TextAnchor
    {
        UpperCenter, LowerRight, LowerLeft,
    }

    public class GUIStyle
    {
        public int fontSize;
        public TextAnchor alignment;
    }

    public class GUISkin: Object
    {
        public GUIStyle label = new GUIStyle();
    }

    // labels are recorded for the host to show
    public static class GUI
    {
        public static GUISkin skin = new GUISkin();
        public static Color color = new Color(1, 1, 1);

        public static void Label(Rect position, string text) => Engine.labels.Add(text);
    }

    public static class Screen
    {
        /// <summary>
        /// These are writable fields fixed at 800 by 600, whereas Unity's Screen.width and height
        /// report the actual window size.
        /// </summary>
        public static int width = 800, height = 600;
    }
}
