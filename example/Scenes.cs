/*
 * Builds every scene in code and registers each builder under its scene name, so that loading a
 * scene by name runs the matching method to create its objects, components and field values. Make,
 * MakeButton, MakeText, MakePointer, Block and Interactable are the shared builders; buttons get a
 * child Text showing their own name, and object names form the paths the host's click, touch and
 * look commands use. Every level and the gesture playground share one layout from Level, which
 * varies only the camera and the moving platform. Clips, materials and animation clips are empty
 * objects carrying only a name.
 */
using System.Collections;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>A UI element's pointer-down and pointer-up actions, as an event trigger in a scene file holds them.</summary>
public class PointerActions : MonoBehaviour
{
    /// <summary>
    /// Set by MakePointer; the host's touch command calls down and its lift command calls up.
    /// </summary>
    public UnityAction down, up;
}

/// <summary>The logo animation, whose end event calls AnimationEnd.</summary>
public class LogoAnimation : MonoBehaviour
{
    /// <summary>
    /// Seconds Start waits before calling AnimationEnd.
    /// </summary>
    public float length = 2;

    void Start() => StartCoroutine(Play());

    IEnumerator Play()
    {
        yield return new WaitForSeconds(length);
        // The LogoSceneController must sit on the same object; the Logo builder adds both there.
        GetComponent<LogoSceneController>().AnimationEnd();
    }
}

/// <summary>The engine's part that scene files would hold: each scene's objects, components,
/// inspector values and wiring, with blank placeholders for art and sound.</summary>
public static class Scenes
{
    /// <summary>
    /// Level1 to Level11 and then ExLevel1, twelve names; a level's number is its index here plus
    /// one.
    /// </summary>
    public static readonly string[] LevelNames =
        Enumerable.Range(1, 11).Select(i => "Level" + i).Append("ExLevel1").ToArray();

    /// <summary>
    /// One title per entry of LevelNames, in the same order; the Logo builder prefixes each with
    /// its number, so the twelfth shows as 12 - Extra Trial.
    /// </summary>
    static readonly string[] Titles =
    {
        "First Steps", "Kindling", "Thin Ice", "Still Water", "Thorns", "Unibunny",
        "The Gem", "Crossing", "Melting Point", "High Ground", "Last Trial", "Extra Trial",
    };

    public static void Register()
    {
        Engine.RegisterScene("Logo", Logo);
        Engine.RegisterScene("MainMenu", MainMenu);
        Engine.RegisterScene("LevelSelect", LevelSelect);
        Engine.RegisterScene("Credits", () => Credits(false));
        Engine.RegisterScene("GameOverCredits", () => Credits(true));
        // Each loop pass has its own level variable, so each lambda builds its own scene;
        // GestureTestPlayground also gets the level layout.
        foreach (string level in LevelNames.Append("GestureTestPlayground"))
        {
            Engine.RegisterScene(level, () => Level(level));
        }
    }

    static GameObject Make(string name, GameObject parent = null, float x = 0, float y = 0, string layer = null)
    {
        var go = new GameObject(name, parent?.transform);
        // The z coordinate is always 0 here; anything needing another depth, such as the camera,
        // sets it afterwards.
        go.transform.localPosition = new Vector3(x, y);
        if (layer != null) go.layer = LayerMask.NameToLayer(layer);
        return go;
    }

    static Button MakeButton(string name, GameObject parent, UnityAction onClick = null)
    {
        GameObject go = Make(name, parent);
        Button button = go.AddComponent<Button>();
        if (onClick != null) button.onClick.AddListener(onClick);
        // The label repeats the object name, so a button made as Start reads Start unless its text
        // is changed later, as on level select.
        Make("Text", go).AddComponent<Text>().text = name;
        return button;
    }

    static Text MakeText(string name, GameObject parent, string text = "")
    {
        Text t = Make(name, parent).AddComponent<Text>();
        t.text = text;
        return t;
    }

    static void MakePointer(string name, GameObject parent, UnityAction down, UnityAction up)
    {
        PointerActions actions = Make(name, parent).AddComponent<PointerActions>();
        actions.down = down;
        actions.up = up;
    }

