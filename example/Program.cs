/*
 * The example host: it plays Unity's part for the game's scripts. It builds the scenes, runs frames
 * of a fixed step and turns commands typed on standard input into touches, phone messages and a
 * look at the screen.
 */
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

public static class Host
{
    static void Main()
    {
        Scenes.Setup();
        string line;
        while ((line = Console.ReadLine()) != null && Run(line)) { }
        if (line == null) Engine.Quit();
    }

    /// <summary>Carries out one command; false once the game has quit.</summary>
    public static bool Run(string line)
    {
        string[] words = line.Trim().Split(' ', 4, StringSplitOptions.RemoveEmptyEntries);
        try
        {
            switch (words.FirstOrDefault())
            {
                case null: break;
                case "wait": Wait(float.Parse(words[1], CultureInfo.InvariantCulture)); break;
                case "touch": Touch(words[1]); break;
                case "drag": Drag(words[1], float.Parse(words[2], CultureInfo.InvariantCulture)); break;
                case "send": Engine.SendMessage(words[1], words[2], words.Length > 3 ? words[3] : ""); break;
                case "pause": Engine.Pause(true); break;
                case "resume": Engine.Pause(false); break;
                case "screen": Console.Write(Screen()); break;
                case "quit": Engine.Quit(); return false;
                default: Console.WriteLine("commands: wait SECONDS, touch NAME, drag NAME DX, send OBJECT METHOD ARG, pause, resume, screen, quit"); break;
            }
        }
        catch (ArgumentException e)
        {
            Console.WriteLine(e.Message);
        }
        return true;
    }

    public static void Wait(float seconds)
    {
        for (int i = 0; i < Math.Round(seconds / Engine.FrameStep); i++) Engine.Frame();
    }

    /// <summary>A frame with the finger down on the object, then a frame with it lifted.</summary>
    public static void Touch(string name)
    {
        Vector2 p = ScreenPoint(name);
        Engine.Frame(new UnityEngine.Touch { position = p, phase = TouchPhase.Began });
        Engine.Frame(new UnityEngine.Touch { position = p, phase = TouchPhase.Ended });
    }

    /// <summary>Touches the object, moves dx pixels over five frames and lifts.</summary>
    public static void Drag(string name, float dx)
    {
        Vector2 p = ScreenPoint(name);
        Engine.Frame(new UnityEngine.Touch { position = p, phase = TouchPhase.Began });
        for (int i = 1; i <= 5; i++)
        {
            p.x += dx / 5;
            Engine.Frame(new UnityEngine.Touch { position = p, phase = TouchPhase.Moved });
        }
        Engine.Frame(new UnityEngine.Touch { position = p, phase = TouchPhase.Ended });
    }

    /// <summary>Where the active object lies on the screen, through the camera whose view holds it.</summary>
    public static Vector2 ScreenPoint(string name)
    {
        GameObject target = GameObject.Find(name) ?? throw new ArgumentException("no active object " + name);
        Camera[] cameras = Engine.Objects.Where(go => go.activeInHierarchy).Select(go => go.camera).Where(c => c != null).ToArray();
        foreach (Camera camera in cameras)
        {
            Vector3 p = camera.WorldToScreenPoint(target.transform.position);
            if (p.x >= 0 && p.x <= UnityEngine.Screen.width && p.y >= 0 && p.y <= UnityEngine.Screen.height) return p;
        }
        return Camera.main.WorldToScreenPoint(target.transform.position);
    }

    /// <summary>What the phone would show: each active object's text, sprite or animation, the hamsters' places and the sound.</summary>
    public static string Screen()
    {
        var text = new System.Text.StringBuilder();
        foreach (GameObject go in Engine.Objects.Where(go => go.activeInHierarchy))
        {
            string shown = go.GetComponent<TextMesh>()?.text.Replace("\n", "\\n")
                ?? go.GetComponent<SsSprite>()?.Animation?.name
                ?? go.GetComponent<SpriteRenderer>()?.sprite?.name;
            if (go.GetComponent<Character>() is Character c) shown = $"{c.state} at {c.transform.position}";
            if (shown != null) text.AppendLine($"{go.name}: {shown}");
        }
        AudioSource bgm = GameObject.Find("BGMPlayer")?.audio;
        text.AppendLine($"BGM: {(bgm != null && bgm.isPlaying ? bgm.clip?.name : "none")}, volume {AudioListener.volume}");
        return text.ToString();
    }
}
