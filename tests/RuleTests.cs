/*
 * Checks three rules of the game through its own entry points: SaveLoad reads back only values it
 * wrote itself unless the check is switched off, ReadCSV returns fixed row counts, and paged views
 * cannot be dragged past their ends.
 */
using UnityEngine;
using Xunit;

/// <summary>The rules the jobs rest on: the save check, the CSV reader and the page bounds.</summary>
public class RuleTests : GameTest
{
    [Fact]
    public void SaveLoadReadsBackOnlyValuesItSavedItself()
    {
        SaveLoad.SetInt("i", 42);
        SaveLoad.SetFloat("f", 1.5f);
        SaveLoad.SetString("s", "12:3:1");
        Assert.Equal((42, 1.5f, "12:3:1"), (SaveLoad.GetInt("i"), SaveLoad.GetFloat("f"), SaveLoad.GetString("s")));

        // Writing the same keys straight through PlayerPrefs goes around SaveLoad, so its checked
        // reads fall back to 0, 0f and the empty string.
        PlayerPrefs.SetInt("i", 43);
        PlayerPrefs.SetFloat("f", 2.5f);
        PlayerPrefs.SetString("s", "12:3:2");
        Assert.Equal((0, 0f, ""), (SaveLoad.GetInt("i"), SaveLoad.GetFloat("f"), SaveLoad.GetString("s")));
        // Passing false skips the check, so the raw value 43 comes through.
        Assert.Equal(43, SaveLoad.GetInt("i", false));
    }

    [Fact]
    public void ReadCSVDropsShortLinesAndTheHeader()
    {
        SaveGame(1);
        StartMain();
        string[] rows = Manager.ReadCSV("state", 1);
        Assert.Equal(12, rows.Length);
        Assert.Equal("1,1,1", rows[0]);
        Assert.Equal(33, Manager.ReadCSV("text", 20).Length);
    }

    /// <summary>A slow drag bounces back at the ends; a fast flick is turned back where the page would change.</summary>
    [Theory]
    [InlineData(300)]
    [InlineData(1000)]
    public void PagesStopAtTheFirstAndLast(float dx)
    {
        StartMain();
        // Dragging right on page 1 would go before the first page, so it must stay there at both
        // speeds.
        Host.Drag("BG", dx);
        Host.Wait(1);
        Assert.Equal(("help_01", "num1"), (SpriteOf("InfoPanel"), SpriteOf("LNum_info")));
        Host.Touch("Next_info");
        Host.Wait(1);
        Host.Touch("Next_info");
        Host.Wait(1);
        Host.Drag("BG", -dx);
        Host.Wait(1);
        Assert.Equal(("help_03page", "num3"), (SpriteOf("InfoPanel"), SpriteOf("LNum_info")));
        Assert.True(Manager.isDialogShow);

        Restart();
        Touch("CollectionBtn");
        // A rightward drag on the first collection entry must leave the same hamster shown.
        Assert.False(Shown("Prev_col"));
        Host.Drag("SlideArea", dx);
        Host.Wait(1);
        Assert.Equal("Plain Ham", Text("HamsterName"));
    }
}
