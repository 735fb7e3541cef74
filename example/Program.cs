// The game's start, doing the engine's part: it builds the two scenes as their scene files would, runs the frames
// each input line types, and prints what a player sees.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.SceneManagement;
using Object = UnityEngine.Object;
using static PickupItem.PickupObject;

Game.Start();
Console.WriteLine(Game.Show());
// Reads lines until standard input ends or something calls Application.Quit. Each line runs its
// frames and prints the view that results.
for (string line; !Application.hasQuit && (line = Console.ReadLine()) != null;)
{
    Console.WriteLine(Game.Line(line));
}

/// <summary>
/// Drives the game from text. Start builds scene 0 through Engine, which stores Build as the scene
/// builder. Line turns a typed line into menu actions, held keys and a frame count. Show renders
/// the current scene as one line of text.
/// </summary>
public static class Game
{
    /// <summary>
    /// Shared by the options menu built in scene 0 and by Show, which reads its Vol value.
    /// </summary>
    public static readonly AudioMixer mixer = new();
    /// <summary>
    /// Holds the last volume printed and starts at 0. Show adds the volume only when the mixer's
    /// value differs from it, so a reading of exactly 0 dB is not printed until some other value
    /// has been.
    /// </summary>
    static float shownVolume;

    public static void Start()
    {
        // The pause flag is static, and Engine.Start resets only objects, sounds, time scale and
        // quit. A new game must therefore clear the flag here, or a pause from an earlier game
        // would carry over.
        PauseMenu.gameIsPaused = false;
        Engine.Start(Build);
    }

    /// <summary>
    /// Words are read left to right. Menu words act at once, a number sets how many frames to run
    /// (the last number wins), and a key name, in any case, is held through every frame of the
    /// line. For example, "d 10 mouse0" holds D and Mouse0 for ten frames, while an empty line runs
    /// one frame with nothing held. An unknown word returns its message without running any frame,
    /// though menu words before it have already acted.
    /// </summary>
    public static string Line(string line)
    {
        var keys = new List<KeyCode>();
        int frames = 1;
        // Both menus are looked up once, before the words are read, so every word in a line sees
        // the scene as it was when the line began.
        MainMenu menu = Object.FindObjectOfType<MainMenu>();
        PauseMenu pause = Object.FindObjectOfType<PauseMenu>();
        // Whether the game is paused comes from whether the pause panel is showing, not from
        // PauseMenu.gameIsPaused.
        bool paused = pause != null && pause.pauseMenuUI.activeSelf;
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        for (int i = 0; i < words.Length; i++)
        {
            // The word quit goes to the main menu when one exists and to the pause menu only when
            // paused. With neither menu present it fails both parses and is reported as unknown.
            // The word volume takes the next word as its value.
            if (words[i] == "volume" && menu != null) Object.FindObjectOfType<OptionsMenu>().SetVolume(float.Parse(words[++i]));
            else if (words[i] == "play" && menu != null) menu.PlayGame();
            else if (words[i] == "quit" && menu != null) menu.QuitGame();
            else if (words[i] == "resume" && paused) pause.Resume();
            else if (words[i] == "menu" && paused) pause.LoadMenu();
            else if (words[i] == "quit" && paused) pause.QuitGame();
            else if (int.TryParse(words[i], out int count)) frames = count;
            else if (Enum.TryParse(words[i], true, out KeyCode key)) keys.Add(key);
            else return "unknown word: " + words[i];
        }
        // Frames stop as soon as Application.Quit has been called, so a quit partway through a
        // line skips the remaining frames.
        for (int frame = 0; frame < frames && !Application.hasQuit; frame++)
        {
            Engine.Frame(keys);
        }
        return Show();
    }

    /// <summary>
    /// With no Health component in the live scene the view is just menu, still followed by keys and
    /// flags. In the level it also shows position, health, score and deaths. Sounds and a changed
    /// volume are each reported once, so every call shows only what happened since the previous
    /// one.
    /// </summary>
    public static string Show()
    {
        GameManager game = Object.FindObjectOfType<GameManager>();
        Health player = Object.FindObjectOfType<Health>();
        // The third format section handles values that round to zero, so a position of -0.001
        // prints as 0.00 rather than -0.00.
        string shown = player == null ? "menu" : $"level | player x {player.transform.position.x:0.00;-0.00;0.00} y {player.transform.position.y:0.00;-0.00;0.00}"
            + $" | health {player.health} of {player.numOfHearts} hearts | score {game.scoreText?.text} | deaths {game.deathsText?.text}";
        shown += " | keys " + game.numOfKeys + (PauseMenu.gameIsPaused ? " | paused" : "") + (Application.hasQuit ? " | quit" : "");
        if (mixer.GetFloat("Vol", out float volume) && volume != shownVolume)
        {
            shown += $" | volume {shownVolume = volume:0.0} dB";
        }
        if (AudioSource.played.Count > 0)
        {
            shown += " | sounds: " + string.Join(", ", AudioSource.played);
            // Clearing the list after reporting means the next view lists only new sounds.
            AudioSource.played.Clear();
        }
        return shown;
    }

