/*
 * Tests for the hotbar and held items, tool wear, item info panels, menus, the click block and the
 * tutorial. Each test loads the normal scene and calls the game's methods directly. These include
 * the AnimatorScript methods an animation would call (EnableItem, SetButtons, Attack), since the
 * animator here plays no clips. Panel state is read through Animator triggers, which stay set
 * until ResetTrigger, so some tests reset a trigger before checking that a second call does not
 * fire it again. Tutorial progress is read back from the saved "TutorStage" key.
 */
using PROJECT.Scripts;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Characters.FirstPerson;
using Xunit;

/// <summary>
/// Inventory cells and the held item, item info panels, menus and the tutorial (jobs 19 to 22),
/// with the rules they rest on.
/// </summary>
public class InterfaceTests : GameTest
{
    /// <summary>
    /// Unlike the building tests' helper, this one also sets the condition (0 by default) and
    /// leaves the max stack as it was.
    /// </summary>
    static Pickable Give(int slot, int id, int count, int cond = 0)
    {
        Pickable s = Slm.playerSlots[slot];
        s.propID[0] = id;
        s.quantity[0] = count;
        s.propCond[0] = cond;
        return s;
    }

    /// <summary>
    /// The cell's MyId sits on the same object as the player slot it shows.
    /// </summary>
    static MyId Cell(int slot) { return Slm.playerSlots[slot].GetComponent<MyId>(); }

    /// <summary>
    /// GetBool reads a trigger here because the animator keeps a fired trigger true until it is
    /// reset.
    /// </summary>
    static bool Trigger(string panel, string trigger) { return GameObject.Find(panel).GetComponent<Animator>().GetBool(trigger); }

    [Fact]
    public void ChosenSlotPutsItsToolInHandAndEachStrikeWearsIt()
    {
        Load();
        ActiveItem hands = Find<ActiveItem>();
        AnimatorScript events = Find<AnimatorScript>();
        Hook hook = hands.items[0].GetComponent<Hook>();
        // At the start, the hook in slot 12 is held and slot 15 shows a counter of 5.
        Assert.True(hook.inHand);
        Assert.True(hands.anim.GetBool("Hook"));
        Assert.Equal("Item_11", Cell(12).my_item.GetComponent<Image>().sprite.name);
        Assert.True(Cell(15).my_counter.activeSelf);
        Assert.Equal("5", Cell(15).my_counter.GetComponent<Text>().text);

        Pickable hammer = Give(13, 12, 1, 100);
        // Choosing the hammer's cell only clears the Hook flag; the hook stays in hand until
        // EnableItem, the animation's event, swaps the held item.
        Cell(13).my_toggle.isOn = true;
        Assert.False(hands.anim.GetBool("Hook"));
        Assert.True(hook.inHand);
        events.EnableItem();
        Assert.True(hands.items[1].activeSelf);
        Assert.False(hook.inHand);
        Assert.True(hands.anim.GetBool("Hook"));
        events.SetButtons();
        Assert.True(hands.actionButtons[2].activeSelf);
        Assert.False(hands.actionButtons[1].activeSelf);

        // One strike wears the hammer from 100 to 94, and the cell's bar shows 94/100 = 0.94.
        events.Attack();
        Assert.Equal(94, hammer.propCond[0]);
        Assert.Equal(0.94f, Cell(13).health.fillAmount, 4);
    }

    [Theory]
    [InlineData(66, 0f, 1f, 0f, 0.55f)]
    [InlineData(65, 1f, 0.75f, 0f, 0.85f)]
    [InlineData(32, 0.72f, 0f, 0f, 0.75f)]
    public void ConditionBarTurnsFromGreenToOrangeToRed(int cond, float r, float g, float b, float a)
    {
        // The bar is green at 66 and orange at 65, so the colour boundary lies between them; 32
        // gives red, and each colour has its own alpha.
        Load();
        Give(13, 12, 1, cond);
        Cell(13).SetID_in_that_cell();
        Assert.Equal(new Color(r, g, b, a), Cell(13).health.color);
    }

    [Fact]
    public void BrokenToolIsEmptiedAndPutAway()
    {
        Load();
        ActiveItem hands = Find<ActiveItem>();
        Pickable hook = Slm.playerSlots[12];
        // At condition 2, a single strike breaks the hook: its slot is zeroed, the item is hidden,
        // the Hook flag is cleared, the cell's image is turned off and the hotbar panel's Show
        // trigger fires.
        hook.propCond[0] = 2;
        Find<AnimatorScript>().Attack();
        Assert.Equal(new[] { 0, 0, 0, 0 }, new[] { hook.propID[0], hook.quantity[0], hook.maxStack[0], hook.propCond[0] });
        Assert.False(hands.items[0].activeSelf);
        Assert.False(hands.anim.GetBool("Hook"));
        Assert.False(Cell(12).my_item.GetComponent<Image>().enabled);
        Assert.True(Trigger("BotFastInventoryPanel", "Show"));
    }

