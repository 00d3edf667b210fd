using System.Linq;
using UnityEngine;
using Xunit;

public class GameStartTests : GameTest
{
    [Fact]
    public void FirstStartGivesTheKitAndAFourFloorRaft()
    {
        StartGame();
        Assert.Equal(1, Engine.scene);
        Assert.Equal(0, Bar[0]);
        Assert.Equal(new[] { 3, 4, 5, 7, 9 }, Backpack.Take(5).ToArray());
        Assert.Equal(20, Pref("Wood"));
        Assert.Equal(4, Engine.Objects().Count(o => o.name == "Floor(Clone)"));
        Assert.Equal(0, Engine.exceptions);
    }
}
