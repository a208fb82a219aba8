/*
 * Saves, loads and rebuilds a building game's world and player state through ES2 keys, each
 * per-game key prefixed by a folder string so creative and normal games keep separate saves. Each
 * kind of buildable lives in a group of parallel lists: transforms, the parent's id (pid), and
 * per-object state. Index i in every list of a group must refer to the same object, which
 * AddNewBuildable, RemoveBuildable and Start all keep by adding, removing and replacing entries
 * together. Awake must run before Start: Awake loads the lists, and loaded transforms come back as
 * objects named "Easy Save 2 Loaded Component". Start then instantiates real prefabs, parents them
 * by pid under floors, ceilings or stairs, copies the loaded pose, and destroys the loaded
 * objects. NewGame and the after-death handlers reset weather, stats and inventory and make sure a
 * first floor exists, while Save and SaveAll copy live component state into the lists before
 * writing them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Advertisements;
using FMODUnity;
using FMOD.Studio;
using CyneVik.Ads;
using SmartLocalization;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class SaveLoadManager : MonoBehaviour
{
    public bool godMode;
    /// <summary>
    /// Inspector setting that Awake copies into the static isCreative. Awake reads it once, so
    /// changing it afterwards does not change the save folder chosen for this run.
    /// </summary>
    public bool creativeToggle;
    /// <summary>
    /// Static so other code can read the mode without a reference to the manager. It is set in
    /// Awake from creativeToggle and drives the starting items, the weather start and the scene
    /// picked by SwitchScene.
    /// </summary>
    public static bool isCreative;
    public TutorialManager tutorManager;

    /// <summary>
    /// Prefix for the per-game ES2 keys: "creative_" in creative mode and empty otherwise, so the
    /// two modes read and write different keys. The "Lang" key is written without it, so the
    /// language choice is shared by both modes.
    /// </summary>
    string folder;

    public Transform shark, character;
    public CharacterStats statsScript;
    public GameObject newGameWC, newGameWOC;
    public List<Pickable> playerSlots;
    /// <summary>
    /// Inventory copies indexed by slot number, one entry per element of playerSlots. SaveSlots
    /// writes into them by index rather than adding, so each list must already hold at least
    /// playerSlots.Count entries, from the inspector or from the load in Awake, before it runs.
    /// </summary>
    public List<int> slotsPropID, slotsPropCond, slotsPropQuant, slotsPropStack;
    public List<Transform> chestsT;
    /// <summary>
    /// chestsPids holds the id of the floor, ceiling or stairs a chest stands on, which Start
    /// matches to find its parent. chestsIds holds the chest's own storage id, drawn from
    /// floorLastId when the chest is built.
    /// </summary>
    public List<int> chestsPids, chestsIds;
    public List<Transform> bedsT;
    public List<int> bedsPids;
    public List<Transform> tablesT;
    public List<int> tablesPids;
    /// <summary>
    /// Water maker group: each list here is parallel to watermakerT. WatermakersUpdate refreshes
    /// the state lists from the live WaterMaker components before a save, and Start pushes the
    /// loaded values back onto the new objects.
    /// </summary>
    public List<int> watermakerPids;
    public List<Transform> watermakerT;
    public List<bool> watermakerWood, watermakerWater, watermakerCup, watermakerReady;
    public List<int> watermakerCupCond;
    public List<float> watermakerTimer;
    /// <summary>
    /// Furnace group, parallel to furnaceT. furnaceType is handed to FirePlace.SetFood on load, and
    /// furnaceFat is padded with false in Awake when the save has no "FurnaceFat" key, so it stays
    /// as long as furnaceT.
    /// </summary>
    public List<int> furnacePids;
    public List<Transform> furnaceT;
    public List<bool> furnaceWood, furnaceFood;
    public List<int> furnaceType;
    public List<float> furnaceTimer;
    public List<bool> furnaceFat;
    /// <summary>
    /// Floors are the root pieces. floorsIds holds each floor's id and floorHealth its health, both
    /// parallel to floorsT; other pieces find a floor as their parent by matching their pid against
    /// floorsIds.
    /// </summary>
    public List<Transform> floorsT;
    public List<int> floorsIds;
    public List<float> floorHealth;
    /// <summary>
    /// Ceilings and stairs carry a Floor component with their own id from floorLastId, plus a pid
    /// naming the piece they rest on. Other pieces can therefore hang under them, and they can
    /// stand on each other.
    /// </summary>
    public List<Transform> ceilsT;
    public List<Floor> ceilsF;
    public List<int> ceilsIds, ceilsPids;
    public List<Transform> stairsT;
    public List<Floor> stairsF;
    public List<int> stairsIds, stairsPids;
    /// <summary>
    /// Wall group: hasTorches, torchActive and the two timers hold each wall's WallTorchController
    /// state by the same index as wallsT. TorchUpdate refreshes them and Start restores them.
    /// </summary>
    public List<Transform> wallsT;
    public List<int> wallsPids, hasTorches, torchActive;
    public List<float> torchRTimer, torchLTimer;
    public List<Transform> doorsT;
    public List<int> doorsPids;
    public List<Transform> windowsT;
    public List<int> windowsPids;
    public List<Transform> columnsT;
    public List<int> columnsPids;
    public List<Transform> spikesT;
    public List<int> spikesPids;
    public List<Transform> floorTorchT;
    public List<int> floorTorchPids;
    public List<bool> floorTorchFat, floorTorchActive;
    public List<float> floorTorchTimer;
    public List<Transform> netT;
    public List<int> netPids;
    /// <summary>
    /// Palm box group: palmBoxIds holds each box's own id, which also names the box's extra per-box
    /// keys. The other lists mirror PalmBox fields and are refreshed by UpdatePalmBox.
    /// </summary>
    public List<Transform> palmBoxT;
    public List<int> palmBoxPids, palmBoxIds;
    public List<bool> palmBoxDirt, palmBoxSeed, palmBoxWet;
    public List<float> palmBoxAnimTime;
    /// <summary>
    /// Indexed by buildable id. Start and AddNewBuildable use the same numbers, for example 0
    /// floor, 1 wall, 2 door, 3 stairs, 4 ceiling, 5 water maker, 6 furnace and 7 chest.
    /// </summary>
    public GameObject[] prefabs;
    GameObject[] toDelete;
    /// <summary>
    /// loaded is set in Awake only when floors came from a save, which tells Start to rebuild
    /// floors from the loaded objects. checkSupports is raised by RemoveBuildable when a removed
    /// entry belongs to certain groups, and it gates the CheckSupports loop.
    /// </summary>
    bool loaded, checkSupports;
    /// <summary>
    /// Shared counter for the ids of floors, stairs, ceilings, chests and palm boxes. Each new
    /// piece takes the current value and the counter then increments. Example: after a new game the
    /// first floor has id 0 and the counter is 1; a ceiling built next gets 1 and a chest after it
    /// gets 2. It is written under "LastID".
    /// </summary>
    public int floorLastId;
    public bool runInEditMode;
    public Text daysText;
    public WeatherMaster weatherMaster;
    public GameObject continueBttn;
    public SettingsMenuToggle langToggle;
    /// <summary>
    /// Set in Awake to this manager, so other code can reach it without a reference.
    /// </summary>
    public static SaveLoadManager Instance;
    public Toggle slotOne;
    /// <summary>
    /// Raised by NewGame and cleared by CheckNewGame, so the slot toggle is reset once per new
    /// game.
    /// </summary>
    bool isNewGame;

    [EventRef]
    public string FMODEvent_destroy;

    /// <summary>
    /// Created once in Awake from FMODEvent_destroy and started again on each RemoveBuildable, so
    /// one event instance plays the destroy sound each time.
    /// </summary>
    EventInstance FMODEventInstance_destroy;


    /// <summary>
    /// Writes all groups, the slots and the player position through SaveAll before the application
    /// quits, so the current world is kept.
    /// </summary>
    public void Quit()
    {
        SaveAll();
        Application.Quit();
    }

    /// <summary>
    /// Switches localisation to Russian, sets the tutorial's language code to 2, and stores 2 under
    /// the unprefixed "Lang" key that Awake reads on the next launch.
    /// </summary>
    public void LangRu()
    {
        LanguageManager.Instance.ChangeLanguage("ru");
        tutorManager.lang = 2;
        ES2.Save(2, "Lang");
    }

    /// <summary>
    /// Counterpart of LangRu for English, using code 1 for both the tutorial and the stored "Lang"
    /// key.
    /// </summary>
    public void LangEn()
    {
        LanguageManager.Instance.ChangeLanguage("en");
        tutorManager.lang = 1;
        ES2.Save(1, "Lang");
    }

    /// <summary>
    /// Revives the player at once through AfterDeathSuccess and only then asks AdManager for a
    /// rewarded ad, passing null for both callbacks. The revive therefore happens before the ad
    /// runs, whatever its outcome.
    /// </summary>
    public void AfterDeath()
    {
        AfterDeathSuccess();
        AdManager.Instance.ShowRewarded(null, null);
    }

    /// <summary>
    /// Maps an ad result to a death outcome. A finished or skipped ad revives in place, a failed ad
    /// goes through AfterDeathMenu, and a value outside the three cases throws
    /// ArgumentOutOfRangeException.
    /// </summary>
    private void HandleShowResult(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                Debug.Log("Ad.Finished");
                AfterDeathSuccess();
                break;
            case ShowResult.Skipped:
                Debug.Log("Ad.Skipped");
                AfterDeathSuccess();
                break;
            case ShowResult.Failed:
                Debug.Log("Ad.Failed");
                AfterDeathMenu();
                break;
            default:
                throw new ArgumentOutOfRangeException(nameof(result), result, null);
        }
    }

    /// <summary>
    /// Resets the player and the weather to start values but keeps the built world, then swaps the
    /// dead screen for the main menu.
    /// </summary>
    void AfterDeathMenu()
    {
        // The shark music is stopped and its indicator hidden first, so neither carries over into
        // the menu.
        Shark.StopMusic();
        if (Shark.sharkIndi.activeSelf == true)
        {
            Shark.sharkIndi.SetActive(false);
        }
        // The player goes back to the fixed point (0, 2, 0), two units above the origin.
        character.position = new Vector3(0f, 2f, 0f);
        // The chained assignment runs right to left, so all six fields, the three stats and the
        // three bar fill amounts, receive 1; a fill amount of 1 shows a full bar.
        statsScript.currentHealth = statsScript.currentFood = statsScript.currentWater = statsScript.waterBar.fillAmount =
            statsScript.foodBar.fillAmount =
                statsScript.healthBar.fillAmount = 1;

        // Weather goes back to cycle 7 on day 0, with rain on and due between 1 and 4.
        weatherMaster.cycle = 7f;
        weatherMaster.days = 0;
        weatherMaster.rain = true;
        weatherMaster.rainStart = 1;
        weatherMaster.rainEnd = 4;

        daysText.text = "0";
        // If every floor has been destroyed, a new first floor is placed at the manager's x and z,
        // at height 1 with yaw 25. It gets id 0 from a reset counter, and Save(0) writes the floor
        // lists so the next launch sees it.
        if (floorsT.Count == 0)
        {
            floorLastId = 0;
            GameObject floor = Instantiate(prefabs[0]);
            floor.transform.position = new Vector3(transform.position.x, 1, transform.position.z);
            floor.transform.eulerAngles = new Vector3(0f, 25f, 0f);
            floorsT.Add(floor.transform);
            floorsIds.Add(floorLastId);
            floor.GetComponent<Floor>().id = floorLastId;
            floorHealth.Add(floor.GetComponent<Floor>().health);
            floorLastId++;

            Save(0);
        }
        GUI_manager.Instance.GUI_DeadScreen(false);
        GUI_manager.Instance.GUI_MainMenu(true);
    }

    /// <summary>
    /// Revives the player in the current world. The gameplay menu comes back and the stats refill,
    /// while the day count and weather stay as they were, unlike AfterDeathMenu.
    /// </summary>
    void AfterDeathSuccess()
    {
        GUI_manager.Instance.GUI_DeadScreen(false);
        GUI_manager.Instance.GUI_GameplayMenu(true);

        Shark.StopMusic();
        if (Shark.sharkIndi.activeSelf == true)
        {
            Shark.sharkIndi.SetActive(false);
        }
        character.position = new Vector3(0f, 2f, 0f);
        statsScript.currentHealth = statsScript.currentFood = statsScript.currentWater = statsScript.waterBar.fillAmount =
            statsScript.foodBar.fillAmount =
                statsScript.healthBar.fillAmount = 1;

        // Same floor check as in AfterDeathMenu: with no floors left, a first floor with id 0 is
        // built and saved, so the player has something at the spawn point to stand on.
        if (floorsT.Count == 0)
        {
            floorLastId = 0;
            GameObject floor = Instantiate(prefabs[0]);
            floor.transform.position = new Vector3(transform.position.x, 1, transform.position.z);
            floor.transform.eulerAngles = new Vector3(0f, 25f, 0f);
            floorsT.Add(floor.transform);
            floorsIds.Add(floorLastId);
            floor.GetComponent<Floor>().id = floorLastId;
            floorHealth.Add(floor.GetComponent<Floor>().health);
            floorLastId++;

            Save(0);
        }
    }

    /// <summary>
    /// Runs the slot reset only after a NewGame call: every toggle in slotOne's group is turned
    /// off, slotOne is turned on, and the flag is cleared so later calls do nothing.
    /// </summary>
    public void CheckNewGame()
    {
        if (isNewGame)
        {
            slotOne.group.SetAllTogglesOff();
            slotOne.isOn = true;
            isNewGame = false;
        }
    }

    /// <summary>
    /// Wipes the current mode's save and rebuilds a one-floor world with starting items. Nothing is
    /// written here, so the deleted keys stay absent until the next Save or SaveAll.
    /// </summary>
    public void NewGame(int reason)
    {
        isNewGame = true;
        // Outside creative mode the tutorial's coroutines are stopped first, so none of them keeps
        // running into the new game.
        if (!isCreative)
        {
            tutorManager.StopCoroutines();
            weatherMaster.cycle = 7f;

            // In tutorial mode the shark is parked at (-30, 0.2, -45) and disabled, the stat texts
            // are hidden and the tutorial starts its own new game. Outside the tutorial the shark
            // is enabled and the day starts at cycle 8 instead of 7.
            if (TutorialManager.isTutor)
            {
                shark.position = new Vector3(-30f, 0.2f, -45f);
                shark.gameObject.SetActive(false);
                statsScript.TextsDisabler();
                tutorManager.NewGame();
            }
            else
            {
                shark.gameObject.SetActive(true);
                weatherMaster.cycle = 8f;
            }
        }
        else
        {
            // Creative mode sets the weather's hourInSeconds to 0 and leaves the cycle as it is.
            weatherMaster.hourInSeconds = 0f;
        }
        // Both modes then start on day 0 with rain on and due between 19 and 23.
        weatherMaster.days = 0;
        weatherMaster.rain = true;
        weatherMaster.rainStart = 19;
        weatherMaster.rainEnd = 23;

        daysText.text = "0";
        // Deletes the per-game keys under the current folder prefix, so a new creative game leaves
        // the normal save alone and the other way round. The unprefixed "Lang" key is not touched.
        ES2.Delete(folder + "SlotsPropID");
        ES2.Delete(folder + "SlotsPropCond");
        ES2.Delete(folder + "SlotsPropQuant");
        ES2.Delete(folder + "SlotsPropStack");

        ES2.Delete(folder + "WatermakerT");
        ES2.Delete(folder + "WatermakerPids");
        ES2.Delete(folder + "WatermakerWood");
        ES2.Delete(folder + "WatermakerWater");
        ES2.Delete(folder + "WatermakerCup");
        ES2.Delete(folder + "WatermakerCupCond");
        ES2.Delete(folder + "WatermakerTimer");
        ES2.Delete(folder + "WatermakerReady");

        ES2.Delete(folder + "FurnacePids");
        ES2.Delete(folder + "FurnaceT");
        ES2.Delete(folder + "FurnaceWood");
        ES2.Delete(folder + "FurnaceFood");
        ES2.Delete(folder + "FurnaceType");
        ES2.Delete(folder + "FurnaceTimer");
        ES2.Delete(folder + "FurnaceFat");

        ES2.Delete(folder + "ChestsT");
        ES2.Delete(folder + "ChestsPIDs");
        ES2.Delete(folder + "ChestsIds");

        ES2.Delete(folder + "NetT");
        ES2.Delete(folder + "NetPids");

        ES2.Delete(folder + "BedsT");
        ES2.Delete(folder + "BedsPids");

        ES2.Delete(folder + "TablesT");
        ES2.Delete(folder + "TablesPids");

        ES2.Delete(folder + "LastID");
        ES2.Delete(folder + "FloorsT");
        ES2.Delete(folder + "FloorsIds");
        ES2.Delete(folder + "FloorsHP");

        ES2.Delete(folder + "WallsT");
        ES2.Delete(folder + "WallsPids");
        ES2.Delete(folder + "WallTorches");
        ES2.Delete(folder + "ActiveWallTorch");
        ES2.Delete(folder + "WallTorchRTimer");
        ES2.Delete(folder + "WallTorchLTimer");

        ES2.Delete(folder + "FloorTorchT");
        ES2.Delete(folder + "FloorTorchPIDs");
        ES2.Delete(folder + "FloorTorchFat");
        ES2.Delete(folder + "FloorTorchActive");
        ES2.Delete(folder + "FloorTorchTimer");

        ES2.Delete(folder + "DoorsT");
        ES2.Delete(folder + "DoorsPids");

        ES2.Delete(folder + "WindowsT");
        ES2.Delete(folder + "WindowsPids");

        ES2.Delete(folder + "ColumnsT");
        ES2.Delete(folder + "ColumnsPids");

        ES2.Delete(folder + "SpikesT");
        ES2.Delete(folder + "SpikesPids");

        ES2.Delete(folder + "CeilsT");
        ES2.Delete(folder + "CeilsF");
        ES2.Delete(folder + "CeilsIds");
        ES2.Delete(folder + "CeilsPids");

        ES2.Delete(folder + "StairsT");
        ES2.Delete(folder + "StairsF");
        ES2.Delete(folder + "StairsIds");
        ES2.Delete(folder + "StairsPids");

        ES2.Delete(folder + "PalmBoxT");
        ES2.Delete(folder + "PalmBoxPids");
        ES2.Delete(folder + "PalmBoxIds");
        ES2.Delete(folder + "PalmBoxDirt");
        ES2.Delete(folder + "PalmBoxSeed");
        ES2.Delete(folder + "PalmBoxWet");
        ES2.Delete(folder + "PalmBoxAnimTime");

        // Deleting "Health" also makes Awake treat the next launch as having no save, because that
        // key is its test for one.
        ES2.Delete(folder + "DAY");
        ES2.Delete(folder + "Exp");
        ES2.Delete(folder + "ExpToLvl");
        ES2.Delete(folder + "Food");
        ES2.Delete(folder + "Health");
        ES2.Delete(folder + "Lvl");
        ES2.Delete(folder + "RAIN");
        ES2.Delete(folder + "RainEnd");
        ES2.Delete(folder + "RainStart");
        ES2.Delete(folder + "TOD");
        ES2.Delete(folder + "TutorStage");
        ES2.Delete(folder + "Water");
        ES2.Delete(folder + "PlayerSpawnPoint");

        // The in-memory lists are cleared group by group, so the parallel lists of each group stay
        // aligned at zero entries.
        floorsT.Clear ();
        floorsIds.Clear ();
        floorHealth.Clear ();

        chestsT.Clear ();
        chestsPids.Clear ();
        chestsIds.Clear ();

        floorTorchT.Clear ();
        floorTorchPids.Clear ();
        floorTorchFat.Clear ();
        floorTorchActive.Clear ();
        floorTorchTimer.Clear ();

        watermakerPids.Clear ();
        watermakerT.Clear ();
        watermakerWood.Clear ();
        watermakerWater.Clear ();
        watermakerCup.Clear ();
        watermakerReady.Clear ();
        watermakerCupCond.Clear ();
        watermakerTimer.Clear ();

        furnacePids.Clear ();
        furnaceT.Clear ();
        furnaceWood.Clear ();
        furnaceFood.Clear ();
        furnaceType.Clear ();
        furnaceTimer.Clear ();
        furnaceFat.Clear ();

        ceilsT.Clear ();
        ceilsF.Clear ();
        ceilsIds.Clear ();
        ceilsPids.Clear ();

        stairsT.Clear ();
        stairsF.Clear ();
        stairsIds.Clear ();
        stairsPids.Clear ();

        wallsT.Clear ();
        wallsPids.Clear ();
        hasTorches.Clear ();
        torchActive.Clear ();
        torchRTimer.Clear ();
        torchLTimer.Clear ();

        doorsT.Clear ();
        doorsPids.Clear ();

        windowsT.Clear ();
        windowsPids.Clear ();

        columnsT.Clear ();
        columnsPids.Clear ();

        spikesT.Clear ();
        spikesPids.Clear ();

        palmBoxT.Clear ();
        palmBoxPids.Clear ();
        palmBoxIds.Clear ();
        palmBoxDirt.Clear ();
        palmBoxSeed.Clear ();
        palmBoxWet.Clear ();
        palmBoxAnimTime.Clear ();

        netT.Clear ();
        netPids.Clear ();

        bedsT.Clear ();
        bedsPids.Clear ();

        tablesT.Clear ();
        tablesPids.Clear ();

        // Objects tagged Raft are destroyed immediately rather than at frame end, so they are gone
        // before the new first floor is created below.
        var allGameObjects = GameObject.FindGameObjectsWithTag("Raft");
        foreach (var gameObject in allGameObjects)
        {
            DestroyImmediate(gameObject);
        }

        // The counter restarts at 0, so the new first floor gets id 0 and the counter moves to 1,
        // as in a fresh save.
        floorLastId = 0;
        GameObject floorNew = Instantiate(prefabs[0]);
        floorNew.transform.position = new Vector3(transform.position.x, 1, transform.position.z);
        floorNew.transform.eulerAngles = new Vector3(0f, 25f, 0f);
        floorsT.Add(floorNew.transform);
        floorsIds.Add(floorLastId);
        floorNew.GetComponent<Floor>().id = floorLastId;
        floorHealth.Add(floorNew.GetComponent<Floor>().health);
        floorLastId++;

        // Every slot is emptied by setting the first element of its id, condition, quantity and
        // stack arrays to 0.
        foreach (Pickable pickable in playerSlots)
        {
            pickable.propID[0] = 0;
            pickable.propCond[0] = 0;
            pickable.quantity[0] = 0;
            pickable.maxStack[0] = 0;
        }

        // Starting items: a normal game fills slots 12, 15 and 16, and creative mode fills slots
        // 12 and 13. The normal branch therefore needs playerSlots to hold at least 17 entries.
        if (!isCreative)
        {
            playerSlots[12].propID[0] = 11;
            playerSlots[12].propCond[0] = 100;
            playerSlots[12].quantity[0] = 1;
            playerSlots[12].maxStack[0] = 1;
            playerSlots[15].propID[0] = 16;
            playerSlots[15].propCond[0] = 0;
            playerSlots[15].quantity[0] = 5;
            playerSlots[15].maxStack[0] = 5;
            playerSlots[16].propID[0] = 35;
            playerSlots[16].propCond[0] = 0;
            playerSlots[16].quantity[0] = 5;
            playerSlots[16].maxStack[0] = 5;
        }
        else
        {
            playerSlots[12].propID[0] = 12;
            playerSlots[12].propCond[0] = 100;
            playerSlots[12].quantity[0] = 1;
            playerSlots[12].maxStack[0] = 1;
            playerSlots[13].propID[0] = 13;
            playerSlots[13].propCond[0] = 100;
            playerSlots[13].quantity[0] = 1;
            playerSlots[13].maxStack[0] = 1;
        }
        // The player returns to (0, 2, 0) with full health, food and water, level 1, no experience
        // and 500 needed for the next level. StatsReset runs after these values are set, so it
        // sees them.
        character.position = new Vector3(0f, 2f, 0f);

        statsScript.currentHealth = 1;
        statsScript.currentFood = 1;
        statsScript.currentWater = 1;
        statsScript.currentExp = 0f;
        statsScript.lvl = 1;
        statsScript.expToLvl = 500f;
        statsScript.StatsReset();
    }

    /// <summary>
    /// Shows the continue button.
    /// </summary>
    public void CheckContinue()
    {
        continueBttn.SetActive(true);
    }

    /// <summary>
    /// Places the shark for the current mode. In the tutorial it is parked at (-30, 0.2, -45) and
    /// disabled, as in NewGame; otherwise it is enabled and the tutorial manager is told to
    /// continue.
    /// </summary>
    public void SetShark()
    {
        if (TutorialManager.isTutor)
        {
            shark.position = new Vector3(-30f, 0.2f, -45f);
            shark.gameObject.SetActive(false);
        }
        else
        {
            shark.gameObject.SetActive(true);
            tutorManager.Continue();
        }
    }

    /// <summary>
    /// Loads scene build index 1 in a normal game and index 0 in creative mode.
    /// </summary>
    public void SwitchScene()
    {
        if (!isCreative)
        {
            SceneManager.LoadScene(1);
        }
        else
        {
            SceneManager.LoadScene(0);
        }
    }

    /// <summary>
    /// Loads the stored language and, for the current mode, the weather, stats, inventory and the
    /// lists of every building group. Loaded transforms are left for Start to turn into real
    /// objects.
    /// </summary>
    void Awake()
    {
        // Instance and isCreative are set first because folder, chosen next from isCreative,
        // prefixes every per-game key read below.
        Instance = this;
        isCreative = creativeToggle;
        if (isCreative)
        {
            folder = "creative_";
            statsScript.TextsDisabler();
        }
        else
        {
            folder = String.Empty;
        }

        // A stored "Lang" of 2 selects Russian and turns the language toggle off; a stored 1
        // selects English.
        if (ES2.Exists("Lang"))
        {
            if (ES2.Load<int>("Lang") == 2)
            {
                LanguageManager.Instance.ChangeLanguage("ru");
                tutorManager.lang = 2;

                langToggle.SetToggleValue(false);
            }

            // A stored value other than 1 or 2 leaves the current localisation unchanged.
            if (ES2.Load<int>("Lang") == 1)
            {
                LanguageManager.Instance.ChangeLanguage("en");
                tutorManager.lang = 1;
            }
        }
        else
        {
            // With no stored choice, a Belarusian, Russian or Ukrainian system language selects
            // Russian, and any other selects English. LangRu and LangEn both write the key, so
            // later launches take the branch above.
            if (Application.systemLanguage == SystemLanguage.Belarusian ||
                Application.systemLanguage == SystemLanguage.Russian || Application.systemLanguage == SystemLanguage.Ukrainian)
            {
                LangRu();
                langToggle.SetToggleValue(false);
            }
            else
            {
                LangEn();
            }
        }


        // The destroy sound instance is made once here and reused by RemoveBuildable.
        FMODEventInstance_destroy = RuntimeManager.CreateInstance(FMODEvent_destroy);

        // Ads are initialised with the game id held by the GameConstructor singleton.
        Advertisement.Initialize(SingletonPrefab<CyneVik.GameConstructor.GameConstructor>.Instance.unityAdGameId);

        // The "Health" key is the test for an existing save in this mode: SaveCharStats writes it
        // on each save and NewGame deletes it.
        if (ES2.Exists(folder + "Health"))
        {
            weatherMaster.cycle = ES2.Load<float>(folder + "TOD");
            weatherMaster.days = ES2.Load<int>(folder + "DAY");

            // Rain data is read only when "RAIN" exists, and cloudiness only when its own key
            // exists, so a save without them keeps the scene's weather values.
            if (ES2.Exists(folder + "RAIN"))
            {
                weatherMaster.rain = ES2.Load<bool>(folder + "RAIN");
                weatherMaster.rainStart = ES2.Load<int>(folder + "RainStart");
                weatherMaster.rainEnd = ES2.Load<int>(folder + "RainEnd");

                if (ES2.Exists(folder + "Cloudiness"))
                {
                    // Cloudiness above 0.7 is loaded as 0.69, and lower values are kept. Example:
                    // a stored 0.85 becomes 0.69, while a stored 0.5 stays 0.5; exactly 0.7 is not
                    // above the limit and is kept.
                    weatherMaster.cloudiness = ES2.Load<float>(folder + "Cloudiness") > 0.7f ? 0.69f : ES2.Load<float>(folder + "Cloudiness");
                }
            }

            // The days text starts at "0" here even though the saved day number was just loaded.
            daysText.text = "0";
            statsScript.currentHealth = ES2.Load<float>(folder + "Health");
            statsScript.currentFood = ES2.Load<float>(folder + "Food");
            statsScript.currentWater = ES2.Load<float>(folder + "Water");
            statsScript.lvl = ES2.Load<int>(folder + "Lvl");
            statsScript.currentExp = ES2.Load<float>(folder + "Exp");
            statsScript.expToLvl = ES2.Load<float>(folder + "ExpToLvl");

            // With a save present, the continue button is shown and newGameWC replaces newGameWOC.
            continueBttn.SetActive(true);
            newGameWC.SetActive(true);
            newGameWOC.SetActive(false);
        }
        else
        {
            // With no save, the continue button is hidden and newGameWOC is shown instead of
            // newGameWC.
            continueBttn.SetActive(false);
            newGameWC.SetActive(false);
            newGameWOC.SetActive(true);

            // The normal starting items are placed in slots 12, 15 and 16, the same as NewGame's
            // non-creative branch.
            playerSlots[12].propID[0] = 11;
            playerSlots[12].propCond[0] = 100;
            playerSlots[12].quantity[0] = 1;
            playerSlots[12].maxStack[0] = 1;
            playerSlots[15].propID[0] = 16;
            playerSlots[15].propCond[0] = 0;
            playerSlots[15].quantity[0] = 5;
            playerSlots[15].maxStack[0] = 5;
            playerSlots[16].propID[0] = 35;
            playerSlots[16].propCond[0] = 0;
            playerSlots[16].quantity[0] = 5;
            playerSlots[16].maxStack[0] = 5;

            // Writing the slots here creates "SlotsPropID", so the next block reads the
            // just-seeded items back into playerSlots.
            SaveSlots();
        }

        // Each slot list is loaded, passed through Resize(20), and copied back into playerSlots by
        // index. The loop reads all four lists by slot index, so each must end up with at least
        // playerSlots.Count entries.
        if (ES2.Exists(folder + "SlotsPropID"))
        {
            slotsPropID = ES2.LoadList<int>(folder + "SlotsPropID");
            slotsPropID.Resize(20);
            slotsPropCond = ES2.LoadList<int>(folder + "SlotsPropCond");
            slotsPropCond.Resize(20);
            slotsPropQuant = ES2.LoadList<int>(folder + "SlotsPropQuant");
            slotsPropQuant.Resize(20);
            slotsPropStack = ES2.LoadList<int>(folder + "SlotsPropStack");
            slotsPropStack.Resize(20);

            int i = 0;
            foreach (Pickable pickable in playerSlots)
            {
                playerSlots[i].propID[0] = slotsPropID[i];
                playerSlots[i].propCond[0] = slotsPropCond[i];
                playerSlots[i].quantity[0] = slotsPropQuant[i];
                playerSlots[i].maxStack[0] = slotsPropStack[i];
                i++;
            }
        }

        // Loaded floors are kept as loaded transform objects until Start replaces them, together
        // with their ids, health and the shared counter.
        if (ES2.Exists(folder + "FloorsT"))
        {
            floorsT = ES2.LoadList<Transform>(folder + "FloorsT");
            floorsIds = ES2.LoadList<int>(folder + "FloorsIds");
            floorLastId = ES2.Load<int>(folder + "LastID");
            floorHealth = ES2.LoadList<float>(folder + "FloorsHP");

            // Tells Start that floorsT holds loaded objects that need real floors built in their
            // place.
            loaded = true;
        }
        else
        {
            // With no saved floors a first floor is made now, at the manager's x and z, height 1
            // and yaw 25, using the current floorLastId. loaded stays false, so Start does not
            // rebuild floors.
            GameObject floor = Instantiate(prefabs[0]);
            floor.transform.position = new Vector3(transform.position.x, 1, transform.position.z);
            floor.transform.eulerAngles = new Vector3(0f, 25f, 0f);
            floorsT.Add(floor.transform);
            floorsIds.Add(floorLastId);
            floor.GetComponent<Floor>().id = floorLastId;
            floorHealth.Add(floor.GetComponent<Floor>().health);
            floorLastId++;
        }

        // Stairs and ceilings stay as loaded objects here. Start replaces them, or SpawnStairs and
        // SpawnCeils do so earlier when another piece needs one as its parent.
        if (ES2.Exists(folder + "StairsT"))
        {
            stairsT = ES2.LoadList<Transform>(folder + "StairsT");
            stairsF = ES2.LoadList<Floor>(folder + "StairsF");
            stairsIds = ES2.LoadList<int>(folder + "StairsIds");
            stairsPids = ES2.LoadList<int>(folder + "StairsPids");
        }

        if (ES2.Exists(folder + "CeilsT"))
        {
            ceilsT = ES2.LoadList<Transform>(folder + "CeilsT");
            ceilsF = ES2.LoadList<Floor>(folder + "CeilsF");
            ceilsIds = ES2.LoadList<int>(folder + "CeilsIds");
            ceilsPids = ES2.LoadList<int>(folder + "CeilsPids");
        }

        // Walls are loaded here, while their torch state is loaded only when "WallTorches" exists.
        // Without it Start appends the prefab's torch defaults, one set per wall.
        if (ES2.Exists(folder + "WallsT"))
        {
            wallsT = ES2.LoadList<Transform>(folder + "WallsT");
            wallsPids = ES2.LoadList<int>(folder + "WallsPids");

            if (ES2.Exists(folder + "WallTorches"))
            {
                hasTorches = ES2.LoadList<int>(folder + "WallTorches");
                torchActive = ES2.LoadList<int>(folder + "ActiveWallTorch");
                torchRTimer = ES2.LoadList<float>(folder + "WallTorchRTimer");
                torchLTimer = ES2.LoadList<float>(folder + "WallTorchLTimer");
            }
        }

        if (ES2.Exists(folder + "FloorTorchT"))
        {
            floorTorchT = ES2.LoadList<Transform>(folder + "FloorTorchT");
            floorTorchPids = ES2.LoadList<int>(folder + "FloorTorchPIDs");
            floorTorchFat = ES2.LoadList<bool>(folder + "FloorTorchFat");
            floorTorchActive = ES2.LoadList<bool>(folder + "FloorTorchActive");
            floorTorchTimer = ES2.LoadList<float>(folder + "FloorTorchTimer");
        }

        if (ES2.Exists(folder + "DoorsT"))
        {
            doorsT = ES2.LoadList<Transform>(folder + "DoorsT");
            doorsPids = ES2.LoadList<int>(folder + "DoorsPids");
        }

        if (ES2.Exists(folder + "WindowsT"))
        {
            windowsT = ES2.LoadList<Transform>(folder + "WindowsT");
            windowsPids = ES2.LoadList<int>(folder + "WindowsPids");
        }

        if (ES2.Exists(folder + "ColumnsT"))
        {
            columnsT = ES2.LoadList<Transform>(folder + "ColumnsT");
            columnsPids = ES2.LoadList<int>(folder + "ColumnsPids");
        }

        if (ES2.Exists(folder + "SpikesT"))
        {
            spikesT = ES2.LoadList<Transform>(folder + "SpikesT");
            spikesPids = ES2.LoadList<int>(folder + "SpikesPids");
        }

        if (ES2.Exists(folder + "WatermakerT"))
        {
            watermakerPids = ES2.LoadList<int>(folder + "WatermakerPids");
            watermakerT = ES2.LoadList<Transform>(folder + "WatermakerT");
            watermakerWood = ES2.LoadList<bool>(folder + "WatermakerWood");
            watermakerWater = ES2.LoadList<bool>(folder + "WatermakerWater");
            watermakerCup = ES2.LoadList<bool>(folder + "WatermakerCup");
            watermakerReady = ES2.LoadList<bool>(folder + "WatermakerReady");
            watermakerCupCond = ES2.LoadList<int>(folder + "WatermakerCupCond");
            watermakerTimer = ES2.LoadList<float>(folder + "WatermakerTimer");
        }

        if (ES2.Exists(folder + "FurnaceT"))
        {
            furnacePids = ES2.LoadList<int>(folder + "FurnacePids");
            furnaceT = ES2.LoadList<Transform>(folder + "FurnaceT");
            furnaceWood = ES2.LoadList<bool>(folder + "FurnaceWood");
            furnaceFood = ES2.LoadList<bool>(folder + "FurnaceFood");
            furnaceType = ES2.LoadList<int>(folder + "FurnaceType");
            furnaceTimer = ES2.LoadList<float>(folder + "FurnaceTimer");

            // A save without "FurnaceFat" gets one false per furnace, so furnaceFat matches
            // furnaceT in length and Start can read it by index.
            if (ES2.Exists(folder + "FurnaceFat"))
            {
                furnaceFat = ES2.LoadList<bool>(folder + "FurnaceFat");
            }
            else
            {
                foreach (var furnace in furnaceT)
                {
                    furnaceFat.Add(false);
                }
            }
        }

        if (ES2.Exists(folder + "ChestsT"))
        {
            chestsT = ES2.LoadList<Transform>(folder + "ChestsT");
            chestsPids = ES2.LoadList<int>(folder + "ChestsPIDs");
            // A save from before chests had ids of their own keeps the contents under the parent id.
            chestsIds = ES2.Exists(folder + "ChestsIds") ? ES2.LoadList<int>(folder + "ChestsIds") : new List<int>(chestsPids);
        }

        // Palm box state lists are loaded alongside the ids; Start hands them to each rebuilt box
        // before calling its Load.
        if (ES2.Exists(folder + "PalmBoxT"))
        {
            palmBoxT = ES2.LoadList<Transform>(folder + "PalmBoxT");
            palmBoxPids = ES2.LoadList<int>(folder + "PalmBoxPids");
            // A save from before palm boxes had ids of their own keeps their keys under the parent id.
            palmBoxIds = ES2.Exists(folder + "PalmBoxIds") ? ES2.LoadList<int>(folder + "PalmBoxIds") : new List<int>(palmBoxPids);
            palmBoxDirt = ES2.LoadList<bool>(folder + "PalmBoxDirt");
            palmBoxSeed = ES2.LoadList<bool>(folder + "PalmBoxSeed");
            palmBoxWet = ES2.LoadList<bool>(folder + "PalmBoxWet");
            palmBoxAnimTime = ES2.LoadList<float>(folder + "PalmBoxAnimTime");
        }

        if (ES2.Exists(folder + "NetT"))
        {
            netT = ES2.LoadList<Transform>(folder + "NetT");
            netPids = ES2.LoadList<int>(folder + "NetPids");
        }

        if (ES2.Exists(folder + "BedsT"))
        {
            bedsT = ES2.LoadList<Transform>(folder + "BedsT");
            bedsPids = ES2.LoadList<int>(folder + "BedsPids");
        }

        if (ES2.Exists(folder + "TablesT"))
        {
            tablesT = ES2.LoadList<Transform>(folder + "TablesT");
            tablesPids = ES2.LoadList<int>(folder + "TablesPids");
        }
    }

    /// <summary>
    /// Copies each slot's first-element fields into the four slot lists by index and writes them
    /// under the mode's keys. Existing entries are overwritten, so the lists need at least
    /// playerSlots.Count entries.
    /// </summary>
    public void SaveSlots()
    {
        int index = 0;
        foreach (Pickable pickable in playerSlots)
        {
            slotsPropID[index] = playerSlots[index].propID[0];
            slotsPropCond[index] = playerSlots[index].propCond[0];
            slotsPropQuant[index] = playerSlots[index].quantity[0];
            slotsPropStack[index] = playerSlots[index].maxStack[0];

            index++;
        }

        ES2.Save(slotsPropID, folder + "SlotsPropID");
        ES2.Save(slotsPropCond, folder + "SlotsPropCond");
        ES2.Save(slotsPropQuant, folder + "SlotsPropQuant");
        ES2.Save(slotsPropStack, folder + "SlotsPropStack");
    }

    /// <summary>
    /// Turns the lists loaded by Awake into real objects. Floors come first, then the pieces that
    /// stand on them, then stairs and ceilings still not built, and finally every loaded object is
    /// destroyed. Awake must have filled the lists before this runs.
    /// </summary>
    private void Start()
    {
        // During the tutorial the stat texts are hidden again at start.
        if (TutorialManager.isTutor)
        {
            statsScript.TextsDisabler();
        }

        // A saved player position, written by SaveAll, replaces the scene's start position.
        if (ES2.Exists(folder + "PlayerSpawnPoint"))
        {
            character.position = ES2.Load<Vector3>(folder + "PlayerSpawnPoint");
        }

        // Floors are rebuilt only when Awake loaded them. A first floor made in Awake is already
        // real and is skipped.
        if (floorsT.Count > 0 && loaded == true)
        {
            int i = 0;

            // The loop walks a ToArray copy because assigning floorsT[i] during a foreach over the
            // list itself would break its enumerator; the index i, not the loop variable, picks
            // the entry.
            foreach (Transform placeholder in floorsT.ToArray())
            {
                GameObject floor = Instantiate(prefabs[0]);
                // Only x and z of the loaded floor are used; height is fixed at 1 and yaw at 25.
                // Example: a floor loaded at (12.4, 0.8, -3) is rebuilt at (12.4, 1, -3) with yaw
                // 25.
                floor.transform.position = new Vector3(floorsT[i].position.x, 1, floorsT[i].position.z);
                floor.transform.eulerAngles = new Vector3(0f, 25f, 0f);
                // The list entry is replaced by the new floor, so the parent searches later in
                // this method find real floors through floorsT[j].
                floorsT[i] = floor.transform;
                floor.GetComponent<Floor>().health = floorHealth[i];
                floor.GetComponent<Floor>().id = floorsIds[i];
                floorsIds[i] = floor.GetComponent<Floor>().id;
                i++;
            }
        }

        // Walls are rebuilt one by one: a new wall prefab, a parent found by pid, the loaded pose
        // applied locally, then the torch state.
        if (wallsT.Count > 0)
        {
            int i = 0;

            foreach (Transform placeholder in wallsT.ToArray())
            {
                int j = 0;
                GameObject wall = Instantiate(prefabs[1]);

                // Parent search: the wall's pid is compared with every floor id, then every
                // ceiling id, then every stairs id. Each match reparents the wall, so a match in a
                // later list wins over one in an earlier list.
                foreach (int q in floorsIds)
                {
                    if (q == wallsPids[i])
                    {
                        wall.transform.parent = floorsT[j];
                    }

                    j++;
                }

                j = 0;

                foreach (int q in ceilsIds)
                {
                    if (q == wallsPids[i])
                    {
                        // A ceiling that still has the loaded-object name has not been built yet,
                        // so SpawnCeils builds it at index j first and the wall is parented to the
                        // new ceiling now in ceilsT[j].
                        if (ceilsT[j].name != "Easy Save 2 Loaded Component")
                        {
                            wall.transform.parent = ceilsT[j];
                        }
                        else
                        {
                            SpawnCeils(j);
                            wall.transform.parent = ceilsT[j];
                        }
                    }

                    j++;
                }

                j = 0;

                foreach (int q in stairsIds)
                {
                    if (q == wallsPids[i])
                    {
                        if (stairsT[j].name != "Easy Save 2 Loaded Component")
                        {
                            wall.transform.parent = stairsT[j];
                        }
                        else
                        {
                            SpawnStairs(j);
                            wall.transform.parent = stairsT[j];
                        }
                    }

                    j++;
                }

                // The loaded position and rotation are applied as local values under the chosen
                // parent, and the real wall then takes the loaded entry's place in wallsT.
                wall.transform.localPosition = wallsT[i].position;
                wall.transform.localRotation = wallsT[i].rotation;
                wallsT[i] = wall.transform;

                WallTorchController wallTorchController = wallsT[i].GetComponent<WallTorchController>();
                wallTorchController.slm = this;
                wallTorchController.wm = weatherMaster;

                // With saved torch data the controller gets the values by wall index. Without it
                // the prefab's defaults are appended, so the torch lists grow to one entry per
                // wall and stay parallel to wallsT.
                if (ES2.Exists(folder + "WallTorches"))
                {
                    wallTorchController.hasTorches = hasTorches[i];
                    wallTorchController.activeTorch = torchActive[i];
                    wallTorchController.timerR = torchRTimer[i];
                    wallTorchController.timerL = torchLTimer[i];
                }
                else
                {
                    hasTorches.Add(wallTorchController.hasTorches);
                    torchActive.Add(wallTorchController.activeTorch);
                    torchRTimer.Add(wallTorchController.timerR);
                    torchLTimer.Add(wallTorchController.timerL);
                }

                // Init runs after the manager, the weather and the torch values are assigned, so
                // it starts from the restored state.
                wallTorchController.Init();

                i++;
            }
        }
        // Columns look for their parent among floors and ceilings, but not among stairs.
        if (columnsT.Count > 0)
        {
            int i = 0;

            foreach (Transform placeholder in columnsT.ToArray())
            {
                int j = 0;
                GameObject column = Instantiate(prefabs[9]);

                foreach (int q in floorsIds)
                {
                    if (q == columnsPids[i])
                    {
                        column.transform.parent = floorsT[j];
                    }

                    j++;
                }

                j = 0;

                foreach (int q in ceilsIds)
                {
                    if (q == columnsPids[i])
                    {
                        if (ceilsT[j].name != "Easy Save 2 Loaded Component")
                        {
                            column.transform.parent = ceilsT[j];
                        }
                        else
                        {
                            SpawnCeils(j);
                            column.transform.parent = ceilsT[j];
                        }
                    }

                    j++;
                }

                j = 0;

                column.transform.localPosition = columnsT[i].position;
                column.transform.localRotation = columnsT[i].rotation;
                columnsT[i] = column.transform;

                i++;
            }
        }
        // Spikes look for their parent among floors only.
        if (spikesT.Count > 0)
        {
            int i = 0;

            foreach (Transform placeholder in spikesT.ToArray())
            {
                int j = 0;
                GameObject spikes = Instantiate(prefabs[12]);

                foreach (int q in floorsIds)
                {
                    if (q == spikesPids[i])
                    {
                        spikes.transform.parent = floorsT[j];
                    }

                    j++;
                }

                spikes.transform.localPosition = spikesT[i].position;
                spikes.transform.localRotation = spikesT[i].rotation;
                spikesT[i] = spikes.transform;

                i++;
            }
        }

        // Nets look for their parent among floors only, like spikes.
        if (netT.Count > 0)
        {
            int i = 0;

            foreach (Transform placeholder in netT.ToArray())
            {
                int j = 0;
                GameObject net = Instantiate(prefabs[15]);

                foreach (int q in floorsIds)
                {
                    if (q == netPids[i])
                    {
                        net.transform.parent = floorsT[j];
                    }

                    j++;
                }

                net.transform.localPosition = netT[i].position;
                net.transform.localRotation = netT[i].rotation;
                netT[i] = net.transform;

                i++;
            }
        }

        // Beds look for their parent among floors and ceilings, building an unbuilt ceiling first
        // through SpawnCeils.
        if (bedsT.Count > 0)
        {
            int i = 0;

            foreach (Transform placeholder in bedsT.ToArray())
            {
                int j = 0;
                GameObject bed = Instantiate(prefabs[16]);

                foreach (int q in floorsIds)
                {
                    if (q == bedsPids[i])
                    {
                        bed.transform.parent = floorsT[j];
                    }

                    j++;
                }

                j = 0;

                foreach (int q in ceilsIds)
                {
                    if (q == bedsPids[i])
                    {
                        if (ceilsT[j].name != "Easy Save 2 Loaded Component")
                        {
                            bed.transform.parent = ceilsT[j];
                        }
                        else
                        {
                            SpawnCeils(j);
                            bed.transform.parent = ceilsT[j];
                        }
                    }

                    j++;
                }

                j = 0;

                bed.transform.localPosition = bedsT[i].position;
                bed.transform.localRotation = bedsT[i].rotation;
                bedsT[i] = bed.transform;

                i++;
            }
        }

        // Tables use the same floor and ceiling search as beds.
        if (tablesT.Count > 0)
        {
            int i = 0;

            foreach (Transform placeholder in tablesT.ToArray())
            {
                int j = 0;
                GameObject table = Instantiate(prefabs[17]);

                foreach (int q in floorsIds)
                {
                    if (q == tablesPids[i])
                    {
                        table.transform.parent = floorsT[j];
                    }

                    j++;
                }

                j = 0;

                foreach (int q in ceilsIds)
                {
                    if (q == tablesPids[i])
                    {
                        if (ceilsT[j].name != "Easy Save 2 Loaded Component")
                        {
                            table.transform.parent = ceilsT[j];
                        }
                        else
                        {
                            SpawnCeils(j);
                            table.transform.parent = ceilsT[j];
                        }
                    }

                    j++;
                }

                j = 0;

                table.transform.localPosition = tablesT[i].position;
                table.transform.localRotation = tablesT[i].rotation;
                tablesT[i] = table.transform;

                i++;
            }
        }

        // Doors search floors, ceilings and stairs, building any unbuilt ceiling or stairs first.
        if (doorsT.Count > 0)
        {
            int i = 0;

            foreach (Transform placeholder in doorsT.ToArray())
            {
                int j = 0;
                GameObject door = Instantiate(prefabs[2]);

                foreach (int q in floorsIds)
                {
                    if (q == doorsPids[i])
                    {
                        door.transform.parent = floorsT[j];
                    }

                    j++;
                }

                j = 0;

                foreach (int q in ceilsIds)
                {
                    if (q == doorsPids[i])
                    {
                        if (ceilsT[j].name != "Easy Save 2 Loaded Component")
                        {
                            door.transform.parent = ceilsT[j];
                        }
                        else
                        {
                            SpawnCeils(j);
                            door.transform.parent = ceilsT[j];
                        }
                    }

                    j++;
                }

                j = 0;

                foreach (int q in stairsIds)
                {
                    if (q == doorsPids[i])
                    {
                        if (stairsT[j].name != "Easy Save 2 Loaded Component")
                        {
                            door.transform.parent = stairsT[j];
                        }
                        else
                        {
                            SpawnStairs(j);
                            door.transform.parent = stairsT[j];
                        }
                    }

                    j++;
                }

                door.transform.localPosition = doorsT[i].position;
                door.transform.localRotation = doorsT[i].rotation;
                doorsT[i] = door.transform;

                i++;
            }
        }

        // Windows use the same three-list search as doors.
        if (windowsT.Count > 0)
        {
            int i = 0;

            foreach (Transform placeholder in windowsT.ToArray())
            {
                int j = 0;
                GameObject window = Instantiate(prefabs[8]);

                foreach (int q in floorsIds)
                {
                    if (q == windowsPids[i])
                    {
                        window.transform.parent = floorsT[j];
                    }

                    j++;
                }

                j = 0;

                foreach (int q in ceilsIds)
                {
                    if (q == windowsPids[i])
                    {
                        if (ceilsT[j].name != "Easy Save 2 Loaded Component")
                        {
                            window.transform.parent = ceilsT[j];
                        }
                        else
                        {
                            SpawnCeils(j);
                            window.transform.parent = ceilsT[j];
                        }
                    }

                    j++;
                }

                j = 0;

                foreach (int q in stairsIds)
                {
                    if (q == windowsPids[i])
                    {
                        if (stairsT[j].name != "Easy Save 2 Loaded Component")
                        {
                            window.transform.parent = stairsT[j];
                        }
                        else
                        {
                            SpawnStairs(j);
                            window.transform.parent = stairsT[j];
                        }
                    }

                    j++;
                }

                window.transform.localPosition = windowsT[i].position;
                window.transform.localRotation = windowsT[i].rotation;
                windowsT[i] = window.transform;

                i++;
            }
        }

        // Water makers use the three-list parent search, then get their saved state.
        if (watermakerT.Count > 0)
        {
            int i = 0;

            foreach (Transform placeholder in watermakerT.ToArray())
            {
                int j = 0;
                GameObject newMaker = Instantiate(prefabs[5]);

                foreach (int q in floorsIds)
                {
                    if (q == watermakerPids[i])
                    {
                        newMaker.transform.parent = floorsT[j];
                    }

                    j++;
                }

                j = 0;

                foreach (int q in ceilsIds)
                {
                    if (q == watermakerPids[i])
                    {
                        if (ceilsT[j].name != "Easy Save 2 Loaded Component")
                        {
                            newMaker.transform.parent = ceilsT[j];
                        }
                        else
                        {
                            SpawnCeils(j);
                            newMaker.transform.parent = ceilsT[j];
                        }
                    }

                    j++;
                }

                j = 0;

                foreach (int q in stairsIds)
                {
                    if (q == watermakerPids[i])
                    {
                        if (stairsT[j].name != "Easy Save 2 Loaded Component")
                        {
                            newMaker.transform.parent = stairsT[j];
                        }
                        else
                        {
                            SpawnStairs(j);
                            newMaker.transform.parent = stairsT[j];
                        }
                    }

                    j++;
                }

                newMaker.transform.localPosition = watermakerT[i].position;
                newMaker.transform.localRotation = watermakerT[i].rotation;
                watermakerT[i] = newMaker.transform;
                // The child named "Trigger" takes the maker's local yaw while keeping its own x
                // and z angles. Example: a maker at local yaw 90 gets a trigger at local yaw 90.
                Transform trigger = newMaker.transform.Find("Trigger");
                trigger.localEulerAngles = new Vector3(trigger.localEulerAngles.x,
                    newMaker.transform.localEulerAngles.y, trigger.localEulerAngles.z);

                // The saved values go onto the WaterMaker found among the new object's children,
                // and SetStuff is called last so it sees all six of them.
                WaterMaker newWaterM = newMaker.GetComponentInChildren<WaterMaker>();
                newWaterM.timer = watermakerTimer[i];
                newWaterM.gotWood = watermakerWood[i];
                newWaterM.gotWater = watermakerWater[i];
                newWaterM.gotCup = watermakerCup[i];
                newWaterM.cupCond = watermakerCupCond[i];
                newWaterM.ready = watermakerReady[i];
                newWaterM.SetStuff();

                i++;
            }
        }

        // Furnaces use the same three-list parent search and trigger alignment as water makers.
        if (furnaceT.Count > 0)
        {
            int i = 0;

            foreach (Transform placeholder in furnaceT.ToArray())
            {
                int j = 0;
                GameObject newPlace = Instantiate(prefabs[6]);

                foreach (int q in floorsIds)
                {
                    if (q == furnacePids[i])
                    {
                        newPlace.transform.parent = floorsT[j];
                    }

                    j++;
                }

                j = 0;

                foreach (int q in ceilsIds)
                {
                    if (q == furnacePids[i])
                    {
                        if (ceilsT[j].name != "Easy Save 2 Loaded Component")
                        {
                            newPlace.transform.parent = ceilsT[j];
                        }
                        else
                        {
                            SpawnCeils(j);
                            newPlace.transform.parent = ceilsT[j];
                        }
                    }

                    j++;
                }

                j = 0;

                foreach (int q in stairsIds)
                {
                    if (q == furnacePids[i])
                    {
                        if (stairsT[j].name != "Easy Save 2 Loaded Component")
                        {
                            newPlace.transform.parent = stairsT[j];
                        }
                        else
                        {
                            SpawnStairs(j);
                            newPlace.transform.parent = stairsT[j];
                        }
                    }

                    j++;
                }

                newPlace.transform.localPosition = furnaceT[i].position;
                newPlace.transform.localRotation = furnaceT[i].rotation;
                furnaceT[i] = newPlace.transform;
                Transform trigger = newPlace.transform.Find("Trigger");
                trigger.localEulerAngles = new Vector3(trigger.localEulerAngles.x,
                    newPlace.transform.localEulerAngles.y, trigger.localEulerAngles.z);

                // Timer, wood, food and fat are restored first, and SetFood receives the saved
                // food type last.
                FirePlace newFirePlace = newPlace.GetComponentInChildren<FirePlace>();
                newFirePlace.timer = furnaceTimer[i];
                newFirePlace.gotWood = furnaceWood[i];
                newFirePlace.gotFood = furnaceFood[i];
                newFirePlace.gotFat = furnaceFat[i];
                newFirePlace.SetFood(furnaceType[i]);

                i++;
            }
        }

        // Palm boxes use the three-list parent search; their PalmBox component sits on a child
        // named "Box".
        if (palmBoxT.Count > 0)
        {
            int i = 0;

            foreach (Transform placeholder in palmBoxT.ToArray())
            {
                int j = 0;
                GameObject box = Instantiate(prefabs[11]);

                foreach (int q in floorsIds)
                {
                    if (q == palmBoxPids[i])
                    {
                        box.transform.parent = floorsT[j];
                    }

                    j++;
                }

                j = 0;

                foreach (int q in ceilsIds)
                {
                    if (q == palmBoxPids[i])
                    {
                        if (ceilsT[j].name != "Easy Save 2 Loaded Component")
                        {
                            box.transform.parent = ceilsT[j];
                        }
                        else
                        {
                            SpawnCeils(j);
                            box.transform.parent = ceilsT[j];
                        }
                    }

                    j++;
                }

                j = 0;

                foreach (int q in stairsIds)
                {
                    if (q == palmBoxPids[i])
                    {
                        if (stairsT[j].name != "Easy Save 2 Loaded Component")
                        {
                            box.transform.parent = stairsT[j];
                        }
                        else
                        {
                            SpawnStairs(j);
                            box.transform.parent = stairsT[j];
                        }
                    }

                    j++;
                }

                box.transform.localPosition = palmBoxT[i].position;
                box.transform.localRotation = palmBoxT[i].rotation;
                palmBoxT[i] = box.transform;
                PalmBox pb = box.transform.Find("Box").GetComponent<PalmBox>();
                pb.gotDirt = palmBoxDirt[i];
                pb.gotSeeds = palmBoxSeed[i];
                pb.wet = palmBoxWet[i];
                pb.currAnimTime = palmBoxAnimTime[i];
                // Each palm box gets its own id before Load. The box's extra per-box keys are
                // named from this id, as RemoveBuildable shows when it deletes them.
                pb.boxId = palmBoxIds[i];
                pb.Load();

                i++;
            }
        }

        // Floor torches use the three-list parent search. FloorTorch sits on the root object, and
        // Init runs after the state and back-references are set.
        if (floorTorchT.Count > 0)
        {
            int i = 0;

            foreach (Transform placeholder in floorTorchT.ToArray())
            {
                int j = 0;
                GameObject newPlace = Instantiate(prefabs[14]);

                foreach (int q in floorsIds)
                {
                    if (q == floorTorchPids[i])
                    {
                        newPlace.transform.parent = floorsT[j];
                    }

                    j++;
                }

                j = 0;

                foreach (int q in ceilsIds)
                {
                    if (q == floorTorchPids[i])
                    {
                        if (ceilsT[j].name != "Easy Save 2 Loaded Component")
                        {
                            newPlace.transform.parent = ceilsT[j];
                        }
                        else
                        {
                            SpawnCeils(j);
                            newPlace.transform.parent = ceilsT[j];
                        }
                    }

                    j++;
                }

                j = 0;

                foreach (int q in stairsIds)
                {
                    if (q == floorTorchPids[i])
                    {
                        if (stairsT[j].name != "Easy Save 2 Loaded Component")
                        {
                            newPlace.transform.parent = stairsT[j];
                        }
                        else
                        {
                            SpawnStairs(j);
                            newPlace.transform.parent = stairsT[j];
                        }
                    }

                    j++;
                }

                newPlace.transform.localPosition = floorTorchT[i].position;
                newPlace.transform.localRotation = floorTorchT[i].rotation;
                floorTorchT[i] = newPlace.transform;
                FloorTorch floorTorch = newPlace.GetComponent<FloorTorch>();
                floorTorch.gotFat = floorTorchFat[i];
                floorTorch.isActive = floorTorchActive[i];
                floorTorch.timer = floorTorchTimer[i];
                floorTorch.slm = this;
                floorTorch.wm = weatherMaster;
                floorTorch.Init();

                i++;
            }
        }

        // Chests use the three-list parent search and trigger alignment, then load their contents
        // by chest id.
        if (chestsT.Count > 0)
        {
            int i = 0;

            foreach (Transform placeholder in chestsT.ToArray())
            {
                int j = 0;
                GameObject newChest = Instantiate(prefabs[7]);

                foreach (int q in floorsIds)
                {
                    if (q == chestsPids[i])
                    {
                        newChest.transform.parent = floorsT[j];
                    }

                    j++;
                }

                j = 0;

                foreach (int q in ceilsIds)
                {
                    if (q == chestsPids[i])
                    {
                        if (ceilsT[j].name != "Easy Save 2 Loaded Component")
                        {
                            newChest.transform.parent = ceilsT[j];
                        }
                        else
                        {
                            SpawnCeils(j);
                            newChest.transform.parent = ceilsT[j];
                        }
                    }

                    j++;
                }

                j = 0;

                foreach (int q in stairsIds)
                {
                    if (q == chestsPids[i])
                    {
                        if (stairsT[j].name != "Easy Save 2 Loaded Component")
                        {
                            newChest.transform.parent = stairsT[j];
                        }
                        else
                        {
                            SpawnStairs(j);
                            newChest.transform.parent = stairsT[j];
                        }
                    }

                    j++;
                }

                newChest.transform.localPosition = chestsT[i].position;
                newChest.transform.localRotation = chestsT[i].rotation;
                chestsT[i] = newChest.transform;
                Transform trigger = newChest.transform.Find("Trigger");
                trigger.localEulerAngles = new Vector3(trigger.localEulerAngles.x,
                    newChest.transform.localEulerAngles.y, trigger.localEulerAngles.z);

                Chest cs = newChest.GetComponentInChildren<Chest>();

                // A chest's storage is keyed by its own id, given in AddNewBuildable.
                cs.chestId = chestsIds[i];
                cs.LoadData();

                i++;
            }
        }

        // Stairs still carrying the loaded-object name are built here. Entries already built by
        // SpawnStairs, because another piece needed them as a parent, have the prefab's name and
        // are skipped.
        if (stairsT.Count > 0)
        {
            int i = 0;

            foreach (Transform placeholder in stairsT.ToArray())
            {
                if (stairsT[i].gameObject.name == "Easy Save 2 Loaded Component")
                {
                    int j = 0;
                    GameObject floorStairs = Instantiate(prefabs[3]);

                    foreach (int q in floorsIds)
                    {
                        if (q == stairsPids[i])
                        {
                            floorStairs.transform.parent = floorsT[j];
                        }

                        j++;
                    }

                    j = 0;

                    foreach (int q in ceilsIds)
                    {
                        if (q == stairsPids[i])
                        {
                            if (ceilsT[j].name != "Easy Save 2 Loaded Component")
                            {
                                floorStairs.transform.parent = ceilsT[j];
                            }
                            else
                            {
                                SpawnCeils(j);
                                floorStairs.transform.parent = ceilsT[j];
                            }
                        }

                        j++;
                    }

                    j = 0;

                    foreach (int q in stairsIds)
                    {
                        if (q == stairsPids[i])
                        {
                            if (stairsT[j].name != "Easy Save 2 Loaded Component")
                            {
                                floorStairs.transform.parent = stairsT[j];
                            }
                            else
                            {
                                SpawnStairs(j);
                                floorStairs.transform.parent = stairsT[j];
                            }
                        }

                        j++;
                    }

                    floorStairs.transform.localPosition = stairsT[i].position;
                    floorStairs.transform.localRotation = stairsT[i].rotation;
                    // stairsF gets the new Floor component and the saved id is written onto it;
                    // copying the id back into stairsIds leaves the list value unchanged.
                    stairsT[i] = floorStairs.transform;
                    stairsF[i] = floorStairs.GetComponent<Floor>();
                    floorStairs.GetComponent<Floor>().id = stairsIds[i];
                    stairsIds[i] = floorStairs.GetComponent<Floor>().id;

                    i++;
                }
                else
                {
                    i++;
                }
            }
        }

        // Ceilings are handled last in the same way: only entries still named as loaded objects
        // are built, and ones already built by SpawnCeils are skipped.
        if (ceilsT.Count > 0)
        {
            int i = 0;

            foreach (Transform placeholder in ceilsT.ToArray())
            {
                if (ceilsT[i].gameObject.name == "Easy Save 2 Loaded Component")
                {
                    int j = 0;
                    GameObject ceils = Instantiate(prefabs[4]);

                    foreach (int q in floorsIds)
                    {
                        if (q == ceilsPids[i])
                        {
                            ceils.transform.parent = floorsT[j];
                        }

                        j++;
                    }

                    j = 0;

                    foreach (int q in ceilsIds)
                    {
                        if (q == ceilsPids[i])
                        {
                            if (ceilsT[j].name != "Easy Save 2 Loaded Component")
                            {
                                ceils.transform.parent = ceilsT[j];
                            }
                            else
                            {
                                SpawnCeils(j);
                                ceils.transform.parent = ceilsT[j];
                            }
                        }

                        j++;
                    }

                    j = 0;

                    foreach (int q in stairsIds)
                    {
                        if (q == ceilsPids[i])
                        {
                            if (stairsT[j].name != "Easy Save 2 Loaded Component")
                            {
                                ceils.transform.parent = stairsT[j];
                            }
                            else
                            {
                                SpawnStairs(j);
                                ceils.transform.parent = stairsT[j];
                            }
                        }

                        j++;
                    }

                    ceils.transform.localPosition = ceilsT[i].position;
                    ceils.transform.localRotation = ceilsT[i].rotation;
                    ceilsT[i] = ceils.transform;
                    ceilsF[i] = ceils.GetComponent<Floor>();
                    ceils.GetComponent<Floor>().id = ceilsIds[i];
                    ceilsIds[i] = ceils.GetComponent<Floor>().id;

                    i++;
                }
                else
                {
                    i++;
                }
            }
        }

        // Every object still named "Easy Save 2 Loaded Component" is destroyed at once. Their data
        // has been copied into the new objects above, and their list entries have been replaced.
        foreach (var die in FindObjectsOfType<GameObject>())
        {
            if (die.name == "Easy Save 2 Loaded Component")
                DestroyImmediate(die);
        }
    }

    /// <summary>
    /// Builds the stairs at index ahead of Start's stairs pass, for a piece that needs it as a
    /// parent. It uses the same three-list search and calls itself or SpawnCeils when its own
    /// parent is still unbuilt, so stacked pieces are built parent first.
    /// </summary>
    void SpawnStairs(int index)
    {
        int j = 0;
        GameObject floorStairs = Instantiate(prefabs[3]);

        foreach (int q in floorsIds)
        {
            if (q == stairsPids[index])
            {
                floorStairs.transform.parent = floorsT[j];
            }

            j++;
        }

        j = 0;

        foreach (int q in ceilsIds)
        {
            if (q == stairsPids[index])
            {
                if (ceilsT[j].name != "Easy Save 2 Loaded Component")
                {
                    floorStairs.transform.parent = ceilsT[j];
                }
                else
                {
                    SpawnCeils(j);
                    floorStairs.transform.parent = ceilsT[j];
                }
            }

            j++;
        }

        j = 0;

        foreach (int q in stairsIds)
        {
            if (q == stairsPids[index])
            {
                if (stairsT[j].name != "Easy Save 2 Loaded Component")
                {
                    floorStairs.transform.parent = stairsT[j];
                }
                else
                {
                    SpawnStairs(j);
                    floorStairs.transform.parent = stairsT[j];
                }
            }

            j++;
        }

        // The loaded pose is applied locally under the chosen parent, and both stairsT and stairsF
        // now point at the new object.
        floorStairs.transform.localPosition = stairsT[index].position;
        floorStairs.transform.localRotation = stairsT[index].rotation;
        stairsT[index] = floorStairs.transform;
        stairsF[index] = floorStairs.GetComponent<Floor>();
        // The id is written only onto the component, since stairsIds[index] already holds it.
        floorStairs.GetComponent<Floor>().id = stairsIds[index];
    }

    /// <summary>
    /// Ceiling counterpart of SpawnStairs: builds the ceiling at index now, after building any
    /// unbuilt parent ceiling or stairs it names through its pid.
    /// </summary>
    void SpawnCeils(int index)
    {
        int j = 0;
        GameObject ceils = Instantiate(prefabs[4]);

        foreach (int q in floorsIds)
        {
            if (q == ceilsPids[index])
            {
                ceils.transform.parent = floorsT[j];
            }

            j++;
        }

        j = 0;

        foreach (int q in ceilsIds)
        {
            if (q == ceilsPids[index])
            {
                if (ceilsT[j].name != "Easy Save 2 Loaded Component")
                {
                    ceils.transform.parent = ceilsT[j];
                }
                else
                {
                    SpawnCeils(j);
                    ceils.transform.parent = ceilsT[j];
                }
            }

            j++;
        }

        j = 0;

        foreach (int q in stairsIds)
        {
            if (q == ceilsPids[index])
            {
                if (stairsT[j].name != "Easy Save 2 Loaded Component")
                {
                    ceils.transform.parent = stairsT[j];
                }
                else
                {
                    SpawnStairs(j);
                    ceils.transform.parent = stairsT[j];
                }
            }

            j++;
        }

        ceils.transform.localPosition = ceilsT[index].position;
        ceils.transform.localRotation = ceilsT[index].rotation;
        ceilsT[index] = ceils.transform;
        ceilsF[index] = ceils.GetComponent<Floor>();
        // The id is written onto the new Floor from ceilsIds[index], which keeps its value.
        ceils.GetComponent<Floor>().id = ceilsIds[index];
    }

    /// <summary>
    /// Registers a newly built piece in its group's lists. The id here is the same buildable number
    /// Start uses to pick prefabs, and every call grants 4 experience.
    /// </summary>
    public void AddNewBuildable(int id, Transform trans)
    {
        // Experience is added before the switch, so an id with no case still grants 4 experience
        // but changes no list.
        statsScript.AddExp(4);

        switch (id)
        {
            // A floor takes the current counter value as its id, records its starting health, and
            // clears the tutorial's floor flag if it is set.
            case 0:
                floorsT.Add(trans);
                floorsIds.Add(floorLastId);
                trans.GetComponent<Floor>().id = floorLastId;
                floorHealth.Add(trans.GetComponent<Floor>().health);
                floorLastId++;

                // Each case reports a "Bulding" analytics event keyed by the piece type.
                AppMetrica.Instance.ReportEvent("Bulding", new Dictionary<string, object>() { { "Floors", String.Empty } });

                if (TutorialManager.floor)
                {
                    TutorialManager.floor = false;
                }
                break;
            case 1:
                wallsT.Add(trans);
                // Pieces other than floors read their pid from trans.parent's Floor, so trans must
                // already be parented to a floor, ceiling or stairs before this call.
                wallsPids.Add(trans.parent.GetComponent<Floor>().id);
                WallTorchController wallTorchController = trans.GetComponent<WallTorchController>();

                // The wall's current torch state is appended so the torch lists stay parallel to
                // wallsT, and the controller gets the manager and weather references.
                hasTorches.Add(wallTorchController.hasTorches);
                torchActive.Add(wallTorchController.activeTorch);
                torchRTimer.Add(wallTorchController.timerR);
                torchLTimer.Add(wallTorchController.timerL);

                wallTorchController.slm = this;
                wallTorchController.wm = weatherMaster;

                AppMetrica.Instance.ReportEvent("Bulding", new Dictionary<string, object>() { { "Walls", String.Empty } });
                break;
            case 2:
                doorsT.Add(trans);
                doorsPids.Add(trans.parent.GetComponent<Floor>().id);

                AppMetrica.Instance.ReportEvent("Bulding", new Dictionary<string, object>() { { "Doors", String.Empty } });
                break;
            case 3:
                // Stairs get their own id from the counter, like floors, and record their parent's
                // id as pid. Example: with the counter at 5 on a floor with id 0, the stairs get
                // id 5, pid 0, and the counter moves to 6.
                stairsT.Add(trans);
                stairsF.Add(trans.GetComponent<Floor>());
                stairsIds.Add(floorLastId);
                trans.GetComponent<Floor>().id = floorLastId;
                stairsPids.Add(trans.parent.GetComponent<Floor>().id);
                floorLastId++;

                AppMetrica.Instance.ReportEvent("Bulding", new Dictionary<string, object>() { { "Stairs", String.Empty } });
                break;
            case 4:
                // Ceilings are registered the same way as stairs, with their own counter id and
                // their parent's id.
                ceilsT.Add(trans);
                ceilsF.Add(trans.GetComponent<Floor>());
                ceilsIds.Add(floorLastId);
                trans.GetComponent<Floor>().id = floorLastId;
                ceilsPids.Add(trans.parent.GetComponent<Floor>().id);
                floorLastId++;

                AppMetrica.Instance.ReportEvent("Bulding", new Dictionary<string, object>() { { "Ceils", String.Empty } });
                break;
            case 5:
                // The water maker's current state is appended to each list of its group, and its
                // trigger takes the maker's local yaw.
                WaterMaker newMaker = trans.GetComponentInChildren<WaterMaker>();
                watermakerT.Add(trans);
                watermakerPids.Add(trans.parent.GetComponent<Floor>().id);
                watermakerWood.Add(newMaker.gotWood);
                watermakerWater.Add(newMaker.gotWater);
                watermakerCup.Add(newMaker.gotCup);
                watermakerCupCond.Add(newMaker.cupCond);
                watermakerTimer.Add(newMaker.timer);
                watermakerReady.Add(newMaker.ready);
                Transform trigger = trans.Find("Trigger");
                trigger.localEulerAngles = new Vector3(trigger.localEulerAngles.x, trans.localEulerAngles.y,
                    trigger.localEulerAngles.z);

                AppMetrica.Instance.ReportEvent("Bulding", new Dictionary<string, object>() { { "Watermakers", String.Empty } });

                if (TutorialManager.waterMaker)
                {
                    TutorialManager.waterMaker = false;
                }
                break;
            case 6:
                // The furnace's current state, fat included, is appended, and its trigger takes
                // the furnace's local yaw.
                FirePlace newPlace = trans.GetComponentInChildren<FirePlace>();
                furnaceT.Add(trans.transform);
                furnacePids.Add(trans.parent.GetComponent<Floor>().id);
                furnaceWood.Add(newPlace.gotWood);
                furnaceFood.Add(newPlace.gotFood);
                furnaceType.Add(newPlace.foodType);
                furnaceTimer.Add(newPlace.timer);
                furnaceFat.Add(newPlace.gotFat);
                Transform trigger1 = trans.Find("Trigger");
                trigger1.localEulerAngles = new Vector3(trigger1.localEulerAngles.x, trans.localEulerAngles.y,
                    trigger1.localEulerAngles.z);

                AppMetrica.Instance.ReportEvent("Bulding", new Dictionary<string, object>() { { "Furnaces", String.Empty } });

                if (TutorialManager.firePlace)
                {
                    TutorialManager.firePlace = false;
                }
                break;
            case 7:
                chestsT.Add(trans);
                chestsPids.Add(trans.parent.GetComponent<Floor>().id);
                // The chest id comes from the shared counter, so chests on one piece keep their
                // contents apart; Start restores the chest with it.
                chestsIds.Add(floorLastId);
                trans.GetComponentInChildren<Chest>().chestId = floorLastId;
                floorLastId++;
                // The chest's trigger is turned to the chest's local yaw, as on load in Start.
                Transform trigger2 = trans.Find("Trigger");
                trigger2.localEulerAngles = new Vector3(trigger2.localEulerAngles.x, trans.localEulerAngles.y,
                    trigger2.localEulerAngles.z);

                AppMetrica.Instance.ReportEvent("Bulding", new Dictionary<string, object>() { { "Chests", String.Empty } });
                break;
            case 8:
                windowsT.Add(trans);
                windowsPids.Add(trans.parent.GetComponent<Floor>().id);

                AppMetrica.Instance.ReportEvent("Bulding", new Dictionary<string, object>() { { "Windows", String.Empty } });
                break;
            case 9:
                columnsT.Add(trans);
                columnsPids.Add(trans.parent.GetComponent<Floor>().id);

                AppMetrica.Instance.ReportEvent("Bulding", new Dictionary<string, object>() { { "Columns", String.Empty } });
                break;
            case 11:
                palmBoxT.Add(trans);
                palmBoxPids.Add(trans.parent.GetComponent<Floor>().id);
                // The box's own id, from the shared counter, must be set before Load, because Load
                // is keyed by it.
                PalmBox pb = trans.Find("Box").GetComponent<PalmBox>();
                palmBoxIds.Add(floorLastId);
                pb.boxId = floorLastId;
                floorLastId++;
                palmBoxDirt.Add(pb.gotDirt);
                palmBoxSeed.Add(pb.gotSeeds);
                palmBoxWet.Add(pb.wet);
                palmBoxAnimTime.Add(pb.currAnimTime);
                // The new box's state is appended first, then Load runs with boxId already set.
                trans.Find("Box").GetComponent<PalmBox>().Load();

                AppMetrica.Instance.ReportEvent("Bulding", new Dictionary<string, object>() { { "PalmBoxes", String.Empty } });
                break;
            case 12:
                spikesT.Add(trans);
                spikesPids.Add(trans.parent.GetComponent<Floor>().id);

                AppMetrica.Instance.ReportEvent("Bulding", new Dictionary<string, object>() { { "Spikes", String.Empty } });
                break;
            // The floor torch's current state is appended, and it gets the manager and weather
            // references it needs.
            case 14:
                floorTorchT.Add(trans);
                floorTorchPids.Add(trans.parent.GetComponent<Floor>().id);
                FloorTorch floorTorch = trans.GetComponent<FloorTorch>();
                floorTorchFat.Add(floorTorch.gotFat);
                floorTorchActive.Add(floorTorch.isActive);
                floorTorchTimer.Add(floorTorch.timer);
                floorTorch.slm = this;
                floorTorch.wm = weatherMaster;

                AppMetrica.Instance.ReportEvent("Bulding", new Dictionary<string, object>() { { "FloorTorch", String.Empty } });
                break;
            case 15:
                netT.Add(trans);
                netPids.Add(trans.parent.GetComponent<Floor>().id);

                AppMetrica.Instance.ReportEvent("Bulding", new Dictionary<string, object>() { { "ResourceNet", String.Empty } });
                break;
            case 16:
                bedsT.Add(trans);
                bedsPids.Add(trans.parent.GetComponent<Floor>().id);

                AppMetrica.Instance.ReportEvent("Bulding", new Dictionary<string, object>() { { "Bed", String.Empty } });
                break;
            case 17:
                tablesT.Add(trans);
                tablesPids.Add(trans.parent.GetComponent<Floor>().id);

                AppMetrica.Instance.ReportEvent("Bulding", new Dictionary<string, object>() { { "Table", String.Empty } });
                break;
        }
    }

    /// <summary>
    /// Asks each object tagged "Ceil" to re-check its support, spread over frames. It does so only
    /// when a removal raised checkSupports.
    /// </summary>
    IEnumerator CheckSupports()
    {
        // The tagged objects are collected once at start; one destroyed during the waits fails the
        // truth test and is skipped.
        var allGameObjects = GameObject.FindGameObjectsWithTag("Ceil");

        while (checkSupports)
        {
            foreach (var gameObject in allGameObjects)
            {
                if (gameObject)
                {
                    gameObject.GetComponent<Floor>().CheckSupport();
                }
                // A 0.01 second wait follows each object, including ones already gone, so ten
                // objects take at least 0.1 seconds.
                yield return new WaitForSeconds(0.01f);
            }
            // Clearing the flag after one pass ends the while, so each run checks the collected
            // objects once; if the flag was false at start, nothing is checked.
            checkSupports = false;
        }

    }

    /// <summary>
    /// Destroys a piece, prunes every group's lists of entries whose objects are now gone, saves
    /// the groups it walks, and starts the support check.
    /// </summary>
    public void RemoveBuildable(GameObject go)
    {
        // The destroy sound is started and placed at the object's position while the object still
        // exists.
        FMODEventInstance_destroy.start();
        FMODEventInstance_destroy.set3DAttributes(go.gameObject.To3DAttributes());
        // DestroyImmediate makes the object and its children compare as null at once, which the
        // loops below rely on to find every entry that went with it; Destroy would leave them
        // alive until the end of the frame.
        DestroyImmediate(go);
        // Each loop removes a dead entry from every list of its group at the same index, keeping
        // them parallel.
        for (int i = 0; i < floorsIds.Count; i++)
        {
            if (!floorsT[i])
            {
                floorsT.RemoveAt(i);
                floorHealth.RemoveAt(i);
                floorsIds.RemoveAt(i);
                // Stepping i back re-checks the entry that shifted into the removed slot. Example:
                // for [A, dead, B], i = 1 is removed, i becomes 0, the loop adds one, and B is
                // checked at index 1.
                i--;
                // Stairs, ceilings, walls, columns, doors and windows raise checkSupports when
                // removed; spikes, furnaces, torches, chests, nets, beds, tables, palm boxes and
                // water makers do not.
                checkSupports = true;
                // Floors are saved through Save(0) each time one is removed.
                Save(0);
            }
        }

        for (int i = 0; i < stairsIds.Count; i++)
        {
            if (!stairsT[i])
            {
                stairsT.RemoveAt(i);
                stairsF.RemoveAt(i);
                stairsIds.RemoveAt(i);
                stairsPids.RemoveAt(i);
                i--;
                checkSupports = true;
            }

            // A group is saved when the index reaches its last entry. After removing the only
            // entry, i is -1 and Count - 1 is -1, so the now empty list is still written. A list
            // that was empty before the call is not saved.
            if (i == stairsIds.Count - 1)
                Save(3);
        }

        for (int i = 0; i < ceilsIds.Count; i++)
        {
            if (!ceilsT[i])
            {
                ceilsT.RemoveAt(i);
                ceilsF.RemoveAt(i);
                ceilsIds.RemoveAt(i);
                ceilsPids.RemoveAt(i);
                i--;
                checkSupports = true;
            }

            if (i == ceilsIds.Count - 1)
                Save(4);
        }

        for (int i = 0; i < wallsPids.Count; i++)
        {
            if (!wallsT[i])
            {
                wallsPids.RemoveAt(i);
                wallsT.RemoveAt(i);
                hasTorches.RemoveAt(i);
                torchActive.RemoveAt(i);
                torchRTimer.RemoveAt(i);
                torchLTimer.RemoveAt(i);
                i--;
                checkSupports = true;
            }

            if (i == wallsPids.Count - 1)
                Save(1);
        }

        for (int i = 0; i < columnsPids.Count; i++)
        {
            if (!columnsT[i])
            {
                columnsPids.RemoveAt(i);
                columnsT.RemoveAt(i);
                i--;
                checkSupports = true;
            }

            if (i == columnsPids.Count - 1)
                Save(9);
        }

        // Spikes are pruned and saved like the groups above but do not raise checkSupports.
        for (int i = 0; i < spikesPids.Count; i++)
        {
            if (!spikesT[i])
            {
                spikesPids.RemoveAt(i);
                spikesT.RemoveAt(i);
                i--;
            }

            if (i == spikesPids.Count - 1)
                Save(12);
        }

        for (int i = 0; i < doorsPids.Count; i++)
        {
            if (!doorsT[i])
            {
                doorsPids.RemoveAt(i);
                doorsT.RemoveAt(i);
                i--;
                checkSupports = true;
            }

            if (i == doorsPids.Count - 1)
                Save(2);
        }

        for (int i = 0; i < windowsPids.Count; i++)
        {
            if (!windowsT[i])
            {
                windowsPids.RemoveAt(i);
                windowsT.RemoveAt(i);
                i--;
                checkSupports = true;
            }

            if (i == windowsPids.Count - 1)
                Save(8);
        }

        // Furnaces, floor torches, chests, nets, beds, tables, palm boxes and water makers follow
        // the same prune-then-save pattern without raising checkSupports.
        for (int i = 0; i < furnaceT.Count; i++)
        {
            if (!furnaceT[i])
            {
                furnaceT.RemoveAt(i);
                furnacePids.RemoveAt(i);
                furnaceWood.RemoveAt(i);
                furnaceFood.RemoveAt(i);
                furnaceType.RemoveAt(i);
                furnaceTimer.RemoveAt(i);
                furnaceFat.RemoveAt(i);
                i--;
            }

            if (i == furnaceT.Count - 1)
                Save(6);
        }

        for (int i = 0; i < floorTorchT.Count; i++)
        {
            if (!floorTorchT[i])
            {
                floorTorchT.RemoveAt(i);
                floorTorchPids.RemoveAt(i);
                floorTorchFat.RemoveAt(i);
                floorTorchActive.RemoveAt(i);
                floorTorchTimer.RemoveAt(i);
                i--;
            }

            if (i == floorTorchT.Count - 1)
                Save(14);
        }

        for (int i = 0; i < chestsT.Count; i++)
        {
            if (!chestsT[i])
            {
                chestsT.RemoveAt(i);
                chestsPids.RemoveAt(i);
                chestsIds.RemoveAt(i);
                i--;
            }

            if (i == chestsT.Count - 1)
                Save(7);
        }

        for (int i = 0; i < netT.Count; i++)
        {
            if (!netT[i])
            {
                netT.RemoveAt(i);
                netPids.RemoveAt(i);
                i--;
            }

            if (i == netT.Count - 1)
                Save(15);
        }

        for (int i = 0; i < bedsT.Count; i++)
        {
            if (!bedsT[i])
            {
                bedsT.RemoveAt(i);
                bedsPids.RemoveAt(i);
                i--;
            }

            if (i == bedsT.Count - 1)
                Save(16);
        }

        for (int i = 0; i < tablesT.Count; i++)
        {
            if (!tablesT[i])
            {
                tablesT.RemoveAt(i);
                tablesPids.RemoveAt(i);
                i--;
            }

            if (i == tablesT.Count - 1)
                Save(17);
        }

        for (int i = 0; i < palmBoxT.Count; i++)
        {
            if (!palmBoxT[i])
            {
                // A removed palm box also loses its per-box keys, which are named from its own id.
                ES2.Delete(folder + palmBoxIds[i] + "_WetTimer");
                ES2.Delete(folder + palmBoxIds[i] + "_Nut_1_Size");
                ES2.Delete(folder + palmBoxIds[i] + "_Nut_2_Size");
                ES2.Delete(folder + palmBoxIds[i] + "_Nut_3_Size");
                palmBoxT.RemoveAt(i);
                palmBoxPids.RemoveAt(i);
                palmBoxIds.RemoveAt(i);
                palmBoxDirt.RemoveAt(i);
                palmBoxSeed.RemoveAt(i);
                palmBoxWet.RemoveAt(i);
                palmBoxAnimTime.RemoveAt(i);
                i--;
            }

            if (i == palmBoxT.Count - 1)
                Save(11);
        }

        for (int i = 0; i < watermakerT.Count; i++)
        {
            if (!watermakerT[i])
            {
                watermakerT.RemoveAt(i);
                watermakerPids.RemoveAt(i);
                watermakerWood.RemoveAt(i);
                watermakerWater.RemoveAt(i);
                watermakerCup.RemoveAt(i);
                watermakerCupCond.RemoveAt(i);
                watermakerTimer.RemoveAt(i);
                watermakerReady.RemoveAt(i);
                i--;
            }

            if (i == watermakerT.Count - 1)
                Save(5);
        }

        // The support pass starts only after every group has been pruned and saved.
        StartCoroutine(CheckSupports());
    }

    /// <summary>
    /// Writes the weather, the stats and the slots, then the group chosen by id. The ids match
    /// AddNewBuildable's, and 777 selects the slot lists only.
    /// </summary>
    public void Save(int id)
    {
        // SaveSlots already writes the four slot lists, so case 777 writes the same values again.
        // An id without a case, such as 10, still saves stats and slots.
        SaveCharStats();
        SaveSlots();

        switch (id)
        {
            case 777:
                ES2.Save(slotsPropID, folder + "SlotsPropID");
                ES2.Save(slotsPropCond, folder + "SlotsPropCond");
                ES2.Save(slotsPropQuant, folder + "SlotsPropQuant");
                ES2.Save(slotsPropStack, folder + "SlotsPropStack");
                break;
            case 5:
                // The update helpers copy live component state into the lists first, so the saved
                // values are current rather than the values recorded at build time.
                WatermakersUpdate();
                ES2.Save(watermakerT, folder + "WatermakerT");
                ES2.Save(watermakerPids, folder + "WatermakerPids");
                ES2.Save(watermakerWood, folder + "WatermakerWood");
                ES2.Save(watermakerWater, folder + "WatermakerWater");
                ES2.Save(watermakerCup, folder + "WatermakerCup");
                ES2.Save(watermakerCupCond, folder + "WatermakerCupCond");
                ES2.Save(watermakerTimer, folder + "WatermakerTimer");
                ES2.Save(watermakerReady, folder + "WatermakerReady");
                break;
            case 6:
                FurnacesUpdate();
                ES2.Save(furnacePids, folder + "FurnacePids");
                ES2.Save(furnaceT, folder + "FurnaceT");
                ES2.Save(furnaceWood, folder + "FurnaceWood");
                ES2.Save(furnaceFood, folder + "FurnaceFood");
                ES2.Save(furnaceType, folder + "FurnaceType");
                ES2.Save(furnaceTimer, folder + "FurnaceTimer");
                ES2.Save(furnaceFat, folder + "FurnaceFat");
                break;
            case 7:
                ES2.Save(chestsT, folder + "ChestsT");
                ES2.Save(chestsPids, folder + "ChestsPIDs");
                ES2.Save(chestsIds, folder + "ChestsIds");
                break;
            case 15:
                ES2.Save(netT, folder + "NetT");
                ES2.Save(netPids, folder + "NetPids");
                break;
            case 16:
                ES2.Save(bedsT, folder + "BedsT");
                ES2.Save(bedsPids, folder + "BedsPids");
                break;
            case 17:
                ES2.Save(tablesT, folder + "TablesT");
                ES2.Save(tablesPids, folder + "TablesPids");
                break;
            case 11:
                UpdatePalmBox();
                ES2.Save(palmBoxT, folder + "PalmBoxT");
                ES2.Save(palmBoxPids, folder + "PalmBoxPids");
                ES2.Save(palmBoxIds, folder + "PalmBoxIds");
                ES2.Save(palmBoxDirt, folder + "PalmBoxDirt");
                ES2.Save(palmBoxSeed, folder + "PalmBoxSeed");
                ES2.Save(palmBoxWet, folder + "PalmBoxWet");
                ES2.Save(palmBoxAnimTime, folder + "PalmBoxAnimTime");
                break;
            // Floor health is refreshed first, and the shared counter is written with the floors.
            // Save writes "LastID" only in this case, and SaveAll writes it too.
            case 0:
                UpdateFloorHP();
                ES2.Save(floorLastId, folder + "LastID");
                ES2.Save(floorsT, folder + "FloorsT");
                ES2.Save(floorsIds, folder + "FloorsIds");
                ES2.Save(floorHealth, folder + "FloorsHP");
                break;
            case 1:
                TorchUpdate();
                ES2.Save(wallsT, folder + "WallsT");
                ES2.Save(wallsPids, folder + "WallsPids");
                ES2.Save(hasTorches, folder + "WallTorches");
                ES2.Save(torchActive, folder + "ActiveWallTorch");
                ES2.Save(torchRTimer, folder + "WallTorchRTimer");
                ES2.Save(torchLTimer, folder + "WallTorchLTimer");
                break;
            case 2:
                ES2.Save(doorsT, folder + "DoorsT");
                ES2.Save(doorsPids, folder + "DoorsPids");
                break;
            case 8:
                ES2.Save(windowsT, folder + "WindowsT");
                ES2.Save(windowsPids, folder + "WindowsPids");
                break;
            case 9:
                ES2.Save(columnsT, folder + "ColumnsT");
                ES2.Save(columnsPids, folder + "ColumnsPids");
                break;
            case 4:
                ES2.Save(ceilsT, folder + "CeilsT");
                ES2.Save(ceilsF, folder + "CeilsF");
                ES2.Save(ceilsIds, folder + "CeilsIds");
                ES2.Save(ceilsPids, folder + "CeilsPids");
                break;
            case 3:
                ES2.Save(stairsT, folder + "StairsT");
                ES2.Save(stairsF, folder + "StairsF");
                ES2.Save(stairsIds, folder + "StairsIds");
                ES2.Save(stairsPids, folder + "StairsPids");
                break;
            case 12:
                ES2.Save(spikesT, folder + "SpikesT");
                ES2.Save(spikesPids, folder + "SpikesPids");
                break;
            case 14:
                FloorTorchUpdate();
                ES2.Save(floorTorchT, folder + "FloorTorchT");
                ES2.Save(floorTorchPids, folder + "FloorTorchPIDs");
                ES2.Save(floorTorchFat, folder + "FloorTorchFat");
                ES2.Save(floorTorchActive, folder + "FloorTorchActive");
                ES2.Save(floorTorchTimer, folder + "FloorTorchTimer");
                break;
        }
    }

    /// <summary>
    /// Saves the whole game when the application is paused; on resume, pause is false and nothing
    /// is written.
    /// </summary>
    public void OnApplicationPause(bool pause)
    {
        if (pause)
        {
            SaveAll();
        }
    }

    /// <summary>
    /// Writes every group, the slots and the player position. Each group's live state is refreshed
    /// just before its lists are written.
    /// </summary>
    void SaveAll()
    {
        SaveCharStats();
        SaveSlots();
        ES2.Save(slotsPropID, folder + "SlotsPropID");
        ES2.Save(slotsPropCond, folder + "SlotsPropCond");
        ES2.Save(slotsPropQuant, folder + "SlotsPropQuant");
        ES2.Save(slotsPropStack, folder + "SlotsPropStack");

        WatermakersUpdate();
        ES2.Save(watermakerT, folder + "WatermakerT");
        ES2.Save(watermakerPids, folder + "WatermakerPids");
        ES2.Save(watermakerWood, folder + "WatermakerWood");
        ES2.Save(watermakerWater, folder + "WatermakerWater");
        ES2.Save(watermakerCup, folder + "WatermakerCup");
        ES2.Save(watermakerCupCond, folder + "WatermakerCupCond");
        ES2.Save(watermakerTimer, folder + "WatermakerTimer");
        ES2.Save(watermakerReady, folder + "WatermakerReady");
        FurnacesUpdate();
        ES2.Save(furnacePids, folder + "FurnacePids");
        ES2.Save(furnaceT, folder + "FurnaceT");
        ES2.Save(furnaceWood, folder + "FurnaceWood");
        ES2.Save(furnaceFood, folder + "FurnaceFood");
        ES2.Save(furnaceType, folder + "FurnaceType");
        ES2.Save(furnaceTimer, folder + "FurnaceTimer");
        ES2.Save(furnaceFat, folder + "FurnaceFat");

        ES2.Save(chestsT, folder + "ChestsT");
        ES2.Save(chestsPids, folder + "ChestsPIDs");
        ES2.Save(chestsIds, folder + "ChestsIds");

        ES2.Save(netT, folder + "NetT");
        ES2.Save(netPids, folder + "NetPids");

        ES2.Save(bedsT, folder + "BedsT");
        ES2.Save(bedsPids, folder + "BedsPids");

        ES2.Save(tablesT, folder + "TablesT");
        ES2.Save(tablesPids, folder + "TablesPids");

        // The counter is written along with the floors, so ids handed out after reload continue
        // from where this session stopped.
        ES2.Save(floorLastId, folder + "LastID");
        UpdateFloorHP();
        ES2.Save(floorsT, folder + "FloorsT");
        ES2.Save(floorsIds, folder + "FloorsIds");
        ES2.Save(floorHealth, folder + "FloorsHP");

        TorchUpdate();
        ES2.Save(wallsT, folder + "WallsT");
        ES2.Save(wallsPids, folder + "WallsPids");
        ES2.Save(hasTorches, folder + "WallTorches");
        ES2.Save(torchActive, folder + "ActiveWallTorch");
        ES2.Save(torchRTimer, folder + "WallTorchRTimer");
        ES2.Save(torchLTimer, folder + "WallTorchLTimer");

        FloorTorchUpdate();
        ES2.Save(floorTorchT, folder + "FloorTorchT");
        ES2.Save(floorTorchPids, folder + "FloorTorchPIDs");
        ES2.Save(floorTorchFat, folder + "FloorTorchFat");
        ES2.Save(floorTorchActive, folder + "FloorTorchActive");
        ES2.Save(floorTorchTimer, folder + "FloorTorchTimer");

        ES2.Save(doorsT, folder + "DoorsT");
        ES2.Save(doorsPids, folder + "DoorsPids");
        ES2.Save(windowsT, folder + "WindowsT");
        ES2.Save(windowsPids, folder + "WindowsPids");
        ES2.Save(columnsT, folder + "ColumnsT");
        ES2.Save(columnsPids, folder + "ColumnsPids");
        ES2.Save(spikesT, folder + "SpikesT");
        ES2.Save(spikesPids, folder + "SpikesPids");

        ES2.Save(ceilsT, folder + "CeilsT");
        ES2.Save(ceilsF, folder + "CeilsF");
        ES2.Save(ceilsIds, folder + "CeilsIds");
        ES2.Save(ceilsPids, folder + "CeilsPids");
        ES2.Save(stairsT, folder + "StairsT");
        ES2.Save(stairsF, folder + "StairsF");
        ES2.Save(stairsIds, folder + "StairsIds");
        ES2.Save(stairsPids, folder + "StairsPids");

        UpdatePalmBox();
        ES2.Save(palmBoxT, folder + "PalmBoxT");
        ES2.Save(palmBoxPids, folder + "PalmBoxPids");
        ES2.Save(palmBoxIds, folder + "PalmBoxIds");
        ES2.Save(palmBoxDirt, folder + "PalmBoxDirt");
        ES2.Save(palmBoxSeed, folder + "PalmBoxSeed");
        ES2.Save(palmBoxWet, folder + "PalmBoxWet");
        ES2.Save(palmBoxAnimTime, folder + "PalmBoxAnimTime");

        // The player's current position becomes the spawn point Start applies on the next launch.
        ES2.Save(character.position, folder + "PlayerSpawnPoint");

        Debug.Log("GAME SAVED");
    }

    /// <summary>
    /// Copies each wall's torch state into the torch lists by index. Walls still named as loaded
    /// objects are skipped, so their loaded values stay.
    /// </summary>
    public void TorchUpdate()
    {
        int i = 0;
        foreach (Transform wall in wallsT)
        {
            // The name check keeps entries not yet replaced by Start from being read for a
            // WallTorchController.
            if (wall.name != "Easy Save 2 Loaded Component")
            {
                WallTorchController wallTorchController = wall.GetComponent<WallTorchController>();
                hasTorches[i] = wallTorchController.hasTorches;
                torchActive[i] = wallTorchController.activeTorch;
                torchRTimer[i] = wallTorchController.timerR;
                torchLTimer[i] = wallTorchController.timerL;
            }

            i++;
        }
    }

    /// <summary>
    /// Copies each floor torch's state into its lists by index, skipping entries still named as
    /// loaded objects.
    /// </summary>
    void FloorTorchUpdate()
    {
        int i = 0;
        foreach (Transform torch in floorTorchT)
        {
            if (torch.name != "Easy Save 2 Loaded Component")
            {
                FloorTorch floorTorch = torch.GetComponent<FloorTorch>();
                floorTorchFat[i] = floorTorch.gotFat;
                floorTorchActive[i] = floorTorch.isActive;
                floorTorchTimer[i] = floorTorch.timer;
            }

            i++;
        }
    }
    
    /// <summary>
    /// Copies each furnace's state into its lists by index, skipping loaded objects, and hands each
    /// live FirePlace a reference to this manager.
    /// </summary>
    public void FurnacesUpdate()
    {
        int i = 0;
        foreach (Transform furnace in furnaceT)
        {
            if (furnace.name != "Easy Save 2 Loaded Component")
            {
                FirePlace newPlace = furnace.GetComponentInChildren<FirePlace>();
                furnaceWood[i] = newPlace.gotWood;
                furnaceFood[i] = newPlace.gotFood;
                furnaceType[i] = newPlace.foodType;
                furnaceTimer[i] = newPlace.timer;
                furnaceFat[i] = newPlace.gotFat;
                // The back-reference is set here on every refresh, so furnaces restored in Start
                // receive it on the first save.
                newPlace.slManager = this;
            }

            i++;
        }
    }
    
    /// <summary>
    /// Copies each water maker's state into its lists by index, skipping entries still named as
    /// loaded objects.
    /// </summary>
    public void WatermakersUpdate()
    {
        int i = 0;
        foreach (Transform maker in watermakerT)
        {
            if (maker.name != "Easy Save 2 Loaded Component")
            {
                WaterMaker newMaker = maker.GetComponentInChildren<WaterMaker>();
                watermakerWood[i] = newMaker.gotWood;
                watermakerWater[i] = newMaker.gotWater;
                watermakerCup[i] = newMaker.gotCup;
                watermakerCupCond[i] = newMaker.cupCond;
                watermakerTimer[i] = newMaker.timer;
                watermakerReady[i] = newMaker.ready;
            }

            i++;
        }
    }

    /// <summary>
    /// Reads health from each floor's Floor component into floorHealth by index. There is no
    /// loaded-object check, so every entry in floorsT needs a Floor component when this runs.
    /// </summary>
    void UpdateFloorHP()
    {
        int i = 0;
        foreach (Transform floor in floorsT)
        {
            floorHealth[i] = floorsT[i].GetComponent<Floor>().health;
            i++;
        }
    }

    /// <summary>
    /// Copies each palm box's state from its "Box" child into the lists by index, then has the box
    /// write its own per-box keys.
    /// </summary>
    void UpdatePalmBox()
    {
        int i = 0;
        foreach (Transform box in palmBoxT)
        {
            PalmBox pb = palmBoxT[i].Find("Box").GetComponent<PalmBox>();
            palmBoxDirt[i] = pb.gotDirt;
            palmBoxSeed[i] = pb.gotSeeds;
            palmBoxWet[i] = pb.wet;
            palmBoxAnimTime[i] = pb.currAnimTime;
            // pb.Save writes the box's extra data under keys named from its id, next to the lists
            // written by the caller.
            pb.Save();

            i++;
        }
    }

    /// <summary>
    /// Writes the weather and character stats under the mode's keys. The "Health" key written here
    /// is what Awake tests to decide whether a save exists.
    /// </summary>
    public void SaveCharStats()
    {
        ES2.Save(weatherMaster.cycle, folder + "TOD");
        ES2.Save(weatherMaster.days, folder + "DAY");
        ES2.Save(weatherMaster.rain, folder + "RAIN");
        ES2.Save(weatherMaster.rainStart, folder + "RainStart");
        ES2.Save(weatherMaster.rainEnd, folder + "RainEnd");
        // Cloudiness is written as it stands; Awake lowers any value above 0.7 to 0.69 when it
        // loads it back.
        ES2.Save(weatherMaster.cloudiness, folder + "Cloudiness");

        ES2.Save(statsScript.currentHealth, folder + "Health");
        ES2.Save(statsScript.currentFood, folder + "Food");
        ES2.Save(statsScript.currentWater, folder + "Water");
        ES2.Save(statsScript.lvl, folder + "Lvl");
        ES2.Save(statsScript.currentExp, folder + "Exp");
        ES2.Save(statsScript.expToLvl, folder + "ExpToLvl");
    }
}
