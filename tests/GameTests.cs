/*
 * Plays the game through Game.Line, as a typed session would, and checks the printed view or the
 * objects left in the scene. Each test gets a fresh game because the constructor calls Game.Start,
 * which resets the engine's static state. WalkTo brings the player from the menu to a spot by
 * holding a key for one frame per line. Session compares each line's output with the fragments
 * expected for it.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// The game, played from its start a typed line at a time.
public class GameTests
{
    public GameTests()
    {
        Game.Start();
    }

    static T Find<T>() => Object.FindObjectOfType<T>();
    static GameObject Named(string name) => GameObject.all.FirstOrDefault(g => g.name == name);
    static float X => Find<Health>().transform.position.x;

    // Starts the level, holds the keys till the player reaches x or dies, and returns what was shown.
    static string WalkTo(float x, string keys = "d")
    {
        // Being at the menu is detected by the absence of a Health component; play is then
        // followed by an empty line, which runs one more frame.
        string shown = Find<Health>() == null ? Game.Line("play") + Game.Line("") : "";
        // Stops at the target x, on death, or after 2000 lines. Walking left with a compares the
        // other way.
        for (int frame = 0; frame < 2000 && (keys == "a" ? X > x : X < x) && !PlayerCombat.Instance.isDead; frame++) shown += Game.Line(keys);
        return shown;
    }

    // A session's lines, and what each shows: parts joined by &, and $ for the end.
    [Theory]
    [InlineData("play", "level | player x 0.00 y 0.00")]
    [InlineData("quit", "menu | keys 0 | quit$")]
    [InlineData("volume 0.5", "volume -6.0 dB")]
    [InlineData("play;d 10;escape;d 10 mouse0;escape;;escape;resume;d 45;escape;menu;play;escape;quit", ";;x 1.24&paused$;x 1.24&paused$;keys 0$;;paused$;keys 0$;keys 1;paused$;menu | keys 0$;;score 0 | deaths 0 | keys 0 | paused$;paused | quit$")]
    [InlineData("play;a 10;space;5;20;space 6;30;s;s space 10;s d 10", ";x -1.08&PlayerRun;PlayerJump;y 1.40;y 0.00;y 1.80;;;x -1.60 y 0.00&keys 0$;x -1.21")]
    [InlineData("play;d 140;mouse0;11;mouse0;15", ";;PlayerSwordSwipe;PlayerSwordHit;keys 1$;keys 1$")]
    [InlineData("play;d 140;mouse0;30;mouse0;30;mouse0;30;d 20;d 14;mouse0;30;mouse0;30;mouse0;30;mouse0;30;mouse0;30;d 20", ";;;;;;;;Pickup;;;;;;;;;;;;health 8 of 4 hearts&HeartContPickup")]
    [InlineData("play;d 150;d 480;55", ";x 23.46 y 0.00 | health 5 of 3;health 0 of 4 hearts | score 1 | deaths 1;x 0.00 y 0.00 | health 6 of 3&deaths 1")]
    [InlineData("play;d 45;d 192;d 30", ";score 1 | deaths 0 | keys 1&GemPickup, GemPickup;HealthPickupSmall, HealthPickupBig;health 8 of 4&HeartContPickup$")]
    [InlineData("play;d 56;d space 30;s 10;s 20;;space 25", ";;y 2.00;y 2.00;y 0.00;;y 2.00")]
    [InlineData("play;d 345;space 10;d 80;space 10", ";;y 5.05;;y 2.76")]
    public void Session(string lines, string shown)
    {
        // Expected views pair with lines by position, so an empty fragment between two semicolons
        // skips checking that line.
        string[] expected = shown.Split(';');
        foreach (var (line, i) in lines.Split(';').Select((line, i) => (line, i)))
        {
            // The appended $ lets a fragment ending in $ match only at the very end of the output,
            // such as keys 0$ with nothing shown after it.
            string output = Game.Line(line) + "$";
            Assert.All(expected[i].Split('&'), part => Assert.Contains(part, output));
        }
    }

    [Fact]
    public void LeverFlipsOnce()
    {
        string shown = WalkTo(45.5f) + WalkTo(43f, "a") + WalkTo(45.5f);
        // Splitting on the sound name gives one more piece than there are plays, so exactly one
        // LeverActivated must appear across all three walks.
        Assert.Single(shown.Split("LeverActivated").Skip(1));
        Assert.True(Named("Lever").GetComponent<SpriteRenderer>().sprite.name == "LeverOn" && Named("LeverEffector") == null);
    }

    [Fact]
    public void RoomStaysOnWhenLeftInAJump()
    {
        WalkTo(76.5f);
        GameObject torch = Named("RoomTorch");
        Game.Line("d space 20");
        Assert.True(torch.activeSelf);
        WalkTo(76f, "a");
        WalkTo(79f);
        Assert.False(torch.activeSelf);
    }

    [Fact]
    public void ParallaxWraps()
    {
        WalkTo(42f);
        // Here 20 is the background sprite's width and 0.5 is the parallax factor set in Build;
        // the check uses three decimal places.
        Assert.Equal(20f + Named("Main Camera").transform.position.x / 2f, Named("Background").transform.position.x, 3);
    }

    [Fact]
    public void SoundsVaryAndStop()
    {
        WalkTo(0f);
        AudioManager audio = Find<AudioManager>();
        audio.Play("GemPickup");
        Assert.True(audio.IsThisSoundPlaying(2) && audio.sounds[2].source.volume is > 0.95f and < 1.05f && audio.sounds[2].source.pitch is > 0.95f and < 1.05f);
        audio.Stop("GemPickup");
        Assert.False(audio.IsThisSoundPlaying(2));
    }

    [Fact]
    public void ShakeAndFreezeEnd()
    {
        WalkTo(0f);
        Freezer.Instance.Freeze();
        Game.Line("3");
        // Three frames after Freeze, time is still stopped; three more frames and one empty line
        // bring it back to 1.
        Assert.Equal(0f, Time.timeScale);
        Game.Line("3");
        CameraShaker.Instance.ShakeCamera(1f, 0.2f);
        Game.Line("");
        Assert.True(Time.timeScale == 1f && Named("Main Camera").transform.position.x != 0f);
        Game.Line("11");
        Assert.Equal(0f, Named("Main Camera").transform.position.x);
    }

    [Fact]
    public void RandomItemFollowsWeights()
    {
        WalkTo(0f);
        RandomItem randomItem = Find<RandomItem>();
        var drawn = Enumerable.Range(0, 4000).Select(i => randomItem.GetRandomItem().name).ToList();
        // Weights 3 and 1 give about 3000 gems in 4000 draws, and the key must never be drawn.
        Assert.True(!drawn.Contains("Key") && drawn.Count(name => name == "Gem") is > 2800 and < 3200);
    }
}
