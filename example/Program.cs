// The host: does the engine's part for the game on the stand-in of stubs/. It starts at the menu and
// reads the player's input from standard input, a line a command, and prints a report after each.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;

const string progressFile = "playerprefs.json";
PlayerPrefs.Load(progressFile);
Engine.Start(Scenes.All);
Engine.Frame();
Report();
string line;
while (!Engine.quitRequested && (line = Console.ReadLine()) != null)
{
    var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries).Append("").ToArray();
    switch (words[0])
    {
        case "hold": Input.down.Add("Fire1"); break;
        case "release": Input.up.Add("Fire1"); break;
        case "escape": Input.down.Add(KeyCode.Escape); break;
        // A UI button: calls the public method on the component of the scene that has it.
        case "click":
            var button = Engine.Behaviours().FirstOrDefault(b => b.GetType().GetMethod(words[1]) != null);
            button?.GetType().GetMethod(words[1]).Invoke(button, null);
            break;
        case "wait": Engine.Run(float.Parse(words[1], CultureInfo.InvariantCulture)); break;
        default:
            Console.WriteLine("commands: hold, release, escape, click NAME, wait SECONDS");
            continue;
    }
    if (words[0] != "wait") Engine.Frame();
    Report();
}
PlayerPrefs.Save(progressFile);

void Report()
{
    Console.WriteLine($"scene {SceneManager.GetActiveScene().buildIndex}, timeScale {Time.timeScale}");
    foreach (var o in Engine.objects.Where(o => o.activeSelf))
    {
        var parts = new[] { o.name }
            .Concat(o.GetComponent<Rigidbody2D>() != null ? new[] { "at " + o.transform.position } : [])
            .Concat(o.GetComponent<TextMeshProUGUI>() is { } t ? new[] { $"\"{t.text}\"" } : [])
            .Concat(o.GetComponent<Animator>()?.bools.Select(b => $"{b.Key} {b.Value}") ?? [])
            .Concat(o.GetComponent<AudioSource>() is { } s ? new[] { s.isPlaying ? "playing" : "silent" } : []);
        Console.WriteLine("  " + string.Join(", ", parts));
    }
    Console.WriteLine($"  mixer Volume {Scenes.Mixer.values.GetValueOrDefault("Volume")} dB");
    Console.WriteLine("  PlayerPrefs: " + string.Join(", ", PlayerPrefs.values.Select(p => $"{p.Key} {p.Value}")));
}
