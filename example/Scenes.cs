// The host's part of the start: builds the two scenes in code, as Unity would load them from the
// project's scene files, and registers them with the stand-in engine by build index. Art and sounds
// are blank placeholders (empty AudioClips with a length).
using System;
using System.Collections.Generic;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.Audio;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.Video;

public static class Scenes
{
    /// <summary>
    /// Build indices under which the two scenes are registered; Program loads HomeScene, and the
    /// main menu's new-game button loads it through SettingsManager.LoadScene.
    /// </summary>
    public const int MainMenuScene = 0, HomeScene = 1;
    /// <summary>
    /// Collider layers: each unit, structure and resource gets a "Hit" child on layer 6, each unit
    /// and raider a "Body" child on layer 8, and the ground sits on layer 7.
    /// </summary>
    public const int HitLayer = 6, GroundLayer = 7, BodyLayer = 8;

    /// <summary>Registers both scenes and the save library's settings: the scene group "Home", and Canvas saved with the scripts.</summary>
    public static void Register()
    {
        // Each scene is registered with its name and the method that builds its objects, so
        // loading index 0 or 1 runs BuildMainMenu or BuildHome.
        Host.RegisterScene(MainMenuScene, "MainMenu", BuildMainMenu);
        Host.RegisterScene(HomeScene, "Home", BuildHome);
        ZSerializer.ZSerializerSettings.Instance.sceneGroups["Home"] = new[] { HomeScene };
        ZSerializer.ZSerializerSettings.Instance.unityComponentDataList.Add(new ZSerializer.UnityComponentData(typeof(Canvas)));
    }

    // ---- the game scene ----

