/*
 * Tests for crafting, build placement and chests. Each test loads the normal scene and puts items
 * straight into the player's inventory slots. It then drives the game's own objects: recipe
 * toggles, the build trigger and its phantoms, and chest cells. It runs a few frames so that
 * per-frame checks can settle, and asserts on slot contents, flags and phantom colours. The
 * helpers share one rule: a slot's item lives in element 0 of its arrays, and an empty slot has
 * zero in id, quantity and max stack.
 */
using PROJECT.Scripts;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Crafting, build placement and chests (jobs 9, 10 and 18), with the rules they rest on.
/// </summary>
public class BuildingTests : GameTest
{
    /// <summary>
    /// Phantom colours are compared for exact equality with the material colour, so these values
    /// must match the expected colour to the last digit.
    /// </summary>
    static readonly Color Green = new Vector4(0f, 1f, 0f, 0.39215f);
    static readonly Color Red = new Vector4(1f, 0f, 0f, 0.39215f);

    /// <summary>
    /// Writes the item id and count into element 0 of a player slot and sets its max stack to 20.
    /// It returns the slot so the test can read the arrays back later; for example, Give(0, 1, 5)
    /// puts five of item 1 in slot 0.
    /// </summary>
    static Pickable Give(int slot, int id, int count)
    {
        Pickable s = Slm.playerSlots[slot];
        s.propID[0] = id;
        s.quantity[0] = count;
        s.maxStack[0] = 20;
        return s;
    }

    /// <summary>Shows the phantom of a part at the anchor, as the build mode does.</summary>
    static CheckFreeSpace Show(int part, Vector3 at)
    {
        // The trigger is moved to the anchor before SetPhantomPos reads its transform; called the
        // other way round, the phantom would be placed from the trigger's old position.
        BuildTrigger bt = Find<BuildTrigger>();
        bt.Activate(part);
        bt.triggers[part].transform.position = at;
        bt.SetPhantomPos(bt.triggers[part].transform);
        return bt.phantoms[part].GetComponent<CheckFreeSpace>();
    }

    /// <summary>
    /// Instantiates a prefab from the save manager's list at a world position; the placement tests
    /// use it to put supports and obstacles around a phantom.
    /// </summary>
    static GameObject Piece(int prefab, Vector3 at)
    {
        GameObject go = Object.Instantiate(Slm.prefabs[prefab]);
        go.transform.position = at;
        return go;
    }

    [Fact]
    public void CraftingCountsTheRecipeAndTakesItFromTheSmallestStacks()
    {
        // Item 1 sits in two stacks (5 and 1), so q1total is 6; item 10 has 3. After Craft, the
        // stack of 1 is emptied and zeroed, 5 drops to 4 and 3 drops to 1, so the recipe takes 2
        // of each, and the smallest stack goes first.
        Load();
        Pickable big = Give(0, 1, 5), small = Give(1, 1, 1), ropes = Give(2, 10, 3);
        MyId hammer = GameObject.Find("Craft_12").GetComponent<MyId>();
        BuildingScript recipe = hammer.GetComponent<BuildingScript>();

        hammer.my_toggle.isOn = true;
        Assert.Equal(6, recipe.q1total);
        Assert.Equal(3, recipe.q2total);
        Assert.True(recipe.bttnAct);
        Assert.True(GameObject.Find("CraftInfo_12").GetComponent<Animator>().GetBool("Show"));

        recipe.Craft();
        Assert.Equal(new[] { 0, 0, 0 }, new[] { small.propID[0], small.quantity[0], small.maxStack[0] });
        Assert.Equal(4, big.quantity[0]);
        Assert.Equal(1, ropes.quantity[0]);
        Assert.Equal(4, recipe.q1total);
        Assert.False(recipe.bttnAct);
        hammer.my_toggle.isOn = false;
        Assert.False(recipe.bttnAct);

        // A later check turns the button off when materials ran short or the inventory filled up.
        Give(2, 10, 3);
        hammer.my_toggle.isOn = true;
        Assert.True(recipe.bttnAct);
        ropes.quantity[0] = 1;
        recipe.Check(hammer.my_toggle);
        Assert.False(recipe.bttnAct);
        ropes.quantity[0] = 3;
        // Every empty slot gets one of item 5 while the ropes are back at 3, so a full inventory
        // is the only reason left for Check to switch the button off.
        foreach (Pickable slot in Slm.playerSlots)
            if (slot.propID[0] == 0) { slot.propID[0] = 5; slot.quantity[0] = 1; }
        recipe.Check(hammer.my_toggle);
        Assert.False(recipe.bttnAct);
    }

