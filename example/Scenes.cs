using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The host's part of the game: builds the objects of the menu and of a stage, with their fields
/// set, as loading the editor's scenes would. Art and sounds are blank placeholders with a name.
/// </summary>
public static class Scenes
{
    public static readonly string[] Characters = { "Rex", "Luna", "Bolt" };
    /// <summary>
    /// Stages doubles as the scene names registered below and as the list the menu's stage switcher
    /// picks from, so its order must match those registrations.
    /// </summary>
    public static readonly string[] Stages = { "JamGame", "Night" };

    public static void Register()
    {
        // Scene 1 is Stages[0] and scene 2 is Stages[1]; the two stages differ only in the names
        // of their two backgrounds.
        Engine.Register(0, "Menu", Menu);
        Engine.Register(1, Stages[0], () => Stage("Sky", "Hills"));
        Engine.Register(2, Stages[1], () => Stage("Stars", "City"));
    }

    static GameObject Make(string name, float x = 0, float y = 0, string tag = "Untagged", Transform parent = null)
    {
        var go = new GameObject(name) { tag = tag };
        // The parent is set before the position, so x and y are taken relative to the parent when
        // there is one.
        go.transform.parent = parent;
        go.transform.localPosition = new Vector3(x, y, 0);
        return go;
    }

    static List<Sprite> Sprites(IEnumerable<string> names) => names.Select(n => new Sprite { name = n }).ToList();

    static Text Label(string name, string text, Transform parent = null)
    {
        var label = Make(name, parent: parent).AddComponent<Text>();
        label.text = text;
        return label;
    }

    static void Menu()
    {
        // A DataController already in the scene is found by its tag and reused, so only one
        // exists; a new one is made only when none is found.
        var kept = GameObject.FindGameObjectWithTag("DataController");
        var data = kept != null ? kept.GetComponent<DataController>() : Make("DataController", tag: "DataController").AddComponent<DataController>();

        var menu = Make("Menu");
        var song = menu.AddComponent<AudioSource>();
        song.clip = new AudioClip { name = "Menu song", length = 120 };
        song.loop = true;
        var controller = menu.AddComponent<MenuController>();
        controller.dataController = data;
        controller.volumeSlider = Slider("Volume", 10, controller.ChangeVolume);
        controller.resolutionSlider = Slider("Resolution", 4, controller.ChangeResolution);
        controller.qualitySlider = Slider("Quality", 1, controller.ChangeQuality);
        Make("Play").AddComponent<Button>().onClick.AddListener(controller.LoadLevel);
        Make("Exit").AddComponent<Button>().onClick.AddListener(controller.ExitGame);

        Switcher("Windowed", StringSwitcher.SwitcherType.BOOLEAN, "Fullscreen", "Windowed", "Fullscreen", controller);
        Switcher("Mode", StringSwitcher.SwitcherType.MODE, "Time attack", "Lives", "Time attack", controller);
        Switcher("Number", StringSwitcher.SwitcherType.NUM, "Fewer", "More", "5", controller);

        var first = PlayerSelect("Player1Select", true, controller);
        var second = PlayerSelect("Player2Select", false, controller);
        // Each selector is linked to the other only after both exist, because the link goes both
        // ways.
        first.otherPlayer = second;
        second.otherPlayer = first;

        var stage = Make("Stage");
        stage.AddComponent<Button>();
        var scenario = stage.AddComponent<ScenarioSwitcher>();
        scenario.container = stage.AddComponent<Image>();
        scenario.arrayImages = Sprites(Stages);
        scenario.arraySceneNames = Stages.ToList();
        scenario.menuController = controller;
        // The shown image starts as the first stage, matching the first entry of arraySceneNames.
        scenario.container.sprite = scenario.arrayImages[0];
    }

    static Slider Slider(string name, float max, Action changed)
    {
        var slider = Make(name).AddComponent<Slider>();
        slider.maxValue = max;
        // The slider's new value is dropped; only the call reaches the controller.
        slider.onValueChanged.AddListener(value => changed());
        return slider;
    }

    static void Switcher(string name, StringSwitcher.SwitcherType type, string left, string right, string shown, MenuController controller)
    {
        var go = Make(name);
        go.AddComponent<Button>();
        var switcher = go.AddComponent<StringSwitcher>();
        switcher.type = type;
        switcher.leftString = left;
        switcher.rightString = right;
        switcher.menuController = controller;
        Label(name + "Label", shown, go.transform);
    }

