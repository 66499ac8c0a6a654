// Stand-in for the Unity player: it loads the game's scene and panel prefabs (Scene.cs, blank art),
// runs frames of 0.02 s on the engine stand-in and feeds them the typed input read from standard
// input, one line each, times in game seconds:
//   <t> key <KeyCode>            press the key at t, release it 0.1 s later
//   <t> click <Script>.<Method>  call that method on the first active object with the script
//   <t> dump                     print each active object with its position and sprite
// '#' starts a comment. Frames run from 0 until the last line's time. The first argument names the
// root script (GameRoot when left out; AudioTimer starts the beat-counting tool).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

static class Program
{
    const float Frame = 0.02f;

    static void Main(string[] args)
    {
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Scene.Load(args.Length > 0 ? args[0] : "GameRoot");
        var pending = new List<(float time, string[] words)>();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            string[] words = line.Split('#')[0].Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length > 0) pending.Add((float.Parse(words[0], CultureInfo.InvariantCulture), words));
        }
        pending = pending.OrderBy(e => e.time).ToList();
        int frames = pending.Count == 0 ? 0 : (int)Math.Round(pending.Max(e => e.time) / Frame);
        Engine.playing = true;
        for (int frame = 0; frame <= frames; frame++)
        {
            float now = frame * Frame;
            foreach (var input in pending.Where(e => e.time < now + Frame / 2).ToList())
            {
                pending.Remove(input);
                Do(input.words, now, pending);
            }
            Engine.RunFrame(Frame);
        }
    }

    static void Do(string[] words, float now, List<(float, string[])> pending)
    {
        string command = words.Length > 1 ? words[1] : "";
        if (command == "key" && words.Length > 2 && Enum.TryParse(words[2], out KeyCode key))
        {
            Engine.Log("key " + key);
            Engine.Press(key);
            pending.Add((now + 0.1f, new[] { words[0], "release", words[2] }));
        }
        else if (command == "release")
        {
            Engine.Release(Enum.Parse<KeyCode>(words[2]));
        }
        else if (command == "click" && words.Length > 2 && words[2].Contains('.'))
        {
            string[] names = words[2].Split('.');
            Component script = Engine.ActiveObjects().SelectMany(go => go.GetComponents<Component>()).FirstOrDefault(c => c.GetType().Name == names[0]);
            Engine.Log("click " + words[2] + (script == null ? ": no active " + names[0] : ""));
            if (script != null) Engine.Call(script, names[1]);
        }
        else if (command == "dump")
        {
            Engine.Log("dump");
            foreach (GameObject root in Engine.Roots) Dump(root.transform, 1);
        }
        else
        {
            Console.Error.WriteLine("unknown input: " + string.Join(" ", words));
        }
    }

    static void Dump(Transform transform, int depth)
    {
        if (!transform.gameObject.activeSelf) return;
        Image image = transform.GetComponent<Image>();
        Console.WriteLine(new string(' ', 2 * depth) + transform.gameObject.name + " " + transform.position + (image == null ? "" : " " + image.sprite?.name));
        for (int i = 0; i < transform.childCount; i++) Dump(transform.GetChild(i), depth + 1);
    }
}
