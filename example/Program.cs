// The host: starts at the menu, feeds the input lines (see README) and reports after each.
using System;
using System.Globalization;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;

const string progressFile = "playerprefs.json";
// Load empties PlayerPrefs and reads the file only if it exists, so progress saved at the end of
// an earlier run carries over.
PlayerPrefs.Load(progressFile);
Engine.Start(Scenes.All);
// Engine.Start only marks scene 0 as pending; this frame builds the menu for the first report.
Engine.Frame();
Report();
string line;
while (!Engine.quitRequested && (line = Console.ReadLine()) != null)
{
    // The added space makes Split give at least two words, so words[1] exists for a bare "click"
    // or "wait".
    var words = (line.Trim() + " ").Split(' ');
    switch (words[0])
    {
        case "hold": Input.down.Add("Fire1"); break;
        case "release": Input.up.Add("Fire1"); break;
        case "escape": Input.down.Add(KeyCode.Escape); break;
        // A UI button calls the public method of a script that has it.
        case "click":
            // Only active behaviours are searched, and the first with such a public method gets
            // the call; with none, nothing happens.
            var button = Engine.Behaviours().FirstOrDefault(b => b.GetType().GetMethod(words[1]) != null);
            button?.GetType().GetMethod(words[1]).Invoke(button, null);
            break;
        case "wait": Engine.Run(float.Parse(words[1], CultureInfo.InvariantCulture)); break;
        default: continue;
    }
    // A wait has already run its own round(seconds / 0.02) frames, e.g. 75 for "wait 1.5".
    if (words[0] != "wait") Engine.Frame();
    Report();
}
PlayerPrefs.Save(progressFile);

void Report()
{
    Console.WriteLine($"scene {SceneManager.GetActiveScene().buildIndex}, timeScale {Time.timeScale}, " +
        $"mixer Volume {Scenes.Mixer.values["Volume"]} dB");
    foreach (var o in Engine.objects.Where(o => o.activeSelf))
        Console.WriteLine("  " + o.name + (o.GetComponent<Rigidbody2D>() != null ? " at " + o.transform.position : "") +
            (o.GetComponent<TextMeshProUGUI>() is { } t ? $" \"{t.text}\"" : "") +
            string.Concat(o.GetComponent<Animator>()?.bools.Select(b => $" {b.Key} {b.Value}") ?? []) +
            (o.GetComponent<AudioSource>() is { } s ? s.isPlaying ? " playing" : " silent" : ""));
    Console.WriteLine("  PlayerPrefs: " + string.Join(", ", PlayerPrefs.values.Select(p => $"{p.Key} {p.Value}")));
}