    public static void BuildHome()
    {
        // The clip order matters: SFXManager receives this list as given, and Blueprint is handed
        // sounds[2] as its completion clip.
        AudioClip[] sounds = { Clip("Hit", 0.5f), Clip("Harvest", 0.5f), Clip("Hammer", 0.5f), Clip("Order", 0.5f), Clip("Death", 1f) };
        var musicMixer = Host.Asset(new AudioMixer(), "MusicMixer");
        var sfxMixer = Host.Asset(new AudioMixer(), "SFXMixer");

        // Prefabs: the units, the raider, the archer's arrow, the buildings and their blueprints.
        GameObject arrow = Host.Prefab("Arrow");
        // The arrow flies straight, without gravity, and its trigger capsule reports hits rather
        // than colliding physically.
        arrow.AddComponent<Rigidbody>().useGravity = false;
        var arrowCollider = arrow.AddComponent<CapsuleCollider>();
        arrowCollider.isTrigger = true;
        arrowCollider.radius = 0.1f;
        arrowCollider.height = 0.5f;
        Set(arrow.AddComponent<Projectile>(), "projectileSpeed", 20f, "projectileDamage", 10);

        // Worker and archer share one setup; only the archer gets the arrow prefab, which also
        // raises its attack range from 5 to 20.
        GameObject worker = Unit(Host.Prefab("Worker"), sounds, null);
        GameObject archer = Unit(Host.Prefab("Archer"), sounds, arrow);
        GameObject raider = Raider(Host.Prefab("Raider"), sounds);

        // Farm, storehouse and barracks are Buildings; only the barracks gets a UI panel type, so
        // selecting a farm or storehouse opens no panel.
        GameObject farm = Structure(Host.Prefab("Farm"), new Vector3(6, 3, 6), null, true);
        Set(farm.AddComponent<ResourceProduction>(), "productionAmount", 10, "productionInterval", 5, "resource", ResourceManager.eResources.food);
        GameObject storehouse = Structure(Host.Prefab("Storehouse"), new Vector3(6, 4, 6), null, true);
        storehouse.AddComponent<ResourceStorage>();
        GameObject barracks = Structure(Host.Prefab("Barracks"), new Vector3(8, 4, 8), eUITypes.trainingBuilding, true);
        Set(barracks.AddComponent<TrainingBuilding>(), "units", new List<GameObject> { worker, archer });
        // The list order (farm, storehouse, barracks) gives each entry the index that its build
        // button passes to SpawnBlueprintBuilding and that UnlockItems pairs with its button.
        var buildings = new List<BuildingManager.Buildings>
        {
            new BuildingManager.Buildings { woodCost = 100, stoneCost = 0, building = Blueprint("Farm", farm, new Vector3(6, 3, 6), sounds[2]) },
            new BuildingManager.Buildings { woodCost = 200, stoneCost = 100, building = Blueprint("Storehouse", storehouse, new Vector3(6, 4, 6), sounds[2]) },
            new BuildingManager.Buildings { woodCost = 300, stoneCost = 300, foodCost = 50, building = Blueprint("Barracks", barracks, new Vector3(8, 4, 8), sounds[2]) },
        };

        // Managers, as one object: the scripts find each other with GetComponent.
        var managers = new GameObject("Managers");
        // All manager scripts share the one "Managers" object, so each can reach the others with
        // GetComponent.
        var resourceManager = managers.AddComponent<ResourceManager>();
        var unitManager = managers.AddComponent<UnitManager>();
        // Entry 0 is the worker and entry 1 the archer, the indices the training buttons pass to
        // TrainInfantry.
        unitManager.units = new List<UnitManager.TrainableUnits>
        {
            new UnitManager.TrainableUnits { woodCost = 50, foodCost = 50, unit = worker },
            new UnitManager.TrainableUnits { woodCost = 100, foodCost = 50, unit = archer },
        };
        var buildingManager = managers.AddComponent<BuildingManager>();
        buildingManager.buildings = buildings;
        var uiManager = managers.AddComponent<UiManager>();
        var selectionManager = managers.AddComponent<SelectionManager>();
        var unlockItems = managers.AddComponent<UnlockItems>();
        var saveManager = managers.AddComponent<SaveManager>();
        var settingsManager = managers.AddComponent<SettingsManager>();
        var endGame = managers.AddComponent<EndGame>();

        var music = new GameObject("MusicManager");
        music.AddComponent<AudioSource>();
        // The AudioSource is added before MusicManager so it is already on the object when the
        // manager looks for it.
        Set(music.AddComponent<MusicManager>(), "music", new List<AudioClip> { Clip("Village", 120) }, "actionMusic", new List<AudioClip> { Clip("Battle", 90) });

        var fade = new GameObject("SceneChanger");
        Set(fade.AddComponent<SceneChanger>(), "animator", fade.AddComponent<Animator>());

        // Camera rig: the camera looks down on the island; its listener's first child plays game sounds.
        var rig = new GameObject("CameraRig");
        // The rig starts 50 units above the origin, and its movement is held within -100 to 100 on
        // both X and Z.
        rig.transform.position = new Vector3(0, 50, 0);
        Set(rig.AddComponent<CameraMovement>(), "minZposition", -100f, "maxZposition", 100f, "minXposition", -100f, "maxXposition", 100f);
        GameObject cameraObject = Child(rig, "Main Camera");
        cameraObject.tag = "MainCamera";
        var camera = cameraObject.AddComponent<Camera>();
        camera.orthographic = true;
        camera.orthographicSize = 30;
        cameraObject.AddComponent<AudioListener>();
        Child(cameraObject, "GameAudio").AddComponent<AudioSource>();

        // The world: ground, longhouse, workers, resources, farm, boat, pirate settlement.
        var ground = new GameObject("Ground") { layer = GroundLayer };
        ground.transform.position = new Vector3(0, -0.5f, 0);
        // A 400 by 1 by 400 box centred at y -0.5 puts the ground's top face at y 0, where units
        // and buildings stand.
        ground.AddComponent<BoxCollider>().size = new Vector3(400, 1, 400);

        GameObject longhouse = Structure(new GameObject("Longhouse"), new Vector3(8, 5, 8), eUITypes.trainingBuilding, true);
        longhouse.AddComponent<Settlement>();
        longhouse.AddComponent<ResourceStorage>();
        Set(longhouse.AddComponent<TrainingBuilding>(), "units", new List<GameObject> { worker, archer });
        // GetChild(2) is the "Alert" child, because Structure always adds SelectionCircle, Hit,
        // Alert and SpawnZone in that order.
        Set(longhouse.GetComponent<Settlement>(), "alertObject", longhouse.transform.GetChild(2).gameObject);

        // Three workers are placed at x 10, 12 and 14, each copy renamed "Worker".
        for (int i = 0; i < 3; i++) Instantiate(worker, "Worker", new Vector3(10 + 2 * i, 0, 0));
        Resource("Tree", ResourceManager.eResources.wood, 300, new Vector3(20, 0, 10));
        Resource("Tree", ResourceManager.eResources.wood, 300, new Vector3(23, 0, 12));
        Resource("Rock", ResourceManager.eResources.stone, 300, new Vector3(-20, 0, 10));
        Resource("Berries", ResourceManager.eResources.food, 100, new Vector3(-12, 0, -15));
        Instantiate(farm, "Farm", new Vector3(-20, 0, -10));

        // The boat is a structure but not a Building; it opens the boat panel and holds up to 4
        // units.
        GameObject boat = Structure(new GameObject("Boat"), new Vector3(4, 2, 10), eUITypes.boat, false);
        boat.transform.position = new Vector3(0, 0, 25);
        boat.AddComponent<Boat>();
        Set(boat.AddComponent<UnitCapacity>(), "maxCapacity", 4);

        // The pirate settlement has no UI panel and is no Building; EnemySettlement receives the
        // raider prefab.
        GameObject pirates = Structure(new GameObject("PirateSettlement"), new Vector3(10, 5, 10), null, false);
        pirates.transform.position = new Vector3(0, 0, 150);
        pirates.AddComponent<Enemy>();
        pirates.AddComponent<EnemyBuilding>();
        Set(pirates.AddComponent<EnemySettlement>(), "enemy", raider);

        // The HUD and menus.
        GameObject canvas = Canvas();
        TMP_Text wood = Text(canvas, "WoodCounter", new Rect(20, 1040, 120, 30), "0");
        TMP_Text food = Text(canvas, "FoodCounter", new Rect(160, 1040, 120, 30), "0");
        TMP_Text stone = Text(canvas, "StoneCounter", new Rect(300, 1040, 120, 30), "0");
        TMP_Text power = Text(canvas, "PowerCounter", new Rect(440, 1040, 120, 30), "0");
        // ResourceManager writes the resource totals into these four labels, which Program reads
        // back by object name.
        Set(resourceManager, "woodCounter", wood, "foodCounter", food, "stoneCounter", stone, "powerCounter", power);
        Button(canvas, "BuildButton", new Rect(1800, 1000, 100, 60), uiManager.ShowBuildingScreen);
        Button(canvas, "SaveButton", new Rect(1800, 920, 100, 60), saveManager.SaveGame);
        Button(canvas, "SettingsButton", new Rect(1800, 840, 100, 60), settingsManager.HideShowSettingsScreen);

        GameObject buildingScreen = Panel(canvas, "BuildingScreen", new Rect(1600, 200, 300, 600));
        var buildButtons = new List<GameObject>();
        for (int i = 0; i < buildings.Count; i++)
        {
            // The loop index is copied because the lambda captures a variable: with i itself,
            // every button would call SpawnBlueprintBuilding(3), the value i holds once the loop
            // ends.
            int id = i;
            // Buttons are stacked downward 120 pixels apart, at y 680, 560 and 440 for the three
            // buildings.
            GameObject button = Button(buildingScreen, "Build" + buildings[i].building.name, new Rect(1620, 680 - 120 * i, 260, 100), () => buildingManager.SpawnBlueprintBuilding(id));
            // Each build button shows the costs of building i in a panel to its left, at x 1300.
            CostInfo(button, new Rect(1300, 680 - 120 * i, 280, 100), false, i);
            buildButtons.Add(button);
        }
        // UnlockItems gets the build buttons in the same order as the buildings list.
        Set(unlockItems, "uiButtons", buildButtons, "isUnlocked", new List<bool> { false, false, false, false, false, false, false });

        GameObject trainingPanel = Panel(canvas, "TrainingPanel", new Rect(700, 20, 520, 160));
        // Each training button also carries cost info for unit 0 or 1, shown below it at y 200.
        CostInfo(Button(trainingPanel, "TrainWorker", new Rect(720, 40, 200, 120), () => uiManager.TrainInfantry(0)), new Rect(720, 200, 280, 100), true, 0);
        CostInfo(Button(trainingPanel, "TrainArcher", new Rect(960, 40, 200, 120), () => uiManager.TrainInfantry(1)), new Rect(960, 200, 280, 100), true, 1);
        GameObject boatPanel = Panel(canvas, "BoatPanel", new Rect(700, 20, 520, 160));
        Button(boatPanel, "UnloadButton", new Rect(720, 40, 200, 120), uiManager.UnloadUnits);
        // Both panels start hidden; UiManager shows one according to the selected object's UI
        // type.
        trainingPanel.SetActive(false);
        boatPanel.SetActive(false);
        // gameObjects and eUITypes are parallel lists: index 0 pairs the training panel with
        // trainingBuilding, index 1 the boat panel with boat.
        Set(uiManager, "buildingScreen", buildingScreen, "gameObjects", new List<GameObject> { trainingPanel, boatPanel }, "eUITypes", new List<eUITypes> { eUITypes.trainingBuilding, eUITypes.boat });

        GameObject endScreen = Panel(canvas, "EndScreen", new Rect(560, 300, 800, 480));
        // EndGame fills the title and description labels, which start empty, when the end screen
        // is shown.
        Set(endGame, "endGameScreen", endScreen, "titleText", Text(endScreen, "Title", new Rect(600, 700, 720, 60), ""),
            "descriptionText", Text(endScreen, "Description", new Rect(600, 500, 720, 160), ""));
        Button(endScreen, "RestartButton", new Rect(600, 320, 300, 80), settingsManager.Restart);
        Button(endScreen, "MenuButton", new Rect(1000, 320, 300, 80), settingsManager.ReturnToMainMenuWithoutSaving);
        endScreen.SetActive(false);

        Settings(canvas, settingsManager, musicMixer, sfxMixer);
        LoadingScreen(canvas, saveManager);
        new GameObject("EventSystem").AddComponent<EventSystem>();
    }

