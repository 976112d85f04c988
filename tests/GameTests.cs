// The jobs of the game, on the example's scenes.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class GameTests
{
    /// <summary>
    /// xUnit makes a new instance per test; this resets the static progress and scene, and one
    /// frame builds the menu.
    /// </summary>
    public GameTests()
    {
        PlayerPrefs.values.Clear();
        Engine.Start(Scenes.All);
        Engine.Frame();
    }

    static int Scene => SceneManager.GetActiveScene().buildIndex;
    static float Volume => Scenes.Mixer.values["Volume"];
    static Vector3 Player => Named("Player").transform.position;
    static GameObject Named(string name) => Engine.objects.FirstOrDefault(o => o.name == name);
    static T Find<T>() => Engine.Find<T>();
    static int Pref(string key) => PlayerPrefs.GetInt(key, 0);
    static string Text => PlayerPrefs.GetString("CompleteText", null);

    static void Load(int scene)
    {
        SceneManager.LoadScene(scene);
        Engine.Frame();
    }

    /// <summary>
    /// The key is seen by this frame's scripts and cleared at its end, a press of one frame.
    /// </summary>
    static void Press(object key)
    {
        Input.down.Add(key);
        Engine.Frame();
    }

    static void RunUntil(Func<bool> done)
    {
        // At most 1000 frames, 20 s at time scale 1, so a state never reached fails the next
        // assert rather than hanging.
        for (var i = 0; i < 1000 && !done(); i++) Engine.Frame();
    }

    // It happens after the seconds given, not before.
    static void After(float seconds, Func<bool> happened)
    {
        // E.g. After(27) runs 1345 frames (26.9 s) and checks nothing has happened, then 10 more
        // to 27.1 s and checks it has.
        Engine.Run(seconds - 0.1f);
        Assert.False(happened());
        Engine.Run(0.2f);
        Assert.True(happened());
    }

    [Fact]
    public void IntroSavesAndLoadsTheNextSceneAfter27Seconds()
    {
        Load(1);
        After(27, () => Scene == 2);
        Assert.Equal(2, Pref("currentLVL"));
    }

    [Fact]
    public void TheLevelWaitsForFire1ThenPushesUpAndForwardUpToTheSpeedLimitHarderInHardcore()
    {
        Load(2);
        Engine.Run(1);
        Assert.Equal(0, Time.timeScale);
        Press("Fire1");
        Engine.Frame();
        var body = Find<Rigidbody2D>();
        // With mass 1 and one 0.02 s step, these mean forces of 10 up and 4 forward: vy = (10 −
        // 9.81) × 0.02 = 0.0038, vx = 0.08.
        Assert.Equal((5 * 2 - 9.81) * 0.02, body.velocity.y, 4);
        Assert.Equal(2 * 2 * 0.02, body.velocity.x, 4);
        Engine.Run(2);
        Assert.InRange(body.velocity.x, 2, 2.1);
        PlayerPrefs.SetInt("Complete", 2);
        Load(2);
        // Complete 2 makes the reloaded level harder: speed 20 and gravity scale 1.6.
        Assert.Equal((20, 1.6f), (Find<PlayerController>().speed, Find<Rigidbody2D>().gravityScale));
    }

    [Fact]
    public void AnEnemyCountsADeathThenThePlayerRewindsAndTheLevelReloads()
    {
        Load(2);
        Press("Fire1");
        // Fire1 is released on the next frame, so the player falls onto the Floor, tagged enemy.
        Input.up.Add("Fire1");
        RunUntil(() => Pref("isDead") == 2);
        var death = Find<PlayerDeath>();
        Assert.Equal((1, true, false, 0.2f, true, null), (Pref("DeathCounter"), death.backSound.isPlaying,
            death.BGmusic.isPlaying, death.BGmusic.volume, death.Light.activeSelf, Named("Floor")));
        var y = Player.y;
        Engine.Frame();
        Assert.InRange(Player.y - y, 0.01, 0.5); // one recorded position back
        Assert.Equal((true, 10.5f), (Find<Rigidbody2D>().isKinematic, Time.timeScale));
        RunUntil(() => Time.timeScale != 10.5f);
        Assert.Equal(1, Time.timeScale);
        Engine.Frame();
        // Once time is back to 1, one more frame puts the player at its start height and clears
        // isDead.
        Assert.Equal((0, 0), (Player.y, Pref("isDead")));
    }

    [Fact]
    public void TheEndSavesTheNextLevelFreezesThePlayerAndShowsTheWin()
    {
        Load(2);
        Press("Fire1");
        // Six seconds at about 2 units a second carry the player to End's box.
        Engine.Run(6);
        var end = Find<End>();
        var x = Player.x;
        Engine.Run(1);
        Assert.Equal((3, x, true, true, true), (Pref("currentLVL"), Player.x, end.animator.bools["hitTirgger"],
            end.UI.bools["Won"], end.pannel.activeSelf));
    }

    [Fact]
    public void APickupTouchedIsRemovedFiveSecondsLater()
    {
        Load(2);
        Press("Fire1");
        var animator = Named("LightPickUp").GetComponent<Animator>();
        RunUntil(() => animator.bools.ContainsKey("Hit"));
        // The pickup must still be there 4.9 s after the hit and gone by 5.1 s.
        After(5, () => Named("LightPickUp") == null);
    }

    [Fact]
    public void TheMenuShowsDeathsPastOneTheCompletionTextTheOptionsAndTheMusicState()
    {
        var options = Find<ToggleOptions>();
        PlayerPrefs.SetInt("DeathCounter", 1);
        PlayerPrefs.SetString("CompleteText", "done");
        Engine.Frame();
        Assert.Equal(("", ""), (options.text.text, options.textComplete.text));
        PlayerPrefs.SetInt("DeathCounter", 2);
        PlayerPrefs.SetInt("Complete", 1);
        options.ToggleOp();
        Engine.Frame();
        Assert.Equal(("2 DEATHS", "done", true), (options.text.text, options.textComplete.text, options.panel.activeSelf));
        options.ToggleOp();
        options.MusicOFF();
        Engine.Frame();
        Load(1);
        Find<uiController>().LoadNextLevel();
        // options still refers to the menu's old script; with MusicState -1, LoadNextLevel sets
        // Volume to -80 instead of the -40 seen in the other test.
        Assert.Equal((false, -1, -80f), (options.panel.activeSelf, Pref("MusicState"), Volume));
        Load(0);
        options = Find<ToggleOptions>();
        Assert.True(options.MusicButton.activeSelf);
        options.MusicOFF();
        Engine.Frame();
        // A second MusicOFF sets MusicState to 1 and Volume to -10 and hides MusicButton.
        Assert.Equal((1, false, -10f), (Pref("MusicState"), options.MusicButton.activeSelf, Volume));
    }

    [Fact]
    public void ContinueFadesThenLoadsTheSavedLevelOrTheIntro()
    {
        Find<uiController>().LoadCurrentLevel();
        Assert.True(Named("FadePanel").activeSelf);
        // With no currentLVL saved, Continue fades and loads the intro about a second later.
        After(1, () => Scene == 1);
        PlayerPrefs.SetInt("currentLVL", 3);
        Find<uiController>().LoadCurrentLevel();
        Engine.Run(1.1f);
        Assert.Equal(3, Scene);
    }

    [Fact]
    public void MenuAndNextLevelFadeThenLoadRestartReloadsAndEscapeLeaves()
    {
        Load(3);
        Find<uiController>().LoadMM();
        Engine.Run(1.1f);
        Assert.Equal(0, Scene);
        Load(1);
        Find<uiController>().LoadNextLevel();
        // The fade lowers Volume to -40 at once; the new level puts it back at -10.
        Assert.Equal(-40, Volume);
        Engine.Run(1.1f);
        Assert.Equal((2, -10f), (Scene, Volume));
        var player = Find<PlayerDeath>();
        Find<uiController>().RestartLevel();
        Engine.Frame();
        Assert.NotEqual(player, Find<PlayerDeath>());
        Press(KeyCode.Escape);
        Engine.Frame();
        // Escape in the level returns to the menu at time scale 1; a second Escape, in the menu,
        // quits.
        Assert.Equal((0, false, 1), (Scene, Engine.quitRequested, Time.timeScale));
        Press(KeyCode.Escape);
        Assert.True(Engine.quitRequested);
    }

    [Fact]
    public void ResetClearsTheProgress()
    {
        PlayerPrefs.SetInt("DeathCounter", 3);
        Load(3);
        PlayerPrefs.SetInt("currentLVL", 3);
        Find<uiController>().Reset();
        Assert.Equal((2, 0, "", 0), (Pref("currentLVL"), Pref("DeathCounter"), Text, Pref("Complete")));
    }

    [Fact]
    public void CreditsCompleteTheGameThenHardcoreAndReturnToTheMenu()
    {
        PlayerPrefs.SetInt("DeathCounter", 3);
        Load(3);
        // Entering the credits records the completion: Complete 1, the text with the death count,
        // and currentLVL back at 2.
        Assert.Equal((2, 1, "GAME COMPLETED WITH 3 DEATHS.  HARDCORE MODE UNLOCKED!"), (Pref("currentLVL"), Pref("Complete"), Text));
        After(42, () => Scene == 0);
        Load(3);
        // A second completion, with Complete already 1, gives Complete 2 and the hardcore text.
        Assert.Equal((2, "HARDCORE COMPLETED WITH 3 DEATHS."), (Pref("Complete"), Text));
    }
}
