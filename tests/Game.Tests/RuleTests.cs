// Rule tests of the parts the jobs rest on, through the game's own classes.
using System.Collections.Generic;
using Xunit;

public class TableTests
{
    [Fact]
    public void TableDataKeysRowsByFirstCellAndFindsRowsByColumns()
    {
        // TestTable holds three rows keyed by their first cell; a quoted cell keeps its comma, as
        // in the name of the row keyed "2".
        Support.Boot();
        var table = new TableData();
        table.Load("TestTable");

        Assert.Equal(3, table.GetRowCount());
        Assert.Equal("ice, cold", table.GetData("2", "name"));
        // An unknown row gives null from GetRow and an empty string from GetData, whatever the
        // column; a known row with an unknown column throws KeyNotFoundException instead.
        Assert.Null(table.GetRow("9"));
        Assert.Equal(string.Empty, table.GetData("9", "nothing"));
        Assert.Throws<KeyNotFoundException>(() => table.GetData("1", "nothing"));

        // A row must match every column-value pair: type 2 with lv 1 leaves only the fire row, and
        // empty arrays match all three rows.
        var rows = table.GetRowsByColumn(new[] { "type", "lv" }, new[] { "2", "1" });
        Assert.Equal("fire", Assert.Single(rows)["name"]);
        Assert.Equal(3, table.GetRowsByColumn(new string[0], new string[0]).Count);
    }

    [Fact]
    public void CsvKeepsQuotedCommasQuotesAndLineBreaksAndSkipsBlankLines()
    {
        // Traced: "b,c" keeps its comma, the doubled quote in the third field becomes one, the
        // blank CRLF line is dropped, the quoted line break stays inside its field, and the
        // trailing comma gives an empty last field, making two rows.
        var rows = CSV.Decode("a,\"b,c\",\"d\"\"e\"\r\n\r\nx,\"two\nlines\",\n");

        Assert.Equal(2, rows.Count);
        Assert.Equal(new[] { "a", "b,c", "d\"e" }, rows[0]);
        Assert.Equal(new[] { "x", "two\nlines", "" }, rows[1]);
    }
}

public class SaveTests
{
    /// <summary>
    /// Pins the reward lists, level and stars, and zeroes GetGold so each Save's payout can be read
    /// alone.
    /// </summary>
    static void Setup(int level, int stars)
    {
        Support.Boot();
        GlobalData.PassGoldList = new List<int> { 1, 2, 5 };
        GlobalData.PassPowerList = new List<int> { 0, 1, 3 };
        GlobalData.nowLevel = level;
        GlobalData.LevelStar = stars;
        GlobalData.GetGold = 0;
    }

    [Fact]
    public void FirstClearPaysTheListRewardAndBonusAndReplaysPayOnlyTheDifference()
    {
        // The save record and PassPower are shared by the whole process, so they are cleared
        // first.
        GlobalData.save.Clear();
        GlobalData.PassPower = 0;
        Setup(2, 2);
        MineGameControl.Instance.SetCount("MinePower", 10);
        GlobalData.Save();
        // A first clear with two stars pays 2 from the gold list plus 1, and adds 1 power, taking
        // MinePower from 10 to 11.
        Assert.Equal(2 + 1, GlobalData.GetGold);
        Assert.Equal(11, (int)MineGameControl.Instance.GetCount("MinePower"));

        Setup(2, 3);
        GlobalData.Save();
        // Replaying with three stars pays only the difference 5 - 2 from the list, plus 4; power
        // rises by 3 - 1 to 13.
        Assert.Equal(5 - 2 + 4, GlobalData.GetGold);
        Assert.Equal(3 - 1, GlobalData.PassPower);
        Assert.Equal(13, (int)MineGameControl.Instance.GetCount("MinePower"));

        Setup(2, 1);
        GlobalData.Save();
        // A worse replay with one star pays nothing, leaves power at 13 and keeps the best of
        // three stars, in the stored JSON as well.
        Assert.Equal(0, GlobalData.GetGold);
        Assert.Equal(13, (int)MineGameControl.Instance.GetCount("MinePower"));
        Assert.Equal(3, GlobalData.save[2].star);
        Assert.Contains("\"star\":3", ZJFramework.StorageUtil.GetString(GlobalData.LEVEL_DATA));
    }

    [Fact]
    public void LevelOneKeepsPowerAndAPassWithNoStarsEarnsNothing()
    {
        GlobalData.save.Clear();
        GlobalData.PassPower = 0;
        Setup(1, 0);
        MineGameControl.Instance.SetCount("MinePower", 10);
        // Level 1 passed with no stars is saved as one star and leaves MinePower unchanged.
        GlobalData.Save();
        Assert.Equal(1, GlobalData.save[1].star);
        Assert.Equal(10, (int)MineGameControl.Instance.GetCount("MinePower"));

        Setup(4, 0);
        // Save(true) with no stars on level 4 saves 0 stars and pays no gold.
        GlobalData.Save(true);
        Assert.Equal(0, GlobalData.save[4].star);
        Assert.Equal(0, GlobalData.GetGold);
    }
}

public class FrameworkTests
{
    [Fact]
    public void EventManagerCallsAddedHandlersUntilTheyAreRemoved()
    {
        EventManager.Instance.Init();
        var seen = new List<int>();
        // The handler is held in a variable so RemoveEvent gets the same delegate that was added;
        // only the first trigger's 3 is seen.
        EventManager.CommonEvent handler = d => seen.Add(((CommonEventData)d).intValue);
        EventManager.Instance.AddEvent(EventName.CharacterContact, handler);
        EventManager.Instance.TriggerEvent(EventName.CharacterContact, new CommonEventData { intValue = 3 });
        EventManager.Instance.RemoveEvent(EventName.CharacterContact, handler);
        EventManager.Instance.TriggerEvent(EventName.CharacterContact, new CommonEventData { intValue = 5 });

        Assert.Equal(new[] { 3 }, seen);
    }
}