    /// <summary>
    /// Scene 0 becomes the main menu and any other index becomes the level, with a GameManager in
    /// both. Fields are set right after AddComponent, which is early enough because behaviours get
    /// Awake only in the next frame.
    /// </summary>
    static void Build(int scene)
    {
        Make("GameManager").AddComponent<GameManager>();
        if (scene == 0)
        {
            Make("MainMenu").AddComponent<MainMenu>();
            Make("OptionsMenu").AddComponent<OptionsMenu>().mixer = mixer;
            Make("LevelLoader").AddComponent<LevelLoader>();
            return;
        }
        GameObject player = Make("Player", layer: "Player");
        player.tag = "Player";
        Rigidbody2D body = player.AddComponent<Rigidbody2D>();
        body.gravityScale = 17f;
        // The circle is added first, so Rigidbody2D.Step, which takes the first Collider2D, lands
        // on it. Its bottom is y + 0.25 - 0.25 = y, so the player rests at y 0 on ground whose top
        // is -0.5 + 0.5 = 0.
        Collide<CircleCollider2D>(player, 0.5f, 0.5f, false, 0.25f);
        Collide<BoxCollider2D>(player, 0.8f, 1f, false, 1f);
        player.AddComponent<Animator>();
        player.AddComponent<SpriteRenderer>();
        player.AddComponent<Health>();
        CharacterController2D controller = player.AddComponent<CharacterController2D>();
        PlayerMovement movement = player.AddComponent<PlayerMovement>();
        PlayerCombat combat = player.AddComponent<PlayerCombat>();
        player.AddComponent<PlayerAnimatorController>();
        // Children are placed relative to the player: the ground check sits at the player's origin
        // and the attack point at local (0.8, 1).
        controller.groundCheck = Make("GroundCheck", parent: player).transform;
        controller.whatIsGround = LayerMask.GetMask("Ground");
        movement.dust = Make("Dust", parent: player).AddComponent<ParticleSystem>();
        combat.attackPoint = Make("AttackPoint", 0.8f, 1f, parent: player).transform;
        combat.attackPoint.gameObject.tag = "AttackPoint";
        // Because this capsule is a trigger, the landing step never treats it as ground; it only
        // produces trigger messages.
        Collide<CapsuleCollider2D>(combat.attackPoint.gameObject, 0.5f, 1f, true, 0f);
        combat.enemyLayers = LayerMask.GetMask("Enemies");
        // As a child of the player, the camera moves with it.
        GameObject mainCamera = Make("Main Camera", parent: player).AddComponent<CameraShaker>().gameObject;

        // The ground spans x -20 to 120 with its top at y 0.
        Make("Ground", 50f, -0.5f, 140f, 1f, layer: "Ground");
        // The platform's top is at 1.75 + 0.25 = 2, the height the jump tests expect when the
        // player stands on it.
        Make("Platform", 12f, 1.75f, 4f, 0.5f, layer: "Ground").AddComponent<PlatformEffector2D>().gameObject.AddComponent<OneWayPlatform>();
        Pickup("Gem", 4f, GEM);
        Pickup("Key", 6f, KEY);
        Make("Enemy", 24f, 0.5f, 1f, 1f, true, "Enemies").AddComponent<Enemy>();
        Enemy boss = Make("Boss", 30f, 1f, 2f, 2f, true, "Enemies").AddComponent<Enemy>();
        boss.health = 200;
        boss.isBoss = true;
        Pickup("SmallHealth", 36f, SMALLHEALTH);
        Pickup("BigHealth", 38f, BIGHEALTH);
        Pickup("HeartContainer", 40f, HEARTCONTAINER);
        RandomItem randomItem = Make("RandomItem").AddComponent<RandomItem>();
        // These pickups are built inactive and serve as copies to draw from. With weights 3 and 1,
        // a gem comes about three draws in four; the key keeps Item's default weight.
        randomItem.items = [new Item { obj = Pickup("Gem", 0f, GEM, false), randomWeight = 3 }, new Item { obj = Pickup("SmallHealth", 0f, SMALLHEALTH, false), randomWeight = 1 }, new Item { obj = Pickup("Key", 0f, KEY, false) }];
        randomItem.bossDrop = new Item { obj = Pickup("HeartContainer", 0f, HEARTCONTAINER, false) };
        Lever lever = Make("Lever", 46f, 0.5f, 0.5f, 1f, true).AddComponent<SpriteRenderer>().gameObject.AddComponent<Lever>();
        lever.leverOn = new Sprite { name = "LeverOn" };
        lever.effector = Make("LeverEffector", 48f, 3f);
        Make("WindArea", 56f, 5f, 10f, 10f, true).AddComponent<WindArea>().playerRb = body;
        // The room is a trigger spanning x 67 to 77, and its torch starts switched off.
        GameObject room = Make("Room", 72f, 5f, 10f, 10f, true);
        room.AddComponent<RoomCamera>().player = movement;
        Make("RoomTorch", 0f, -4f, parent: room).SetActive(false);
        Make("Spikes", 84f, -0.25f, 2f, 0.5f, layer: "Hazards");
        Make("KillBox", 100f, -0.25f, 10f, 0.5f, layer: "KillBox");

        Parallax parallax = Make("Background").AddComponent<Parallax>();
        parallax.gameObject.AddComponent<SpriteRenderer>().sprite = new Sprite { bounds = new Bounds(new Vector3(), new Vector3(20f, 10f)) };
        parallax.cam = mainCamera;
        // The field is not public, so it is set by reflection, the way the scene file would set
        // it.
        typeof(Parallax).GetField("parallaxEffect", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(parallax, 0.5f);
        Make("Freezer").AddComponent<Freezer>();
        string[] sounds = ["PlayerSwordSwipe", "PlayerSwordHit", "GemPickup", "Low Health", "PlayerRun", "PlayerJump", "HeartContPickup", "HealthPickupSmall", "HealthPickupBig", "LeverActivated"];
        // Each sound gets a 0.3 s clip with the sound's own name, which AudioSource.Play then
        // reports; only PlayerRun loops.
        Make("AudioManager").AddComponent<AudioManager>().sounds = sounds.Select(s => new Sound { name = s, clip = new AudioClip { name = s, length = 0.3f }, volumeVarience = 0.1f, pitchVarience = 0.1f, loop = s == "PlayerRun" }).ToArray();
        Make("ScoreText").AddComponent<TMP_Text>().gameObject.AddComponent<SetScore>();
        Make("DeathsText").AddComponent<TMP_Text>().gameObject.AddComponent<SetDeaths>();
        PauseMenu pauseMenu = Make("Canvas").AddComponent<PauseMenu>();
        pauseMenu.pauseMenuUI = Make("PauseMenuUI", parent: pauseMenu.gameObject);
        // The pause panel starts hidden, so Line treats the game as not paused until the panel is
        // shown.
        pauseMenu.pauseMenuUI.SetActive(false);
    }

    /// <summary>
    /// The parent is set before localPosition, so x and y are relative to the parent. A width of 0
    /// means no collider, and height and isTrigger are then ignored.
    /// </summary>
    static GameObject Make(string name, float x = 0f, float y = 0f, float width = 0f, float height = 0f, bool isTrigger = false, string layer = "Default", GameObject parent = null)
    {
        var gameObject = new GameObject(name) { layer = LayerMask.NameToLayer(layer) };
        if (parent != null) gameObject.transform.parent = parent.transform;
        gameObject.transform.localPosition = new Vector3(x, y);
        if (width > 0f) Collide<BoxCollider2D>(gameObject, width, height, isTrigger, 0f);
        return gameObject;
    }

    /// <summary>
    /// offsetY raises the collider above the object's origin; the player's box, for example, sits 1
    /// up.
    /// </summary>
    static void Collide<T>(GameObject gameObject, float width, float height, bool isTrigger, float offsetY) where T : Collider2D, new()
    {
        T collider = gameObject.AddComponent<T>();
        collider.size = new Vector2(width, height);
        collider.offset = new Vector2(0f, offsetY);
        collider.isTrigger = isTrigger;
    }

    // A prefab is an asset, not in the scene: it stays inactive, and Instantiate makes active copies of it.
    static GameObject Pickup(string name, float x, PickupItem.PickupObject kind, bool active = true)
    {
        GameObject pickup = Make(name, x, 0.5f, 0.5f, 0.5f, true);
        pickup.AddComponent<Animator>();
        pickup.AddComponent<PickupItem>().currentObject = kind;
        // An inactive object is left out of GameObject.Live, so its behaviours get no messages and
        // FindObjectOfType skips it.
        pickup.SetActive(active);
        return pickup;
    }
}

// What the player's animator controller does: PlayerRun while the player moves on the ground.
public class PlayerAnimatorController : MonoBehaviour
{
    void Update()
    {
        Animator animator = GetComponent<Animator>();
        // PlayerRun plays only while Speed is above 0.01 and isJumping is false. A negative Speed
        // or any jump gives PlayerIdle.
        animator.Play(animator.GetFloat("Speed") > 0.01f && animator.GetBool("isJumping") == false ? "PlayerRun" : "PlayerIdle");
    }
}
