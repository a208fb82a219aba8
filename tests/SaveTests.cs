/*
 * Runs the game's save and load paths end to end. Each test builds pieces with Place or changes
 * stats and inventory, then saves through pausing the app, NewGame, SaveCharStats, a removal or a
 * support check. It then reloads or inspects the manager's lists, transforms, components and the
 * keys read back with ES2. Place repeats the game's own placement, so ids, parent ids and saved
 * lists grow as they do in play. Unity log messages reaching the static log event are gathered per
 * test instance, so analytics and ad lines can be asserted. Creative-mode keys carry a "creative_"
 * prefix, and some tests check both key sets.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>
/// Jobs 1 (new game), 2 (first start and continue), 3 (save), 4 (place and remove pieces),
/// 6 (respawn after death) and 11 (support check), and the save rules they rest on.
/// </summary>
public class SaveTests : GameTest, IDisposable
{
    /// <summary>
    /// Only each message's text is kept, not the stack trace or log type, in arrival order; tests
    /// match lines with Contains or StartsWith.
    /// </summary>
    readonly List<string> logs = new List<string>();
    /// <summary>
    /// Held in a field so Dispose can remove this very delegate; a new lambda would not match and
    /// would stay subscribed.
    /// </summary>
    readonly Application.LogCallback logged;

    public SaveTests()
    {
        logged = (condition, stackTrace, type) => logs.Add(condition);
        // Application.logMessageReceived is static, so the handler outlives the test unless it is
        // removed.
        Application.logMessageReceived += logged;
    }

    void IDisposable.Dispose()
    {
        // Unsubscribing first stops later tests' messages from landing in this instance's list and
        // releases the instance from the static event.
        Application.logMessageReceived -= logged;
        Dispose();
    }

    /// <summary>
    /// Places a piece as the game does: a clone of its prefab put under the floor, ceiling or
    /// stairs it stands on (none for a floor), then handed to AddNewBuildable.
    /// </summary>
    static Transform Place(int id, Transform parent, Vector3 localPosition)
    {
        Transform piece = Object.Instantiate(Slm.prefabs[id]).transform;
        // The parent is set before the local position, so the offset is measured from the floor,
        // ceiling or stairs. With a null parent, local and world coincide, which is how loose raft
        // floors go to (5, 1, 0).
        piece.parent = parent;
        piece.localPosition = localPosition;
        // Identity local rotation makes the piece share its parent's turn, such as the starting
        // floor's 25° yaw.
        piece.localRotation = Quaternion.identity;
        // AddNewBuildable is the step that puts the piece into the manager's lists and ids;
        // Instantiate alone only makes the object.
        Slm.AddNewBuildable(id, piece);
        return piece;
    }

    /// <summary>A wall on the floor's edge, holding up a ceiling at (0, 2.5, 0) on that floor.</summary>
    static Transform EdgeWall(Transform floor)
    {
        // 0.95 along the floor's local x is the edge spot; the support test shows a ceiling six
        // units along x is not held by this wall.
        return Place(1, floor, new Vector3(0.95f, 0f, 0f));
    }

    [Fact]
    public void FirstStartWritesTheStartingKitAndOffersNewGameWithoutConfirm()
    {
        // With no save present, Load yields the starting state: one floor at height 1 turned 25°,
        // only the no-confirm New Game button, and the kit already written to SlotsPropID.
        Load();

        Transform floor = Assert.Single(Slm.floorsT);
        Assert.Equal(1f, floor.position.y);
        Assert.Equal(25f, floor.eulerAngles.y, 3);
        Assert.False(Slm.continueBttn.activeSelf);
        Assert.False(Slm.newGameWC.activeSelf);
        Assert.True(Slm.newGameWOC.activeSelf);
        List<int> ids = ES2.LoadList<int>("SlotsPropID");
        // Slots 12, 15 and 16 hold props 11, 16 and 35, the same kit the normal-mode NewGame
        // theory expects.
        Assert.Equal(new[] { 11, 16, 35 }, new[] { ids[12], ids[15], ids[16] });
        // The in-memory slot matches the stored list, so the kit is both saved and applied.
        Assert.Equal(11, Slm.playerSlots[12].propID[0]);
    }

    [Fact]
    public void ContinueRebuildsTheSavedRaftWithEveryPieceUnderItsParent()
    {
        Load();
        Transform floor = Slm.floorsT[0];
        // AddTorch(1) is later checked as the wall's torchRight being active after the reload.
        EdgeWall(floor).GetComponent<WallTorchController>().AddTorch(1);
        Transform ceil = Place(4, floor, new Vector3(0f, 2.5f, 0f));
        Transform stairs = Place(3, floor, new Vector3(-2f, 0f, 0f));
        // Pieces on the ceiling and the stairs come before them in Start, so these two parents are
        // spawned on demand.
        Place(9, ceil, new Vector3(0.5f, 0f, 0.5f));
        // The gotWood flags set here come back after the reload as active wood objects on the
        // water maker and fireplace.
        Place(5, stairs, Vector3.zero).GetComponentInChildren<WaterMaker>().gotWood = true;
        Place(6, floor, new Vector3(0.5f, 0f, 0.5f)).GetComponentInChildren<FirePlace>().gotWood = true;
        Place(11, floor, new Vector3(-0.5f, 0f, 0.5f)).Find("Box").GetComponent<PalmBox>().gotDirt = true;
        Place(14, ceil, new Vector3(-0.5f, 0f, 0f)).GetComponent<FloorTorch>().isActive = true;
        Chest chest = Place(7, floor, new Vector3(0f, 0f, -0.5f)).GetComponentInChildren<Chest>();
        // Slot 3 gets prop 4 with quantity 6; SaveData stores the chest contents, which are read
        // back from the rebuilt chest.
        chest.slots[3].propID[0] = 4;
        chest.slots[3].quantity[0] = 6;
        chest.SaveData();
        Slm.statsScript.currentFood = 0.5f;
        Slm.weatherMaster.days = 3;
        Slm.playerSlots[0].propID[0] = 2;
        Slm.character.position = new Vector3(1f, 2f, 1f);
        // Pausing the app is the save step in this test; the next Load rebuilds everything from
        // what it wrote.
        EngineHost.ApplicationPause(true);

        Load();

        Assert.Null(GameObject.Find("Easy Save 2 Loaded Component"));
        Assert.True(Slm.continueBttn.activeSelf);
        Assert.True(Slm.newGameWC.activeSelf);
        Assert.Equal(0.5f, Slm.statsScript.currentFood, 2);
        Assert.Equal(3, Slm.weatherMaster.days);
        Assert.Equal(2, Slm.playerSlots[0].propID[0]);
        Assert.Equal(new Vector3(1f, 2f, 1f), Slm.character.position);
        // Exactly one floor, ceiling and stairs exist, so spawning the ceiling and stairs on
        // demand did not duplicate them.
        floor = Assert.Single(Slm.floorsT);
        ceil = Assert.Single(Slm.ceilsT);
        stairs = Assert.Single(Slm.stairsT);
        Assert.Equal("Ceil(Clone)", ceil.name);
        // Expected parents line up one to one with the pieces listed: ceiling, stairs, wall,
        // fireplace, palm box and chest on the floor; the first column entry and the floor torch
        // on the ceiling; the water maker on the stairs.
        Assert.Equal(new Transform[] { floor, floor, floor, ceil, ceil, stairs, floor, floor, floor },
            new[] { ceil, stairs, Slm.wallsT[0], Slm.columnsT[0], Slm.floorTorchT[0], Slm.watermakerT[0], Slm.furnaceT[0], Slm.palmBoxT[0], Slm.chestsT[0] }
                .Select(piece => piece.parent));
        Assert.Equal(new Vector3(0f, 2.5f, 0f), ceil.localPosition);
        // The ceiling's Floor component keeps the id stored in ceilsIds, so ids survive the round
        // trip.
        Assert.Equal(Slm.ceilsIds[0], ceil.GetComponent<Floor>().id);
        Assert.True(Slm.wallsT[0].GetComponent<WallTorchController>().torchRight.activeSelf);
        Assert.True(Slm.watermakerT[0].GetComponentInChildren<WaterMaker>().wood.activeSelf);
        Assert.True(Slm.furnaceT[0].GetComponentInChildren<FirePlace>().wood.activeSelf);
        Assert.True(Slm.palmBoxT[0].Find("Box").GetComponent<PalmBox>().gotDirt);
        Assert.True(Slm.floorTorchT[0].GetComponent<FloorTorch>().fire.activeSelf);
        Pickable slot = Slm.chestsT[0].GetComponentInChildren<Chest>().slots[3];
        Assert.Equal(new[] { 4, 6 }, new[] { slot.propID[0], slot.quantity[0] });
    }

    /// <summary>
    /// Scene 1 uses unprefixed keys and scene 0 the creative_ prefix; each kit is a flat list of
    /// pairs, slot index then prop id.
    /// </summary>
    [Theory]
    [InlineData(1, "", new[] { 12, 11, 15, 16, 16, 35 })]
    [InlineData(0, "creative_", new[] { 12, 12, 13, 13 })]
    public void NewGameWipesThisModesSaveAndStartsOneFloorWithTheKit(int scene, string prefix, int[] kit)
    {
        Load(scene);
        // Builds state that NewGame must wipe: a wall, an extra loose floor, changed stats and
        // inventory, all saved by the pause.
        EdgeWall(Slm.floorsT[0]);
        Place(0, null, new Vector3(5f, 1f, 0f));
        Slm.statsScript.currentFood = 0.2f;
        Slm.statsScript.lvl = 3;
        Slm.weatherMaster.days = 4;
        Slm.playerSlots[0].propID[0] = 2;
        EngineHost.ApplicationPause(true);
        // LangRu runs after the save so the language key is set; it must survive the wipe and
        // still read 2.
        Slm.LangRu();

        Slm.NewGame(0);

        // Neither a wall list nor a health key remains under this mode's prefix.
        Assert.False(ES2.Exists(prefix + "WallsT"));
        Assert.False(ES2.Exists(prefix + "Health"));
        Assert.Equal(2, ES2.Load<int>("Lang"));
        Assert.Empty(Slm.wallsT);
        Transform floor = Assert.Single(Slm.floorsT);
        // The extra floor at (5, 1, 0) is gone: only the new floor carries the Raft tag.
        Assert.Same(floor.gameObject, Assert.Single(GameObject.FindGameObjectsWithTag("Raft")));
        // The fresh floor takes id 0 and the id counter moves on to 1.
        Assert.Equal(new[] { 0, 1 }, new[] { Slm.floorsIds[0], Slm.floorLastId });
        // The new floor sits at the manager's own x and z, at height 1.
        Assert.Equal(new Vector3(Slm.transform.position.x, 1f, Slm.transform.position.z), floor.position);
        Assert.Equal(25f, floor.eulerAngles.y, 3);
        int[] ids = new int[20];
        // Expands the pairs into a 20-slot table: {12, 11, 15, 16, 16, 35} gives ids[12] = 11,
        // ids[15] = 16 and ids[16] = 35, with zero elsewhere. Comparing against playerSlots also
        // requires exactly 20 slots.
        for (int i = 0; i < kit.Length; i += 2)
        {
            ids[kit[i]] = kit[i + 1];
        }
        Assert.Equal(ids, Slm.playerSlots.Select(s => s.propID[0]));
        CharacterStats stats = Slm.statsScript;
        Assert.Equal(new[] { 1f, 1f, 1f, 0f }, new[] { stats.currentHealth, stats.currentFood, stats.currentWater, stats.currentExp });
        Assert.Equal(1, stats.lvl);
        WeatherMaster wm = Slm.weatherMaster;
        // Day counter back to 0 and the rain window back to 19 to 23.
        Assert.Equal(new[] { 0, 19, 23 }, new[] { wm.days, wm.rainStart, wm.rainEnd });
    }

    [Fact]
    public void NewGameSavedAndContinuedBringsBackNoOldSpikesTorchesOrThreshold()
    {
        Load();
        Transform floor = Slm.floorsT[0];
        EdgeWall(floor).GetComponent<WallTorchController>().AddTorch(1);
        // The two id-12 pieces and the wall torch fill the spike and torch lists that must come
        // back empty.
        Place(12, floor, new Vector3(0.5f, 0f, 0.5f));
        Place(12, floor, new Vector3(-0.5f, 0f, 0.5f));
        // A raised threshold that must not survive; the reload shows the starting 500.
        Slm.statsScript.expToLvl = 904f;

        Slm.NewGame(0);
        // NewGame, then a pause save, then Load: the check is on what NewGame left in storage, not
        // only in memory.
        EngineHost.ApplicationPause(true);
        Load();

        Assert.Equal(new[] { 0, 0, 0, 0 }, new[] { Slm.spikesT.Count, Slm.spikesPids.Count, Slm.hasTorches.Count, Slm.torchRTimer.Count });
        Assert.Same(Slm.floorsT[0].gameObject, Assert.Single(GameObject.FindGameObjectsWithTag("Raft")));
        Assert.Equal(500f, Slm.statsScript.expToLvl);
    }

    [Fact]
    public void NewGameOnTheTutorialPathParksTheShark()
    {
        // TutorStage 3 is stored before Load so the scene starts on the tutorial path.
        ES2.Save(3, "TutorStage");
        Load();
        Slm.shark.position = new Vector3(5f, 0f, 5f);

        Slm.NewGame(0);

        // On the tutorial path the shark is parked at (-30, 0.2, -45) and switched off, the cycle
        // is 7 and every craft toggle is locked.
        Assert.Equal(new Vector3(-30f, 0.2f, -45f), Slm.shark.position);
        Assert.False(Slm.shark.gameObject.activeSelf);
        Assert.Equal(7f, Slm.weatherMaster.cycle);
        Assert.All(Slm.tutorManager.craftToggles, toggle => Assert.False(toggle.interactable));
    }

    [Fact]
    public void NewGameOffTheTutorialReleasesTheSharkAtEight()
    {
        Load();
        // The shark is switched off first, so the active check proves NewGame switches it back on.
        Slm.shark.gameObject.SetActive(false);

        Slm.NewGame(0);

        Assert.True(Slm.shark.gameObject.activeSelf);
        Assert.Equal(8f, Slm.weatherMaster.cycle);
    }

    [Fact]
    public void CreativeAndNormalSavesAreKeptApartByThePrefix()
    {
        Load(0);
        EdgeWall(Slm.floorsT[0]);
        // The pause save in creative mode writes only prefixed keys.
        EngineHost.ApplicationPause(true);
        Assert.True(ES2.Exists("creative_WallsT"));
        Assert.False(ES2.Exists("WallsT"));

        // The normal scene sees no save of its own: Continue hidden, no walls.
        Load(1);
        Assert.False(Slm.continueBttn.activeSelf);
        Assert.Empty(Slm.wallsT);
        // A normal-mode NewGame wipes only unprefixed keys, so scene 0 still finds its wall and
        // shows Continue.
        Slm.NewGame(0);

        Load(0);
        Assert.True(Slm.continueBttn.activeSelf);
        Assert.Single(Slm.wallsT);
    }

    [Fact]
    public void PlacingAndRemovingPiecesKeepsEveryListInStep()
    {
        Load();
        Transform floor = Slm.floorsT[0];
        // The ceiling takes id 1 after the floor's 0 and the loose floor later gets 2, so floors
        // and ceilings draw from one counter: floorsIds reads {0, 2}.
        Transform ceil = Place(4, floor, new Vector3(0f, 2.5f, 0f));
        float exp = Slm.statsScript.currentExp;
        Transform wall = EdgeWall(floor);
        // Placing the wall adds 100 experience and logs the analytics building line.
        Assert.Equal(exp + 100f, Slm.statsScript.currentExp);
        Assert.Contains("AppMetrica: Bulding {Walls=}", logs);
        Transform raft = Place(0, null, new Vector3(5f, 1f, 0f));
        Place(5, raft, Vector3.zero);
        Place(6, raft, new Vector3(0.5f, 0f, 0.5f));

        Assert.Equal(new[] { 0, 2 }, Slm.floorsIds);
        // The ceiling's parent id is the floor's 0, its own id 1, and the wall's parent id is 0.
        Assert.Equal(new[] { 0, 1, 0 }, new[] { Slm.ceilsPids[0], Slm.ceilsIds[0], Slm.wallsPids[0] });
        // Both the water maker and the fireplace record parent id 2, the loose floor's id.
        Assert.Equal(new[] { 2, 2 }, new[] { Slm.watermakerPids[0], Slm.furnacePids[0] });
        // One wall gives one entry in each of the four torch lists.
        Assert.Equal(new[] { 1, 1, 1, 1 }, new[] { Slm.hasTorches.Count, Slm.torchActive.Count, Slm.torchRTimer.Count, Slm.torchLTimer.Count });
        Assert.False(TutorialManager.floor || TutorialManager.waterMaker || TutorialManager.firePlace);

        // Removing the loose floor drops it and its two children from the lists and from storage
        // at once.
        Slm.RemoveBuildable(raft.gameObject);

        Assert.Equal(new[] { 0 }, Slm.floorsIds);
        Assert.Empty(Slm.watermakerT.Concat(Slm.furnaceT));
        Assert.Equal(new[] { 0 }, ES2.LoadList<int>("FloorsIds"));
        Assert.Empty(ES2.LoadList<int>("WatermakerPids").Concat(ES2.LoadList<int>("FurnacePids")));
        // After 0.2 s the ceiling is still there, since the wall still holds it.
        Run(0.2f);
        Assert.Same(ceil, Assert.Single(Slm.ceilsT));

        // Without the wall the ceiling is unsupported; after 0.2 s it is gone, and the torch and
        // saved wall and ceiling lists are empty.
        Slm.RemoveBuildable(wall.gameObject);
        Run(0.2f);

        Assert.Empty(Slm.wallsT.Concat(Slm.ceilsT));
        Assert.Empty(Slm.hasTorches);
        Assert.Empty(ES2.LoadList<int>("WallsPids").Concat(ES2.LoadList<int>("CeilsIds")));
    }

    [Fact]
    public void RemovedWallStaysGoneWhenTheSceneLoadsAgain()
    {
        Load();
        Transform wall = EdgeWall(Slm.floorsT[0]);
        EngineHost.ApplicationPause(true);

        // The wall was saved by the pause; the removal must also update storage, since the scene
        // switch rebuilds from it.
        Slm.RemoveBuildable(wall.gameObject);
        Slm.SwitchScene();
        // Two frames let the switch run at the end of the first frame and the new scene start.
        Run(2 * Frame);

        Assert.Empty(Slm.wallsT);
        Assert.Null(GameObject.Find("Wall(Clone)"));
    }

    [Fact]
    public void AfterDeathRespawnsOnAFreshFloorWithFullStats()
    {
        Load();
        GUI_manager gui = GUI_manager.Instance;
        Slm.statsScript.currentHealth = 0f;
        // One frame with zero health is enough to show the death screen.
        EngineHost.Frame(Frame);
        Assert.True(gui.deadScreen.GetBool("Show"));
        // The only floor is removed and the player is moved away, so AfterDeath must rebuild both.
        Slm.RemoveBuildable(Slm.floorsT[0].gameObject);
        Slm.character.position = new Vector3(9f, -3f, 9f);
        Slm.statsScript.currentFood = Slm.statsScript.currentWater = 0.1f;
        Assert.False(gui.GameplayMainFrame.GetBool("Show"));

        Slm.AfterDeath();

        Assert.True(gui.deadScreen.GetBool("Hide"));
        Assert.True(gui.GameplayMainFrame.GetBool("Show"));
        // The player returns to (0, 2, 0) with health, food and water full.
        Assert.Equal(new Vector3(0f, 2f, 0f), Slm.character.position);
        CharacterStats stats = Slm.statsScript;
        Assert.Equal(new[] { 1f, 1f, 1f }, new[] { stats.currentHealth, stats.currentFood, stats.currentWater });
        // The rebuilt floor has id 0 both in memory and in storage.
        Assert.Equal(0, Assert.Single(Slm.floorsIds));
        Assert.Equal(new[] { 0 }, ES2.LoadList<int>("FloorsIds"));
        // Respawning logs a rewarded-ad request.
        Assert.Contains(logs, line => line.StartsWith("AdManager: rewarded ad asked"));
    }

    [Fact]
    public void SupportCheckRemovesOnlyTheUnsupportedCeiling()
    {
        Load();
        Transform floor = Slm.floorsT[0];
        EdgeWall(floor);
        // This ceiling sits over the edge wall at height 2.5; the next one, six units along x, has
        // nothing under it.
        Transform held = Place(4, floor, new Vector3(0f, 2.5f, 0f));
        Place(4, floor, new Vector3(6f, 2.5f, 0f));

        Find<CheckSupports>().CheckNow();

        Assert.Same(held, Assert.Single(Slm.ceilsT));
        // The stored ceiling ids match the ones left in memory after the removal.
        Assert.Equal(Slm.ceilsIds, ES2.LoadList<int>("CeilsIds"));
    }

    [Fact]
    public void SaveWithoutTorchOrFatDataLoadsWithDefaultsAndSavesAgain()
    {
        Load();
        // A torch and fat are saved, then the five torch and fat keys are deleted, leaving a save
        // without them.
        EdgeWall(Slm.floorsT[0]).GetComponent<WallTorchController>().AddTorch(2);
        Place(6, Slm.floorsT[0], new Vector3(0.5f, 0f, 0.5f)).GetComponentInChildren<FirePlace>().gotFat = true;
        EngineHost.ApplicationPause(true);
        foreach (string key in new[] { "WallTorches", "ActiveWallTorch", "WallTorchRTimer", "WallTorchLTimer", "FurnaceFat" })
        {
            ES2.Delete(key);
        }

        // Load must cope with the missing keys; the next save writes defaults of one entry per
        // wall and furnace: 0 torches and no fat.
        Load();
        EngineHost.ApplicationPause(true);

        Assert.Equal(new[] { 0 }, ES2.LoadList<int>("WallTorches"));
        Assert.Equal(new[] { false }, ES2.LoadList<bool>("FurnaceFat"));
    }

    [Theory]
    [InlineData(0.85f, 0.69f)]
    [InlineData(0.5f, 0.5f)]
    public void LoadedCloudinessStaysBelowRain(float saved, float loaded)
    {
        Load();
        Slm.weatherMaster.cloudiness = saved;
        // SaveCharStats stores the cloudiness set here, and loading scene 1 reads it back.
        Slm.SaveCharStats();

        EngineHost.LoadScene(1);

        // 0.85 comes back as 0.69, while 0.5 comes back unchanged.
        Assert.Equal(loaded, Slm.weatherMaster.cloudiness, 3);
    }
}
