/*
 * Builds every object of the playable scene in code and wires the references between components
 * that the game scripts read. Node makes each object: one without a parent is switched off and
 * kept in roots, while Prefab takes its object back out of roots so it stays off and serves only
 * as a template for the spawner, tank and missile. The constructor builds services, prefabs, the
 * player, camera, manager and interface in that order, then switches every root on in creation
 * order. Wait drives the loop afterwards, and Program reads the public fields to run commands and
 * report state.
 */
using System.Collections.Generic;
using Kirnu;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using VoxelBusters.NativePlugins;

/// <summary>
/// Builds the scene that Unity would load: the objects are built inactive, their public fields wired,
/// then the roots are switched on, so Awake and OnEnable see the fields set. Art and sound are blank
/// placeholders with names only. The prefabs stay inactive, apart from the scene.
/// </summary>
public class Scene
{
    /// <summary>
    /// References to the main components, kept so Program can reach them; Show reads most of them.
    /// </summary>
    public menu menu;
    public loading loading;
    public gameManager manager;
    public spawner spawner;
    public challengeManager challenges;
    public playerMovement player;
    public BasicJoystick joystick;
    public fever fever;
    public MarvelousBloom bloom;
    public Inap store;
    public bgmusic music;
    public iOSHapticController haptics;
    public iOSBridge bridge;
    public particleMover mover;
    public GameObject dailyBonusPanel, freeGift;
    public Transform camera;
    /// <summary>
    /// Parentless objects that are not prefabs, in creation order; the last step of the constructor
    /// switches each of them on.
    /// </summary>
    readonly List<GameObject> roots = new List<GameObject>();

    /// <summary>
    /// A node without a parent is switched off and recorded as a root; a child is only parented and
    /// is not switched off here.
    /// </summary>
    GameObject Node(string name, GameObject parent = null, string tag = "Untagged")
    {
        var go = new GameObject(name) { tag = tag };
        if (parent == null) { go.SetActive(false); roots.Add(go); }
        else go.transform.SetParent(parent.transform);
        return go;
    }

    /// <summary>
    /// Switches an object off and returns it. This is for panels and popups that must stay hidden
    /// after the roots come on, since the final loop touches roots only.
    /// </summary>
    GameObject Off(GameObject go) { go.SetActive(false); return go; }

    /// <summary>
    /// Adds a component of type T on a new child node with the given name.
    /// </summary>
    T Ui<T>(string name, GameObject parent) where T : Component, new() => Node(name, parent).AddComponent<T>();

    /// <summary>
    /// One clip per name, in the given order. That order sets each clip's index in arrays such as
    /// spawner.copSpawnSfx and menu.btnSfx.
    /// </summary>
    static AudioClip[] Clips(params string[] names) => System.Array.ConvertAll(names, n => new AudioClip(n));

    /// <summary>
    /// A button carries Image, Button and btn components plus children named name, State and an
    /// index. Show treats the first child's active flag as the button's on state; 0 children gives
    /// none, as for playBtn.
    /// </summary>
    GameObject Button(string name, GameObject parent, int children)
    {
        var button = Node(name, parent);
        button.AddComponent<Image>();
        button.AddComponent<Button>();
        button.AddComponent<btn>();
        for (int i = 0; i < children; i++) Node(name + "State" + i, button);
        return button;
    }

    // A prefab: inactive, apart from the scene.
    GameObject Prefab(string name, string tag = "Untagged")
    {
        var go = Node(name, null, tag);
        // Node listed the object as a root because it has no parent; removing it keeps it switched
        // off after the final loop.
        roots.Remove(go);
        return go;
    }

    T Prefab<T>(string name, string tag, float radius) where T : Collider, new()
    {
        var collider = Prefab(name, tag).AddComponent<T>();
        collider.radius = radius;
        // Every collider made here is a trigger with the given radius.
        collider.isTrigger = true;
        return collider;
    }

    /// <summary>
    /// An effect prefab whose timedDisabler gets the delay: the explosion uses 1 s and the hit 0.5
    /// s.
    /// </summary>
    Transform Effect(string name, float delay)
    {
        var fx = Prefab(name);
        fx.AddComponent<timedDisabler>().delay = delay;
        return fx.transform;
    }

