using System.Linq;
using UnityEngine;
using Xunit;

// One test a job of ../shared/JOBS.md, played from the game's start a typed line at a time.
public class JobsTests
{
    public JobsTests()
    {
        Game.Start();
    }

    static string Line(string line) => Game.Line(line);
    static T Find<T>() => Object.FindObjectOfType<T>();
    static GameObject Named(string name) => GameObject.all.FirstOrDefault(g => g.name == name);
    static float X => Find<Health>().transform.position.x;

    // Starts the level, then holds the keys until the player reaches x or dies; what was shown on the way.
    static string WalkTo(float x, string keys = "d")
    {
        string shown = Find<Health>() == null ? Line("play") + Line("") : "";
        while ((keys == "a" ? X > x : X < x) && !PlayerCombat.Instance.isDead) shown += Line(keys) + "\n";
        return shown;
    }

    [Fact]
    public void MainMenu()
    {
        Assert.StartsWith("level", Line("play"));
        Game.Start();
        Line("quit");
        Assert.True(Application.hasQuit);
    }

    [Fact]
    public void Volume()
    {
        Assert.Contains("volume -6.0 dB", Line("volume 0.5"));
    }

    [Fact]
    public void PauseMenu()
    {
        WalkTo(7f);
        Line("escape");
        float x = X;
        Line("d 10");
        Assert.Equal(x, X);
        Assert.False(Find<PlayerMovement>().enabled || Find<PlayerCombat>().enabled || Time.timeScale > 0f);
        Assert.DoesNotContain("paused", Line("escape"));
        Line("");
        Line("escape");
        Assert.DoesNotContain("paused", Line("resume"));
        Line("escape");
        Assert.Equal("menu | keys 0", Line("menu"));
        Assert.Contains("score 0 | deaths 0 | keys 0 | paused", WalkTo(0f) + Line("escape"));
    }

    [Fact]
    public void RunJumpCrouch()
    {
        Assert.Contains("PlayerRun", WalkTo(-1f, "a"));
        Assert.True(Find<Health>().transform.localScale.x == -1f && Find<ParticleSystem>().isPlaying);
        Assert.Contains("y 1.4", Line("space") + Line("5"));
        Assert.Contains("y 2.9", Line("20") + Line("space 13"));
        Assert.Contains("y 0.00", Line("30") + Line("s") + Line("s space 10"));
        float crouched = X;
        Line("s d 10");
        Assert.InRange(X - crouched, 0.1f, 0.5f);
    }

    [Fact]
    public void Attack()
    {
        WalkTo(22.5f);
        Assert.Contains("PlayerSwordSwipe", Line("mouse0"));
        Assert.Contains("PlayerSwordHit", Line("11") + Line("mouse0") + Line("40"));
        Assert.Equal(60, Named("Enemy").GetComponent<Enemy>().health);
    }

    [Fact]
    public void Enemies()
    {
        Assert.Contains("health 5", WalkTo(23.1f));
        Named("Enemy").GetComponent<Enemy>().TakeDamage(100);
        Named("Boss").GetComponent<Enemy>().TakeDamage(200);
        Line("");
        Assert.True(Named("Enemy") == null && Named("HeartContainer(Clone)").transform.position.x == 30f);
    }

    [Fact]
    public void HurtAndDying()
    {
        Assert.Contains("health 5", WalkTo(23.1f));
        Line("");
        Assert.True(Find<Animator>().GetBool("Hurt") && Find<Rigidbody2D>().velocity.x < 0f);
        Assert.Contains("health 0 of 4 hearts", WalkTo(96f));
        Assert.Contains("x 0.00 y 0.00 | health 6 of 3 hearts | score 1 | deaths 1", Line("55"));
    }

    [Fact]
    public void Pickups()
    {
        Assert.Contains("score 1 | deaths 0 | keys 1", WalkTo(7f));
        Assert.DoesNotContain(GameObject.all, g => g.name == "Gem" && g.activeSelf);
        WalkTo(35f);
        Find<Health>().health = 3;
        Assert.Contains("health 8 of 4 hearts", WalkTo(41f));
        Find<Health>().health = 20;
        Assert.Contains("health 8 of 4", Line(""));
    }

    [Fact]
    public void ScoreAndDeathsOnScreen()
    {
        WalkTo(5f);
        Find<GameManager>().AddToDeaths(1);
        Find<GameManager>().EndGame();
        Assert.Contains("score 1 | deaths 1", Line("55"));
    }

    [Fact]
    public void Lever()
    {
        string shown = WalkTo(45.5f) + WalkTo(43f, "a") + WalkTo(45.5f);
        Assert.Single(shown.Split("LeverActivated").Skip(1));
        Assert.True(Named("Lever").GetComponent<SpriteRenderer>().sprite.name == "LeverOn" && Named("LeverEffector") == null);
    }

    [Fact]
    public void OneWayPlatform()
    {
        WalkTo(9f);
        Assert.Contains("y 2.00", Line("d space 30") + Line("s 10"));
        Assert.Contains("y 0.00", Line("s 20") + Line("space"));
        Assert.Equal(0f, Find<PlatformEffector2D>().rotationalOffset);
    }

    [Fact]
    public void WindArea()
    {
        WalkTo(52f);
        Assert.Equal(4f, Find<Rigidbody2D>().gravityScale);
        WalkTo(62f);
        Assert.Equal(17f, Find<Rigidbody2D>().gravityScale);
    }

    [Fact]
    public void Rooms()
    {
        WalkTo(76.5f);
        GameObject torch = Named("RoomTorch");
        Line("d space 20");
        Assert.True(torch.activeSelf);
        WalkTo(76f, "a");
        WalkTo(79f);
        Assert.False(torch.activeSelf);
    }

    [Fact]
    public void Parallax()
    {
        WalkTo(42f);
        Assert.Equal(20f + Named("Main Camera").transform.position.x / 2f, Named("Background").transform.position.x, 3);
    }

    [Fact]
    public void Sounds()
    {
        WalkTo(0f);
        AudioManager audio = Find<AudioManager>();
        audio.Play("GemPickup");
        Assert.True(audio.IsThisSoundPlaying(2));
        Assert.InRange(audio.sounds[2].source.volume, 0.95f, 1.05f);
        Assert.InRange(audio.sounds[2].source.pitch, 0.95f, 1.05f);
        Line("15");
        Assert.False(audio.IsThisSoundPlaying(2));
        audio.Play("GemPickup");
        audio.Stop("GemPickup");
        Assert.False(audio.IsThisSoundPlaying(2));
    }

    [Fact]
    public void ShakeAndFreeze()
    {
        WalkTo(0f);
        Freezer.Instance.Freeze();
        Line("3");
        Assert.Equal(0f, Time.timeScale);
        Line("3");
        Assert.Equal(1f, Time.timeScale);
        CameraShaker.Instance.ShakeCamera(1f, 0.2f);
        Line("");
        Assert.NotEqual(0f, Named("Main Camera").transform.position.x);
        Line("11");
        Assert.Equal(0f, Named("Main Camera").transform.position.x);
    }

    [Fact]
    public void RandomItem()
    {
        WalkTo(0f);
        RandomItem randomItem = Find<RandomItem>();
        var drawn = Enumerable.Range(0, 4000).Select(i => randomItem.GetRandomItem().name).ToList();
        Assert.True(!drawn.Contains("Key") && drawn.Count(name => name == "Gem") is > 2800 and < 3200);
        Assert.Equal("HeartContainer", randomItem.BossDrop().name);
    }
}
