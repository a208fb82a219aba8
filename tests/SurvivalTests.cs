/*
 * Checks the language setting, the survival bars and experience and levels through the live
 * CharacterStats, toggle and tutorial components after Load. Time is advanced with Run, and stored
 * choices are read with ES2. Stats is a short way to reach the manager's statsScript. Expected
 * numbers are per-second rates and experience amounts traced from the assertions.
 */
using System.Globalization;
using PROJECT.Scripts;
using SmartLocalization;
using UnityEngine;
using Xunit;

/// <summary>
/// Jobs 5, 7 and 8: the language, the survival bars, and experience and levels.
/// </summary>
public class SurvivalTests : GameTest
{
    static CharacterStats Stats { get { return Slm.statsScript; } }

    [Fact]
    public void LanguageToggleStoresTheChoiceForTheTutorialAndTheSettings()
    {
        Load();
        // The settings toggle turned off is Russian.
        Slm.langToggle.SetToggleValue(false);
        // Russian is stored as code 2.
        Assert.Equal(2, ES2.Load<int>("Lang"));
        // After a reload the toggle is off with its off part shown, and the tutorial quest text is
        // Russian.
        Load();
        Assert.False(Slm.langToggle.toggleRefs.toggleValue);
        Assert.True(Slm.langToggle.toggleRefs.offPart.active.activeSelf);
        Slm.tutorManager.Tutor_2();
        Assert.Equal("Собери 2 доски и 4 водоросли", Slm.tutorManager.questInfo.text);

        Slm.langToggle.SetToggleValue(true);
        // English is stored as code 1 and the localization switches to "en" at once.
        Assert.Equal(1, ES2.Load<int>("Lang"));
        Assert.Equal("en", LanguageManager.Instance.CurrentLanguage);
        Slm.tutorManager.Tutor_2();
        Assert.Equal("Hook up 2 planks and 4 seaweeds", Slm.tutorManager.questInfo.text);
    }

    [Theory]
    [InlineData("uk-UA", 2, "ru")]
    [InlineData("de-DE", 1, "en")]
    public void FirstStartPicksTheLanguageFromTheSystem(string culture, int code, string language)
    {
        // The UI culture is process-wide, so it is restored in finally even if Load throws,
        // leaving other tests on their own culture.
        CultureInfo old = CultureInfo.CurrentUICulture;
        CultureInfo.CurrentUICulture = new CultureInfo(culture);
        try
        {
            Load();
        }
        finally
        {
            CultureInfo.CurrentUICulture = old;
        }
        // uk-UA maps to Russian (2) and de-DE to English (1); the code is stored, handed to the
        // tutorial manager and applied to the localization.
        Assert.Equal(code, ES2.Load<int>("Lang"));
        Assert.Equal(code, Slm.tutorManager.lang);
        Assert.Equal(language, LanguageManager.Instance.CurrentLanguage);
        // The settings toggle is on for English and off for Russian.
        Assert.Equal(code == 1, Slm.langToggle.toggleRefs.toggleValue);
    }

    [Fact]
    public void StatsDrainRegainHurtAndEndInTheDeathScreen()
    {
        Load();
        CharacterStats s = Stats;
        s.currentHealth = 0.5f;
        float food = s.currentFood, water = s.currentWater;
        Run(1f);
        // Full food and full water each give back 1/500 a second.
        Assert.Equal(0.504, s.currentHealth, 0.0001);
        // Food drops 0.005 and water 0.0125 in one second.
        Assert.Equal(food - 0.005f, s.currentFood, 0.0001);
        Assert.Equal(water - 0.0125f, s.currentWater, 0.0001);
        // Each bar's fill mirrors its value.
        Assert.Equal(s.currentFood, s.foodBar.fillAmount);
        Assert.Equal(s.currentWater, s.waterBar.fillAmount);
        Assert.Equal(s.currentHealth, s.healthBar.fillAmount);
        // No damage overlay while health is rising.
        Assert.False(s.dmgIndi.overlay.activeSelf);

        // Both empty drain health twice as fast.
        s.currentFood = s.currentWater = 0f;
        Run(1f);
        // Health falls from 0.504 to 0.494, a loss of 0.010 in one second, and the damage overlay
        // shows.
        Assert.Equal(0.494, s.currentHealth, 0.0002);
        Assert.True(s.dmgIndi.overlay.activeSelf);
        Assert.False(s.guiManager.deadScreen.GetBool("Show"));
        // A sliver of health runs out within 0.1 s and the death screen opens.
        s.currentHealth = 0.0001f;
        Run(0.1f);
        Assert.True(s.guiManager.deadScreen.GetBool("Show"));
    }

    [Fact]
    public void CreativeModeHidesTheBarsAndKeepsTheStats()
    {
        Load(0);
        // After a second of play the four bars are hidden and food and water stay at 1.
        Run(1f);
        Assert.False(Stats.health.activeSelf || Stats.food.activeSelf || Stats.water.activeSelf || Stats.exp.activeSelf);
        Assert.Equal(1f, Stats.currentFood);
        Assert.Equal(1f, Stats.currentWater);
    }

    [Fact]
    public void ExperienceByActionLevelsUpAndUnlocks()
    {
        Load();
        CharacterStats s = Stats;
        // The store stand-in answers "not bought", so every gain is x1.
        s.AddExp(1);
        // AddExp(1) gives 20.
        Assert.Equal(20f, s.currentExp);
        s.AddExp(2);
        s.AddExp(7);
        // Actions 2 and 7 together add 10, for 30.
        Assert.Equal(30f, s.currentExp);
        // playCraft is a static flag picked up on the next frame, worth 50 (30 to 80).
        CharacterStats.playCraft = true;
        Run(Frame);
        Assert.Equal(80f, s.currentExp);
        // AddExp(4) adds 100, for 180.
        s.AddExp(4);
        Assert.Equal(180f, s.currentExp);

        // Level 1 locks the entries, as the tutorial's end does.
        s.SetLvlTexts();
        Assert.False(s.craftToggles[0].interactable);
        // From 470 of the 500 needed, AddExp(3) crosses the bar: 20 carries over, the level
        // becomes 2 and the requirement becomes 500 × 1.025 = 512.5.
        s.currentExp = 470f;
        s.AddExp(3);
        Assert.Equal(2, s.lvl);
        Assert.Equal(20f, s.currentExp);
        Assert.Equal(512.5f, s.expToLvl);
        Assert.True(s.anim.GetBool("Full"));
        // The level-2 entry unlocks: its text is hidden, its toggle is interactable and its image
        // is white.
        Assert.False(s.craftTexts[0].activeSelf);
        Assert.True(s.craftToggles[0].interactable);
        Assert.Equal(Color.white, s.craftImages[0].color);
        // The level label updates only after a delay; 1.2 s covers it.
        Run(1.2f);
        Assert.Equal("Lvl. 2", s.lvlText.text);
    }

    [Fact]
    public void LevelsStopAt25AndTheTutorialGivesNoExperience()
    {
        Load();
        CharacterStats s = Stats;
        s.lvl = 25;
        // At level 25 with a full bar, AddExp(2) leaves the level at 25 and buildTexts[14] hidden.
        s.currentExp = s.expToLvl;
        s.AddExp(2);
        Assert.Equal(25, s.lvl);
        Assert.False(s.buildTexts[14].activeSelf);

        TutorialManager.isTutor = true;
        // With the tutorial flag set, AddExp(4), worth 100 elsewhere, leaves currentExp at 10.
        s.AddExp(4);
        Assert.Equal(10f, s.currentExp);
    }
}