    /// <summary>
    /// Adds a tires node with two children, each with a trail and a tireUv of speed 1. It returns
    /// the trails for the vehicle's tireTrails; the player's are discarded.
    /// </summary>
    TrailRenderer[] Tires(GameObject vehicle)
    {
        var tires = Node("tires", vehicle);
        var trails = new TrailRenderer[2];
        for (int i = 0; i < 2; i++)
        {
            var tire = Node("tire" + i, tires);
            trails[i] = tire.AddComponent<TrailRenderer>();
            tire.AddComponent<tireUv>().speed = 1;
        }
        return trails;
    }

    /// <summary>
    /// Adds a damage node holding smoke and fire children, both switched off.
    /// </summary>
    void Damage(GameObject vehicle)
    {
        var damage = Node("damage", vehicle);
        Off(Node("smoke", damage));
        Off(Node("fire", damage));
    }

    /// <summary>
    /// An Enemy-tagged trigger box of radius 1 with a Rigidbody, red and blue siren lights and a
    /// speed range of 7 to 9. The cop gets health 5 and score 10, the swat 8 and 20.
    /// </summary>
    Transform Cop(string name, enemy.type type, int health, int score, Transform explosion, Transform hit)
    {
        var collider = Prefab<BoxCollider>(name, "Enemy", 1);
        var car = collider.gameObject;
        car.AddComponent<Rigidbody>();
        var sirens = Node("sirens", car);
        var cop = car.AddComponent<enemy>();
        cop.copType = type;
        cop.minSpeed = 7;
        cop.maxSpeed = 9;
        cop.health = health;
        cop.score = score;
        cop.sireLights = new[] { Node("red", sirens), Node("blue", sirens) };
        cop.tireTrails = Tires(car);
        Damage(car);
        cop.explosionFx = explosion;
        cop.hitFx = hit;
        return car.transform;
    }

