/*
 * Checks the weather clock, the sea and sky followers, and the raft pieces that burn, cook and
 * grow. Each test calls Load, changes fields on the weather master or on placed pieces, and runs
 * the game for some seconds with Run. It then asserts on fields, shader globals, render settings,
 * saved keys and log lines. Place and Plant build pieces the same way every time. RainAtNoon
 * writes the clock and rain fields directly instead of waiting for a day to roll. Some tests set
 * static flags such as WeatherMaster.pause and Interactions.isSleeping, then clear them again
 * mid-test so later runs go on.
 */
using System.Collections.Generic;
using System.Linq;
using PROJECT.Scripts;
using UnityEngine;
using Xunit;

/// <summary>
/// Jobs 12 to 17: day, night and weather, the sea and sky, and the raft pieces that burn, boil,
/// cook and grow.
/// </summary>
public class WorldTests : GameTest
{
    /// <summary>
    /// Read through Slm on every use, so after a second Load it gives whatever weather master Slm
    /// holds then.
    /// </summary>
    static WeatherMaster Wm { get { return Slm.weatherMaster; } }

    /// <summary>
    /// Puts piece id on the start floor, height up, and registers it as building does.
    /// </summary>
    static GameObject Place(int id, float height = 0f)
    {
        // Id indexes Slm.prefabs; for example, 1 is the wall torch, 5 the water maker, 11 the palm
        // box.
        GameObject piece = Object.Instantiate(Slm.prefabs[id]);
        // Passing false keeps local coordinates, so the localPosition below is measured from floor
        // 0.
        piece.transform.SetParent(Slm.floorsT[0], false);
        piece.transform.localPosition = new Vector3(0f, height, 0f);
        // Without this registration the piece gets none of a built piece's bookkeeping; the tests
        // later read entry 0 of Slm arrays such as torchActive and watermakerCup for it.
        Slm.AddNewBuildable(id, piece.transform);
        return piece;
    }

    /// <summary>
    /// A planted palm box whose first coconut was saved at size.
    /// </summary>
    static PalmBox Plant(float size, bool wet)
    {
        // The PalmBox sits on a child of prefab 11, hence GetComponentInChildren.
        PalmBox box = Place(11).GetComponentInChildren<PalmBox>();
        // Saved under the box id before Load so Load reads it back as the first nut's size; 0.0299
        // gives a nut that drops within eight seconds in the growth test.
        ES2.Save(size, box.boxId + "_Nut_1_Size");
        // Dirt and seeds both set make the box planted; wet then decides whether the nut grows.
        box.gotDirt = box.gotSeeds = true;
        box.wet = wet;
        // Called last so it sees the flags and saved size set above.
        box.Load();
        return box;
    }

    /// <summary>
    /// Noon of day 3, with rain rolled from start to end o'clock and the clouds at cloudiness.
    /// </summary>
    static void RainAtNoon(int start, int end, float cloudiness)
    {
        // Day 3 is the first day on which the rain-rolling test accepts rain.
        Wm.days = 3;
        Wm.rain = true;
        Wm.rainStart = start;
        Wm.rainEnd = end;
        // Cycle is the clock in hours, so 12 is noon and inside every window callers pass (12 to
        // 14, 0 to 23).
        Wm.cycle = 12f;
        Wm.cloudiness = cloudiness;
    }

    static void Near(Vector3 expected, Vector3 actual)
    {
        // Transform positions are floats, so exact equality would be too strict; 0.01 is the
        // allowed distance.
        Assert.True(Vector3.Distance(expected, actual) < 0.01f, expected + " != " + actual);
    }

    [Fact]
    public void MidnightStartsTheNextDay()
    {
        Load();
        List<string> events = new List<string>();
        // Every log line is captured so the metrics events written at day change can be checked;
        // the handler is removed right after the run.
        Application.LogCallback log = (condition, stackTrace, type) => events.Add(condition);
        Application.logMessageReceived += log;
        // 0.001 hours before midnight, so half a second crosses it and day 6 becomes 7.
        Wm.cycle = 23.999f;
        Wm.days = 6;
        Run(0.5f);
        Application.logMessageReceived -= log;

        Assert.Equal(7, Wm.days);
        Assert.Equal("7", Wm.daystext.text);
        Assert.Equal(7, ES2.Load<int>("DAY"));
        // One midnight crossing in this test gives a total of 1.
        Assert.Equal(1, PlayerPrefs.GetInt("TotalDays"));
        // Counts are zero-padded to four digits in the event names, so day 7 appears as Days0007.
        Assert.Contains(events, e => e.StartsWith("AppMetrica: Days {Days0007="));
        Assert.Contains(events, e => e.StartsWith("AppMetrica: TotalDays {TotalDays0001="));
        // The clock wraps back to just after 0 rather than running past 24.
        Assert.InRange(Wm.cycle, 0f, 0.01f);
    }

