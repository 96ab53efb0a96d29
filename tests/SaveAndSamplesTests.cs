// The save jobs of the game and the save library's sample scripts, played as a player plays them,
// then the rules those jobs rest on.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Video;
using Xunit;
using static SaveAndSamplesJobs;
using R = ResourceManager.eResources;

public class SaveAndSamplesJobs
{
    [Fact]
    public void SaveGame_ThenTheSceneStartsWhereItWasSaved()
    {
        Play.Open();
        using var log = new LogLines();
        var resources = Managers<ResourceManager>();
        Play.ClickWorld(Play.Named("Longhouse").transform.position);
        Play.ClickUi("TrainWorker");
        GameObject trained = Managers<UnitManager>().Units.Last();
        Assert.Equal("Worker(Clone)", trained.name);
        Vector3 trainedAt = trained.transform.position;
        resources.resourceCount[R.wood] = 640;
        resources.totalResources[R.stone] = 3000; // power (1000 + 0 + 3000) / 10 = 400
        Play.Named("Longhouse").GetComponent<Health>().LowerHealth(30, Play.Named("Worker"));
        Host.Step();
        var unlocked = new List<bool>(Play.Get<List<bool>>(Managers<UnlockItems>(), "isUnlocked"));
        Assert.Equal(new[] { true, true, true, true, false, false, false }, unlocked); // 0, and 1 to 3 at power 400

        Play.ClickUi("SaveButton");
        Assert.Equal("Saving...", LoadingScreen().GetComponentInChildren<TMP_Text>(true).text);
        Assert.False(LoadingScreen().activeSelf);
        Assert.True(log.IndexOf("fade out animation") >= 0 && log.IndexOf("fade out animation") < log.LastIndexOf("Fade in animation"));
        Assert.True(Play.Find<SceneChanger>().GetComponent<Animator>().GetBool("FadeIn"));
        Assert.Equal(1f, Time.timeScale);

        SceneManager.LoadScene(Scenes.HomeScene);
        // The log is cleared so the preload message checked next comes from this load.
        log.Clear();
        Host.Step();
        Assert.Contains("preload function", log);
        Assert.Equal("Loading...", LoadingScreen().GetComponentInChildren<TMP_Text>(true).text);
        Assert.Equal(640, Managers<ResourceManager>().resourceCount[R.wood]);
        Assert.Equal("640", Play.Text("WoodCounter"));
        Assert.Equal("400", Play.Text("PowerCounter"));
        // 70 is the Longhouse's health after the 30 damage taken before saving.
        Assert.Equal(70, Play.Get<int>(Play.Named("Longhouse").GetComponent<Health>(), "health"));
        Assert.Equal(unlocked, Play.Get<List<bool>>(Managers<UnlockItems>(), "isUnlocked"));
        var units = Managers<UnitManager>();
        Assert.Equal(new[] { "Worker", "Worker", "Worker", "Boat", "Worker(Clone)" }, units.Units.Select(u => u.name));
        Near(trainedAt, units.Units.Last().transform.position);
        Assert.Single(units.Enemies);
        var buildings = Managers<BuildingManager>();
        foreach (var list in new[] { buildings.buildingsList, buildings.settlements, buildings.EnemySettlement, units.Units })
            Assert.Equal(list.Count, list.Where(o => o).Distinct().Count());
        Assert.Equal(new[] { "Longhouse", "Farm" }, buildings.buildingsList.Select(b => b.name));

        // This is set after the load and never saved by hand. The reopened scene shows 333, so
        // leaving through the settings menu must save it.
        Managers<ResourceManager>().resourceCount[R.wood] = 333;
        Play.ClickUi("SettingsButton");
        Play.ClickUi("MainMenuButton");
        Assert.Equal(Scenes.MainMenuScene, SceneManager.GetActiveScene().buildIndex);
        Play.Open(Scenes.HomeScene, Host.PersistentDataPath);
        Assert.Equal(333, Managers<ResourceManager>().resourceCount[R.wood]);
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void Settings_ApplyAndTheirButtonsAct()
    {
        Play.Open(Scenes.MainMenuScene);
        Play.Press(KeyCode.Space); // skips the intro video
        Play.ClickUi("PlayButton");
        Play.ClickUi("NewGameButton");
        Assert.Equal(Scenes.HomeScene, SceneManager.GetActiveScene().buildIndex);
        Host.Step();
        var settings = Managers<SettingsManager>();
        Play.ClickUi("SettingsButton");
        Assert.NotNull(Play.Named("SettingsScreen"));
        // The open settings screen pauses the game, and closing it brings timeScale back to 1.
        Assert.Equal(0f, Time.timeScale);

        Play.Named("MusicVolume").GetComponent<Slider>().value = -35;
        Play.Named("SFXVolume").GetComponent<Slider>().value = -12;
        Assert.True(Play.Get<AudioMixer>(settings, "musicAudioMixer").GetFloat("Volume", out float music) && music == -35);
        Assert.True(Play.Get<AudioMixer>(settings, "sFXAudioMixer").GetFloat("Volume", out float sfx) && sfx == -12);
        Play.Named("QualityDropdown").GetComponent<TMP_Dropdown>().value = 0;
        Assert.Equal(0, QualitySettings.GetQualityLevel());
        Play.ClickUi("FullScreenToggle");
        Assert.False(Screen.fullScreen);
        var resolution = Play.Named("ResolutionDropdown").GetComponent<TMP_Dropdown>();
        // Each option reads width x height, two spaces, then 60hz, one option per screen
        // resolution.
        Assert.Equal(Screen.resolutions.Select(r => $"{r.width}x{r.height}  60hz"), resolution.options.Select(o => o.text));
        Assert.Equal("1920x1080  60hz", Play.Text("Caption"));
        resolution.value = 0;
        // Option 0 is 1280x720, and the windowed mode set by the toggle is kept.
        Assert.Equal((1280, 720, false), (Screen.width, Screen.height, Screen.fullScreen));

        Play.ClickUi("KeybindsButton");
        Assert.NotNull(Play.Named("KeybindsScreen"));
        Play.ClickUi("CloseButton");
        Assert.Null(Play.Named("KeybindsScreen"));
        Play.ClickUi("SettingsButton");
        Play.ClickUi("WebsiteButton");
        Assert.Equal(new[] { "https://example.org/viking-settlement" }, Host.OpenedURLs);
        Play.ClickUi("SettingsButton");
        Assert.Null(Play.Named("SettingsScreen"));
        Assert.Equal(1f, Time.timeScale);

        Play.ClickUi("SaveButton");
        string save = Path.Combine(Host.PersistentDataPath, "ZSerializer", "Scene1.json");
        Play.ClickUi("SettingsButton");
        Play.ClickUi("DeleteSavesButton");
        Assert.NotNull(Play.Named("Warning"));
        Play.ClickUi("CancelButton");
        Assert.Null(Play.Named("Warning"));
        // Cancel leaves the save in place; only Confirm deletes it.
        Assert.True(File.Exists(save));
        Play.ClickUi("DeleteSavesButton");
        Play.ClickUi("ConfirmButton");
        Assert.Null(Play.Named("Warning"));
        Assert.False(File.Exists(save));

        GameObject before = Play.Named("Managers");
        settings.Restart();
        Host.Step();
        // A destroyed object compares false: Restart reloaded the scene and replaced Managers.
        Assert.False(before);
        Assert.NotNull(Play.Named("Managers"));
        Managers<SettingsManager>().ReturnToMainMenuWithoutSaving();
        Host.Step();
        Assert.Equal(Scenes.MainMenuScene, SceneManager.GetActiveScene().buildIndex);
        // The save was already deleted, so finding no file shows this way out writes none.
        Assert.False(File.Exists(save));
        Play.ClickUi("ExitButton");
        Assert.True(Host.QuitRequested);
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void MainMenu_ContinuesTheSavedGame_AndTheIntroVideoEnds()
    {
        Play.Open();
        Managers<ResourceManager>().resourceCount[R.food] = 77;
        Play.ClickUi("SaveButton");
        Play.Open(Scenes.MainMenuScene, Host.PersistentDataPath);
        var intro = Play.Find<VideoController>();
        var video = Play.Get<GameObject>(intro, "videoImage");
        var player = video.GetComponent<VideoPlayer>();
        Assert.True(video.activeSelf); // the first launch of a session plays the intro
        Assert.False(player.isPaused);
        foreach (Action skip in new Action[] { () => Play.Press(KeyCode.Space), () => Play.Click(new Vector3(100, 100, 0)) })
        {
            // The previous round's skip paused and hid the video, so it is shown and played again
            // first.
            video.SetActive(true);
            player.Play();
            Host.Step();
            Assert.True(video.activeSelf);
            skip();
            Assert.False(video.activeSelf);
            Assert.True(player.isPaused);
        }
        Assert.True(Play.Get<Animator>(intro, "animator").GetBool("FadeIn"));

        Play.ClickUi("PlayButton");
        Play.ClickUi("ContinueButton");
        Host.Step();
        Assert.Equal(Scenes.HomeScene, SceneManager.GetActiveScene().buildIndex);
        Assert.Equal(77, Managers<ResourceManager>().resourceCount[R.food]);
        Assert.Equal("77", Play.Text("FoodCounter"));
        SceneManager.LoadScene(Scenes.MainMenuScene);
        Host.Step();
        Assert.False(Play.Get<GameObject>(Play.Find<VideoController>(), "videoImage").activeSelf); // once a session
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void SaveLevel_ListsALoadButtonPerLevel_WhichLoadsItUnderItsParent()
    {
        Sample.Open(() =>
        {
            Transform level = Sample.Level(2);
            new GameObject("Spawner").AddComponent<NodeSpawner>().levelParent = level;
            GameObject label = Host.Prefab("LevelButton");
            label.AddComponent<Button>();
            var text = new GameObject("Label");
            text.transform.SetParent(label.transform, false);
            text.AddComponent<TextMeshProUGUI>();
            var ui = new GameObject("UI").AddComponent<UIManager>();
            ui.buttonPrefab = label;
            ui.buttonParent = new GameObject("Buttons").transform;
            var save = new GameObject("SaveLevel");
            var info = save.AddComponent<ButtonInfo>();
            info.levelName = "First";
            info.levelParent = level;
            var button = save.AddComponent<Button>();
            button.screenRect = new Rect(0, 0, 200, 80);
            button.onClick.AddListener(info.SaveLevel);
        });
        Transform level = Play.Named("Level").transform, buttons = Play.Named("Buttons").transform;
        Transform node = level.GetChild(0);
        node.GetComponent<Pin>().hits = 2;
        node.GetComponent<Rigidbody>().velocity = new Vector3(3, 0, 0);
        Host.Run(0.5f);
        Assert.True(node.position.x > 1);

        Play.ClickUi("SaveLevel");
        // Saving the level leaves the node at the origin at rest, and that is the position the
        // load restores.
        Near(Vector3.zero, node.position);
        Assert.Equal(Vector3.zero, node.GetComponent<Rigidbody>().velocity);
        Play.Find<ButtonInfo>().SetLevelName("Second");
        node.GetComponent<Pin>().hits = 5;
        Play.ClickUi("SaveLevel");
        Assert.Equal(new[] { "First", "Second" }, ZSerializer.ZSerialize.GetLevelNames());
        // There is one button per level, in save order, labelled with the level's name.
        Assert.Equal(new[] { "First", "Second" }, buttons.Cast<Transform>().Select(b => b.GetComponentInChildren<TMP_Text>().text));

        node.position = new Vector3(9, 9, 9);
        UnityEngine.Object.Destroy(level.GetChild(1).gameObject);
        // Destroy takes effect at the end of the frame. Stepping first makes Node1 gone before the
        // load, so its return comes from the save.
        Host.Step();
        buttons.GetChild(0).GetComponent<Button>().onClick.Invoke();
        // Loading First rebuilds the children under the level parent: the moved node is replaced
        // and the destroyed one comes back.
        Assert.Equal(new[] { "Node0", "Node1", "Anchor" }, level.Cast<Transform>().Select(t => t.name));
        Transform loaded = level.GetChild(0);
        Assert.False(node);
        Near(Vector3.zero, loaded.position);
        // The hits come from the First save, not the 5 set before the second save.
        Assert.Equal(2, loaded.GetComponent<Pin>().hits);
        // The anchor is relinked to the loaded node.
        Assert.Same(loaded, level.GetComponentInChildren<Anchor>().nodeTransform);
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void BallMover_PushesAlongTheTurnedAxes_AndComesBackFromTheFall()
    {
        Rigidbody ball = Sample.OpenWith(() => Sample.Body("Ball", Vector3.zero, false).gameObject.AddComponent<BallMover>()).GetComponent<Rigidbody>();
        Host.SetAxis("Horizontal", 1);
        for (int i = 0; i < 10; i++) Host.Step(Time.fixedDeltaTime);
        // The push runs along x turned 45 degrees about y.
        Vector3 turned = Quaternion.Euler(0, 45, 0) * Vector3.right;
        Near(turned * (5 * Time.fixedDeltaTime * 9), ball.velocity); // the first frame's FixedUpdate ran before any input was read
        Host.SetAxis("Horizontal", 0);
        ball.useGravity = true;
        ball.velocity = Vector3.down;
        // The ball starts just above y = -10 and moves down, so one fixed step carries it lower,
        // and it comes back to the origin at rest.
        ball.transform.position = new Vector3(4, -9.99f, 4);
        Host.Step(Time.fixedDeltaTime);
        Near(Vector3.zero, ball.transform.position);
        Assert.Equal(Vector3.zero, ball.velocity);
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void Pin_CountsEachHit_AndFadesFromCyanOver120Frames()
    {
        Pin pin = null;
        Rigidbody ball = null;
        Sample.Open(() =>
        {
            pin = Sample.Level(1).GetChild(0).GetComponent<Pin>();
            ball = Sample.Body("Ball", new Vector3(0, 0, -2), false);
        });
        var renderer = pin.GetComponent<Renderer>();
        ball.velocity = new Vector3(0, 0, 10);
        Frames(() => pin.hits == 1);
        Assert.Equal(Color.cyan, Tint(renderer));
        for (int frame = 0; frame < 119; frame++) Host.Step();
        // After 119 frames the tint is 119/120 of the way from cyan to white.
        Assert.Equal(Color.Lerp(Color.cyan, Color.white, 119 / 120f), Tint(renderer));
        Host.Run(1f);
        // The tint holds once the fade has run. The colour goes through a property block, so the
        // shared material stays white for every renderer using it.
        Assert.Equal(Color.Lerp(Color.cyan, Color.white, 119 / 120f), Tint(renderer));
        Assert.Equal(Color.white, renderer.sharedMaterial.color);

        ball.transform.position = new Vector3(0, 0, -2);
        Frames(() => pin.hits == 2);
        // A second hit restarts the fade from cyan.
        Assert.Equal(Color.cyan, Tint(renderer));
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void Anchor_FollowsItsNodesRightEdge()
    {
        Transform node = Sample.OpenWith(() => Sample.Level(1).GetChild(0));
        Transform anchor = Play.Find<Anchor>().transform;
        node.position = new Vector3(2, 1, 1);
        node.rotation = Quaternion.Euler(0, 90, 0);
        node.localScale = new Vector3(3, 1, 1);
        Host.Step();
        // The anchor sits at the node's position plus its right axis times its x scale. Right
        // turned 90° about y is (0, 0, -1), so (2, 1, 1) + 3 × (0, 0, -1) = (2, 1, -2).
        Near(new Vector3(2, 1, -2), anchor.position);
        node.position = new Vector3(-4, 0, 0);
        Host.Step();
        // Moving the node alone moves the anchor with it: (-4, 0, 0) + (0, 0, -3).
        Near(new Vector3(-4, 0, -3), anchor.position);
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void ObjectMover_DragsAGrabbedBodyToTheCursor_AndDropsIt()
    {
        Rigidbody crate = Sample.OpenWith(() => Sample.MoverScene(9));
        Host.SetMousePosition(Play.ScreenOf(new Vector3(3, 1, 3)));
        Host.SetMouseButton(0, true);
        Host.Step();
        Assert.Same(crate, Play.Find<ObjectMover>().movingRb);
        // While held, the crate moves by velocity: it is not kinematic and has no gravity.
        Assert.False(crate.isKinematic || crate.useGravity);
        Host.Run(1f); // the cursor rests on the crate, which stays under it
        Assert.True(crate.transform.position.y <= 0.5f, $"the crate rose to {crate.transform.position}");
        Host.SetMousePosition(Play.ScreenOf(new Vector3(-3, 0, -3)));
        Vector3 from = crate.transform.position;
        Host.Step(Time.fixedDeltaTime);
        // The first fixed step sets the velocity to the whole offset to the cursor point, a gain
        // of one per second.
        Near(new Vector3(-3, 0, -3) - from, crate.velocity);
        Host.Run(5f); // the offset shrinks by e each second
        // The horizontal offset starts near √(6² + 6²) ≈ 8.49. After five seconds it is 8.49 × e⁻⁵
        // ≈ 0.057, inside the 0.1 tolerance. Only x and z are compared.
        Near(new Vector3(-3, 0, -3), Vector3.Scale(crate.transform.position, new Vector3(1, 0, 1)), 0.1f); // seen from above
        Host.SetMouseButton(0, false);
        Host.Step();
        Assert.Null(Play.Find<ObjectMover>().movingRb);
        // On release gravity returns, and the crate stays non-kinematic, unlike before the grab.
        Assert.True(crate.useGravity);
        Assert.False(crate.isKinematic);
        Assert.Empty(Host.Exceptions);
    }

    /// <summary>Runs frames until the condition holds, at most two seconds of them.</summary>
    static void Frames(Func<bool> until)
    {
        // The loop stops at 120 frames, and the assert fails if the condition never held.
        for (int frame = 0; frame < 120 && !until(); frame++) Host.Step();
        Assert.True(until());
    }

    static Color Tint(Renderer renderer)
    {
        var block = new MaterialPropertyBlock();
        renderer.GetPropertyBlock(block);
        // This reads the renderer's own property block, not its material.
        return block.GetColor("_Color");
    }

    /// <summary>
    /// This looks Managers up on every call, so after a scene load it returns the new scene's
    /// object. A cached one would be destroyed.
    /// </summary>
    internal static T Managers<T>() => Play.Named("Managers").GetComponent<T>();
    internal static GameObject LoadingScreen() => Play.Get<GameObject>(Managers<SaveManager>(), "loadingScreen");

    /// <summary>The Debug messages logged while it is in use.</summary>
    internal sealed class LogLines : List<string>, IDisposable
    {
        /// <summary>
        /// The handler subscribes on creation, and each test's using unsubscribes it at the end.
        /// </summary>
        public LogLines() => Host.Logged += Add;
        void Add(LogType type, string message) => Add(message);
        public void Dispose() => Host.Logged -= Add;
    }

    internal static void Near(Vector3 expected, Vector3 actual, float tolerance = 1e-3f) =>
        Assert.True(Vector3.Distance(expected, actual) < tolerance, $"expected {expected}, got {actual}");
}

/// <summary>A small scene of the save library's samples, built by the test.</summary>
static class Sample
{
    public const int Scene = 5;

    public static void Open(Action build)
    {
        Host.Reset();
        Host.LogToConsole = false;
        // A new folder on each open keeps saves from other tests from loading here.
        Host.PersistentDataPath = Path.Combine(Path.GetTempPath(), "viking-tests", Guid.NewGuid().ToString("N"));
        ZSerializer.ZSerializerSettings.Instance = new ZSerializer.ZSerializerSettings();
        Host.RegisterScene(Scene, "Samples", build);
        SceneManager.LoadScene(Scene);
        Host.Step();
    }

    /// <summary>Opens a scene that make builds; returns what make returns.</summary>
    public static T OpenWith<T>(Func<T> make)
    {
        T made = default;
        // make runs while the scene is built, so made is set only once Open has loaded and stepped
        // it.
        Open(() => made = make());
        return made;
    }

    /// <summary>A level parent with nodes two units apart along x, each a pin on a body, and an anchor on the first.</summary>
    public static Transform Level(int nodes)
    {
        var level = new GameObject("Level").transform;
        for (int i = 0; i < nodes; i++)
        {
            Rigidbody node = Body("Node" + i, new Vector3(2 * i, 0, 0), false);
            node.transform.SetParent(level, false);
            node.gameObject.AddComponent<MeshRenderer>().sharedMaterial = new Material { color = Color.white };
            node.gameObject.AddComponent<Pin>();
        }
        var anchor = new GameObject("Anchor");
        anchor.transform.SetParent(level, false);
        anchor.AddComponent<Anchor>().nodeTransform = level.GetChild(0);
        return level;
    }

    /// <summary>A camera looking down, an ObjectMover whose mask is layer 9, a floor on layer 9 and a kinematic crate on the given layer.</summary>
    public static Rigidbody MoverScene(int crateLayer)
    {
        var cam = new GameObject("Main Camera") { tag = "MainCamera" };
        cam.transform.position = new Vector3(0, 20, 0);
        var camera = cam.AddComponent<Camera>();
        camera.orthographic = true;
        camera.orthographicSize = 10;
        // 1 << 9 = 512 sets only layer 9's bit.
        new GameObject("Mover").AddComponent<ObjectMover>().mask = 1 << 9;
        var floor = new GameObject("Floor") { layer = 9 };
        // Centred at -0.5 with height 1, the floor's top is y = 0, where the unit crate at 0.5
        // rests.
        floor.transform.position = new Vector3(0, -0.5f, 0);
        floor.AddComponent<BoxCollider>().size = new Vector3(40, 1, 40);
        Rigidbody crate = Body("Crate", new Vector3(3, 0.5f, 3), false);
        crate.gameObject.layer = crateLayer;
        crate.isKinematic = true;
        return crate;
    }

    public static Rigidbody Body(string name, Vector3 position, bool gravity)
    {
        var go = new GameObject(name);
        go.transform.position = position;
        go.AddComponent<BoxCollider>();
        var body = go.AddComponent<Rigidbody>();
        body.useGravity = gravity;
        return body;
    }
}

public class SaveAndSamplesRules
{
    [Fact]
    public void Continuing_RestoresIntoAFreshScene_GoneObjectsStayGone_TotalsTrainedUnitsAndAttacksStay()
    {
        Play.Open();
        var units = Managers<UnitManager>();
        var resources = Managers<ResourceManager>();
        Play.Named("Tree").GetComponent<Resource>().Harvest(300);
        GameObject[] workers = units.Units.Where(u => u.name == "Worker").ToArray();
        // The 100 damage kills this worker, leaving two of the three.
        workers[1].GetComponent<Health>().LowerHealth(100, workers[0]);
        resources.resourceCount[R.wood] -= 300; // spending leaves the totals as they are
        resources.totalResources[R.food] += 500; // power (1000 + 500 + 1000) / 10 = 250
        Play.ClickWorld(Play.Named("Longhouse").transform.position);
        Play.ClickUi("TrainArcher");
        string[] expected = { "Worker", "Worker", "Boat", "Archer(Clone)" };
        Assert.Equal(expected, units.Units.Select(u => u.name));
        units.Units.Last().GetComponent<Attack>().SetTarget(Play.Named("PirateSettlement"));
        string folder = Host.PersistentDataPath;
        for (int run = 0; run < 2; run++) // saved and continued twice, each time by a new process
        {
            Play.ClickUi("SaveButton");
            Play.Open(Scenes.HomeScene, folder);
            // The same four units come back in every round, so a load followed by a save neither
            // drops nor doubles objects, and the killed worker stays gone.
            Assert.Equal(expected, Managers<UnitManager>().Units.Select(u => u.name));
            Assert.Equal(3, UnityEngine.Object.FindObjectsOfType<Infantry>().Length);
            Assert.Single(UnityEngine.Object.FindObjectsOfType<Resource>(), r => r.name == "Tree");
            // Wood is 1000 less the 300 spent. Power counts the totals, which spending leaves
            // alone.
            Assert.Equal(("700", "0", "250"), (Play.Text("WoodCounter"), Play.Text("FoodCounter"), Play.Text("PowerCounter")));
            Vector3 attacked = Play.Get<Vector3>(Managers<UnitManager>().Units.Last().GetComponent<Attack>(), "attackTargetPoint");
            Assert.True(Vector3.Distance(Play.Named("PirateSettlement").transform.position, attacked) < 10, $"the archer attacks {attacked}");
        }
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void WithoutASave_TheSceneStartsFresh_AndDeleteSaveFile_RemovesOnlyTheActiveScenesSave()
    {
        using var log = new LogLines();
        Play.Open(Scenes.MainMenuScene);
        Play.Find<SaveManager>().SaveGame();
        string folder = Host.PersistentDataPath, saves = Path.Combine(folder, "ZSerializer");
        Play.Open(Scenes.HomeScene, folder);
        // This is a fresh start: 1000 wood and power (1000 + 0 + 1000) / 10 = 200. The main menu's
        // save does not load into this scene.
        Assert.Equal(("1000", "200"), (Play.Text("WoodCounter"), Play.Text("PowerCounter")));
        Managers<ResourceManager>().resourceCount[R.wood] = 5;
        Play.ClickUi("SaveButton");
        Assert.True(File.Exists(Path.Combine(saves, "Scene1.json")));

        Managers<SettingsManager>().DeleteSaveFile();
        // Only the active scene's file goes, and the main menu's Scene0.json stays.
        Assert.Equal(new[] { "Scene0.json" }, Directory.GetFiles(saves).Select(Path.GetFileName));
        Play.Open(Scenes.HomeScene, folder);
        Assert.Equal("1000", Play.Text("WoodCounter"));
        // With no save for the scene, the preload step never runs.
        Assert.DoesNotContain("preload function", log);
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void ObjectMover_GrabsNothingOffItsMask()
    {
        // Layer 0 is outside the mask, so the click grabs nothing and the crate stays kinematic.
        Rigidbody crate = Sample.OpenWith(() => Sample.MoverScene(0));
        Play.Click(Play.ScreenOf(crate.transform.position));
        Assert.Null(Play.Find<ObjectMover>().movingRb);
        Assert.True(crate.isKinematic);
        Assert.Empty(Host.Exceptions);
    }
}