    static void Logo()
    {
        Make("Logo").AddComponent<LogoSceneController>().gameObject.AddComponent<LogoAnimation>();

        GlobalValues globalValues = Make("GlobalValues").AddComponent<GlobalValues>();
        globalValues.levelNames = LevelNames;
        // Display names pair with levelNames by index, such as 1 - First Steps for Level1.
        globalValues.levelNamesForDisplay = Titles.Select((t, i) => (i + 1) + " - " + t).ToArray();
        globalValues.hintContents = new[]
        {
            new HintContent { sceneName = "Level1", hint = "Tap a glowing object, then draw V for fire or O for ice." },
        };

        AudioManager audioManager = Make("AudioManager").AddComponent<AudioManager>();
        var menuTheme = new AudioClip { name = "MenuTheme" };
        var levelTheme = new AudioClip { name = "LevelTheme" };
        // Menu scenes share one clip object and all levels and the playground another;
        // AudioManager restarts music only when the clip object differs, so moving among menus or
        // between levels keeps the track playing.
        audioManager.backgroundMusics = new[] { "MainMenu", "LevelSelect", "Credits", "GameOverCredits" }
            .Select(s => new BackgroundMusic { sceneName = s, audioClip = menuTheme })
            .Concat(LevelNames.Append("GestureTestPlayground").Select(s => new BackgroundMusic { sceneName = s, audioClip = levelTheme }))
            .ToArray();
        audioManager.audioAssets = new[] { "Jump", "PlayerDeath", "CastMagic", "FireEffect", "IceEffect", "GoalEffect", "UnibunnyDeath" }
            .Select(s => new AudioAsset { audioName = s, audioClip = new AudioClip { name = s } }).ToArray();

        GameObject loadScene = Make("LoadSceneController");
        loadScene.AddComponent<LoadSceneController>();
        GameObject transition = Make("SceneTransition", loadScene);
        transition.AddComponent<SceneTransitionController>();
        var material = new Material { name = "SceneTransition" };
        // The transition starts at _Progress -1, a value the host's look command shows for any
        // Image with a material.
        material.SetFloat("_Progress", -1);
        Make("Image", transition).AddComponent<Image>().material = material;
    }

    static void MainMenu()
    {
        GameObject canvas = Make("Canvas");
        GameObject buttons = Make("Buttons", canvas);
        // The first four buttons sit under Canvas/Buttons and the other three directly under
        // Canvas; none gets a listener here.
        foreach (string name in new[] { "Start", "Continue", "Credits", "Exit" }) MakeButton(name, buttons);
        foreach (string name in new[] { "CleanSaveData", "GestureTest", "UnlockAllLevels" }) MakeButton(name, canvas);
        MakeText("Title", canvas, "Wizard").gameObject.AddComponent<Outline8>();
        Make("Spark Particle System").AddComponent<ParticleSystem>();
        Make("Spark Particle System2").AddComponent<ParticleSystem>();
        Make("BackgroundCharacter").AddComponent<SpriteRenderer>();
        Make("BackgroundCharacterFinal").AddComponent<SpriteRenderer>();
        Make("MainMenuController").AddComponent<MainMenuController>();
    }

    static void LevelSelect()
    {
        GameObject canvas = Make("Canvas");
        MakeButton("Return", canvas);
        MakeButton("Reset", canvas);
        GameObject levels = Make("Levels", canvas);
        for (int i = 1; i <= 12; i++)
        {
            // Each slot LevelN holds a button object named Level whose label is then set to the
            // number, so level three's button is at Canvas/Levels/Level3/Level.
            Button level = MakeButton("Level", Make("Level" + i, levels));
            level.GetComponentInChildren<Text>().text = i.ToString();
        }
        Make("LevelSelectController").AddComponent<LevelSelectController>();
    }