    [Fact]
    public void RainIsRolledFromDayThreeWithinItsHours()
    {
        Load();
        // Starting from day 0, each NextDay call advances one day, so the loop variable matches
        // the day number.
        Wm.days = 0;
        int rainyDays = 0;
        for (int day = 1; day <= 60; day++)
        {
            Wm.NextDay();
            if (Wm.rain)
            {
                rainyDays++;
                Assert.True(day > 2);
                // Rain starts between 3 and 18 o'clock and lasts at least two hours, ending by 22.
                Assert.InRange(Wm.rainStart, 3, 18);
                Assert.InRange(Wm.rainEnd, Wm.rainStart + 2, 22);
            }
        }
        // A wide band of 5 to 40 rainy days out of 60, to allow for rolled results.
        Assert.InRange(rainyDays, 5, 40);
    }

    [Fact]
    public void ClockTurnsTheSunAndSetsSkyFogAndNight()
    {
        Load();
        // At 9 o'clock the sun's x angle must be 45 degrees and the night keyword off.
        Wm.cycle = 9f;
        Run(Frame);
        Assert.InRange(Wm.sun.transform.eulerAngles.x, 44.9f, 45.1f);
        Assert.False(Shader.IsKeywordEnabled("_NIGHT"));
        // Cloudiness, wind speed and wave height must equal the global shader floats of the same
        // names after one frame.
        Assert.Equal(Wm.cloudiness, Shader.GetGlobalFloat("_Cloudiness"));
        Assert.Equal(Wm.windSpeed, Shader.GetGlobalFloat("_WindSpeed"));
        Assert.Equal(Wm.waveHeightMultiplyer, Shader.GetGlobalFloat("_WaveHeightMultiplyer"));
        Assert.True(RenderSettings.fog);
        // Fog is on and its colour equals the global low gradient colour.
        Assert.Equal(Shader.GetGlobalColor("_LowGradientColor"), RenderSettings.fogColor);

        // The clock is held while paused.
        Wm.Pause(true);
        // Pausing freezes the clock at 22, yet the sky still updates: _NIGHT is on, and the sun
        // colour comes from colors[0], whose alpha is also the sun's intensity.
        Wm.cycle = 22f;
        Run(1f);
        Assert.Equal(22f, Wm.cycle);
        Assert.True(Shader.IsKeywordEnabled("_NIGHT"));
        Assert.Equal(Wm.colors[0].sunColor, Shader.GetGlobalColor("_SunColor"));
        Assert.Equal(Wm.colors[0].sunColor.a, Wm.sun.intensity);
    }

    [Fact]
    public void RainFadesInWithItsObjectsAndOut()
    {
        Load();
        // Clouds start just under 0.7 at noon inside a 12 to 14 window; three seconds later rain
        // is on and the clouds have risen into 0.7 to 0.75.
        RainAtNoon(12, 14, 0.69f);
        Run(3f);
        Assert.True(Wm.rainy);
        Assert.InRange(Wm.cloudiness, 0.7f, 0.75f);
        Assert.True(Wm.rainChar_1.activeSelf && Wm.splashChar.activeSelf && Wm.rainPause.activeSelf);
        // Wind is cloudiness plus 0.1 and wave height is wind minus 0.3; for example, cloudiness
        // 0.72 gives wind 0.82 and waves 0.52.
        Assert.Equal(Wm.cloudiness + 0.1f, WeatherMaster.WindSpeed, 0.001);
        Assert.Equal(WeatherMaster.WindSpeed - 0.3f, WeatherMaster.WaveHeightMultiplyer, 0.001);

        // Moving the clock to the rain end stops the rain; five seconds lets the clouds fall below
        // 0.7 and the rain objects switch off.
        Wm.cycle = 14f;
        Run(5f);
        Assert.False(Wm.rain || Wm.rainy);
        Assert.True(Wm.cloudiness < 0.7f);
        Assert.False(Wm.rainChar_1.activeSelf || Wm.splashChar.activeSelf);
    }