    [Fact]
    public void BrokenHammerLeavesBuildMode()
    {
        Load();
        Interactions interactions = Find<Interactions>();
        // Condition 6 equals one strike's wear from the first test (100 to 94), so the single
        // Attack below breaks the hammer.
        Give(13, 12, 1, 6);
        Cell(13).my_toggle.isOn = true;
        Find<AnimatorScript>().EnableItem();
        interactions.buildMode = true;
        interactions.buildTrigger.Activate(0);

        Find<AnimatorScript>().Attack();

        Assert.Equal(0, Slm.playerSlots[13].propID[0]);
        Assert.False(interactions.buildMode);
        Assert.False(interactions.buildTrigger.isActive);
    }

    [Fact]
    public void InfoPanelFollowsTheChosenCellAndNoneShowsForAnEmptyOne()
    {
        Load();
        Give(0, 1, 3);
        Give(1, 2, 1);
        // Slot 2 is left empty, so choosing its cell later covers the empty case.
        foreach (int i in new[] { 0, 1, 2 }) Cell(i).SetID_in_that_cell();
        Assert.Equal("Item_1", Cell(0).my_item.GetComponent<Image>().sprite.name);

        Cell(0).my_toggle.isOn = true;
        Assert.True(Trigger("ItemInfo_1", "Show"));
        Cell(1).my_toggle.isOn = true;
        Assert.True(Trigger("ItemInfo_1", "Hide"));
        Assert.True(Trigger("ItemInfo_2", "Show"));

        // Show on ItemInfo_2 is reset first, so any Show seen after choosing the empty cell would
        // have to be new. Panel 1 still holds its earlier Show, which is why the loop skips it.
        GameObject.Find("ItemInfo_2").GetComponent<Animator>().ResetTrigger("Show");
        Cell(2).my_toggle.isOn = true;
        Assert.True(Trigger("ItemInfo_2", "Hide"));
        foreach (ItemInfo_Manager.ItemInfoPanel panel in Find<ItemInfo_Manager>().inventory_items)
        {
            if (panel.my_id != 1) Assert.False(panel.InfoPanel_anim.GetBool("Show"));
        }
    }

    [Fact]
    public void MenusFireTheirTriggersOnlyOnAChangeAndSwapTheHotbar()
    {
        Load();
        GUI_manager gui = Find<GUI_manager>();
        Assert.True(gui.mainMenu.GetBool("Show"));
        gui.GUI_MainMenu(false);
        Assert.True(gui.mainMenu.GetBool("Hide"));
        gui.GUI_GameplayMenu(true);
        Assert.True(gui.BotFastInventoryPanel.GetBool("Show"));

        // With Show reset, the false below proves that opening the inventory hides the hotbar
        // instead of showing it again.
        gui.BotFastInventoryPanel.ResetTrigger("Show");
        gui.GUI_InventoryMenu(true);
        Assert.True(gui.InventoryPanel.GetBool("Show"));
        Assert.True(gui.BlackScreen.GetBool("Show"));
        Assert.False(gui.BotFastInventoryPanel.GetBool("Show"));
        Assert.True(gui.FastInventoryPanel_in_inventory.activeSelf);
        // A second open call with the same value must not fire Show again.
        gui.InventoryPanel.ResetTrigger("Show");
        gui.GUI_InventoryMenu(true);
        Assert.False(gui.InventoryPanel.GetBool("Show"));

        gui.GUI_InventoryMenu(false);
        Assert.True(gui.InventoryPanel.GetBool("Hide"));
        Assert.True(gui.BlackScreen.GetBool("Hide"));
        Assert.False(gui.FastInventoryPanel_in_inventory.activeSelf);
        gui.GUI_CraftMenu(true);
        Assert.True(gui.BotFastInventoryPanel.GetBool("Hide"));
        // The chest view swaps in the chest's own hotbar and hides the in-game one.
        gui.GUI_ChestInventory(true);
        Assert.True(gui.FastInventoryPanel_in_chest.activeSelf);
        Assert.False(gui.FastInventoryPanel_ingame.activeSelf);
    }

    [Fact]
    public void PanelChangeBlocksUiClicksFor075Seconds()
    {
        Load();
        GraphicRaycaster raycaster = Find<GraphicRaycaster>();
        Find<GUI_manager>().GUI_BuildMenu(true);
        Assert.False(raycaster.enabled);
        // 0.7 s is 21 frames and the raycaster is still off; 0.1 s more makes 24 frames (0.8 s),
        // and by then clicks are allowed again. The unblock therefore falls between 0.7 and 0.8 s.
        Run(0.7f);
        Assert.False(raycaster.enabled);
        Run(0.1f);
        Assert.True(raycaster.enabled);
    }