    [Fact]
    public void FloorPhantomTurnsGreenWithMaterialsAndBuildingSpendsThem()
    {
        Load();
        Interactions player = Find<Interactions>();
        // The first build entry must be selected so that part 0, the floor, is the one being
        // checked.
        Assert.True(Find<BuildMenuToggleEnabler>().toggles[0].isOn);
        Pickable planks = Give(0, 1, 5), ropes = Give(1, 10, 2);
        CheckFreeSpace floor = Show(0, new Vector3(20f, 0f, 20f));
        BuildButton button = GameObject.Find("Build_0").GetComponentInChildren<BuildButton>();
        MeshRenderer mesh = floor.phantomScript.renderers[0];
        // Two frames give the phantom's check time to run before its colour and canBuild are read.
        Run(2 * Frame);
        Assert.Equal(Green, mesh.material.color);
        Assert.True(player.canBuild);
        Assert.Equal(new[] { "5", "2" }, new[] { button.text1.text, button.text2.text });
        Assert.Equal(Color.green, button.text2.color);
        Assert.True(button.bttnAct.activeSelf);

        // Building the floor takes 4 planks (5 to 1) and both ropes; the ropes' slot is emptied to
        // id 0. The button texts show the held counts, so they change from "5"/"2" to "1"/"0".
        floor.Build();
        Run(Frame);
        Assert.Equal(1, planks.quantity[0]);
        Assert.Equal(0, ropes.propID[0]);
        Assert.Equal(Red, mesh.material.color);
        Assert.False(player.canBuild);
        Assert.Equal(new[] { "1", "0" }, new[] { button.text1.text, button.text2.text });
        Assert.Equal(Color.red, button.text1.color);
        Assert.True(button.bttnDea.activeSelf);

        // Deactivating build mode hides the phantom's renderer, disables its space check and hides
        // the part's trigger.
        Find<BuildTrigger>().Deactivate();
        Assert.False(mesh.enabled);
        Assert.False(floor.enabled);
        Assert.False(Find<BuildTrigger>().triggers[0].activeSelf);
    }

    // Pieces are given as triples of prefab index, height and depth from the phantom.
    [Theory]
    [InlineData(1, true, new[] { 0f, -0.05f, 0f })]
    [InlineData(1, false, new[] { 16f, 0f, 0f })]
    [InlineData(0, false, new[] { 12f, 0f, 0f })]
    [InlineData(0, false, new[] { 15f, 0f, 0f })]
    [InlineData(16, false, new[] { 0f, -0.05f, 0f })]
    [InlineData(16, true, new[] { 0f, -0.05f, -1f, 0f, -0.05f, 1f })]
    [InlineData(11, true, new float[0])]
    [InlineData(11, false, new[] { 1f, 0f, 0f })]
    [InlineData(4, false, new float[0])]
    [InlineData(4, true, new[] { 9f, -2.45f, 0.9f })]
    [InlineData(4, false, new[] { 9f, -2.45f, 0.9f, 11f, -0.6f, 0f })]
    public void PlacementFollowsEachPartsRule(int part, bool canBuild, float[] pieces)
    {
        Load();
        // Plenty of all three materials is given, so only the pieces around the phantom decide
        // canBuild.
        Give(0, 1, 20);
        Give(1, 10, 20);
        Give(2, 2, 20);
        CheckFreeSpace phantom = Show(part, new Vector3(20f, 0f, 20f));
        Vector3 at = phantom.transform.position;
        // Each triple places one prefab at the phantom's position plus (0, height, depth). In the
        // part 4 cases, no pieces fail, one prefab 9 at 2.45 below and 0.9 ahead succeeds, and
        // adding prefab 11 at 0.6 below blocks it again. Part 16 needs pieces at both depths -1
        // and 1; one at depth 0 is not enough.
        for (int i = 0; i < pieces.Length; i += 3)
        {
            Piece((int)pieces[i], at + new Vector3(0f, pieces[i + 1], pieces[i + 2]));
        }
        Run(2 * Frame);
        Assert.Equal(canBuild, Find<Interactions>().canBuild);
        Assert.Equal(canBuild ? Green : Red, phantom.phantomScript.renderers[0].material.color);
    }

    [Fact]
    public void PhantomStaysBlockedUntilTheLastObstacleLeaves()
    {
        Load();
        Give(0, 1, 20);
        Give(1, 10, 20);
        Give(2, 2, 20);
        CheckFreeSpace phantom = Show(17, new Vector3(20f, 0f, 20f));
        // The three obstacles sit 0.4 above the phantom, and each gets a box collider. One is
        // tagged Water, so the test covers both tagged and untagged obstacles.
        Vector3 at = phantom.transform.position + new Vector3(0f, 0.4f, 0f);
        GameObject water = new GameObject("Wave") { tag = "Water" };
        GameObject[] obstacles = { water, new GameObject("Barrel"), new GameObject("Crate") };
        foreach (GameObject obstacle in obstacles)
        {
            obstacle.AddComponent<BoxCollider>();
            obstacle.transform.position = at;
        }
        Run(2 * Frame);
        Assert.False(Find<Interactions>().canBuild);

        // Moving the water away and destroying the barrel still leaves the crate in place. The
        // test expects the phantom to stay blocked until that last one has left as well.
        water.transform.position = at + new Vector3(10f, 0f, 0f);
        Object.Destroy(obstacles[1]);
        Run(2 * Frame);
        Assert.False(Find<Interactions>().canBuild);
        obstacles[2].transform.position = at + new Vector3(0f, 0f, 10f);
        Run(2 * Frame);
        Assert.True(Find<Interactions>().canBuild);
    }