    /// <summary>A worker or archer: hit collider on layer 6, body on layer 8, the selection circle as child 0.</summary>
    static GameObject Unit(GameObject unit, AudioClip[] sounds, GameObject projectile)
    {
        // Bodies adds SelectionCircle, Hit and Body as children 0, 1 and 2.
        Bodies(unit);
        unit.AddComponent<Unit>();
        unit.AddComponent<Infantry>();
        unit.AddComponent<NavMeshAgent>().stoppingDistance = 1;
        unit.AddComponent<Movement>();
        unit.AddComponent<Animator>();
        Set(unit.AddComponent<HumanAnimation>(), "timeTillDamage", 0.5f);
        // The ternary tests the GameObject through Unity's bool conversion, so a null projectile
        // gives the 5 melee range.
        Set(unit.AddComponent<Attack>(), "projectile", projectile, "projectileHeight", 1f, "attackRange", projectile ? 20f : 5f);
        unit.AddComponent<AgroRange>();
        unit.AddComponent<Health>();
        unit.AddComponent<Build>();
        Set(unit.AddComponent<ResourceHarvesting>(), "harvestRange", 3f, "depositRange", 7f, "harvestAmount", 10, "maxResources", 30);
        Set(unit.AddComponent<Garrison>(), "size", 1);
        unit.AddComponent<AudioSource>();
        Set(unit.AddComponent<SFXManager>(), "soundEffects", new List<AudioClip>(sounds));
        unit.AddComponent<SelectionUI>();
        return unit;
    }

