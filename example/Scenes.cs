// The game's scenes by build index, laid out as the engine's scenes would: 0 the menu, 1 the intro,
// 2 the level, 3 the credits.
using System;
using TMPro;
using UnityEngine;
using UnityEngine.Audio;

public static class Scenes
{
    // One mixer serves every scene, as one asset does.
    public static readonly AudioMixer Mixer = new AudioMixer();
    public static readonly Action[] All = { Menu, Intro, Level, Credits };

    static void Menu()
    {
        Ui();
        var options = new GameObject("Options").AddComponent<ToggleOptions>();
        options.panel = Inactive("OptionsPanel");
        options.MusicButton = new GameObject("MusicButton");
        options.text = new GameObject("DeathsText").AddComponent<TextMeshProUGUI>();
        options.textComplete = new GameObject("CompleteText").AddComponent<TextMeshProUGUI>();
        options.BGmusicMixer = Mixer;
    }

    static void Intro()
    {
        new GameObject("Intro").AddComponent<Introscript>();
        Ui();
    }

    // Holding Fire1 from the start carries the player through the pickup into the end trigger;
    // letting go drops it onto the floor, an enemy.
    static void Level()
    {
        var player = Box("Player", 0, 0, 1, 1);
        player.tag = "Player";
        var controller = player.AddComponent<PlayerController>();
        (controller.rb, controller.speed, controller.forwardSpeed) = (player.AddComponent<Rigidbody2D>(), 5, 2);
        var death = player.AddComponent<PlayerDeath>();
        death.BGmusic = new GameObject("Music").AddComponent<AudioSource>();
        death.BGmusic.Play();
        death.backSound = new GameObject("DeathSound").AddComponent<AudioSource>();
        death.Light = Inactive("Light");
        foreach (var (name, y) in new[] { ("Floor", -4f), ("Ceiling", 9f) })
        {
            var enemy = Box(name, 10, y, 40, 1);
            enemy.tag = "enemy";
            enemy.AddComponent<DestroyOnDead>();
        }
        var pickup = Box("LightPickUp", 4, 0.5f, 1, 1);
        pickup.AddComponent<LightPickUp>().animator = pickup.AddComponent<Animator>();
        var end = Box("End", 10, 2.5f, 1, 6);
        var endScript = end.AddComponent<End>();
        (endScript.rb, endScript.animator, endScript.UI, endScript.pannel) =
            (controller.rb, end.AddComponent<Animator>(), new GameObject("UI").AddComponent<Animator>(), Inactive("WinPanel"));
        Ui();
    }

    static void Credits()
    {
        new GameObject("Credits").AddComponent<Creditsscript>();
        Ui();
    }

    static void Ui()
    {
        var ui = new GameObject("Canvas").AddComponent<uiController>();
        (ui.FadePanel, ui.mixer) = (Inactive("FadePanel"), Mixer);
    }

    static GameObject Inactive(string name)
    {
        var gameObject = new GameObject(name);
        gameObject.SetActive(false);
        return gameObject;
    }

    static GameObject Box(string name, float x, float y, float width, float height)
    {
        var gameObject = new GameObject(name);
        gameObject.transform.position = new Vector3(x, y, 0);
        gameObject.AddComponent<BoxCollider2D>().size = new Vector2(width, height);
        return gameObject;
    }
}
