// The game's scenes by build index.
using System;
using TMPro;
using UnityEngine;
using UnityEngine.Audio;

public static class Scenes
{
    // One mixer serves every scene, as one asset does.
    public static readonly AudioMixer Mixer = new AudioMixer();
    /// <summary>
    /// The index in this array is the build index: LoadScene(n) makes the next frame run All[n], so
    /// 0 is the menu, 1 Intro, 2 the level and 3 Credits.
    /// </summary>
    public static readonly Action[] All = { Menu, () => Scene<Introscript>("Intro"), Level, () => Scene<Creditsscript>("Credits") };

    // Each scene has a canvas with uiController and a fade panel, and its own script.
    static T Scene<T>(string name) where T : Component, new()
    {
        // Each scene gets one uiController, made before the scene's other objects, so
        // Find<uiController> returns it.
        var ui = new GameObject("Canvas").AddComponent<uiController>();
        (ui.FadePanel, ui.mixer) = (Inactive("FadePanel"), Mixer);
        return new GameObject(name).AddComponent<T>();
    }

    static void Menu()
    {
        var options = Scene<ToggleOptions>("Options");
        (options.panel, options.MusicButton, options.BGmusicMixer) = (Inactive("OptionsPanel"), Inactive("MusicButton"), Mixer);
        options.text = new GameObject("DeathsText").AddComponent<TextMeshProUGUI>();
        options.textComplete = new GameObject("CompleteText").AddComponent<TextMeshProUGUI>();
    }

    // Holding Fire1 carries the player through the pickup to the end; letting go drops it on an enemy.
    static void Level()
    {
        // End's box at x 10 spans 9.5 to 10.5 across and -0.5 to 5.5 up, a wall across the
        // player's path.
        var end = Scene<End>("End");
        Box(end.gameObject, 10, 2.5f, 1, 6);
        var player = Box(new GameObject("Player"), 0, 0, 1, 1);
        player.tag = "Player";
        var controller = player.AddComponent<PlayerController>();
        (controller.rb, controller.speed, controller.forwardSpeed) = (player.AddComponent<Rigidbody2D>(), 5, 2);
        var death = player.AddComponent<PlayerDeath>();
        (death.BGmusic, death.backSound, death.Light) =
            (new GameObject("Music").AddComponent<AudioSource>(), new GameObject("DeathSound").AddComponent<AudioSource>(), Inactive("Light"));
        death.BGmusic.Play();
        // The floor spans x -10 to 30 with its top at -3.5 and is tagged enemy, so a falling
        // player, whose bottom starts at -0.5, touches it 3 units down.
        var floor = Box(new GameObject("Floor"), 10, -4, 40, 1);
        floor.tag = "enemy";
        floor.AddComponent<DestroyOnDead>();
        var pickup = Box(new GameObject("LightPickUp"), 4, 0.5f, 1, 1);
        pickup.AddComponent<LightPickUp>().animator = pickup.AddComponent<Animator>();
        (end.rb, end.animator, end.UI, end.pannel) =
            (controller.rb, end.gameObject.AddComponent<Animator>(), new GameObject("UI").AddComponent<Animator>(), Inactive("WinPanel"));
    }

    /// <summary>
    /// Starts inactive, so it is hidden and the frame loop skips any behaviours on it until a
    /// script activates it.
    /// </summary>
    static GameObject Inactive(string name)
    {
        var gameObject = new GameObject(name);
        gameObject.SetActive(false);
        return gameObject;
    }

    /// <summary>
    /// Position is the box's centre, as Overlap compares centres against half the sizes.
    /// </summary>
    static GameObject Box(GameObject gameObject, float x, float y, float width, float height)
    {
        gameObject.transform.position = new Vector3(x, y, 0);
        gameObject.AddComponent<BoxCollider2D>().size = new Vector2(width, height);
        return gameObject;
    }
}
