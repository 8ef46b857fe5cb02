using System;
using UnityEngine;
using Xunit;

// The game and the engine's stand-in keep static state, so the tests stand in one class and run one at a time.
public class GameTests
{
    public GameTests()
    {
        PlayerPrefs.DeleteAll();
    }

    [Fact]
    public void DataManagerSavesProgressAndStatistics()
    {
        var data = new DataManager();
        Assert.Equal(new DateTime(), data.GetLastPlayDate());
        data.SetLastPlayDate(new DateTime(2026, 12, 10, 15, 30, 0));
        data.IncrementNumberOfTry();
        data.IncrementNumberOfTry();
        data.IncrementPlayTime(1.5f);
        data.SetCompletion("6x6", 3);
        data.SetCompletion("6x6", 2);
        data.SetLevelCount("7x7", 4);
        data.SetLevelCount("7x7", 1);
        Assert.Equal(new DateTime(2026, 12, 10), data.GetLastPlayDate());
        Assert.Equal(2, data.GetNumberOfTry());
        Assert.Equal(1.5f, data.GetPlayTime());
        Assert.Equal(3, data.GetCompletion("6x6"));
        Assert.Equal(0, data.GetCompletion("7x7"));
        Assert.Equal(4, data.GetLevelCount("7x7"));
        Assert.Equal(0, data.GetLevelCount("6x6"));

        data.ResetData();
        Assert.Equal(0, data.GetCompletion("6x6"));
        Assert.Equal(0, data.GetNumberOfTry());
        Assert.Equal(new DateTime(), data.GetLastPlayDate());
    }
}
