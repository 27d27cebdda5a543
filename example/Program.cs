// plays Unity's part: builds the levels that the scripts load by name from blank placeholder
// objects, sets what the inspector would, feeds input a line at a time and runs frames
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class Program
{
    /// <summary>
    /// Input words that name a button; any other word is taken as a frame count, and int.Parse
    /// throws if it is not a whole number.
    /// </summary>
    static Dictionary<string, string> buttons = new Dictionary<string, string>
    {
        ["jump"] = "Jump", ["switch"] = "Switch Direction", ["escape"] = "Escape",
    };

    public static void Main(string[] args)
    {
        // Must be set before Load, which calls it to fill the level it has just cleared.
        Engine.buildLevel = Build;
        Engine.Load(args.Length > 0 ? args[0] : "intro");
        string line;
        while (!Engine.quit && (line = Console.ReadLine()) != null)
        {
            // A line with no number runs one frame, and the last number on a line wins; buttons
            // are pressed before the first frame and cleared at its end, so "jump 50" runs 50
            // frames with Jump held only in the first.
            int frames = 1;
            foreach (string word in line.Split(' ', StringSplitOptions.RemoveEmptyEntries))
            {
                if (buttons.TryGetValue(word, out string button))
                    Input.Press(button);
                else
                    frames = int.Parse(word);
            }
            for (int i = 0; i < frames && !Engine.quit; i++)
                Engine.Frame();
            Show();
        }
    }

    // what a player would see
    static void Show()
    {
        Console.WriteLine("level " + Application.loadedLevelName + (Engine.quit ? ", quit" : ""));
        foreach (GameObject go in Engine.objects)
        {
            string playing = go.GetComponent<Animation>()?.playing;
            string text = go.GetComponent<TextMesh>()?.text;
            Console.WriteLine("  " + go.name + " " + go.transform.position + (playing != null ? " playing " + playing : "") + (text != null ? " text " + text : ""));
        }
        // Labels hold only what the last frame's OnGUI drew; Distinct drops repeats, and newlines
        // are flattened so each label takes one output line.
        foreach (string label in Engine.labels.Distinct())
            Console.WriteLine("  label: " + label.Replace("\n", " "));
    }

    public static void Build(string level)
    {
        if (level == "game")
        {
            Game();
            return;
        }
        // The index picks the scene: intro 0, tooLate 1, win 2, notEnoughAnimals 3; an unknown
        // name gives -1, and the indexing below then throws.
        int sceneNb = Array.IndexOf(new[] { "intro", "tooLate", "win", "notEnoughAnimals" }, level);
        new GameObject("cutScene").AddComponent<CutSceneManager>().sceneNb = sceneNb;
        string[] names = new[] { "title spiritRoot dialogLineEnter", "", "spiritRoot", "spiritRoot" }[sceneNb].Split(" ", StringSplitOptions.RemoveEmptyEntries);
        int lines = new[] { 3, 1, 6, 5 }[sceneNb];
        // Every scene also gets black, foxyRoot and its dialogLine objects, each with an Animation
        // whose playing name can be read; win, for example, gets dialogLine0 to dialogLine5.
        foreach (string name in names.Concat(new[] { "black", "foxyRoot" }).Concat(Enumerable.Range(0, lines).Select(i => "dialogLine" + i)))
            new GameObject(name).AddComponent<Animation>();
        if (sceneNb == 2)
            Child(GameObject.Find("spiritRoot"), "particles").AddComponent<ParticleSystem>();
    }

    /// <summary>
    /// The parent setter keeps the world position, so localPosition is zeroed afterwards to sit the
    /// child exactly on its parent.
    /// </summary>
    static GameObject Child(GameObject parent, string name)
    {
        GameObject go = new GameObject(name);
        go.transform.parent = parent.transform;
        go.transform.localPosition = Vector3.zero;
        return go;
    }

    static GameObject Effect(string name, float delay)
    {
        GameObject go = new GameObject(name);
        go.AddComponent<DelayedKill>().delay = delay;
        return go;
    }

    // the fox runs along x; a raised animal is reached by a jump 50 + 100 k frames in, a low one after it
    static void Game()
    {
        // The constructors register these objects in the level; the Clear below takes them out, so
        // they get no messages and Find skips them, while the fields set below still hold them.
        GameObject impulsion = Effect("impulsion", 0.5f), leafExplosion = Effect("leafExplosion", 0.5f);
        GameObject circleLeaves = Effect("circleLeaves", 1), text = Effect("text", 1);
        text.AddComponent<TextVariations>();
        Child(text, "textMesh").AddComponent<TextMesh>();
        // those were prefabs, not objects of the level
        Engine.objects.Clear();

        // The root is added before its model child of the same name, so GameObject.Find("fox")
        // returns the root.
        GameObject fox = new GameObject("fox");
        fox.AddComponent<CharacterController>();
        Fox f = fox.AddComponent<Fox>();
        GameObject model = Child(fox, "fox");
        model.transform.rotation = Quaternion.Euler(0, 90, 0);
        model.AddComponent<Animation>();
        f.impulsion = impulsion;
        f.leafExplosion = leafExplosion;
        f.skin = new GUISkin();

        GameObject spirit = new GameObject("spirit");
        spirit.transform.position = new Vector3(28, 2, 0);
        spirit.AddComponent<CharacterController>();
        spirit.AddComponent<ChildSpirit>();
        f.spirit = spirit.transform;

        GameObject camera = new GameObject("camera");
        camera.transform.position = new Vector3(0, 1, -10);
        camera.AddComponent<CameraFollow>().target = fox.transform;

        // the fox catches the spirit up at x = 84, after 28 s
        GameObject ending = new GameObject("ending");
        // Against a CharacterController of the default radius 0.5, overlap starts within 6.5
        // units, so from about x 77.5 along the ground.
        ending.transform.position = new Vector3(84, 0, 0);
        ending.AddComponent<Collider>().radius = 6;

        // Animals stand 3 apart, from x 4.5 to 79.5; the 13 even ones sit at y 1.2, beyond the 1.1
        // reach (0.5 plus 0.6) of a fox on the ground.
        for (int i = 0; i < 26; i++)
        {
            GameObject go = new GameObject("animal" + i);
            go.transform.position = new Vector3(4.5f + 3 * i, i % 2 == 0 ? 1.2f : 0, 0);
            go.AddComponent<Collider>().radius = 0.6f;
            Animal a = go.AddComponent<Animal>();
            a.colors = new[] { new Color(1, 0.5f, 0), new Color(0.6f, 0.4f, 0.2f), new Color(1, 1, 1) };
            a.text = text;
            a.circleLeaves = circleLeaves;
            GameObject animalModel = Child(go, "model");
            // Every third animal from i 2 gets particles and skips the rest; of the others, those
            // with i % 3 == 1 follow with walk and the rest keep no follow animation.
            if (i % 3 == 2)
            {
                animalModel.AddComponent<ParticleSystem>();
                continue;
            }
            animalModel.AddComponent<Animation>().clip = new AnimationClip { name = "idle" };
            animalModel.AddComponent<SkinnedMeshRenderer>();
            if (i % 3 == 1)
                a.followAnimName = "walk";
        }
    }
}