    [Fact]
    public void HeavyRainHoldsItsCloudsAndTintsTheSkyWithTheStorm()
    {
        Load();
        RainAtNoon(0, 23, 0.9f);
        Run(1f);
        // Rain all day at 0.9 leaves the clouds where they were set.
        Assert.Equal(0.9f, Wm.cloudiness);
        // At 0.9 the sky is all grey and all storm tint.
        float h, s, v;
        // Expected fog: colors[3] high gradient with its saturation set to 0, times
        // lowStormFactor.
        Color.RGBToHSV(Wm.colors[3].highGradientColor, out h, out s, out v);
        Assert.True(Color.HSVToRGB(h, 0f, v) * Wm.lowStormFactor == RenderSettings.fogColor);
    }

    [Fact]
    public void SeaAndSkyFollowTheCameraThePlayerAndTheWaves()
    {
        Load();
        // The pause keeps the clock still, so only where the followers are placed is checked.
        Wm.Pause(true);
        Slm.character.position = new Vector3(5.7f, 2f, -3.2f);
        Slm.character.eulerAngles = new Vector3(0f, 40f, 0f);
        Transform cam = Camera.main.transform;
        cam.localEulerAngles = new Vector3(10f, 0f, 0f);
        // A bare object with WaveObjectMover, standing at height 0.5, plays the floating barrel.
        GameObject barrel = new GameObject("Barrel", typeof(WaveObjectMover));
        barrel.transform.position = new Vector3(2f, 0.5f, 1f);
        Run(Frame);

        Vector3 c = cam.position;
        Near(new Vector3(c.x, 0f, c.z), Find<SkyDome>().transform.position);
        Transform disc = Find<Sun>().transform;
        Near(cam.forward, disc.forward);
        // The sun disc sits 2500 units back along the sun's forward from the camera and 10 lower,
        // facing the camera's way.
        Near(c - Wm.sun.transform.forward * 2500f - new Vector3(0f, 10f, 0f), disc.position);
        Near(c + cam.forward, Find<SUNReflection>().transform.position);
        // The sun's reflection lies on the sea, at height 0.
        Assert.Equal(0f, Shader.GetGlobalVector("_ReflectionPosition").y, 3);
        Near(cam.right, Shader.GetGlobalVector("_CameraRight"));
        Vector3 water = Find<WaterMover>().transform.position;
        // The water follows the player cut toward zero to whole units: 5.7 and -3.2 become 5 and
        // -3.
        Assert.Equal(new Vector2(5f, -3f), new Vector2(water.x, water.z));

        float wave = 4f * WeatherMaster.ioTime;
        // The wave offset is 0.1 × wave height × (sin(1 + 4t) + sin(2 + 4t)) − 0.025, with t =
        // ioTime, added to the barrel's 0.5.
        float h = 0.1f * WeatherMaster.WaveHeightMultiplyer * (Mathf.Sin(1f + wave) + Mathf.Sin(2f + wave)) - 0.025f;
        Assert.Equal(0.5f + h, barrel.transform.position.y, 4);
    }