    [Fact]
    public void TutorialStepPollsItsGoalSavesTheNextStageAndShowsItsPage()
    {
        Load();
        TutorialManager tutor = Find<TutorialManager>();
        tutor.TutorStart();
        Assert.True(TutorialManager.isTutor);
        Assert.Equal(1, ES2.Load<int>("TutorStage"));
        Assert.True(tutor.pageAnims[1].GetBool("Show"));
        Assert.All(tutor.craftToggles, t => Assert.False(t.interactable));

        tutor.Tutor_2();
        Assert.Equal(2, ES2.Load<int>("TutorStage"));
        Assert.True(tutor.questInfoAnim.GetBool("Show"));
        // Run(1.1f) is 33 frames. Without the goal items, the stage stays at 2 after that time;
        // once 2 of item 1 and 4 of item 4 are held, it moves to 3.
        Run(1.1f);
        Assert.Equal(2, ES2.Load<int>("TutorStage"));
        Give(0, 1, 2);
        Give(1, 4, 4);
        Run(1.1f);
        Assert.Equal(3, ES2.Load<int>("TutorStage"));
        Assert.True(tutor.questInfoAnim.GetBool("Hide"));
        Assert.True(tutor.pageAnims[3].GetBool("Show"));
    }

    [Fact]
    public void ResumedTutorialReappliesTheUnlocksEarnedBeforeItsStep()
    {
        // Stage 11 is saved before the load, so the scene starts as a resumed tutorial.
        ES2.Save(11, "TutorStage");
        Load();
        TutorialManager tutor = Find<TutorialManager>();
        tutor.NewGame();
        // Check reapplies the unlocks earned before stage 11: the first three craft entries and
        // the first build entry.
        tutor.Check();
        Assert.Equal(new[] { true, true, true, false, false }, System.Array.ConvertAll(tutor.craftToggles, t => t.interactable));
        Assert.Equal(new[] { true, false }, System.Array.ConvertAll(tutor.buildToggles, t => t.interactable));

        // The constructor sets waterMaker to true; clearing it is what lets stage 11's goal be met
        // and the stage move to 12.
        TutorialManager.waterMaker = false;
        Run(1.1f);
        Assert.Equal(12, ES2.Load<int>("TutorStage"));
        Assert.True(tutor.pageAnims[17].GetBool("Show"));
    }

    [Fact]
    public void SharkGreetingsTurnsTheCameraToTheSharkThenStep23Follows()
    {
        Load();
        TutorialManager tutor = Find<TutorialManager>();
        tutor.NewGame();
        tutor.sharkG.SetActive(false);
        tutor.SharkGreetings();
        Assert.True(tutor.sharkG.activeSelf);
        // The shark is placed behind the start position. After 0.2 s, the camera must point more
        // toward it than before, while the player's controller is off.
        tutor.sharkT.position = new Vector3(0f, 0.2f, -20f);
        Vector3 look = tutor.cam.forward;
        Run(0.2f);
        Assert.False(tutor.player.GetComponent<FirstPersonController>().enabled);
        Assert.True(tutor.pageAnims[41].GetBool("Show"));
        Vector3 toShark = (tutor.sharkT.position - tutor.cam.position).normalized;
        Assert.True(Vector3.Dot(tutor.cam.forward, toShark) > Vector3.Dot(look, toShark));

        // Tutor_22 gives control back within one frame, saves stage 23 and unlocks the fifth craft
        // entry.
        tutor.Tutor_22();
        Run(Frame);
        Assert.True(tutor.player.GetComponent<FirstPersonController>().enabled);
        Assert.Equal(23, ES2.Load<int>("TutorStage"));
        Assert.True(tutor.craftToggles[4].interactable);
    }

    [Fact]
    public void TutorSkipUnlocksTheFiveCraftAndOnlyTheTwoBuildEntries()
    {
        Load();
        TutorialManager tutor = Find<TutorialManager>();
        tutor.TutorStart();
        tutor.NewGame();
        // The scene lists only the tutorial's two build entries; a third, locked one shows that
        // the unlock stops after two.
        Toggle locked = Find<CharacterStats>().buildToggles[0];
        locked.interactable = false;
        tutor.buildToggles = new[] { tutor.buildToggles[0], tutor.buildToggles[1], locked };

        // Skipping ends the tutorial and deletes the saved stage. It unlocks every craft entry but
        // only the first two build entries, so the third, locked toggle stays off.
        tutor.TutorSkip();
        Assert.False(TutorialManager.isTutor);
        Assert.False(ES2.Exists("TutorStage"));
        Assert.All(tutor.craftToggles, t => Assert.True(t.interactable));
        Assert.Equal(new[] { true, true, false }, System.Array.ConvertAll(tutor.buildToggles, t => t.interactable));
    }
}
