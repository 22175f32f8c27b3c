/*
 * Plays the Main scene through the Game helpers: each test starts with Launch on empty
 * PlayerPrefs, reaches a menu by the pad's MenuBtn and then the main menu's buttons, and checks
 * saved keys, shown text and colours, audio and Host.Errors. Tests that call Relaunch check what a
 * setting keeps across a new run, read back from the same prefs file.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Game;

/// <summary>What the menus do, played through the scene as the Player plays them.</summary>
public class MenuTests
{
    const string Main = Screens + "MainMenu/", Style = Screens + "StyleMenu/", Custom = Screens + "CustomMenu/";

    /// <summary>
    /// The panel colour is the visible sign of which theme is applied.
    /// </summary>
    static Color Panel => GameObject.Find("Game/SudokuPanel").GetComponent<Image>().color;

    static void OpenStyles()
    {
        Click(Pad + "MenuBtn");
        Click(Main + "StyleBtn");
    }

    [Fact]
    public void NewGameFromTheMainMenuReloadsAtTheChosenLevel()
    {
        Launch();
        int[,] old = Saved(SaveLoad.SudokuKey);
        Click(Pad + "MenuBtn");
        Click(Main + "NewGameBtn");

        Click(Screens + "LevelMenu/Level1Btn");

        // Choosing a level stops the music and saves the level at once; the new board only appears
        // later.
        Assert.False(Audio.isPlaying);
        Assert.Equal(1, SaveLoad.LoadInt(SaveLoad.LevelKey, 0));
        // One second on, the level menu is still shown; half a second more and the pad is back
        // with a fresh 42-clue puzzle, matching level 1 in the core tests, and the music plays
        // again.
        Host.Run(1);
        Assert.True(Active(Screens + "LevelMenu"));
        Host.Run(0.5f);
        Assert.True(Active(Pad.TrimEnd('/')));
        Assert.NotEqual(old, Saved(SaveLoad.SudokuKey));
        Assert.Equal(42, Enumerable.Range(0, 81).Count(i => Saved(SaveLoad.SudokuKey)[i / 9, i % 9] != 0));
        Assert.Equal(42, Enumerable.Range(0, 81).Count(i => Shown(i / 9, i % 9) != "."));
        Assert.True(Audio.isPlaying);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void RestartKeepsOnlyTheGivenDigits()
    {
        Launch();
        var (r, c) = Empty();
        // The first two empty cells: one gets a digit, the other gets tag 6 once TagBtn switches
        // the pad to tagging.
        var (mr, mc) = Empty(1);
        Enter(r, c, 3);
        Click(Pad + "TagBtn");
        Tap(mr, mc);
        Key(6);
        Click(Pad + "MenuBtn");

        Click(Main + "RestartBtn");

        Assert.True(Active(Pad.TrimEnd('/')));
        Assert.Equal(".", Shown(r, c));
        Assert.False(Cell(mr, mc).Find("Tags/6").GetComponent<Text>().enabled);
        // A cell's tag key is TagKey followed by its row and column.
        Assert.False(PlayerPrefs.HasKey(SaveLoad.TagKey + mr + mc));
        // After a restart the drawn grid matches the puzzle again.
        Assert.Equal(Saved(SaveLoad.SudokuKey), Saved(SaveLoad.DrawSudokuKey));
    }

    [Fact]
    public void ThemesWrapShowTheirLabelAndComeBackAtTheNextStart()
    {
        Launch();
        OpenStyles();
        Assert.Equal("1/5 经典", Text(Style + "StyleInfo/StyleInfoTxt"));

        // Five themes wrap: LastBtn from the first gives the fifth, and NextBtn from there gives
        // the first again, which shows no wallpaper.
        Click(Style + "LastBtn");
        Assert.Equal("5/5 星空", Text(Style + "StyleInfo/StyleInfoTxt"));
        Assert.Equal("StarWallpaper", GameObject.Find("StyleMaster/Wallpaper").GetComponent<Image>().sprite.name);
        Click(Style + "NextBtn");
        Assert.Equal("1/5 经典", Text(Style + "StyleInfo/StyleInfoTxt"));
        Assert.False(Active("StyleMaster/Wallpaper"));

        Click(Style + "BackBtn");
        Click(Main + "StyleBtn");
        // Two steps back from the first theme reach the fourth, whose looping clip plays.
        Click(Style + "LastBtn");
        Click(Style + "LastBtn");
        Assert.Equal("4/5 丛林", Text(Style + "StyleInfo/StyleInfoTxt"));
        Assert.Equal(("Jungle", true, true), (Audio.clip.name, Audio.loop, Audio.isPlaying));
        Color jungle = Panel;
        // The fourth theme sits at index 3 of the styles list.
        Assert.Equal(jungle, GameObject.Find("StyleMaster").GetComponent<StyleManager>().styles[3].panelColor);
        Assert.Empty(Host.Errors);

        Relaunch();
        Assert.Equal(jungle, Panel);
        Assert.Equal("Jungle", Audio.clip.name);
    }

    [Fact]
    public void CustomColoursStartGreyAndAreSetAppliedAndKept()
    {
        Launch();
        OpenStyles();

        Click(Style + "CustomBtn");
        // Opening the custom theme turns the panel to mid-grey.
        Assert.Equal(new Color(0.5f, 0.5f, 0.5f), Panel);
        Click(Custom + "ZoneColor");
        // The zone colour picker opens with value at 1.
        Assert.Equal(1, GameObject.Find(Custom + "VSlider").GetComponent<Slider>().value);
        foreach (var (slider, value) in new[] { ("HSlider", 0.6f), ("SSlider", 0.5f), ("VSlider", 0.9f) })
        {
            Host.Slide(GameObject.Find(Custom + slider).GetComponent<Slider>(), value);
        }

        // Setting hue, saturation and value to 0.6, 0.5 and 0.9 colours Zone4 as HSVToRGB gives
        // for those three.
        Color zone = Color.HSVToRGB(0.6f, 0.5f, 0.9f);
        Assert.Equal(zone, GameObject.Find("Game/SudokuPanel/SudokuGrid/Zone4").GetComponent<Image>().color);
        Click(Custom + "BackBtn");
        // Leaving the custom menu labels the theme as custom.
        Assert.Equal("自定义主题", Text(Style + "StyleInfo/StyleInfoTxt"));

        Relaunch();
        Assert.Equal(zone, GameObject.Find("Game/SudokuPanel/SudokuGrid/Zone4").GetComponent<Image>().color);
        // After a new run the zone colour is kept and the panel stays grey.
        Assert.Equal(new Color(0.5f, 0.5f, 0.5f), Panel);
    }

    [Fact]
    public void MuteIsKeptAtTheNextStart()
    {
        Launch();
        Click(Pad + "MenuBtn");

        Click(Main + "MuteBtn");
        Assert.True(Audio.mute);

        Relaunch();
        Assert.True(Audio.mute);
        Click(Pad + "MenuBtn");
        Click(Main + "MuteBtn");
        // A second press unmutes, so the button toggles.
        Assert.False(Audio.mute);
    }

    [Fact]
    public void DeleteAllStartsAfresh()
    {
        Launch();
        var (r, c) = Empty();
        Enter(r, c, 8);
        OpenStyles();
        // Moving to the next theme stores a style index, so the deletion below has one to remove.
        Click(Style + "NextBtn");
        Click(Style + "BackBtn");
        int[,] old = Saved(SaveLoad.SudokuKey);

        Click(Main + "DeleteBtn");

        // Deleting all draws a new puzzle, resets the drawn grid to it and clears the style index.
        Assert.NotEqual(old, Saved(SaveLoad.SudokuKey));
        Assert.Equal(Saved(SaveLoad.SudokuKey), Saved(SaveLoad.DrawSudokuKey));
        Assert.False(PlayerPrefs.HasKey(SaveLoad.StyleIndexKey));
        Assert.True(Active(Pad.TrimEnd('/')));
    }

    [Fact]
    public void AboutGoesBackAndOpensTheLink()
    {
        Launch();
        Click(Pad + "MenuBtn");
        Click(Main + "AboutBtn");
        // The link press is seen as an "OpenURL" line on the console, so output is captured and
        // restored in finally, even if the click fails.
        StringWriter output = new StringWriter();
        TextWriter console = System.Console.Out;
        System.Console.SetOut(output);
        try
        {
            Click(Screens + "AboutMenu/LinkBtn");
        }
        finally
        {
            System.Console.SetOut(console);
        }
        Assert.Contains("OpenURL https://profile.example/u/1000000001", output.ToString());

        // Back returns to the main menu.
        Click(Screens + "AboutMenu/BackBtn");
        Assert.True(Active(Screens + "MainMenu"));
    }
}
