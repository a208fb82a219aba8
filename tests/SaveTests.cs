using UnityEngine;
using Xunit;

public class SaveTests : GameTest
{
    [Fact]
    public void FirstStartWritesTheStartingKitAndOneFloor()
    {
        Load();
        Assert.Single(Slm.floorsT);
        Assert.False(Slm.continueBttn.activeSelf);
        Assert.True(ES2.Exists("SlotsPropID"));
    }
}