    /// <summary>
    /// A raider, unlike a unit, has no Unit, Infantry, Build, harvesting, garrison or selection
    /// parts; it wanders within 10 and notices targets within 20.
    /// </summary>
    static GameObject Raider(GameObject raider, AudioClip[] sounds)
    {
        Bodies(raider);
        raider.AddComponent<Enemy>();
        raider.AddComponent<NavMeshAgent>().stoppingDistance = 1;
        raider.AddComponent<Movement>();
        raider.AddComponent<Animator>();
        Set(raider.AddComponent<HumanAnimation>(), "timeTillDamage", 0.5f);
        raider.AddComponent<Attack>();
        Set(raider.AddComponent<AgroRange>(), "agroRange", 20f);
        Set(raider.AddComponent<RandomMovement>(), "range", 10f);
        raider.AddComponent<Health>();
        raider.AddComponent<AudioSource>();
        Set(raider.AddComponent<SFXManager>(), "soundEffects", new List<AudioClip>(sounds));
        return raider;
    }

    static void Bodies(GameObject unit)
    {
        // The selection circle starts hidden and is shown only while the object is selected.
        Child(unit, "SelectionCircle").SetActive(false);
        // The hit box is slightly larger than the body box, 1 by 2 by 1 against 0.8 by 1.8 by 0.8.
        Collider(unit, "Hit", HitLayer, new Vector3(1, 2, 1));
        Collider(unit, "Body", BodyLayer, new Vector3(0.8f, 1.8f, 0.8f));
    }

