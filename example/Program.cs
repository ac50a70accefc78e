using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The start: loads the menu, then plays one line of standard input as one frame or more:
/// "[N] WORD...", each WORD a key held, click:NAME or slide:NAME=VALUE.
/// </summary>
public static class Program
{
    public static int Main()
    {
        Boot();
        string line;
        while (!Engine.Quitting && (line = Console.ReadLine()) != null)
            Play(line);
        foreach (var go in Engine.Objects)
            Console.WriteLine($"Object {go.name} at {go.transform.position}");
        return 0;
    }

    public static void Boot()
    {
        Engine.Reset();
        Scenes.Register();
        SceneManager.LoadScene(0);
    }

    public static void Play(string line)
    {
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries).ToList();
        int frames = 1;
        if (words.Count > 0 && int.TryParse(words[0], out int n))
        {
            frames = n;
            words.RemoveAt(0);
        }
        var keys = new List<KeyCode>();
        var once = new List<string>();
        foreach (var word in words)
        {
            if (word.StartsWith("click:") || word.StartsWith("slide:"))
                once.Add(word);
            else if (Enum.TryParse(word, true, out KeyCode key))
                keys.Add(key);
            else
                Console.Error.WriteLine("Unknown key " + word);
        }
        for (int i = 0; i < frames && !Engine.Quitting; i++)
            Engine.Frame(keys, i == 0 ? () => once.ForEach(Act) : (Action)null);
    }

    /// <summary>click:NAME selects the UI object NAME and clicks it if it is a Button;
    /// slide:NAME=VALUE sets the Slider NAME's value.</summary>
    static void Act(string word)
    {
        string target = word.Substring(6).Split('=')[0];
        var go = GameObject.Find(target);
        if (go == null)
            Console.Error.WriteLine("No object " + target);
        else if (word.StartsWith("click:"))
        {
            EventSystem.current.SetSelectedGameObject(go);
            go.GetComponent<Button>()?.onClick.Invoke();
        }
        else
            go.GetComponent<Slider>().value = float.Parse(word.Split('=')[1], CultureInfo.InvariantCulture);
    }
}