    public Scene()
    {
        // A new launch: no music object survives from an earlier one.
        bgmusic.instance = null;
        // Three products, set before any game object or component is created.
        NPSettings.Billing.Products = new[]
        {
            new BillingProduct { ProductIdentifier = "com.game.noads", Price = 1.99f, CurrencyCode = "USD" },
            new BillingProduct { ProductIdentifier = "com.game.premiumpack", Price = 2.99f, CurrencyCode = "USD" },
            new BillingProduct { ProductIdentifier = "com.game.premiumbundle", Price = 4.99f, CurrencyCode = "USD" },
        };

        // Services and music.
        var musicObject = Node("bgmusic");
        // Four sources on one object: the click first at volume 1, then three tracks at 0.3, 0.08
        // and 0. Program.Show relies on this order when it skips the first.
        var tracks = Clips("click", "music1", "music2", "music3");
        float[] volumes = { 1, 0.3f, 0.08f, 0 };
        for (int i = 0; i < 4; i++)
        {
            var source = musicObject.AddComponent<AudioSource>();
            source.clip = tracks[i];
            source.volume = volumes[i];
        }
        music = musicObject.AddComponent<bgmusic>();
        haptics = Node("haptics").AddComponent<iOSHapticController>();
        Node("advert").AddComponent<advert>();
        bridge = Node("iOSBridge").AddComponent<iOSBridge>();

        // Prefabs and effects.
        Transform explosion = Effect("explosion", 1), hit = Effect("hit", 0.5f);
        var missileCollider = Prefab<BoxCollider>("missile", "Enemy", 0.5f);
        // The missile's collider starts disabled and is handed to the missile as bcol, with a life
        // time of 5.
        missileCollider.enabled = false;
        missileCollider.gameObject.AddComponent<Rigidbody>();
        var missile = missileCollider.gameObject.AddComponent<missile>();
        missile.speed = 10;
        missile.explosionFx = explosion;
        missile.bcol = missileCollider;
        missile.lifeTime = 5;

        var tankObject = Prefab<BoxCollider>("tank", "Enemy", 1.5f).gameObject;
        tankObject.AddComponent<Rigidbody>();
        var tankScript = tankObject.AddComponent<tank>();
        // The tank is given the muzzle child as missileSpawnLoc and the missile prefab as missile,
        // shares the explosion and hit effects, and has health 12 and score 50.
        tankScript.missileSpawnLoc = Node("muzzle", tankObject).transform;
        Damage(tankObject);
        tankScript.speed = 5;
        tankScript.health = 12;
        tankScript.score = 50;
        tankScript.tireTrails = Tires(tankObject);
        tankScript.explosionFx = explosion;
        tankScript.hitFx = hit;
        tankScript.missile = missile.transform;

        // Unlike the other vehicles, the helicopter has no collider and no tag; it carries a rotor
        // sound and a spotLight child 6 units up.
        var heliObject = Prefab("helicopter");
        heliObject.AddComponent<Rigidbody>();
        heliObject.AddComponent<AudioSource>().clip = new AudioClip("rotor");
        var heli = heliObject.AddComponent<helicopter>();
        heli.speed = 9;
        heli.rotateSpeed = 100;
        heli.spotLight = Node("spotLight", heliObject).transform;
        heli.spotLight.localPosition = new Vector3(0, 6, 0);

        // The coin tag matters: playerMovement.OnTriggerEnter picks up only colliders tagged coin.
        var coin = Prefab<SphereCollider>("coin", "coin", 1).transform;

        // The player, its fever range and the camera.
        var playerObject = Node("player", null, "Player");
        playerObject.AddComponent<Rigidbody>();
        playerObject.AddComponent<SphereCollider>().radius = 1;
        player = playerObject.AddComponent<playerMovement>();
        // Off until gameManager.startGame enables it, so the player does not drive before a run
        // starts; the joystick below also starts off.
        player.enabled = false;
        player.speed = 8;
        player.turnSpeed = 120;
        player.health = 3;
        joystick = playerObject.AddComponent<BasicJoystick>();
        joystick.enabled = false;
        joystick.smoothness = 5;
        // The joystick target is a separate root, not a child of the player.
        joystick.target = Node("joystickTarget").transform;
        Node("model", playerObject);
        Node("lights", playerObject);
        Tires(playerObject);
        // A child trigger of radius 8 around the player carries the fever component; Show reports
        // its carsInProximity as cops in range.
        var range = Node("feverRange", playerObject);
        var rangeCollider = range.AddComponent<SphereCollider>();
        rangeCollider.radius = 8;
        rangeCollider.isTrigger = true;
        fever = range.AddComponent<fever>();
        fever.fillSpeed = 0.5f;
        fever.rangeCircle = Ui<Image>("rangeCircle", range);
        // Alpha 0 makes the range circle start invisible.
        fever.rangeCircle.color.a = 0;
        fever.feverSfx = Clips("feverOn", "feverOff");
        fever._speaker = range.AddComponent<AudioSource>();
        fever.gridMat = Node("grid").AddComponent<MeshRenderer>();
        fever.feverGridColor = new Color(1, 0, 1);

        var cameraObject = Node("camera");
        camera = cameraObject.transform;
        // The camera starts 20 up and 12 behind the origin and follows the player; its bloom is
        // also given to fever.
        camera.position = new Vector3(0, 20, -12);
        cameraObject.AddComponent<cameraFollow>().target = playerObject.transform;
        bloom = cameraObject.AddComponent<MarvelousBloom>();
        bloom.intensity = 0.5f;
        fever.bloomScript = bloom;

        // The manager.
        var managerObject = Node("manager", null, "manager");
        manager = managerObject.AddComponent<gameManager>();
        // gameManager finds the spawner with GetComponent in startGame and gameOver, so both must
        // sit on this object.
        spawner = managerObject.AddComponent<spawner>();
        // Disabled so that no cops or coins appear before startGame enables it.
        spawner.enabled = false;
        challenges = managerObject.AddComponent<challengeManager>();
        manager._speaker = managerObject.AddComponent<AudioSource>();
        manager.player = playerObject;
        manager.playerMovementScript = player;
        manager.joyStickScript = joystick;
        manager._cam = camera;
        manager.challengeManagerScript = challenges;
        manager.feverBonus = 25;
        // Back references to the manager for the player, fever and challenges.
        player.gameManagerScript = manager;
        fever.gameManagerScript = manager;
        challenges.gameManagerScript = manager;

        spawner.canPlayRadio = true;
        spawner.maxCops = 3;
        spawner.maxCoins = 3;
        spawner.coinsPooled = 6;
        // The spawner plays through the manager's audio source rather than its own.
        spawner._speaker = manager._speaker;
        spawner.copSpawnSfx = Clips("radio0", "radio1", "radio2", "radio3", "radio4", "radio5", "radio6");
        spawner.coinPrefab = coin;
        // Show's Alive(0) to Alive(3) report the prefabs in this order.
        spawner.copPrefab = new[]
        {
            Cop("cop", enemy.type.one, 5, 10, explosion, hit),
            Cop("swat", enemy.type.two, 8, 20, explosion, hit),
            heliObject.transform,
            tankObject.transform
        };
        // Ring places four cop spawn points 40 units out and six coin points 15 units out.
        spawner.spawnPoints = Ring("spawnPoints", 4, 40);
        spawner.coinSpawnPoints = Ring("coinSpawnPoints", 6, 15);

        // The interface.
        var canvas = Node("canvas");
        menu = canvas.AddComponent<menu>();
        canvas.AddComponent<ipadCustomSize>();
        menu.gameManagerScript = manager;
        menu.basicJoystickScript = joystick;
        menu.btnSfx = Clips("clickOn", "clickOff", "click");
        menu.menuPanel = Off(Node("menuPanel", canvas));
        menu.menuPanel.AddComponent<Image>();
        menu.gamePanel = Off(Node("gamePanel", canvas));
        menu.revivePanel = Off(Node("revivePanel", canvas));
        // One panel serves both menu and manager; gameManager.gameOver switches it on.
        menu.gameoverPanel = manager.gameoverPanel = Off(Node("gameoverPanel", canvas));
        menu.settingPanel = Off(Node("settingPanel", canvas));
        menu.shopPanel = Off(Node("shopPanel", canvas));
        // Each setting button has two state children; Show reads the first as on or off.
        menu.soundBtn = Button("soundBtn", menu.settingPanel, 2);
        menu.musicBtn = Button("musicBtn", menu.settingPanel, 2);
        menu.hapticBtn = Button("hapticBtn", menu.settingPanel, 2);
        // A plain node grouping the touch and joystick buttons, not a button itself.
        menu.controlBtn = Node("controlBtn", menu.settingPanel);
        Button("touchBtn", menu.controlBtn, 2);
        Button("joystickBtn", menu.controlBtn, 2);
        Button("playBtn", menu.menuPanel, 0);
        menu.gameControlVisuals = new[] { Node("touchVisual", menu.gamePanel), Node("joystickVisual", menu.gamePanel) };
        manager.joystickController = new[] { Off(Node("joystickBase", menu.gamePanel)), Off(Node("joystickKnob", menu.gamePanel)) };
        manager.scoreText = Ui<TextMeshProUGUI>("scoreText", menu.gamePanel);
        // Placed on the canvas rather than gamePanel, so the coin count shows outside a run;
        // gameManager.Start fills it from the saved coins value.
        manager.coinText = Ui<TextMeshProUGUI>("coinText", canvas);
        fever.barImage = Ui<Image>("feverBar", menu.gamePanel);
        fever.barImage.fillAmount = 0;
        fever.feverOverlay = Off(Node("feverOverlay", canvas));

        loading = Node("loading", canvas).AddComponent<loading>();
        // The loading bar starts empty, and loading is given the menu and daily bonus panels.
        loading.bar = Ui<Image>("loadingBar", loading.gameObject);
        loading.bar.fillAmount = 0;
        loading.menuPanel = menu.menuPanel;
        loading.dailyBonusPanel = dailyBonusPanel = Off(Node("dailyBonusPanel", canvas));
        freeGift = Node("freeGift", dailyBonusPanel);
        // The burst holds three bonusCoin children, moves within -100 to 100 on both axes, and
        // uses the coin text as coinParent.
        mover = Node("coinBurst", dailyBonusPanel).AddComponent<particleMover>();
        for (int i = 0; i < 3; i++) Node("bonusCoin" + i, mover.gameObject);
        mover.coins = new Transform[3];
        mover.minX = mover.minY = -100;
        mover.maxX = mover.maxY = 100;
        mover.coinParent = manager.coinText.transform;
        mover.defaultParent = mover.transform;
        mover.freeGift = freeGift;

        challenges.bar = Ui<Image>("challengeBar", menu.menuPanel);
        challenges.desc = Ui<TextMeshProUGUI>("challengeDesc", menu.menuPanel);
        challenges.numberText = Ui<TextMeshProUGUI>("challengeNumber", menu.menuPanel);
        // Challenge widgets live on the menu panel; the skip button, the effect and both popups
        // start hidden.
        challenges.skip = Off(Button("skipBtn", menu.menuPanel, 0));
        challenges.fx = Off(Node("challengeFx", canvas));
        challenges.sfx = new AudioClip("challengeDone");
        challenges.notificationPopup = Off(Node("challengePopup", canvas));
        challenges.challengeSkippedPopup = Off(Node("challengeSkippedPopup", canvas));

        store = Node("Inap", canvas).AddComponent<Inap>();
        // The no-ads button has no state children and the premium bundle button has one; Show
        // reports each as buyable while it is interactable.
        store.noAdBuyBtn = Button("noAdsBtn", menu.shopPanel, 0).GetComponent<Button>();
        store._noAdBuyBtn = Button("premiumBundleBtn", menu.shopPanel, 1).GetComponent<Button>();

        // One object each for the effects.
        var changer = Node("colourChanger");
        changer.AddComponent<MeshRenderer>();
        changer.AddComponent<colocChanger>().colors = new[] { new Color(1, 0, 0), new Color(0, 1, 0), new Color(0, 0, 1) };
        var glow = Node("glow").AddComponent<glowTween>();
        glow.childGlow = Node("glowLight", glow.gameObject).transform;
        glow.offset = 100;
        glow.speed = 1;
        glow.minDelay = 1;
        glow.maxDelay = 2;
        var overlay = Node("overlay");
        overlay.AddComponent<Image>();
        overlay.AddComponent<growOverlay>().colors = new[] { new Color(1, 0, 1, 0.3f), new Color(0, 1, 1, 0.3f) };
        var sprites = Node("spriteAnimation").AddComponent<spriteAnimation>();
        sprites.img = sprites.gameObject.AddComponent<Image>();
        sprites.imgs = new[] { new Sprite("frame0"), new Sprite("frame1"), new Sprite("frame2") };
        var road = Node("road").AddComponent<uvScroll>();
        road.mr = road.gameObject.AddComponent<MeshRenderer>();
        road.speed = 0.5f;

        // Roots come on in the order they were made, so bgmusic, whose static instance was cleared
        // above, is switched on first.
        foreach (var root in roots) root.SetActive(true);
    }

    Transform Ring(string name, int count, float distance)
    {
        var ring = Node(name);
        for (int i = 0; i < count; i++)
        {
            // Points are spread evenly on a circle. With count 4 and distance 40, i = 0 to 3 gives
            // about (0,1,40), (40,1,0), (0,1,-40) and (-40,1,0).
            float angle = i * 2 * Mathf.PI / count;
            Node(name + i, ring).transform.position = new Vector3(Mathf.Sin(angle) * distance, 1, Mathf.Cos(angle) * distance);
        }
        return ring.transform;
    }

    /// <summary>Runs frames of 1/60 s for the given time.</summary>
    public static void Wait(float seconds)
    {
        // seconds * 60 is rounded to whole frames. wait 1 runs 60 frames, while a time under 1/120
        // s, or a negative one, runs none.
        for (int i = 0; i < System.Math.Round(seconds * 60); i++) PlayerLoop.Frame(1 / 60f);
    }
}