    static void Credits(bool gameOver)
    {
        GameObject canvas = Make("Canvas");
        MakeButton("Return", canvas);
        if (gameOver)
        {
            // Only the game-over version gives its texts CanvasGroups, whose alpha the look
            // command reports; both versions have a Credits text.
            MakeText("Congratz", canvas, "Congratulations!").gameObject.AddComponent<CanvasGroup>();
            MakeText("TeamLogo", canvas, "Team").gameObject.AddComponent<CanvasGroup>();
            MakeText("Credits", canvas, "Thanks for playing").gameObject.AddComponent<CanvasGroup>();
        }
        else
        {
            MakeText("Credits", canvas, "Thanks for playing");
        }
        Make("CreditsController").AddComponent<CreditsController>().isGameOverController = gameOver;
    }

    static GameObject Block(string name, GameObject parent, float x, float y, float width, float height, string layer = "Platform")
    {
        GameObject go = Make(name, parent, x, y, layer);
        // The box is sized in world units around the object, so GroundA at x -2.5 with width 11
        // spans x -8 to 3.
        go.AddComponent<BoxCollider2D>().size = new Vector2(width, height);
        return go;
    }

    /// <summary>An interactable: children Visual, Collider and SelectedVisual (inactive), a body on the root.</summary>
    static T Interactable<T>(string name, GameObject parent, float x, float y, string layer, bool fire, bool ice,
        bool trigger = false, RigidbodyType2D body = RigidbodyType2D.Static) where T : MagicInteractable, new()
    {
        GameObject go = Make(name, parent, x, y, layer);
        go.AddComponent<Rigidbody2D>().bodyType = body;
        Make("Visual", go).AddComponent<SpriteRenderer>();
        // The Collider child takes the root's layer and is a trigger only when asked, as for the
        // water and the gem.
        Make("Collider", go, 0, 0, layer).AddComponent<BoxCollider2D>().isTrigger = trigger;
        Make("SelectedVisual", go).SetActive(false);
        T interactable = go.AddComponent<T>();
        interactable.canBeAffectedByFire = fire;
        interactable.canBeAffectedByIce = ice;
        return interactable;
    }