    static PlayerSwitcher PlayerSelect(string name, bool firstPlayer, MenuController controller)
    {
        var go = Make(name);
        go.AddComponent<Button>();
        var switcher = go.AddComponent<PlayerSwitcher>();
        switcher.container = go.AddComponent<Image>();
        switcher.firstPlayer = firstPlayer;
        switcher.arrayImages = Sprites(Characters);
        switcher.menuController = controller;
        return switcher;
    }

    static void Stage(string far, string near)
    {
        var sound = Make("AudioManager").AddComponent<SoundManager>();
        sound.Sounds = new[]
        {
            null, Sound("Shot", 0.3f), Sound("Spread shot", 0.3f), Sound("Explosion", 1), Sound("Hit", 0.2f),
            Sound("Jump", 0.3f), Sound("Glitch", 0.4f), Sound("Music", 90, true),
        };
        var fons1 = Make("Fons1");
        fons1.AddComponent<SpriteRenderer>().sprite = new Sprite { name = far };
        var fons2 = Make("Fons2");
        fons2.AddComponent<SpriteRenderer>().sprite = new Sprite { name = near };

        var explosion = Prefab("Explosion", "Untagged");
        var flash = Prefab("ShootExplosion", "Untagged");
        var grenade = Prefab("Grenade", "Grenade");
        grenade.AddComponent<ThrowableScript>().BumAnim = explosion;
        grenade.AddComponent<Rigidbody2D>();
        grenade.AddComponent<CircleCollider2D>().radius = 0.08f;
        // Both players share this array and its order: bullet, grenade, spread, burst.
        GameObject[] weapons = { Bullet("Bullet"), grenade, Bullet("SpreadBullet"), Bullet("BurstBullet") };

        // A player's shots start clear of its own collider, on either side.
        var (p1, hand1, spot1) = Player("Player1", -6);
        var ps1 = p1.AddComponent<PlayerScript>();
        (ps1.Hand, ps1.ShootSpot, ps1.myAnim, ps1.Weapons, ps1.shootExplosion) = (hand1, spot1, p1.GetComponent<Animator>(), weapons, flash);
        var (p2, hand2, spot2) = Player("Player2", 6);
        var ps2 = p2.AddComponent<PlayerScript2>();
        (ps2.Hand, ps2.ShootSpot, ps2.myAnim, ps2.Weapons, ps2.shootExplosion) = (hand2, spot2, p2.GetComponent<Animator>(), weapons, flash);

        var cam = Make("Main Camera", 0, 0, "MainCamera");
        // A camera at z = -10 sits in front of the sprites at z = 0.
        cam.transform.position = new Vector3(0, 0, -10);
        var follow = cam.AddComponent<CameraScript>();
        (follow.P1, follow.P2, follow.Fons1, follow.Fons2) = (p1, p2, fons1, fons2);
        follow.myCam = cam.AddComponent<Camera>();
        follow.distanceCap = 8;

        var manager = Make("Manager").AddComponent<Manager>();
        (manager.p1, manager.p2, manager.cam, manager.Fondo1, manager.Fondo2) = (p1, p2, cam, fons1, fons2);
        (manager.Respawn1, manager.Respawn2) = (Make("Respawn1", -6, 3), Make("Respawn2", 6, 3));
        manager.playerNames = Characters;
        manager.playerSprites = Sprites(Characters).ToArray();
        (manager.time, manager.P1Name, manager.P2Name) = (Label("Time", ""), Label("Name1", ""), Label("Name2", ""));
        manager.winner = Make("Winner").AddComponent<Image>();
        manager.winner.gameObject.SetActive(false);
        (manager.p1Win, manager.p2Win) = (new Sprite { name = "Player 1 wins" }, new Sprite { name = "Player 2 wins" });

        var canvas = Make("Canvas").AddComponent<CanvasManager>();
        (canvas.Player1, canvas.Player2, canvas.Manager) = (p1, p2, manager.gameObject);
        (canvas.Lives1, canvas.Lives2, canvas.Ammo1, canvas.Ammo2) = (Label("Lives1", ""), Label("Lives2", ""), Label("Ammo1", ""), Label("Ammo2", ""));
        (canvas.Health1, canvas.Health2, canvas.Name1, canvas.Name2) = (Label("Health1", ""), Label("Health2", ""), manager.P1Name, manager.P2Name);

        var lag = Make("LagSystem");
        var lag1 = lag.AddComponent<LagSystem>();
        (lag1.player1, lag1.player2) = (p1, p2);
        var lag2 = lag.AddComponent<LagSystemP2>();
        (lag2.player1, lag2.player2) = (p1, p2);

        // The ground's top is y = 0: its trigger lies inside the bottom of its solid box, where no
        // body reaches, so nothing passes through the ground. The platform's top is 2.5: its
        // trigger reaches a little above it, so that a body standing there stays inside it, and
        // low enough for a jump from the ground to enter it from below.
        Ground("Ground", 0, -1, 60, 2, 0.5f, -0.75f);
        // For example, the platform's solid spans y 2.0 to 2.5 and its trigger 1.3 to 3.0; the
        // ground's solid spans -2 to 0 and its trigger -2 to -1.5.
        Ground("Platform", 0, 2.25f, 4, 0.5f, 1.7f, -0.1f);
        // The pickup spans y 0.2 to 0.6, inside the height of a player standing on the ground, who
        // spans 0 to 1.2.
        var pickup = Make("Pickup", 0, 0.4f, "pickup").AddComponent<BoxCollider2D>();
        pickup.size = new Vector2(0.4f, 0.4f);
        pickup.isTrigger = true;
    }

