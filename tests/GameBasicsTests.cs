// The game's basic jobs driven as a player drives them, and the rules those jobs rest on: scene 1
// built by example/, input set on the stand-in, frames run, results read from the scene.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

static class GameBasics
{
    public static SelectionManager Selection => Play.Find<SelectionManager>();
    public static List<GameObject> Selected => Play.Get<List<GameObject>>(Selection, "SelectedUnits");
    public static List<GameObject> Units => Play.Find<UnitManager>().Units;

    /// <summary>One of the three workers the scene starts with, at x = 10, 12 or 14 on z = 0.</summary>
    public static GameObject Worker(float x) =>
        Units.Single(u => u.name == "Worker" && Mathf.Abs(u.transform.position.x - x) < 0.01f);

    /// <summary>
    /// Relies on the selection circle being the first child.
    /// </summary>
    public static bool Circle(GameObject go) => go.transform.GetChild(0).gameObject.activeSelf;

    /// <summary>
    /// Wood, food, stone and power, joined by slashes.
    /// </summary>
    public static string Hud => $"{Play.Text("WoodCounter")}/{Play.Text("FoodCounter")}/{Play.Text("StoneCounter")}/{Play.Text("PowerCounter")}";

    /// <summary>Opens the building menu with the HUD button and picks the storehouse, the one build button unlocked at power 200.</summary>
    public static BuildingProgress PickStorehouse()
    {
        Play.ClickUi("BuildButton");
        Play.ClickUi("BuildStorehouseBlueprint");
        // Null when the blueprint was refused.
        return Play.Find<BuildingProgress>();
    }

    /// <summary>The building menu, inactive until opened, so GameObject.Find can't see it.</summary>
    public static GameObject BuildingScreen => Play.Get<GameObject>(Play.Find<UiManager>(), "buildingScreen");
    public static GameObject Panel(eUITypes type) => Play.Find<UiManager>().uiObjects[type];

    public static Transform Rig => Play.Find<CameraMovement>().transform;

    /// <summary>The turn around Y, in degrees, read from where the rotation points forward.</summary>
    public static float Yaw(Transform t)
    {
        // Reads yaw only; a pitch or roll in the rotation shifts the result.
        Vector3 f = t.rotation * Vector3.forward;
        // Atan2(x, z) gives 0 facing +z and 90 facing +x; a 45-degree turn points forward at
        // (0.707, 0, 0.707) and gives 45.
        return (float)(System.Math.Atan2(f.x, f.z) * 180 / System.Math.PI);
    }
}