    /// <summary>A building or boat: circle, hit collider, alert, spawn zone as children 0 to 3.</summary>
    static GameObject Structure(GameObject structure, Vector3 size, eUITypes? panel, bool isBuilding)
    {
        Child(structure, "SelectionCircle").SetActive(false);
        Collider(structure, "Hit", HitLayer, size);
        Child(structure, "Alert").SetActive(false);
        // The spawn zone sits behind the structure by its own depth; for the barracks, of depth 8,
        // at local z -8.
        Child(structure, "SpawnZone").transform.localPosition = new Vector3(0, 0, -size.z);
        structure.AddComponent<Health>();
        structure.AddComponent<SelectionUI>();
        // UIType is added only when a panel type is given.
        if (panel.HasValue)
        {
            Set(structure.AddComponent<UIType>(), "uiType", panel.Value);
        }
        if (isBuilding)
        {
            structure.AddComponent<Building>();
        }
        return structure;
    }

    /// <summary>A blueprint: visuals (child 0) rise as it is built, a kinematic body checks for obstacles, and a hit collider takes orders.</summary>
    static GameObject Blueprint(string name, GameObject building, Vector3 size, AudioClip completed)
    {
        // The blueprint prefab is named after its building, for example "FarmBlueprint".
        GameObject blueprint = Host.Prefab(name + "Blueprint");
        GameObject visuals = Child(blueprint, "Visuals");
        GameObject ghost = Child(blueprint, "BlueprintVisuals");
        GameObject hit = Collider(blueprint, "Hit", HitLayer, size);
        // Both the hit child and the root get kinematic, gravity-free bodies, so physics never
        // moves the blueprint while its colliders still register contacts.
        Kinematic(hit);
        Kinematic(blueprint);
        // The root's own box matches the building's size and is lifted by half its height, so it
        // covers the ground-up footprint.
        var body = blueprint.AddComponent<BoxCollider>();
        body.size = size;
        body.center = new Vector3(0, size.y / 2, 0);
        // The completion clip is set on the blueprint's AudioSource, ready for BuildingProgress to
        // play.
        blueprint.AddComponent<AudioSource>().clip = completed;
        Set(blueprint.AddComponent<BuildingProgress>(), "Visuals", visuals, "building", building, "bpVisuals", ghost, "VisualsStartPosition", -3f, "VisualsDistance", 3f);
        return blueprint;
    }

    static void Kinematic(GameObject body)
    {
        // The Rigidbody is kinematic and ignores gravity, so only code moves the body.
        var rigidbody = body.AddComponent<Rigidbody>();
        rigidbody.isKinematic = true;
        rigidbody.useGravity = false;
    }