    [Theory]
    [InlineData(1, 0f, 0f, 0f)]
    [InlineData(12, 0f, 0.11f, 0f)]
    [InlineData(13, 0.025f, 1.5f, 0f)]
    [InlineData(15, 1f, 0.05f, -1f)]
    [InlineData(16, 0f, 0f, -1f)]
    public void EachPartsPhantomIsPlacedFromItsAnchorAndPutBack(int part, float x, float y, float z)
    {
        Load();
        Vector3 anchor = new Vector3(20f, 1f, 20f);
        CheckFreeSpace phantom = Show(part, anchor);
        Run(Frame);
        // Each part has its own offset from the anchor. For example, part 13 at anchor (20, 1, 20)
        // must end at (20.025, 2.5, 20), while part 1 stays on the anchor itself.
        Assert.True(phantom.transform.position == anchor + new Vector3(x, y, z));
        Assert.True(phantom.GetComponent<BoxCollider>().enabled);

        // On deactivation the phantom must be put back under the "Phantoms" object with its
        // collider disabled.
        Find<BuildTrigger>().Deactivate();
        Assert.Equal("Phantoms", phantom.transform.parent.name);
        Assert.False(phantom.GetComponent<BoxCollider>().enabled);
    }

    [Fact]
    public void BuildingTakesASingleMaterialFromTheSmallestStackFirst()
    {
        Load();
        // The torch takes 2 of item 1. The stack of 1 is emptied and zeroed first, then 1 comes
        // from the stack of 3, which leaves 2.
        Pickable big = Give(0, 1, 3), small = Give(1, 1, 1);
        CheckFreeSpace torch = Show(14, new Vector3(20f, 0f, 20f));
        Run(2 * Frame);
        torch.Build();
        Assert.Equal(new[] { 0, 0, 0 }, new[] { small.propID[0], small.quantity[0], small.maxStack[0] });
        Assert.Equal(2, big.quantity[0]);
    }

    /// <summary>Places a chest on the start floor, as the build mode does, and saves the chests.</summary>
    static Chest PlaceChest(Vector3 at)
    {
        // The chest is parented with worldPositionStays false, so `at` becomes its position
        // relative to the first floor. It is registered as buildable 7 before the save, which the
        // save needs in order to see it.
        GameObject piece = Piece(7, at);
        piece.transform.SetParent(Slm.floorsT[0], false);
        Slm.AddNewBuildable(7, piece.transform);
        Slm.Save(7);
        return piece.GetComponentInChildren<Chest>();
    }

    [Fact]
    public void ChestCellsShowTheChestAndItsContentsComeBackAfterLoading()
    {
        Load();
        Chest chest = PlaceChest(Vector3.zero);
        chest.slots[3].propID[0] = 1;
        chest.slots[3].quantity[0] = 7;
        chest.slots[3].propCond[0] = 100;
        Find<Interactions>().chest = chest;
        ChestCells cells = Find<ChestCells>();

        // Opening the chest binds cell 3 to the chest's own slot object, not a copy; its image is
        // shown and its counter reads 7.
        cells.OpenChest();
        MyId cell = cells.myIdScripts[3];
        Assert.Same(chest.slots[3], cell.slot);
        Assert.True(cell.enabled);
        Assert.True(cell.my_item.GetComponent<Image>().enabled);
        Assert.Equal("7", cell.my_counter.GetComponent<Text>().text);
        cells.SaveData();
        // A second chest on the same floor keeps contents of its own.
        Chest other = PlaceChest(new Vector3(0.6f, 0f, 0f));
        other.slots[3].propID[0] = 2;
        other.slots[3].quantity[0] = 4;
        other.SaveData();

        Load();
        Chest[] chests = Object.FindObjectsOfType<Chest>();
        // The chest holding item 1 is picked out by its contents, so the test does not depend on
        // the order in which the reloaded chests are found.
        chest = System.Array.Find(chests, c => c.slots[3].propID[0] == 1);
        Assert.Equal(2, chests.Length);
        Assert.Equal(new[] { 1, 7, 100 }, new[] { chest.slots[3].propID[0], chest.slots[3].quantity[0], chest.slots[3].propCond[0] });
        Assert.Contains(chests, c => c.slots[3].propID[0] == 2 && c.slots[3].quantity[0] == 4);
    }
}