public class GameBasicsJobTests
{
    [Fact]
    public void Start_HudShowsStartingResourcesAndPower()
    {
        Play.Open();
        // One frame lets the counters show the starting stock.
        Host.Step();

        // Power is (1000 + 0 + 1000) / 10 = 200.
        Assert.Equal("1000/0/1000/200", GameBasics.Hud);
        Assert.Equal(200, Play.Find<ResourceManager>().GetPower());
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void Camera_PansWithAxesZoomsWithWheelAndDragsWithMiddleButton()
    {
        Play.Open();
        Camera camera = Camera.main;

        Host.SetAxis("Horizontal", 1);
        Host.SetAxis("Vertical", -0.5f);
        Play.Seconds(1);
        Host.SetAxis("Horizontal", 0);
        Host.SetAxis("Vertical", 0);
        // Pan speed is 10 a second: axis 1 for one second moves 10 on x, axis -0.5 moves -5 on z.
        Assert.Equal(10f, GameBasics.Rig.position.x, 1);
        Assert.Equal(-5f, GameBasics.Rig.position.z, 1);

        Host.SetAxis("Mouse ScrollWheel", 0.5f);
        Host.Step();
        Host.SetAxis("Mouse ScrollWheel", 0);
        // Zoom is 10 per unit of wheel per frame, not scaled by time: 30 - 0.5 × 10 = 25.
        Assert.Equal(25f, camera.orthographicSize, 3);

        Vector3 before = GameBasics.Rig.position;
        // The pointer is placed a frame before the button goes down so the drag starts from (900,
        // 500); the move is then (6, 3).
        Host.SetMousePosition(new Vector3(900, 500, 0));
        Host.Step();
        Host.SetMouseButton(2, true);
        Host.SetMousePosition(new Vector3(906, 503, 0));
        Host.Step();
        Host.SetMouseButton(2, false);
        Host.Step();
        // Dragging right and up moves the view the other way: delta * dragSpeed 10 * dt.
        Assert.Equal(before.x - 6 * 10 / 60f, GameBasics.Rig.position.x, 3);
        Assert.Equal(before.z - 3 * 10 / 60f, GameBasics.Rig.position.z, 3);
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void Selection_ClickSelectsDragBoxSelectsAllEscapeDeselects()
    {
        Play.Open();
        GameObject first = GameBasics.Worker(10), second = GameBasics.Worker(12), third = GameBasics.Worker(14);

        Play.ClickWorld(new Vector3(12, 0, 0));
        Assert.Equal(new[] { second }, GameBasics.Selected);
        Assert.True(GameBasics.Circle(second));
        Assert.False(GameBasics.Circle(first));

        int drawn = Play.Drag(new Vector3(7, 0, -4), new Vector3(17, 0, 4));
        Assert.Equal(5, drawn); // the box and its four edges
        Assert.Equal(new HashSet<GameObject> { first, second, third }, GameBasics.Selected.ToHashSet());
        Assert.True(GameBasics.Circle(first) && GameBasics.Circle(second) && GameBasics.Circle(third));
        // Once the button is up nothing is drawn.
        Assert.Empty(Host.GuiDrawn);

        Host.SetMouseButton(0, true); // a drag let go over the HUD's build button
        Host.Step();
        Rect r = Play.Named("BuildButton").GetComponent<UnityEngine.UI.Button>().screenRect;
        Host.SetMousePosition(new Vector3(r.x + r.width / 2, r.y + r.height / 2, 0));
        Host.Step();
        Host.SetMouseButton(0, false);
        Host.Step();
        // A drag let go over UI leaves nothing drawn either.
        Assert.Empty(Host.GuiDrawn);

        Play.Press(KeyCode.Escape);
        Assert.Empty(GameBasics.Selected);
        Assert.False(GameBasics.Circle(first) || GameBasics.Circle(second) || GameBasics.Circle(third));
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void BuildingAndBoatSelection_OpenTheirPanelsAndGroundClosesThem()
    {
        Play.Open();
        GameObject longhouse = Play.Named("Longhouse"), boat = Play.Named("Boat");
        GameObject training = GameBasics.Panel(eUITypes.trainingBuilding), boatPanel = GameBasics.Panel(eUITypes.boat);

        // The longhouse stands at the origin and the boat at z 25.
        Play.ClickWorld(new Vector3(0, 0, 0));
        Assert.True(training.activeSelf);
        Assert.Same(longhouse, GameBasics.Selection.GetSelectedObject());
        Assert.True(GameBasics.Circle(longhouse));

        Play.ClickWorld(new Vector3(0, 0, 25));
        Assert.False(training.activeSelf);
        Assert.True(boatPanel.activeSelf);
        Assert.Same(boat, GameBasics.Selection.GetSelectedObject());
        Assert.True(GameBasics.Circle(boat));
        Assert.False(GameBasics.Circle(longhouse));

        // Empty ground closes both panels and clears the selection.
        Play.ClickWorld(new Vector3(-30, 0, -20));
        Assert.False(boatPanel.activeSelf);
        Assert.Null(GameBasics.Selection.GetSelectedObject());
        Assert.False(GameBasics.Circle(boat));
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void MoveOrder_RightClickOnGroundWalksSelectedUnitsThere()
    {
        Play.Open();
        GameObject worker = GameBasics.Worker(10);
        Play.ClickWorld(worker.transform.position);

        Play.ClickWorld(new Vector3(10, 0, -10), 1);
        var agent = worker.GetComponent<UnityEngine.AI.NavMeshAgent>();
        Assert.True(Vector3.Distance(new Vector3(10, 0, -10), agent.destination) < 0.01f);
        Assert.True(worker.GetComponent<Animator>().GetBool("Running"));
        Assert.Equal(0, GameBasics.Worker(12).transform.position.z, 3); // not selected, stays

        Play.Seconds(4);
        // Arrival counts within about 1 of the point.
        Assert.True(Vector3.Distance(worker.transform.position, new Vector3(10, 0, -10)) <= 1.01f);
        // The Running flag drops on arrival.
        Assert.False(worker.GetComponent<Animator>().GetBool("Running"));
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void Harvest_WorkerEmptiesTreeAndDepositsAtLonghouse()
    {
        Play.Open();
        GameObject worker = GameBasics.Worker(14);
        Resource tree = Play.Named("Tree").GetComponent<Resource>();
        // This tree has three swings (3 x 10) left: the third empties it and fills the inventory.
        Play.Get<Dictionary<ResourceManager.eResources, int>>(tree, "resourceCount")[ResourceManager.eResources.wood] = 30;

        Play.ClickWorld(worker.transform.position);
        Play.ClickWorld(tree.transform.position, 1);
        Play.Seconds(6);
        Assert.True(Vector3.Distance(worker.transform.position, tree.transform.position) < 3);
        Assert.True(Play.Get<int>(worker.GetComponent<ResourceHarvesting>(), "resourcesInInventory") > 0);
        // Wood counts only once deposited, so the counter is still 1000.
        Assert.Equal("1000", Play.Text("WoodCounter"));

        Play.Seconds(12);
        Assert.True(tree == null);
        Assert.Equal(0, Play.Get<int>(worker.GetComponent<ResourceHarvesting>(), "resourcesInInventory"));
        // Within 7 of the longhouse at the origin, where it deposited.
        Assert.True(Vector3.Distance(worker.transform.position, Vector3.zero) < 7);
        // The farm has meanwhile made 30 food: power = (1030 + 30 + 1000) / 10.
        Assert.Equal("1030/30/1000/206", GameBasics.Hud);

        worker.transform.position = new Vector3(1500, 0, 0); // full, with no storage within 1000
        Play.Set(worker.GetComponent<ResourceHarvesting>(), "resourcesInInventory", 30);
        Play.Seconds(0.5f);
        // With nowhere to deposit, the full inventory is kept.
        Assert.Equal(30, Play.Get<int>(worker.GetComponent<ResourceHarvesting>(), "resourcesInInventory"));
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void Production_FarmAddsTenFoodEveryFiveSeconds()
    {
        Play.Open();

        Play.Seconds(4.5f);
        // The first 10 food comes between 4.5 and 5.5 seconds.
        Assert.Equal("0", Play.Text("FoodCounter"));
        Play.Seconds(1);
        Assert.Equal("10", Play.Text("FoodCounter"));
        Play.Seconds(5.2f);
        // Two harvests by 10.7 seconds: power (1000 + 20 + 1000) / 10 = 202.
        Assert.Equal("1000/20/1000/202", GameBasics.Hud);
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void Build_PlaceStorehouseBlueprintAndWorkersFinishIt()
    {
        Play.Open();
        GameObject screen = GameBasics.BuildingScreen;
        Play.ClickUi("BuildButton");
        Assert.True(screen.activeSelf);
        Assert.True(Play.Named("BuildStorehouseBlueprint").activeSelf);

        Play.ClickUi("BuildStorehouseBlueprint");
        BuildingProgress blueprint = Play.Find<BuildingProgress>();
        Assert.NotNull(blueprint);
        Assert.False(screen.activeSelf);

        var site = new Vector3(20, 0, -15);
        Host.SetMousePosition(Play.ScreenOf(site));
        Host.Step();
        Assert.Equal(site, blueprint.transform.position);
        // The visuals stay hidden while the blueprint only follows the pointer.
        Assert.False(blueprint.Visuals.activeSelf);

        Play.ClickWorld(site);
        Assert.True(blueprint.Visuals.activeSelf);
        // Placing pays 200 wood and 100 stone; power stays at 200 though the stock fell by 300.
        Assert.Equal("800/0/900/200", GameBasics.Hud);

        Play.Drag(new Vector3(7, 0, -4), new Vector3(17, 0, 4));
        Assert.Equal(3, GameBasics.Selected.Count);
        Play.ClickWorld(site, 1);
        Play.Seconds(3);
        Assert.True(Play.Get<int>(blueprint, "buildProgress") > 0);
        // The visuals rise from below as the building progresses.
        Assert.True(blueprint.Visuals.transform.localPosition.y > -3);

        // Up to 600 frames, ten seconds, until a second storage exists beside the longhouse.
        for (int i = 0; i < 600 && Object.FindObjectsOfType<ResourceStorage>().Length < 2; i++) Host.Step();
        Assert.Equal(100, Play.Get<int>(blueprint, "buildProgress"));
        GameObject storehouse = Object.FindObjectsOfType<ResourceStorage>().Select(s => s.gameObject).Single(g => g.name != "Longhouse");
        Assert.Equal(site, storehouse.transform.position);
        Assert.Contains(storehouse, Play.Find<BuildingManager>().buildingsList);
        // The finished blueprint object lingers for about a second: still there at 0.9, gone by
        // 1.1.
        Play.Seconds(0.9f);
        Assert.True(blueprint != null);
        Play.Seconds(0.2f);
        Assert.True(blueprint == null);
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void Train_WorkerSpawnsNearLonghouseSpawnZoneAndRegisters()
    {
        Play.Open();
        int before = GameBasics.Units.Count;

        Play.ClickWorld(Vector3.zero);
        Play.ClickUi("TrainWorker");
        // One frame for the new worker to register.
        Host.Step();

        Assert.Equal(before + 1, GameBasics.Units.Count);
        GameObject trained = GameBasics.Units.Last();
        Assert.StartsWith("Worker", trained.name);
        // Spawn zone at z = -8: x within 5 of it, z 5 to 10 toward the origin.
        Vector3 p = trained.transform.position;
        Assert.InRange(p.x, -5f, 5f);
        Assert.InRange(p.z, -3f, 2f);
        Assert.Equal(0, p.y, 3);
        Assert.Empty(Host.Exceptions);
    }
}

public class GameBasicsRuleTests
{
    [Fact]
    public void Camera_ClampsToBounds_AndIgnoresInputWhileTimeIsStopped()
    {
        Play.Open();
        Host.SetAxis("Horizontal", -1);
        Host.SetAxis("Vertical", 1);
        // Twelve seconds at 10 a second would reach 120, past the bounds of 100 on each axis.
        Play.Seconds(12);
        Assert.Equal(new Vector3(-100, 50, 100), GameBasics.Rig.position);

        // Time.timeScale is a static setting, so it is set back to 1 at the end.
        Time.timeScale = 0;
        Host.SetAxis("Horizontal", 1);
        Host.SetAxis("Mouse ScrollWheel", 1);
        Play.Seconds(1);
        Assert.Equal(new Vector3(-100, 50, 100), GameBasics.Rig.position);
        // Still the starting size of 30.
        Assert.Equal(30f, Camera.main.orthographicSize);
        Time.timeScale = 1;
    }

    [Fact]
    public void Camera_OrthographicSizeStopsAtOne_FieldOfViewHasNoClamp()
    {
        Play.Open();
        Host.SetAxis("Mouse ScrollWheel", 5);
        Host.Step();
        // Wheel 5 would take 30 down by 50; the size stops at 1.
        Assert.Equal(1f, Camera.main.orthographicSize);

        Camera.main.orthographic = false;
        Host.Step();
        Host.Step();
        // Two frames at 50 each take the field of view from 60 to -40, unclamped.
        Assert.Equal(60f - 50f * 2, Camera.main.fieldOfView, 3);
    }

    [Fact]
    public void Selection_ShiftClickToggles_PlainClickReplaces_GroundClickClears()
    {
        Play.Open();
        GameObject first = GameBasics.Worker(10), second = GameBasics.Worker(12);

        Play.ClickWorld(first.transform.position);
        // Shift stays held across the next two clicks.
        Host.SetKey(KeyCode.LeftShift, true);
        Play.ClickWorld(second.transform.position);
        Assert.Equal(new[] { first, second }, GameBasics.Selected);
        Play.ClickWorld(first.transform.position);
        Host.SetKey(KeyCode.LeftShift, false);
        Assert.Equal(new[] { second }, GameBasics.Selected);
        Assert.False(GameBasics.Circle(first));

        // Without shift a click replaces the selection.
        Play.ClickWorld(first.transform.position);
        Assert.Equal(new[] { first }, GameBasics.Selected);

        Play.ClickWorld(new Vector3(-30, 0, -20));
        Assert.Empty(GameBasics.Selected);
        Assert.False(GameBasics.Circle(first));
    }

    [Fact]
    public void Selection_ClickOverUiNeitherSelectsNorDeselects()
    {
        Play.Open();
        GameObject screen = GameBasics.BuildingScreen, under = GameBasics.Worker(10), selected = GameBasics.Worker(12);
        Play.ClickWorld(selected.transform.position);
        Rect r = Play.Named("BuildButton").GetComponent<UnityEngine.UI.Button>().screenRect;
        var button = new Vector3(r.x + r.width / 2, r.y + r.height / 2, 0);
        // The camera moves so that a worker lies right under the HUD's build button.
        GameBasics.Rig.position = new Vector3(10 - (button.x / 1920 - 0.5f) * 60 * 16 / 9f, 50, -(button.y / 1080 - 0.5f) * 60);
        Host.Step();
        Assert.Equal(button.x, Play.ScreenOf(under.transform.position).x, 1);

        Play.Click(button);
        Assert.True(screen.activeSelf);
        // The click opens the menu and leaves the selection as it was.
        Assert.Equal(new[] { selected }, GameBasics.Selected);
        Assert.False(GameBasics.Circle(under));
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void Blueprint_RefusedWhenCostsExceedStock_LogsNotEnoughResources()
    {
        Play.Open();
        var logs = new List<string>();
        Host.Logged += Log;
        try
        {
            // The barracks costs 50 food, the settlement starts with none.
            Play.Find<BuildingManager>().SpawnBlueprintBuilding(2);
            Host.Step();
        }
        finally { Host.Logged -= Log; }

        Assert.Contains("Not enough resources", logs);
        Assert.Null(Play.Find<BuildingProgress>());
        // Nothing was taken from the stock.
        Assert.Equal("1000/0/1000/200", GameBasics.Hud);
        Assert.Empty(Host.Exceptions);

        void Log(LogType type, string text) => logs.Add(text);
    }

    [Fact]
    public void Blueprint_RTurns45Degrees_EscapeCancelsWithoutCost()
    {
        Play.Open();
        BuildingProgress blueprint = GameBasics.PickStorehouse();
        // Over clear ground, so only the R key turns it.
        Host.SetMousePosition(Play.ScreenOf(new Vector3(20, 0, -15)));

        Play.Press(KeyCode.R);
        Assert.Equal(45f, GameBasics.Yaw(blueprint.transform), 2);
        Play.Press(KeyCode.R);
        Assert.Equal(90f, GameBasics.Yaw(blueprint.transform), 2);

        Play.Press(KeyCode.Escape);
        // Escape destroys the blueprint.
        Assert.True(blueprint == null);
        // A click after cancelling places nothing and costs nothing.
        Host.SetMouseButton(0, true);
        Host.Step();
        Host.SetMouseButton(0, false);
        Host.Step();
        Assert.Equal("1000/0/1000/200", GameBasics.Hud);
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void Blueprint_TouchingALayer6Obstacle_CannotBePlaced()
    {
        Play.Open();
        BuildingProgress blueprint = GameBasics.PickStorehouse();
        Vector3 tree = Play.Named("Tree").transform.position;
        Host.SetMousePosition(Play.ScreenOf(tree));
        // A few frames let the contact with the tree register before the flag is read.
        Play.Seconds(0.1f);
        Assert.False(blueprint.GetIsAllowedToBuild());

        Play.ClickWorld(tree);
        // The click on the tree is refused: the visuals stay hidden and nothing is paid.
        Assert.False(blueprint.Visuals.activeSelf);
        Assert.Equal("1000/0/1000/200", GameBasics.Hud);

        // Moved off the tree, the contact ends and the same click places it.
        var clear = new Vector3(20, 0, -15);
        Host.SetMousePosition(Play.ScreenOf(clear));
        Play.Seconds(0.1f);
        Assert.True(blueprint.GetIsAllowedToBuild());
        Play.ClickWorld(clear);
        Assert.True(blueprint.Visuals.activeSelf);
        Assert.Equal("800/0/900/200", GameBasics.Hud);
    }
}