    /// <summary>
    /// Looped sounds play at a fixed volume of 0.5 and pitch of 1; one-shots vary, with volume 0.8
    /// to 1 and pitch 0.9 to 1.1.
    /// </summary>
    static SimpleAudioEvent Sound(string clip, float length, bool loop = false) => new SimpleAudioEvent
    {
        clips = new[] { new AudioClip { name = clip, length = length } },
        volume = new RangedFloat { minValue = loop ? 0.5f : 0.8f, maxValue = loop ? 0.5f : 1 },
        pitch = new RangedFloat { minValue = loop ? 1 : 0.9f, maxValue = loop ? 1 : 1.1f },
        loop = loop,
    };

    static GameObject Prefab(string name, string tag)
    {
        var go = Engine.Asset(Make(name, tag: tag));
        go.AddComponent<SpriteRenderer>();
        return go;
    }

    static GameObject Bullet(string name)
    {
        var bullet = Prefab(name, "Bullet");
        bullet.AddComponent<BulletScript>();
        // With no gravity, a bullet keeps its launch height.
        bullet.AddComponent<Rigidbody2D>().gravityScale = 0;
        bullet.AddComponent<BoxCollider2D>().size = new Vector2(0.15f, 0.08f);
        return bullet;
    }

    /// <summary>A player with its hand and the spot its shots start from.</summary>
    static (GameObject, GameObject, GameObject) Player(string name, float x)
    {
        var player = Make(name, x, 3, "Player");
        var body = player.AddComponent<Rigidbody2D>();
        (body.mass, body.gravityScale, body.constraints) = (1.5f, 3, RigidbodyConstraints2D.FreezeRotation);
        // Half the 1.2 height, 0.6, is where the centre rests on ground whose top is y = 0.
        player.AddComponent<BoxCollider2D>().size = new Vector2(0.2f, 1.2f);
        player.AddComponent<SpriteRenderer>().flipX = true;
        player.AddComponent<Animator>();
        // Facing left, as the scripts start (facedLeft true, which shoots to the left).
        var hand = Make("Hand", -0.165f, -0.07f, parent: player.transform);
        hand.AddComponent<SpriteRenderer>().flipX = true;
        // For example, the collider's left edge is at -0.1; a bullet 0.15 wide centred on the spot
        // at -0.195 reaches only -0.12, so it starts clear.
        return (player, hand, Make("ShootSpot", -0.195f, -0.09f, parent: player.transform));
    }

    static void Ground(string name, float x, float y, float width, float height, float triggerHeight, float triggerOffset)
    {
        var ground = Make(name, x, y, "Ground");
        ground.AddComponent<BoxCollider2D>().size = new Vector2(width, height);
        var trigger = ground.AddComponent<BoxCollider2D>();
        (trigger.size, trigger.offset, trigger.isTrigger) = (new Vector2(width, triggerHeight), new Vector2(0, triggerOffset), true);
    }
}
