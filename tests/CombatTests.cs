// Combat, the enemy AI, the end of the game, unlocks, cost tooltips and sounds, played in the game
// scene as a player plays them.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>What the combat tests share: units from the scene's prefabs, orders by clicks, reads of health and targets.</summary>
static class CombatPlay
{
    /// <summary>
    /// Each access calls Play.Find again rather than caching the manager, so a test reads the
    /// instance in the scene it just opened.
    /// </summary>
    public static UnitManager Units => Play.Find<UnitManager>();
    /// <summary>
    /// Filters by exact name, so the array keeps the order of Units.Units and tests index into it
    /// that way; Unity names instantiated copies with a "(Clone)" suffix, so units spawned from
    /// prefabs never match.
    /// </summary>
    public static GameObject[] Workers() => Units.Units.Where(u => u.name == "Worker").ToArray();

    /// <summary>Opens the scene and moves the starting workers out of the way, except the first `keep` of them.</summary>
    public static void OpenWithWorkers(int keep)
    {
        Play.Open();
        GameObject[] workers = Workers();
        // Indices from keep upward go to x = 150 + 2i, z = -150, two units apart; e.g. keep 1 with
        // four workers puts workers 1 to 3 at x 152, 154 and 156, keep 0 moves them all, and a
        // keep past the count moves none.
        for (int i = keep; i < workers.Length; i++) workers[i].transform.position = new Vector3(150 + 2 * i, 0, -150);
    }

    /// <summary>
    /// The found asset is cast to GameObject, so the name must be that of a prefab.
    /// </summary>
    public static GameObject Spawn(string prefab, Vector3 position) =>
        UnityEngine.Object.Instantiate((GameObject)Host.FindAsset(prefab), position, Quaternion.identity);

    /// <summary>A raider from its prefab; a guard (wander range 0, as a designer may set it) stands still, so arrows can't miss it.</summary>
    public static GameObject Raider(Vector3 position, int health = 100, bool guard = false)
    {
        GameObject raider = Spawn("Raider", position);
        // Writes the field by name through Play.Set; the default 100 is the full health other
        // tests compare against, e.g. 90 after one arrow.
        Play.Set(raider.GetComponent<Health>(), "health", health);
        if (guard) Play.Set(raider.GetComponent<RandomMovement>(), "range", 0f);
        return raider;
    }

    /// <summary>
    /// Select clicks the unit's position; Order repeats the click with the extra argument 1, and
    /// tests call Select first so the order goes to the selected units.
    /// </summary>
    public static void Select(GameObject unit) => Play.ClickWorld(unit.transform.position);
    public static void Order(GameObject target) => Play.ClickWorld(target.transform.position, 1);

    /// <summary>Runs frames until the condition holds or the seconds have passed; whether it holds.</summary>
    public static bool RunUntil(Func<bool> condition, float seconds)
    {
        // The budget counts 60 steps a second, so 6 seconds allows at most 360 Host.Step calls;
        // the condition is checked before each step, so none runs if it already holds.
        for (int i = 0; i < seconds * 60 && !condition(); i++) Host.Step();
        // Checked once more after the loop so the result covers the last step; callers then read
        // Time.time to see when it held.
        return condition();
    }

    /// <summary>The first object of that name below a parent, inactive ones too.</summary>
    public static GameObject Below(GameObject parent, string name)
    {
        // Enumerating a Transform yields its direct children whether active or not.
        foreach (Transform child in parent.transform)
        {
            if (child.gameObject.name == name) return child.gameObject;
            // Depth first: a child's whole subtree is searched before its next sibling, so with
            // duplicate names the first in that order wins.
            GameObject found = Below(child.gameObject, name);
            if (found != null) return found;
        }
        return null;
    }

    /// <summary>
    /// Reads the counters in the fixed order wood, food, stone, matching expected arrays such as {
    /// "200", "0", "100" }; all three must exist under the button.
    /// </summary>
    public static string[] Costs(GameObject button) =>
        new[] { "WoodCost", "FoodCost", "StoneCost" }.Select(n => Below(button, n).GetComponent<TMPro.TMP_Text>().text).ToArray();

    /// <summary>
    /// Searches from the Canvas object, so it also finds panels such as BuildingScreen, not only
    /// buttons.
    /// </summary>
    public static GameObject BuildButton(string name) => Below(Play.Named("Canvas"), name);