    [Fact]
    public void WaterMakerBoilsACupInItsTime()
    {
        Load();
        WaterMaker maker = Place(5).GetComponentInChildren<WaterMaker>();
        // Raised first so the test can see the water maker clear it.
        TutorialManager.waterMaker = true;
        Run(Frame);
        maker.gotWater = maker.gotWood = maker.gotCup = true;
        // Shows fire, wood and cup to match the got flags, and records wood and cup in Slm entry
        // 0.
        maker.SetStuff();
        Run(Frame);
        Assert.True(maker.fire.activeSelf && maker.wood.activeSelf && maker.cup.activeSelf);
        Assert.False(TutorialManager.waterMaker || TutorialManager.watermakerFire);
        Assert.True(Slm.watermakerWood[0] && Slm.watermakerCup[0]);

        // Held while paused, kept at 1 while the player sleeps.
        WeatherMaster.pause = true;
        // Paused, the timer stays frozen; sleeping, it is held at 1 even after 25 seconds.
        float timer = maker.timer;
        Run(1f);
        Assert.Equal(timer, maker.timer);
        WeatherMaster.pause = false;
        Interactions.isSleeping = true;
        Run(25f);
        Assert.Equal(1f, maker.timer);
        Interactions.isSleeping = false;
        // 1.1 seconds after waking the boil ends: the cup fills, water and wood are used up, the
        // fire goes out and ready is stored.
        Run(1.1f);
        Assert.True(maker.ready && maker.cupWater.activeSelf);
        Assert.False(maker.gotWater || maker.gotWood || maker.fire.activeSelf);
        Assert.False(TutorialManager.fire);
        Assert.True(Slm.watermakerReady[0]);
    }

    [Theory]
    [InlineData(5, false)]
    [InlineData(5, true)]
    [InlineData(1, false)]
    [InlineData(1, true)]
    public void HeavyRainPutsAFireOutOnlyWithoutARoof(int id, bool roof)
    {
        Load();
        GameObject piece = Place(id);
        if (roof)
        {
            // Prefab 4 placed 2.5 above the piece serves as its roof.
            Place(4, 2.5f);
        }
        // 0.85 cloudiness all day is heavy enough to put out an uncovered fire.
        RainAtNoon(0, 23, 0.85f);
        Run(Frame);
        WaterMaker maker = piece.GetComponentInChildren<WaterMaker>();
        WallTorchController wall = piece.GetComponent<WallTorchController>();
        GameObject fire;
        // Prefab 5 has a WaterMaker; prefab 1 has none, so its right wall torch is lit instead.
        if (maker)
        {
            maker.gotWater = maker.gotWood = maker.gotCup = true;
            fire = maker.fire;
        }
        else
        {
            wall.AddTorch(1);
            wall.UseTorch(1);
            fire = wall.fireRight;
        }
        Run(5f);
        Assert.Equal(roof, fire.activeSelf);
    }

    [Fact]
    public void WallTorchBurnsASecondAtATimeUntilBurnt()
    {
        Load();
        WallTorchController wall = Place(1).GetComponent<WallTorchController>();
        // Side 1 is the right torch, side 2 the left.
        wall.AddTorch(1);
        Assert.True(wall.torchRight.activeSelf);
        Assert.False(wall.torchLeft.activeSelf);
        wall.UseTorch(1);
        Assert.True(wall.fireRight.activeSelf);
        Assert.Equal(1, Slm.hasTorches[0]);
        Assert.Equal(1, Slm.torchActive[0]);
        Run(3.5f);
        // The timer drops in whole steps, landing on 296 after 3.5 seconds.
        Assert.Equal(296f, wall.timerR);

        // With one second left, 2.5 seconds burns the torch out: fire off, burnt material, Slm
        // entries back to 0.
        wall.timerR = 1f;
        Run(2.5f);
        Assert.False(wall.fireRight.activeSelf);
        Assert.Same(wall.fired, wall.torchRight.GetComponent<MeshRenderer>().sharedMaterial);
        Assert.Equal(0, Slm.torchActive[0]);
        Assert.Equal(0f, Slm.torchRTimer[0]);
    }

    [Fact]
    public void WallTorchPutOutAndRelitBurnsOnlyOnce()
    {
        Load();
        WallTorchController wall = Place(1).GetComponent<WallTorchController>();
        wall.AddTorch(1);
        wall.AddTorch(2);
        wall.UseTorch(1);
        wall.UseTorch(2);
        Run(0.5f);
        // Each UseTorch pair puts the torch out and lights it again half a second after the first
        // lighting.
        for (int torch = 1; torch <= 2; torch++)
        {
            wall.UseTorch(torch);
            wall.UseTorch(torch);
        }
        Run(1.8f);
        // One each when lit, when relit and a second after that.
        Assert.Equal(wall.burnTime - 3, wall.timerR);
        Assert.Equal(wall.burnTime - 3, wall.timerL);
    }

