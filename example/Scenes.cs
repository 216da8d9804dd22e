/*
 * Builds in code the objects a Unity scene would hold. Boot makes a new world, registers a factory
 * for each prefab name and registers BuildLevel as the level loader, then builds the first scene
 * around the splash screen. BuildLevel gives every level number the same layout. Only level 0,
 * which adds the swipe hint and sets isZeroLevel, and LAST_LEVEL, which adds the last screen and
 * sets isLastLevel, differ. Item, Placeholder, Sprite and Detonator are the small builders the
 * layout is made from.
 */
using UnityEngine;

/// <summary>
/// Unity's part of the game, done in code: the prefabs, the first scene and one plain layout for
/// levels 0 to 80 (engine scenes are not written). World x/z are screen pixels of the 768-high
/// design; on a 1024×768 screen a world point is the screen pixel of the same x and y.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// BuildLevel adds the last screen and sets MainGame.isLastLevel only for this level number.
    /// </summary>
    public const int LAST_LEVEL = 80;

    /// <summary>A new world with the prefabs, the level loader and the first scene.</summary>
    public static void Boot(string _dataPath, bool _debug, int _width = 1024, int _height = 768)
    {
        Engine.NewWorld(_dataPath, _width, _height);
        RegisterPrefabs();
        Engine.RegisterLevelLoader(BuildLevel);
        // The lambda is the first scene's content; the two debug objects are added only when
        // Program saw --debug.
        Engine.BuildScene(() =>
        {
            Camera();
            GameObject first = new GameObject("PreSplashScreen");
            first.AddComponent<PreSplashScreen>();
            first.AddComponent<TrackerMain>();
            first.AddComponent<ScreensizeAndQualityManager>();
            if (_debug)
            {
                new GameObject("DeleteProgressGUI").AddComponent<DeleteProgressGUI>();
                new GameObject("ResetSocial").AddComponent<ResetSocial>();
            }
        });
    }

    /// <summary>
    /// Makes an object at world (x, 0, z) with one scale on all axes. Any tag but "Untagged" also
    /// gets a SphereCollider, the collider DropMain.OnTriggerEnter sorts by tag; the background and
    /// a detonator's BG disc are made Untagged and take none.
    /// </summary>
    static GameObject Item(string _name, string _tag, Transform _parent, float _x, float _z, float _scale)
    {
        GameObject go = new GameObject(_name);
        go.tag = _tag;
        go.transform.parent = _parent;
        // The position is set after the parent as a world position, so a child lands on the given
        // x/z wherever its parent stands; Detonator puts its BG at the detonator's own point this
        // way.
        go.transform.position = new Vector3(_x, 0, _z);
        go.transform.localScale = new Vector3(_scale, _scale, _scale);
        if (_tag != "Untagged")
        {
            go.AddComponent<SphereCollider>();
        }
        return go;
    }

    /// <summary>
    /// An Item that is also drawn: a renderer whose material takes _color, and an empty MeshFilter.
    /// </summary>
    static GameObject Placeholder(string _name, string _tag, Transform _parent, float _x, float _z, float _scale, Color _color)
    {
        GameObject go = Item(_name, _tag, _parent, _x, _z, _scale);
        go.AddComponent<MeshRenderer>().material.color = _color;
        go.AddComponent<MeshFilter>();
        return go;
    }

    static tk2dSprite Sprite(GameObject _go)
    {
        _go.AddComponent<MeshRenderer>();
        return _go.AddComponent<tk2dSprite>();
    }

    /// <summary>
    /// A clip with a name only and no sound data.
    /// </summary>
    static AudioClip Clip(string _name)
    {
        return new AudioClip { name = _name };
    }

    /// <summary>
    /// Each factory returns the root of a new instance; the names are the strings the game loads,
    /// as BuildLevel does for Portal, LevelSelectPrefab, Marker and MarkerBlue.
    /// </summary>
    static void RegisterPrefabs()
    {
        Engine.Prefab("Drop", () =>
        {
            GameObject drop = Item("Drop", "Drop", null, 0, 0, 20);
            // Item placed it at y 0; it is lifted to 2, and DropMain keeps that y as it moves on
            // x/z only.
            drop.transform.position = new Vector3(0, 2, 0);
            drop.AddComponent<Rigidbody>();
            drop.AddComponent<DropMain>();
            return drop;
        });
        Engine.Prefab("Projectile", () =>
        {
            GameObject projectile = Item("Projectile", "Projectile", null, 0, 0, 1);
            projectile.AddComponent<Rigidbody>().mass = 0.05f;
            Sprite(projectile);
            projectile.AddComponent<DetonatorProjectileMain>();
            return projectile;
        });
        Engine.Prefab("SoundLibrary", () =>
        {
            // AudioManager plays the clips of whatever SoundLIB its static soundLib holds.
            SoundLIB lib = new GameObject("SoundLibrary").AddComponent<SoundLIB>();
            lib.hitSound = Clip("hit");
            lib.detonatorBurstSound = Clip("detonatorBurst");
            lib.projectileDieSound = Clip("projectileDie");
            lib.portalCreatedSound = Clip("portalCreated");
            lib.portalDeletedSound = Clip("portalDeleted");
            return lib.gameObject;
        });
        Engine.Prefab("Portal", () =>
        {
            GameObject portal = Item("Portal", "Portal", null, 0, 0, 1);
            portal.AddComponent<PortalMain>();
            return portal;
        });
        Engine.Prefab("LevelSelectPrefab", () =>
        {
            // The root is a bare parent with LevelSelectMain on a child; LevelSelectMain.Start
            // keeps transform.root across loads, so the whole prefab outlives a level change.
            GameObject root = new GameObject("LevelSelectPrefab");
            GameObject select = new GameObject("LevelSelect");
            select.transform.parent = root.transform;
            select.AddComponent<LevelSelectMain>();
            return root;
        });
        Engine.Prefab("Marker", () => new GameObject("Marker"));
        Engine.Prefab("MarkerBlue", () => new GameObject("MarkerBlue"));
    }

    /// <summary>
    /// Placed above the middle of the 1024×768 design (x 512, z 384). ScreenHelper.cameraSize later
    /// makes it orthographic and moves x to screenRatio × 384, which is 512 only at 4:3. The
    /// MainCamera tag is what Camera.main finds.
    /// </summary>
    static void Camera()
    {
        GameObject cam = new GameObject("Main Camera");
        cam.tag = "MainCamera";
        cam.transform.position = new Vector3(512, 1000, 384);
        cam.AddComponent<Camera>();
    }

    /// <summary>
    /// Circles at (300,400), (450,400) and (600,400); an obstacle at (500,150) and one at (500,700)
    /// kept only on wide screens; a turning detonator at (800,550) and one that doesn't turn at
    /// (800,200), each with four guns; a fixed portal at (150,600); a reflector at (900,150).
    /// </summary>
    public static void BuildLevel(int _level)
    {
        Debug.Log("[scene] level " + _level);
        // Each level scene makes its own camera, as Boot's first scene does.
        Camera();

        GameObject scripts = new GameObject("MainGameScripts");
        MainGame mainGame = scripts.AddComponent<MainGame>();
        mainGame.levelSelectPrefab = (GameObject)Resources.Load("LevelSelectPrefab");
        mainGame.isLastLevel = _level == LAST_LEVEL;
        // LevelManager.Awake counts the CollectibleMain components under "LevelConstruction", so
        // the three circles below are what the level must collect. Only 0 is the zero level and
        // only 80 the last; level 5 sets both flags false.
        scripts.AddComponent<LevelManager>().isZeroLevel = _level == 0;
        // Only the prefab root's transform is kept.
        scripts.AddComponent<PortalManager>().portal = ((GameObject)Resources.Load("Portal")).transform;
        scripts.AddComponent<DetonatorManager>();

        Transform construction = new GameObject("LevelConstruction").transform;
        Color[] colors = { new Color(0.9f, 0.3f, 0.3f), new Color(0.3f, 0.7f, 0.9f), new Color(0.9f, 0.8f, 0.2f) };
        for (int i = 0; i < colors.Length; i++)
        {
            // Circle i lies at x 300 + 150·i, so 300, 450 and 600, all at z 400 with scale 50 and
            // a color of its own.
            Placeholder("Circle" + i, "Collectible", construction, 300 + i * 150, 400, 50, colors[i]).AddComponent<CollectibleMain>();
        }
        Placeholder("Obstacle", "Obstacle", construction, 500, 150, 60, Color.black).AddComponent<ObstacleMain>();
        // By ScreenHelper.isIpad's rule (a ratio of at most 1.6), the default 1024×768 screen,
        // about 1.33, counts as 4:3-like.
        Placeholder("WideScreenObstacle", "Obstacle", construction, 500, 700, 40, Color.black).AddComponent<ObstacleMain>().removeIfRatio43 = true;

        DetonatorMain detonatorMain = Detonator("Detonator", construction, 800, 550, new Color(0.6f, 0.3f, 0.8f));
        detonatorMain.rotates = true;
        // Only the first detonator gets rotates and cycleDuration; the second keeps the
        // component's own values.
        detonatorMain.cycleDuration = 4;
        Detonator("Detonator2", construction, 800, 200, new Color(0.3f, 0.8f, 0.5f));

        // A portal that is part of the level, flagged fixedPortal, as against instances of the
        // Portal prefab given to PortalManager.
        Item("FixedPortal", "Portal", construction, 150, 600, 80).AddComponent<PortalMain>().fixedPortal = true;
        Item("Reflector", "Reflector", construction, 900, 150, 40).AddComponent<Reflector>();

        // Left outside LevelConstruction, so LevelManager never counts or resets it; as Untagged
        // it takes no collider.
        Item("BgPlane", "Untagged", null, 0, 0, 100).AddComponent<ResizePlane>();
        GameObject front = new GameObject("FrontPlane");
        // FrontPlaneMain fades only the alpha and keeps this black's r, g and b.
        Sprite(front).color = Color.black;
        front.AddComponent<FrontPlaneMain>();
        new GameObject("NextLevelNumber").AddComponent<ShowNextLevelNumberMain>();

        // DropMain calls SnapMatrix.Instance.AlignGesture on each stroke it replays.
        SnapMatrix snap = new GameObject("SnapMatrix").AddComponent<SnapMatrix>();
        snap.marker = (GameObject)Resources.Load("Marker");
        snap.markerBlue = (GameObject)Resources.Load("MarkerBlue");

        if (_level == 0)
        {
            // Only level 0 hands MainGame the swipe hint as arrowAndHand.
            mainGame.arrowAndHand = SwipeHint();
        }
        if (_level == LAST_LEVEL)
        {
            GameObject last = new GameObject("LastScreen");
            // The last screen starts unseen; LastLevelMain.Show enables this renderer.
            last.AddComponent<MeshRenderer>().enabled = false;
            last.AddComponent<LastLevelMain>();
        }
    }

    /// <summary>A detonator with four guns at right angles; it turns only if `rotates` is set.</summary>
    static DetonatorMain Detonator(string _name, Transform _parent, float _x, float _z, Color _color)
    {
        // Scale 1 on the root, so the 60-wide BG disc and the guns are sized on their own.
        GameObject detonator = Item(_name, "Detonator", _parent, _x, _z, 1);
        Placeholder("BG", "Untagged", detonator.transform, _x, _z, 60, _color);
        for (int i = 0; i < 4; i++)
        {
            GameObject gun = new GameObject("Gun" + i);
            gun.transform.parent = detonator.transform;
            // Each gun sits 40 units out, turned 90° about y per step: i from 0 to 3 gives local
            // (40,0,0), (0,0,-40), (-40,0,0), (0,0,40).
            gun.transform.localPosition = Quaternion.Euler(0, 90 * i, 0) * new Vector3(40, 0, 0);
            Sprite(gun);
            gun.AddComponent<DetonatorGunMain>();
        }
        // The DetonatorMain goes on once the BG and the four guns are children, and is returned so
        // BuildLevel can set rotates on one.
        return detonator.AddComponent<DetonatorMain>();
    }

    /// <summary>
    /// ArrowAndHand holds Arrow (animated sprite) and HandArc (animation), which holds Hand
    /// (sprite), so the hand moves with the arc; ShowMovementMain gets the arrow and the hand.
    /// </summary>
    static Transform SwipeHint()
    {
        GameObject hint = new GameObject("ArrowAndHand");
        GameObject arrow = new GameObject("Arrow");
        arrow.transform.parent = hint.transform;
        arrow.AddComponent<Animation>();
        Sprite(arrow);
        GameObject arc = new GameObject("HandArc");
        arc.transform.parent = hint.transform;
        arc.AddComponent<Animation>();
        GameObject hand = new GameObject("Hand");
        hand.transform.parent = arc.transform;
        Sprite(hand);
        hand.AddComponent<MakePixelPerfekt>();
        ShowMovementMain movement = hint.AddComponent<ShowMovementMain>();
        movement.swipeArow = arrow.transform;
        movement.swipeHand = hand.transform;
        return hint.transform;
    }
}