    static void Level(string sceneName)
    {
        // IndexOf gives -1 for a name not in LevelNames, so GestureTestPlayground gets number 0.
        int number = System.Array.IndexOf(LevelNames, sceneName) + 1;
        bool level10 = sceneName == "Level10";

        // Templates, under an inactive root.
        GameObject templates = Make("Templates");
        // Deactivated first, so every template made under it is inactive in the hierarchy from the
        // start.
        templates.SetActive(false);
        IceInteractable ice = Interactable<IceInteractable>("Ice", templates, 0, 0, "Platform", true, false);
        GameObject tracer = Make("MagicTracer", templates);
        MagicTracer magicTracer = tracer.AddComponent<MagicTracer>();
        magicTracer.fireMateiral = new Material { name = "Fire" };
        magicTracer.iceMaterial = new Material { name = "Ice" };
        tracer.AddComponent<ParticleSystemRenderer>();
        GameObject fireEffect = Make("FireEffect", templates);
        fireEffect.AddComponent<ParticleSystem>();
        GameObject iceEffect = Make("IceEffect", templates);
        iceEffect.AddComponent<ParticleSystem>();
        GameObject gestureLine = Make("GestureLine", templates);
        gestureLine.AddComponent<LineRenderer>();
        GameObject gestureEffect = Make("GestureEffect", templates);
        gestureEffect.AddComponent<ParticleSystem>();

        // Level10 starts the camera at x 11, the others at x -4 over the wizard; y is 0.46 in
        // both.
        GameObject camera = Make("Main Camera", null, level10 ? 11 : -4, 0.46f);
        // Make always leaves z at 0, so the camera's depth of -10 is set here.
        camera.transform.localPosition = new Vector3(camera.transform.localPosition.x, 0.46f, -10);
        // The tag lets Camera.main find this camera, which the host's touch command uses for
        // objects without PointerActions.
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        if (level10) camera.AddComponent<SpecialCameraForLevel10>();
        else camera.AddComponent<CameraController>();
        Make("Background").AddComponent<BackgroundController>().gameObject.AddComponent<SpriteRenderer>();

        GameObject assets = Make("GameAssets");
        GameObject wizard = Make("Wizard", assets, -4, 0.46f, "Player");
        wizard.AddComponent<Rigidbody2D>();
        wizard.AddComponent<PlayerController>();
        wizard.AddComponent<Animator>();
        Make("Visual", wizard).transform.localScale = new Vector3(0.3f, 0.3f, 1);
        Make("Collider", wizard, 0, 0, "Player").AddComponent<BoxCollider2D>().size = new Vector2(0.6f, 0.9f);
        // Centre (12, 6) and size (42, 20) give x from -9 to 33 and y from -4 to 16, a little
        // beyond both walls.
        Make("MapBounds", assets).AddComponent<MapBounds>().bounds = new Bounds(new Vector3(12, 6), new Vector3(42, 20));

        // Ground tops are at y 0: GroundA spans x -8 to 3, GroundB 5 to 17 and GroundC 25 to 31;
        // the pit between A and B has its floor top at -1, and the gap between B and C lies under
        // the platform path.
        Block("GroundA", assets, -2.5f, -0.5f, 11, 1);
        Block("PitFloor", assets, 4, -1.5f, 2, 1);
        Block("GroundB", assets, 11, -0.5f, 12, 1);
        Block("GroundC", assets, 28, -0.5f, 6, 1);
        Block("WallLeft", assets, -7.5f, 3, 1, 6);
        Block("WallRight", assets, 30.5f, 3, 1, 6);
        // The pen posts rise from 0 to 0.6 at x 9.5 and 14.5, either side of the enemy at 11.7.
        Block("PenLeft", assets, 9.5f, 0.3f, 1, 0.6f);
        Block("PenRight", assets, 14.5f, 0.3f, 1, 0.6f);

        Interactable<WoodenPlatformInteractable>("Wood", assets, -2, 0.5f, "Platform", true, false);
        Interactable<IceInteractable>("Ice", assets, 1, 0.5f, "Platform", true, false);
        Interactable<IceInteractable>("Ice", assets, 1, 1.5f, "Platform", true, false);
        // The two water tiles fill the pit at x 3.5 and 4.5 with trigger colliders and get the
        // inactive ice template.
        Interactable<WaterInteractable>("Water", assets, 3.5f, -0.5f, "Water", false, true, true).iceTemplate = ice.gameObject;
        Interactable<WaterInteractable>("Water", assets, 4.5f, -0.5f, "Water", false, true, true).iceTemplate = ice.gameObject;
        Interactable<ThornInteractable>("Thorn", assets, 7, 0.5f, "Obstacle", true, false);
        // At y 0.41 with its 0.8 collider, the enemy's bottom sits at 0.01, just above the ground
        // top.
        EnemyInteractable enemy = Interactable<EnemyInteractable>("Enemy", assets, 11.7f, 0.41f, "Enemy", true, true, false, RigidbodyType2D.Dynamic);
        enemy.EnemyName = "Unibunny";
        enemy.iceTemplate = ice.gameObject;
        enemy.transform.Find("Collider").GetComponent<BoxCollider2D>().size = new Vector2(0.8f, 0.8f);
        enemy.gameObject.AddComponent<Enemy1MoveController>().moveSpeed = 2;

        GameObject platform = Make("MovingPlatform", assets, 0, 0, "MovingPlatform");
        platform.AddComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
        platform.AddComponent<BoxCollider2D>().size = new Vector2(2, 0.3f);
        MovingPlatformController moving = platform.AddComponent<MovingPlatformController>();
        // The playground gets scheme 1; levels cycle 1, 2, 3 from Level1, so Level4 gets 1 and
        // ExLevel1, number 12, gets 3.
        moving.movingScheme = number == 0 ? 1 : (number - 1) % 3 + 1;
        // Level10's path climbs to y 10.85; the others cross to x 24 and rise to (21, 1.85). At y
        // -0.15 the 0.3-high platform's top is level with the ground.
        moving.platformPathPoints = level10
            ? new[] { new Vector3(18, -0.15f), new Vector3(18, 10.85f), new Vector3(24, -0.15f) }.ToList()
            : new[] { new Vector3(18, -0.15f), new Vector3(24, -0.15f), new Vector3(21, 1.85f) }.ToList();
        // Fire and ice on the gem both trigger the same moving platform.
        GemInteractable gem = Interactable<GemInteractable>("Gem", assets, 16, 2, "Default", true, true, true);
        gem.objectsTriggeredByFire = new[] { platform };
        gem.objectsTriggeredByIce = new[] { platform };

        GameObject goal = Make("Goal", assets, 27, 1);
        goal.AddComponent<BoxCollider2D>().size = new Vector2(1, 2);
        // The goal trigger spans y 0 to 2 above GroundC at x 27.
        goal.GetComponent<BoxCollider2D>().isTrigger = true;
        goal.AddComponent<GoalController>();

        GameObject management = Make("GameManagement");
        GameObject controllers = Make("Controllers", management);
        LevelController levelController = Make("LevelController", controllers).AddComponent<LevelController>();
        PlayerInput playerInput = Make("PlayerInput", controllers).AddComponent<PlayerInput>();
        SpellCastingController spellCasting = Make("SpellCastingController", controllers).AddComponent<SpellCastingController>();
        spellCasting.MagicTracer = tracer;
        spellCasting.psFire = fireEffect;
        spellCasting.psIce = iceEffect;
        GestureController gesture = Make("GestureController", controllers).AddComponent<GestureController>();
        gesture.gestureOnScreenPrefab = gestureLine.transform;
        gesture.gestureEffect = gestureEffect;
        Make("HintController", controllers).AddComponent<HintController>();
        Make("Magic", management);

        GameObject canvas = Make("Canvas", management);
        GameObject pauseScreen = Make("PauseScreen", canvas);
        MakeButton("Resume", pauseScreen, levelController.Resume);
        MakeButton("Return", pauseScreen, levelController.ReturnConfirm);
        MakeButton("Restart", pauseScreen, levelController.RestartConfirm);
        GameObject returnConfirm = Make("ReturnConfirmScreen", canvas);
        // Listeners run in the order added, so Resume runs before ReturnMainMenu; the restart Yes
        // button likewise resumes before Restart.
        MakeButton("Yes", returnConfirm, levelController.Resume).onClick.AddListener(levelController.ReturnMainMenu);
        MakeButton("No", returnConfirm, levelController.Resume);
        GameObject restartConfirm = Make("RestartConfirmScreen", canvas);
        MakeButton("Yes", restartConfirm, levelController.Resume).onClick.AddListener(levelController.Restart);
        MakeButton("No", restartConfirm, levelController.Resume);
        // The screens are hidden only after their buttons are built, so each menu starts closed.
        foreach (GameObject screen in new[] { pauseScreen, returnConfirm, restartConfirm }) screen.SetActive(false);
        MakeButton("Pause", canvas, levelController.Pause);
        MakeText("Text", Make("LevelDisplay", canvas));
        MakeText("Display", canvas).gameObject.AddComponent<CircleOutline>();
        MakeText("HintMessage", canvas);
        // Touching this element starts gesture drawing and lifting ends it.
        MakePointer("GestureReactArea", canvas, gesture.StartGestureDrawing, gesture.EndGestureDrawing);
        Animation animation = Make("SpellCastingModeEffect", canvas).AddComponent<Animation>();
        animation.clips.Add(new AnimationClip { name = "SpellCastIn" });
        animation.clips.Add(new AnimationClip { name = "SpellCastOut" });
        // Each on-screen control calls its own down or up method and then the shared ButtonDown or
        // ButtonUp.
        MakePointer("Left", canvas, () => { playerInput.LeftButtonDown(); playerInput.ButtonDown(); },
            () => { playerInput.LeftButtonUp(); playerInput.ButtonUp(); });
        MakePointer("Right", canvas, () => { playerInput.RightButtonDown(); playerInput.ButtonDown(); },
            () => { playerInput.RightButtonUp(); playerInput.ButtonUp(); });
        MakePointer("Jump", canvas, () => { playerInput.JumpButtonDown(); playerInput.ButtonDown(); },
            () => { playerInput.JumpButtonUp(); playerInput.ButtonUp(); });
    }
}