    [Fact]
    public void WallTorchPutBackOnASideCanBeLit()
    {
        Load();
        WallTorchController wall = Place(1).GetComponent<WallTorchController>();
        wall.AddTorch(2);
        // Removing and adding back restores the full burn time on the left side.
        wall.RemoveTorch(2);
        wall.AddTorch(2);
        Assert.Equal(wall.burnTime, wall.timerL);
        wall.UseTorch(2);
        Assert.True(wall.fireLeft.activeSelf);
    }

    [Fact]
    public void TorchesDoNotBurnDownInCreativeMode()
    {
        // Load(0) starts the mode in which the lit torch keeps its full timer.
        Load(0);
        WallTorchController wall = Place(1).GetComponent<WallTorchController>();
        wall.AddTorch(2);
        wall.UseTorch(2);
        Run(3f);
        Assert.True(wall.fireLeft.activeSelf);
        Assert.Equal(wall.burnTime, wall.timerL);
    }

    [Fact]
    public void SavedFloorTorchAndFireplaceGoOnAfterLoading()
    {
        Load();
        FloorTorch torch = Place(14).GetComponent<FloorTorch>();
        torch.isActive = true;
        torch.timer = 2f;
        FirePlace place = Place(6).GetComponentInChildren<FirePlace>();
        place.gotWood = place.gotFood = true;
        place.timer = 1.5f;
        // The pause call is what stores the torch and fireplace state that the second Load reads
        // back.
        EngineHost.ApplicationPause(true);
        TutorialManager.firePlace = true;
        Load();

        // The reload creates new objects, so both are found again.
        torch = Find<FloorTorch>();
        place = Find<FirePlace>();
        Assert.True(torch.fire.activeSelf);
        Assert.True(place.wood.activeSelf && place.food.activeSelf && place.fire.activeSelf);
        // Three seconds outlasts both timers, 2 and 1.5.
        Run(3f);
        Assert.False(TutorialManager.firePlace);
        Assert.False(torch.isActive || torch.fire.activeSelf);
        Assert.Same(torch.fired, torch.torch.GetComponent<MeshRenderer>().sharedMaterial);
        // Cooked: the wood is used up, the food stays on.
        Assert.False(place.gotWood || place.wood.activeSelf || place.fire.activeSelf);
        Assert.True(place.food.activeSelf);
        Assert.Equal(0f, Slm.furnaceTimer[0]);
    }

    [Fact]
    public void WetPalmBoxGrowsACoconutAndDropsIt()
    {
        Load();
        // Within 8 seconds the nut drops as a Coconut clone and a new one starts at 0.001, not yet
        // growing.
        PalmBox box = Plant(0.0299f, true);
        Run(8f);
        Assert.NotNull(GameObject.Find("Coconut(Clone)"));
        Assert.Equal(0.001f, box.coconuts[0].currSize);
        Assert.Equal(new Vector3(0.001f, 0.001f, 0.001f), box.coconuts[0].transform.localScale);
        Assert.False(box.coconuts[0].grow);
    }

    [Fact]
    public void PalmBoxesOnOneFloorKeepTheirOwnCoconutsAfterLoading()
    {
        Load();
        // Two palm boxes on floor 0 with different sizes; Save(11) stores both.
        Place(11).GetComponentInChildren<PalmBox>().coconuts[0].currSize = 0.02f;
        Place(11).GetComponentInChildren<PalmBox>().coconuts[0].currSize = 0.03f;
        Slm.Save(11);

        Load();
        // Sizes are sorted because the order of palmBoxT after loading is not asserted.
        Assert.Equal(new[] { 0.02f, 0.03f }, Slm.palmBoxT.Select(box => box.GetComponentInChildren<PalmBox>().coconuts[0].currSize).OrderBy(size => size));
    }

    [Fact]
    public void CoconutGrowthWaitsWhileDryOrPaused()
    {
        Load();
        // Dry: size held; wet but paused: held; wet and running: grows.
        PalmBox box = Plant(0.02f, false);
        Run(2f);
        Assert.Equal(0.02f, box.coconuts[0].currSize);
        box.wet = true;
        WeatherMaster.pause = true;
        Run(2f);
        Assert.Equal(0.02f, box.coconuts[0].currSize);
        WeatherMaster.pause = false;
        Run(2f);
        Assert.True(box.coconuts[0].currSize > 0.02f);
    }
}