    /// <summary>
    /// Both read private fields by name: Health gives current hit points and TargetOf the Attack
    /// component's target, null when there is none.
    /// </summary>
    public static int Health(GameObject go) => Play.Get<int>(go.GetComponent<Health>(), "health");
    public static GameObject TargetOf(GameObject go) => Play.Get<GameObject>(go.GetComponent<Attack>(), "attackTarget");
    /// <summary>
    /// Looked up by object name on each read, so tests see whichever clip was last assigned.
    /// </summary>
    public static AudioSource Music => Play.Named("MusicManager").GetComponent<AudioSource>();
    public static AudioSource GameAudio => Play.Named("GameAudio").GetComponent<AudioSource>();

    /// <summary>An archer from its prefab whose attack cooldown has run out, so its first shot goes at once.</summary>
    public static GameObject ReadyArcher(Vector3 position)
    {
        GameObject archer = Spawn("Archer", position);
        // The 4.1 seconds run the whole scene, so Time.time and every other timer are that far
        // along when the caller goes on.
        Play.Seconds(4.1f);
        return archer;
    }
}

public class CombatJobTests
{
    [Fact]
    public void Garrison_SelectedUnitsBoardTheBoatAndUnloadAtIt()
    {
        Play.Open();
        GameObject boat = Play.Named("Boat");
        GameObject[] workers = CombatPlay.Workers();

        // The box from (8, -3) to (16, 3) on the ground covers the starting workers, so all of
        // them are selected and ordered to the boat.
        Play.Drag(new Vector3(8, 0, -3), new Vector3(16, 0, 3));
        CombatPlay.Order(boat);
        Play.Seconds(0.5f);
        // Boarded units are deactivated rather than destroyed, so the same references are checked
        // again after unloading.
        Assert.All(workers, w => Assert.False(w.activeSelf));

        Play.ClickWorld(boat.transform.position);
        Assert.True(Play.Named("BoatPanel").activeSelf);
        Play.ClickUi("UnloadButton");
        Assert.All(workers, w =>
        {
            Assert.True(w.activeSelf);
            // Every unit reappears at (0, 0, 25) in the same frame as the click.
            Assert.Equal(new Vector3(0, 0, 25), w.transform.position);
        });
        Play.Seconds(1);
        // A second later they are still out, so unloading does not send them back on board.
        Assert.All(workers, w => Assert.True(w.activeSelf));
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void Melee_AttackerHitsOnCooldownVictimStrikesBackAndDiesOutOfTheLists()
    {
        CombatPlay.OpenWithWorkers(1);
        GameObject worker = CombatPlay.Workers()[0];
        GameObject raider = CombatPlay.Raider(new Vector3(14, 0, -6), 20);
        Assert.Contains(raider, CombatPlay.Units.Enemies);

        CombatPlay.Select(worker);
        CombatPlay.Order(raider);
        Assert.Same(raider, CombatPlay.TargetOf(worker));

        // From 20 health the first hit lands between 4.4 and 5 seconds of play and takes 10 off.
        Assert.True(CombatPlay.RunUntil(() => CombatPlay.Health(raider) < 20, 6));
        Assert.InRange(Time.time, 4.4f, 5f);
        Assert.Equal(10, CombatPlay.Health(raider));
        Assert.Same(worker, CombatPlay.TargetOf(raider));
        Assert.Equal("Hit", worker.GetComponent<AudioSource>().clip.name);
        Assert.True(worker.GetComponent<AudioSource>().isPlaying);

        // The second hit, about four seconds later (8.4 to 9 seconds), takes the last 10 and
        // destroys the raider.
        Assert.True(CombatPlay.RunUntil(() => raider == null, 5));
        Assert.InRange(Time.time, 8.4f, 9f);
        // Unity's == reports a destroyed object as null, so this checks the dead raider left the
        // Enemies list; only the pirate settlement remains.
        Assert.DoesNotContain(CombatPlay.Units.Enemies, e => e == null);
        Assert.Single(CombatPlay.Units.Enemies, e => e.name == "PirateSettlement");
        Assert.False(worker.GetComponent<Attack>().HasTarget());
        // The worker lost 10 of its 100 to the one strike back before the raider died.
        Assert.Equal(90, CombatPlay.Health(worker));
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void Ranged_ArcherShootsAnArrowThatHurtsOnlyTheEnemy()
    {
        CombatPlay.OpenWithWorkers(1);
        GameObject friend = CombatPlay.Workers()[0];
        GameObject archer = CombatPlay.ReadyArcher(new Vector3(-30, 0, -10));
        // Placed 15 units north of the archer; as a guard it stays in the arrow's path.
        GameObject raider = CombatPlay.Raider(new Vector3(-30, 0, 5), guard: true);
        CombatPlay.Select(archer);
        // The friendly worker stands 0.3 from the archer, at the arrow's starting point, so an
        // arrow that hurt whatever it touched would hurt it.
        friend.transform.position = new Vector3(-30.3f, 0, -10);
        CombatPlay.Order(raider);

        Assert.True(CombatPlay.RunUntil(() => UnityEngine.Object.FindObjectOfType<Projectile>() != null, 1));
        Projectile arrow = Play.Find<Projectile>();
        GameObject arrowObject = arrow.gameObject;
        // The arrow starts about one unit above the archer's feet, within the comparer's 0.3
        // tolerance.
        Assert.Equal(new Vector3(-30, 1, -10), arrowObject.transform.position, new CombatVectorComparer(0.3f));
        Assert.True(CombatPlay.RunUntil(() => CombatPlay.Health(raider) < 100, 2));
        Assert.Equal(90, CombatPlay.Health(raider));
        // After the hit the arrow object is parented to the raider while its Projectile component
        // is already destroyed, and the archer and friend keep 100 health.
        Assert.Same(raider.transform, arrowObject.transform.parent);
        Assert.True(arrow == null);
        Assert.Equal(100, CombatPlay.Health(archer));
        Assert.Equal(100, CombatPlay.Health(friend));
        Play.Seconds(10.1f); // the arrow stays in the raider for 10 seconds
        // Unity's == again: the arrow object itself is destroyed 10 seconds on.
        Assert.True(arrowObject == null);
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void Agro_IdleUnitAndEnemyPickEachOther()
    {
        CombatPlay.OpenWithWorkers(1);
        GameObject worker = CombatPlay.Workers()[0];
        // Worker and raider stand 7 apart on the z axis, with no order given to either.
        worker.transform.position = new Vector3(30, 0, -15);
        GameObject raider = CombatPlay.Spawn("Raider", new Vector3(30, 0, -22));
        // Neither has a target after 4.5 seconds but both have after 5.2, so the mutual pick
        // happens in that window.
        Play.Seconds(4.5f);
        Assert.Null(CombatPlay.TargetOf(worker));
        Assert.Null(CombatPlay.TargetOf(raider));

        Play.Seconds(0.7f);
        Assert.Same(raider, CombatPlay.TargetOf(worker));
        Assert.Same(worker, CombatPlay.TargetOf(raider));
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void EnemyAI_SettlementSpawnsWanderingRaidersThenSendsThemAtTheLonghouse()
    {
        Play.Open();
        var settlement = Play.Find<EnemySettlement>();
        Play.Set(settlement, "enemyCountToAttack", 2);
        UnitManager units = CombatPlay.Units;

        // Enemies already holds the pirate settlement at index 0, so a count of 2 means one
        // raider, found at index 1.
        Assert.True(CombatPlay.RunUntil(() => units.Enemies.Count == 2, 10));
        GameObject first = units.Enemies[1];
        Vector3 spawned = first.transform.position;
        // The raider appears within 5 of x = 0 and between z 130 and 135, without a target, and
        // has moved 1.5 seconds later.
        Assert.InRange(spawned.x, -5, 5);
        Assert.InRange(spawned.z, 130, 135);
        Assert.Null(CombatPlay.TargetOf(first));
        Play.Seconds(1.5f);
        Assert.NotEqual(spawned, first.transform.position);

        Assert.True(CombatPlay.RunUntil(() => units.Enemies.Count == 3, 10));
        GameObject longhouse = Play.Named("Longhouse");
        GameObject[] raiders = { units.Enemies[1], units.Enemies[2] };
        // Once the second raider appears, both turn on the longhouse and the threshold is drawn
        // again, here between 25 and 29.
        Assert.All(raiders, r => Assert.Same(longhouse, CombatPlay.TargetOf(r)));
        Assert.Empty(Host.Exceptions);
        Assert.InRange(Play.Get<int>(settlement, "enemyCountToAttack"), 25, 29);
        float[] before = raiders.Select(r => r.transform.position.z).ToArray();
        Play.Seconds(2);
        // Each raider's z drops by more than 3 in two seconds, so they actually advance toward
        // lower z.
        Assert.All(raiders.Select((r, i) => (r, i)), p => Assert.True(p.r.transform.position.z < before[p.i] - 3));
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void WinAndLoss_DestroyingTheLastEnemySettlementIsVictory()
    {
        Play.Open();
        Play.ClickUi("SaveButton");
        // The save button writes Scene1.json under the persistent data path's ZSerializer folder.
        string save = Path.Combine(Host.PersistentDataPath, "ZSerializer", "Scene1.json");
        Assert.True(File.Exists(save));

        GameObject pirates = Play.Named("PirateSettlement");
        // The settlement is moved beside the workers with 10 health, one worker hit, so the fight
        // ends quickly.
        pirates.transform.position = new Vector3(22, 0, -10);
        Play.Set(pirates.GetComponent<Health>(), "health", 10);
        GameObject worker = CombatPlay.Workers()[0];
        CombatPlay.Select(worker);
        CombatPlay.Order(pirates);

        Assert.True(CombatPlay.RunUntil(() => pirates == null, 6));
        Assert.Empty(Play.Find<BuildingManager>().EnemySettlement);
        Assert.True(Play.Named("EndScreen").activeSelf);
        Assert.Equal("Victory", Play.Text("Title"));
        // Victory shows the end screen, stops time and deletes the save written above.
        Assert.Equal(0, Time.timeScale);
        Assert.False(File.Exists(save));
        Vector3 frozen = worker.transform.position;
        Play.Seconds(1);
        // With timeScale at 0 the worker does not move over a further second of steps.
        Assert.Equal(frozen, worker.transform.position);
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void Unlocks_ProductionPowerUnlocksBuildButtons()
    {
        Play.Open();
        Play.ClickUi("BuildButton");
        Assert.True(Play.Named("BuildingScreen").activeSelf);
        Assert.False(CombatPlay.BuildButton("BuildFarmBlueprint").activeSelf);
        Assert.True(CombatPlay.BuildButton("BuildStorehouseBlueprint").activeSelf);
        // At the start the storehouse is available but the farm and barracks are not.
        Assert.False(CombatPlay.BuildButton("BuildBarracksBlueprint").activeSelf);

        Play.Seconds(5.2f);
        Assert.Equal("201", Play.Text("PowerCounter"));
        Play.ClickUi("BuildButton");
        // The first click closes the screen and the next opens it again; only after that reopening
        // do the farm and barracks buttons show.
        Assert.False(CombatPlay.BuildButton("BuildingScreen").activeSelf);
        Play.ClickUi("BuildButton");
        Assert.True(CombatPlay.BuildButton("BuildFarmBlueprint").activeSelf);
        Assert.True(CombatPlay.BuildButton("BuildStorehouseBlueprint").activeSelf);
        Assert.True(CombatPlay.BuildButton("BuildBarracksBlueprint").activeSelf);
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void CostTooltips_CountersShowCostsAndPanelFollowsThePointer()
    {
        Play.Open();
        Play.ClickUi("BuildButton");
        GameObject button = CombatPlay.BuildButton("BuildStorehouseBlueprint");
        GameObject info = CombatPlay.Below(button, "Info");
        Assert.False(info.activeSelf);
        // The storehouse costs 200 wood, 0 food and 100 stone, and its Info panel starts hidden.
        Assert.Equal(new[] { "200", "0", "100" }, CombatPlay.Costs(button));

        Rect r = button.GetComponent<UnityEngine.UI.Button>().screenRect;
        // The pointer goes 10 pixels inside the button's screen rectangle; one step later Info
        // shows, and one step after moving to (100, 500) it is hidden again.
        Host.SetMousePosition(new Vector3(r.x + 10, r.y + 10, 0));
        Host.Step();
        Assert.True(info.activeSelf);
        Host.SetMousePosition(new Vector3(100, 500, 0));
        Host.Step();
        Assert.False(info.activeSelf);

        CombatPlay.Select(Play.Named("Longhouse"));
        GameObject train = Play.Named("TrainArcher");
        Assert.True(train.activeInHierarchy);
        // Selecting the longhouse shows its TrainArcher button at 100 wood, 50 food and 0 stone.
        Assert.Equal(new[] { "100", "50", "0" }, CombatPlay.Costs(train));
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void MusicAndSounds_FightMusicComesAndGoesAndGameSoundsPlay()
    {
        CombatPlay.OpenWithWorkers(0);
        Assert.Equal("Village", CombatPlay.Music.clip.name);
        Assert.True(CombatPlay.Music.isPlaying);

        GameObject archer = CombatPlay.ReadyArcher(new Vector3(-30, 0, -10));
        // A guard with 10 health, so the archer's first arrow kills it.
        GameObject raider = CombatPlay.Raider(new Vector3(-30, 0, 5), 10, guard: true);
        CombatPlay.Select(archer);
        CombatPlay.Order(raider);
        // The order plays Order on the shared GameAudio source and switches the music from Village
        // to Battle at once.
        Assert.Equal("Order", CombatPlay.GameAudio.clip.name);
        Assert.True(CombatPlay.GameAudio.isPlaying);
        Assert.Equal("Battle", CombatPlay.Music.clip.name);
        Assert.True(CombatPlay.Music.isPlaying);

        Assert.True(CombatPlay.RunUntil(() => raider == null, 3));
        Assert.Equal("Death", CombatPlay.GameAudio.clip.name);
        Assert.True(CombatPlay.GameAudio.isPlaying);
        Play.Seconds(4.8f);
        Assert.Equal("Battle", CombatPlay.Music.clip.name);
        Play.Seconds(0.4f);
        // The battle music lasts between 4.8 and 5.2 seconds after the kill before Village plays
        // again.
        Assert.Equal("Village", CombatPlay.Music.clip.name);
        Assert.True(CombatPlay.Music.isPlaying);
        Assert.Empty(Host.Exceptions);
    }
}

public class CombatRuleTests
{
    [Fact]
    public void UnitCapacity_FillsTheBoatToItsLimit_RefusesTheNext_AndUnloadingFreesTheRoom()
    {
        Play.Open();
        GameObject boat = Play.Named("Boat");
        // Two archers stand in the drag box beside the workers, so five units are ordered to a
        // boat that holds four.
        GameObject filling = CombatPlay.Spawn("Archer", new Vector3(12, 0, 2)), archer = CombatPlay.Spawn("Archer", new Vector3(13, 0, 2));
        Play.Drag(new Vector3(8, 0, -3), new Vector3(16, 0, 3));
        CombatPlay.Order(boat);
        Play.Seconds(0.5f);

        Assert.All(CombatPlay.Workers().Append(filling), u => Assert.False(u.activeSelf)); // four of size 1 fill the boat
        Assert.True(archer.activeSelf);
        // The refused archer keeps no garrison or movement target and stays where it was spawned.
        Assert.Null(Play.Get<GameObject>(archer.GetComponent<Garrison>(), "garrisonTarget"));
        Assert.Null(Play.Get<GameObject>(archer.GetComponent<Movement>(), "target"));
        Assert.Equal(new Vector3(13, 0, 2), archer.transform.position);

        Play.ClickWorld(boat.transform.position);
        Play.ClickUi("UnloadButton");
        // After unloading, the archer is sent straight to the boat instead of by click; one step
        // later it has boarded into the freed room.
        archer.GetComponent<Garrison>().SetTarget(boat); // the unloaded units stand where a click on the boat would land
        Host.Step();
        Assert.False(archer.activeSelf);
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void AgroRange_PicksTheNearestEnemyWithinRangeAndIgnoresThoseBeyond()
    {
        CombatPlay.OpenWithWorkers(3);
        GameObject[] workers = CombatPlay.Workers();
        // Worker 1 goes far away and worker 2 to (-50, 25), about 60 from the far raider, so
        // neither is in range of it.
        workers[1].transform.position = new Vector3(150, 0, -150);
        workers[2].transform.position = new Vector3(-50, 0, 25);
        Play.Seconds(4.8f);
        // The raiders appear 4.8 seconds in; 0.3 seconds later worker 0 has the near raider as
        // attack and movement target, and worker 2 has none.
        GameObject near = CombatPlay.Raider(new Vector3(10, 0, -15));
        GameObject far = CombatPlay.Raider(new Vector3(10, 0, 30));
        Play.Seconds(0.3f);

        Assert.Same(near, CombatPlay.TargetOf(workers[0]));
        Assert.Same(near, Play.Get<GameObject>(workers[0].GetComponent<Movement>(), "target"));
        Assert.Null(CombatPlay.TargetOf(workers[2]));
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void EnemySettlement_SpawnIntervalShrinksAndRaidsGrowWithPower()
    {
        Play.Open();
        var settlement = Play.Find<EnemySettlement>();
        // 2000 wood raises power from 200 to 400, and a threshold of 0 is replaced by a fresh draw
        // on the next step.
        Play.Find<ResourceManager>().totalResources[ResourceManager.eResources.wood] += 2000;
        Play.Set(settlement, "enemyCountToAttack", 0);
        Host.Step();
        Assert.Equal("400", Play.Text("PowerCounter"));
        // At power 400 the threshold lies between 45 and 49, 20 more than the 25 to 29 seen at
        // power 200.
        Assert.InRange(Play.Get<int>(settlement, "enemyCountToAttack"), 45, 49);

        UnitManager units = CombatPlay.Units;
        Assert.True(CombatPlay.RunUntil(() => units.Enemies.Count == 2, 10));
        // The interval bounds at this power are 1 and 6, the drawn interval lies between 1 and 5
        // seconds, and the gap between the third and fourth enemy is checked against 1 to 5.2.
        Assert.Equal(1, Play.Get<int>(settlement, "minSpawnInterval"));
        Assert.Equal(6, Play.Get<int>(settlement, "maxSpawnInterval"));
        Assert.True(CombatPlay.RunUntil(() => units.Enemies.Count == 3, 10));
        float second = Time.time;
        Assert.InRange(Play.Get<int>(settlement, "spawnInterval"), 1, 5);
        Assert.True(CombatPlay.RunUntil(() => units.Enemies.Count == 4, 10));
        Assert.InRange(Time.time - second, 1, 5.2f);

        Play.Find<ResourceManager>().totalResources[ResourceManager.eResources.wood] += 11000; // power 1500 takes both bounds below zero
        Assert.True(CombatPlay.RunUntil(() => units.Enemies.Count == 6, 12));
        Play.Seconds(0.5f);
        // Even with both bounds below zero, enemies come at least a second apart, so half a second
        // adds at most one.
        Assert.InRange(units.Enemies.Count, 6, 7); // still a second or more apart
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void Health_StrikesBackOnlyAtAttackersWithinTen()
    {
        CombatPlay.OpenWithWorkers(0);
        GameObject archer = CombatPlay.ReadyArcher(new Vector3(-30, 0, -10));
        // 15 units north of the archer; hit from there, the raider takes damage but picks no
        // target.
        GameObject far = CombatPlay.Raider(new Vector3(-30, 0, 5), guard: true);
        CombatPlay.Select(archer);
        CombatPlay.Order(far);
        Assert.True(CombatPlay.RunUntil(() => CombatPlay.Health(far) < 100, 2));
        Assert.Null(CombatPlay.TargetOf(far));

        // This one stands 8 units south, inside ten, so the hit turns it on the archer.
        GameObject near = CombatPlay.Raider(new Vector3(-30, 0, -18), guard: true);
        CombatPlay.Order(near);
        Assert.True(CombatPlay.RunUntil(() => CombatPlay.Health(near) < 100, 4));
        Assert.Same(archer, CombatPlay.TargetOf(near));
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void Kill_AttackerTurnsToTheNextEnemyInRange()
    {
        CombatPlay.OpenWithWorkers(0);
        GameObject archer = CombatPlay.ReadyArcher(new Vector3(-30, 0, -10));
        GameObject first = CombatPlay.Raider(new Vector3(-30, 0, 5), 10, guard: true);
        // The second raider stands 30 units south; half a second after the first dies the archer
        // must target it.
        GameObject next = CombatPlay.Raider(new Vector3(-30, 0, -40), guard: true);
        CombatPlay.Select(archer);
        CombatPlay.Order(first);
        Assert.True(CombatPlay.RunUntil(() => first == null, 2));
        Play.Seconds(0.5f);
        GameObject target = CombatPlay.TargetOf(archer);
        // The message tells a target that is gone apart from one with another name.
        Assert.True(target == next, "the archer's target is " + (target == null ? "gone (it re-took the raider it killed)" : target.name));
    }

    /// <summary>The raider has the boat (a unit) and the closer longhouse in range and takes the longhouse.</summary>
    [Fact]
    public void Settlement_HitShowsTheAlertForThreeSecondsAndItsFallLosesTheGame()
    {
        CombatPlay.OpenWithWorkers(0);
        GameObject longhouse = Play.Named("Longhouse");
        GameObject alert = CombatPlay.Below(longhouse, "Alert");
        Play.Set(longhouse.GetComponent<Health>(), "health", 20);
        // A guard 9 units north of the origin that stands still, so its target comes from its own
        // pick.
        GameObject raider = CombatPlay.Raider(new Vector3(0, 0, 9), guard: true);

        Assert.True(CombatPlay.RunUntil(() => CombatPlay.Health(longhouse) < 20, 7));
        Assert.Same(longhouse, CombatPlay.TargetOf(raider));
        Assert.True(alert.activeSelf);
        // The alert is still on 2.9 seconds after the first hit was seen and off by 3.1.
        Play.Seconds(2.9f);
        Assert.True(alert.activeSelf);
        Play.Seconds(0.2f);
        Assert.False(alert.activeSelf);

        // The longhouse's fall shows "You lost" and stops time.
        Assert.True(CombatPlay.RunUntil(() => longhouse == null, 2));
        Assert.True(Play.Named("EndScreen").activeSelf);
        Assert.Equal("You lost", Play.Text("Title"));
        Assert.Equal(0, Time.timeScale);
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void UnlockItems_PowerPassingSeveralThresholdsAtOnceUnlocksThemAll()
    {
        Play.Open();
        Play.Find<ResourceManager>().totalResources[ResourceManager.eResources.stone] += 3500; // power 200 to 550
        Host.Step();
        // Seven flags: power 550 passes the first six thresholds in one step but not the seventh.
        Assert.Equal(new[] { true, true, true, true, true, true, false }, Play.Get<System.Collections.Generic.List<bool>>(Play.Find<UnlockItems>(), "isUnlocked"));
        Play.ClickUi("BuildButton");
        Assert.True(CombatPlay.BuildButton("BuildFarmBlueprint").activeSelf);
        Assert.True(CombatPlay.BuildButton("BuildBarracksBlueprint").activeSelf);
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void GameSounds_DoNotCutEachOtherOff()
    {
        CombatPlay.OpenWithWorkers(0);
        GameObject archer = CombatPlay.ReadyArcher(new Vector3(-30, 0, -10));
        GameObject first = CombatPlay.Raider(new Vector3(-30, 0, 5), 10, guard: true);
        GameObject second = CombatPlay.Raider(new Vector3(-45, 0, -20), guard: true);
        CombatPlay.Select(archer);
        CombatPlay.Order(first);
        Assert.True(CombatPlay.RunUntil(() => first == null, 2));
        Assert.Equal("Death", CombatPlay.GameAudio.clip.name);

        CombatPlay.Order(second);
        // An order given while Death is still playing leaves Death on the source, still playing.
        Assert.Equal("Death", CombatPlay.GameAudio.clip.name);
        Assert.True(CombatPlay.GameAudio.isPlaying);
        Play.Seconds(1);
        // One second later the same order replaces it with the Order clip.
        CombatPlay.Order(second);
        Assert.Equal("Order", CombatPlay.GameAudio.clip.name);
        Assert.True(CombatPlay.GameAudio.isPlaying);
        Assert.Empty(Host.Exceptions);
    }
}

/// <summary>
/// Compares vectors by distance so Assert.Equal can accept positions within a tolerance.
/// </summary>
sealed class CombatVectorComparer : System.Collections.Generic.IEqualityComparer<Vector3>
{
    readonly float tolerance;
    public CombatVectorComparer(float tolerance) => this.tolerance = tolerance;
    /// <summary>
    /// Inclusive: with 0.3, (-30, 1, -10) and (-29.8, 1, -10) are equal, being 0.2 apart.
    /// </summary>
    public bool Equals(Vector3 a, Vector3 b) => Vector3.Distance(a, b) <= tolerance;
    /// <summary>
    /// A constant hash sends every comparison to Equals; tolerance equality is not transitive, so
    /// any other hash could separate vectors that Equals calls equal.
    /// </summary>
    public int GetHashCode(Vector3 v) => 0;
}