    static void Resource(string name, ResourceManager.eResources type, int amount, Vector3 position)
    {
        // Resources are built directly in the scene with the given position; the Model child comes
        // first, the Hit child second.
        var resource = new GameObject(name);
        resource.transform.position = position;
        Child(resource, "Model");
        Collider(resource, "Hit", HitLayer, new Vector3(2, 4, 2));
        Set(resource.AddComponent<Resource>(), "resource", type, "initialResourceAmount", amount);
    }

    static GameObject Instantiate(GameObject prefab, string name, Vector3 position)
    {
        // Unity names instantiated copies with a "(Clone)" suffix, so the copy is renamed to the
        // plain name passed in.
        GameObject copy = UnityEngine.Object.Instantiate(prefab, position, Quaternion.identity);
        copy.name = name;
        return copy;
    }

    // ---- the main menu ----

    public static void BuildMainMenu()
    {
        // The menu scene makes its own mixer assets under the same names the game scene uses.
        var musicMixer = Host.Asset(new AudioMixer(), "MusicMixer");
        var sfxMixer = Host.Asset(new AudioMixer(), "SFXMixer");
        var menu = new GameObject("Menu");
        var mainMenu = menu.AddComponent<MainMenu>();
        // This SaveManager is fetched again with GetComponent to receive the loading screen.
        menu.AddComponent<SaveManager>();
        var settingsManager = menu.AddComponent<SettingsManager>();

        var fade = new GameObject("SceneChanger");
        var fadeAnimator = fade.AddComponent<Animator>();
        // The same fade animator is later handed to VideoController.
        Set(fade.AddComponent<SceneChanger>(), "animator", fadeAnimator);

        var cameraObject = new GameObject("Main Camera") { tag = "MainCamera" };
        cameraObject.AddComponent<Camera>();
        cameraObject.AddComponent<AudioListener>();

        GameObject canvas = Canvas();
        Button(canvas, "PlayButton", new Rect(810, 600, 300, 80), settingsManager.HideShowPlayScreen);
        Button(canvas, "SettingsButton", new Rect(810, 500, 300, 80), settingsManager.HideShowSettingsScreen);
        Button(canvas, "CreditsButton", new Rect(810, 400, 300, 80), settingsManager.HideShowCreditsScreen);
        Button(canvas, "ExitButton", new Rect(810, 300, 300, 80), settingsManager.ExitGame);
        Settings(canvas, settingsManager, musicMixer, sfxMixer);
        // The play screen exists only after Settings has stored it in SettingsManager's private
        // playScreen field, so this read must follow the Settings call.
        GameObject play = (GameObject)typeof(SettingsManager).GetField("playScreen", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(settingsManager);
        Button(play, "ContinueButton", new Rect(1200, 600, 300, 80), mainMenu.LoadLastSavedScene);
        Button(play, "NewGameButton", new Rect(1200, 500, 300, 80), () => settingsManager.LoadScene(HomeScene));

        // The intro video panel covers the whole 1920 by 1080 layout.
        GameObject video = Panel(canvas, "IntroVideo", new Rect(0, 0, 1920, 1080));
        var player = video.AddComponent<VideoPlayer>();
        Set(menu.AddComponent<VideoController>(), "videoImage", video, "animator", fadeAnimator, "videoPlayer", player);
        LoadingScreen(canvas, menu.GetComponent<SaveManager>());
        new GameObject("EventSystem").AddComponent<EventSystem>();
    }

    // ---- shared pieces of both scenes ----

    static void Settings(GameObject canvas, SettingsManager settingsManager, AudioMixer musicMixer, AudioMixer sfxMixer)
    {
        GameObject settings = Panel(canvas, "SettingsScreen", new Rect(460, 200, 1000, 680));
        // Only the music slider is kept, because SettingsManager gets it as volumeSlider; the SFX
        // slider only forwards its changes.
        Slider musicVolume = Slider(settings, "MusicVolume", new Rect(500, 780, 400, 40), settingsManager.SetMusicVolume);
        Slider(settings, "SFXVolume", new Rect(500, 720, 400, 40), settingsManager.SetSFXVolume);
        var quality = Panel(settings, "QualityDropdown", new Rect(500, 640, 400, 50)).AddComponent<TMP_Dropdown>();
        // Quality options come from the project's quality level names, and the chosen index goes
        // to SetQuality.
        quality.AddOptions(new List<string>(QualitySettings.names));
        quality.onValueChanged.AddListener(settingsManager.SetQuality);
        var resolution = Panel(settings, "ResolutionDropdown", new Rect(500, 570, 400, 50)).AddComponent<TMP_Dropdown>();
        // No resolution options are added here, so RefreshShownValue leaves the caption empty
        // until options exist.
        resolution.captionText = Text(resolution.gameObject, "Caption", new Rect(500, 570, 400, 50), "");
        resolution.onValueChanged.AddListener(settingsManager.SetResolution);
        var fullScreen = Panel(settings, "FullScreenToggle", new Rect(500, 500, 50, 50)).AddComponent<Toggle>();
        fullScreen.onValueChanged.AddListener(settingsManager.SetFullScreen);
        Button(settings, "KeybindsButton", new Rect(1000, 780, 400, 60), settingsManager.HideShowKeybindScreen);
        Button(settings, "HelpButton", new Rect(1000, 700, 400, 60), settingsManager.HideShowHelpScreen);
        Button(settings, "ReturnButton", new Rect(1000, 620, 400, 60), settingsManager.HideShowSettingsScreen);
        Button(settings, "MainMenuButton", new Rect(1000, 540, 400, 60), settingsManager.ReturnToMainMenu);
        Button(settings, "WebsiteButton", new Rect(1000, 460, 400, 60), () => settingsManager.OpenURL("https://example.org/viking-settlement"));
        Button(settings, "DeleteSavesButton", new Rect(1000, 380, 400, 60), settingsManager.ShowWarning);
        Button(settings, "ExitButton", new Rect(1000, 300, 400, 60), settingsManager.ExitGame);
        GameObject warning = Panel(settings, "Warning", new Rect(760, 400, 400, 200));
        Button(warning, "ConfirmButton", new Rect(780, 420, 160, 60), settingsManager.DeleteAllSaveFiles);
        Button(warning, "CancelButton", new Rect(980, 420, 160, 60), settingsManager.CancelDeletionOfSaveFiles);
        // screens collects field name and panel pairs, starting with "settingsScreen", for one Set
        // call.
        var screens = new List<object> { "settingsScreen", settings };
        foreach (string screen in new[] { "credits", "keybinds", "help", "play" })
        {
            GameObject panel = Panel(canvas, char.ToUpper(screen[0]) + screen.Substring(1) + "Screen", new Rect(460, 200, 1000, 680));
            Button(panel, "CloseButton", new Rect(1300, 800, 120, 60), settingsManager.Return);
            panel.SetActive(false);
            screens.Add(screen + "Screen");
            screens.Add(panel);
        }
        // The settings screen starts hidden; the settings buttons toggle it.
        settings.SetActive(false);
        // The assembled pairs set settingsScreen, creditsScreen, keybindsScreen, helpScreen and
        // playScreen in one call.
        Set(settingsManager, screens.ToArray());
        Set(settingsManager, "sFXAudioMixer", sfxMixer, "musicAudioMixer", musicMixer, "resolutionDropdown", resolution, "qualityDropdown", quality,
            "fullScreenToggle", fullScreen, "volumeSlider", musicVolume, "warningObject", warning);
    }

    static void LoadingScreen(GameObject canvas, SaveManager saveManager)
    {
        // The loading screen covers the full layout, and SaveManager receives it as its loading
        // screen.
        GameObject loading = Panel(canvas, "Img_LoadingScreen", new Rect(0, 0, 1920, 1080));
        Text(loading, "LoadingText", new Rect(860, 500, 200, 60), "Loading...");
        Set(saveManager, "loadingScreen", loading);
    }

    static GameObject Canvas()
    {
        var canvas = new GameObject("Canvas");
        canvas.AddComponent<Canvas>();
        // The GraphicRaycaster lets the canvas's buttons, sliders and dropdowns receive pointer
        // clicks.
        canvas.AddComponent<GraphicRaycaster>();
        return canvas;
    }

    static void CostInfo(GameObject button, Rect infoRect, bool isUnit, int id)
    {
        // The three cost labels share the info panel's rectangle.
        GameObject info = Panel(button, "Info", infoRect);
        Set(button.AddComponent<ExtraInfo>(), "infoObject", info, "isUnit", isUnit, "ID", id,
            "woodCounter", Text(info, "WoodCost", infoRect, ""), "foodCounter", Text(info, "FoodCost", infoRect, ""), "stoneCounter", Text(info, "StoneCost", infoRect, ""));
    }

    static GameObject Panel(GameObject parent, string name, Rect rect)
    {
        GameObject panel = Child(parent, name);
        // Each panel's Image holds its rectangle in layout pixels, with the origin at the lower
        // left: the counters sit at y 1040, near the top.
        panel.AddComponent<Image>().screenRect = rect;
        return panel;
    }

    static TMP_Text Text(GameObject parent, string name, Rect rect, string text)
    {
        var label = Child(parent, name).AddComponent<TextMeshProUGUI>();
        label.screenRect = rect;
        // Labels are not raycast targets, so they never catch clicks meant for the buttons under
        // them.
        label.raycastTarget = false;
        label.text = text;
        return label;
    }

    static GameObject Button(GameObject parent, string name, Rect rect, UnityAction onClick)
    {
        GameObject button = Panel(parent, name, rect);
        var b = button.AddComponent<Button>();
        // The Button gets the same rectangle as its Image, so its clickable area matches what is
        // drawn.
        b.screenRect = rect;
        b.onClick.AddListener(onClick);
        return button;
    }

    static Slider Slider(GameObject parent, string name, Rect rect, UnityAction<float> onChanged)
    {
        var slider = Panel(parent, name, rect).AddComponent<Slider>();
        slider.screenRect = rect;
        // Sliders run from -80 to 0, and each move passes the new value to the given handler.
        slider.minValue = -80;
        slider.maxValue = 0;
        slider.onValueChanged.AddListener(onChanged);
        return slider;
    }

    static GameObject Collider(GameObject parent, string name, int layer, Vector3 size)
    {
        GameObject child = Child(parent, name);
        child.layer = layer;
        var box = child.AddComponent<BoxCollider>();
        box.size = size;
        // The box is lifted by half its height so its base rests at the object's origin; a height
        // of 2 gives a centre at 1, spanning 0 to 2.
        box.center = new Vector3(0, size.y / 2, 0);
        return child;
    }

    /// <summary>A child is put under its parent before it gets components, so a prefab's parts stay assets.</summary>
    static GameObject Child(GameObject parent, string name)
    {
        var child = new GameObject(name);
        // Passing false keeps the child's local position, rotation and scale rather than
        // preserving its world placement.
        child.transform.SetParent(parent.transform, false);
        return child;
    }

    static AudioClip Clip(string name, float seconds) => Host.Asset(AudioClip.Create(name, (int)(seconds * 44100), 1, 44100, false), name);

    /// <summary>Sets fields as the scene file would, private [SerializeField] ones too; arguments come as name, value pairs.</summary>
    static T Set<T>(T target, params object[] namesAndValues)
    {
        // Arguments are read in pairs, so the array must hold an even count: a name at i and its
        // value at i + 1.
        for (int i = 0; i < namesAndValues.Length; i += 2)
        {
            string name = (string)namesAndValues[i];
            FieldInfo field = null;
            // The walk climbs base classes because DeclaredOnly lookups with NonPublic do not
            // return private fields declared on a base type.
            for (Type t = target.GetType(); field == null && t != null; t = t.BaseType)
            {
                // The second lookup finds the compiler backing field of an auto-property marked
                // [field: SerializeField], such as TMP_Text.text.
                field = t.GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    ?? t.GetField($"<{name}>k__BackingField", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
            }
            // An unknown name throws, naming the target's type and the missing field.
            if (field == null) throw new MissingFieldException(target.GetType().Name, name);
            // SetValue throws when the value's type cannot be assigned to the field.
            field.SetValue(target, namesAndValues[i + 1]);
        }
        return target;
    }
}
