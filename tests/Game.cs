using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Plays the scene "Main" as the Player does: loads it, steps frames, sends taps and clicks.
/// </summary>
static class Game
{
    public const string Screens = "Game/SudokuPanel/Menu/";
    public const string Pad = Screens + "NumMenu/";

    /// <summary>A first launch with no saved preferences.</summary>
    public static void Launch()
    {
        PlayerPrefs.DeleteAll();
        Relaunch();
    }

    /// <summary>Quits, then starts again from the saved file, as a new run of the Player.</summary>
    public static void Relaunch()
    {
        Host.Quit();
        PlayerPrefs.FilePath = PlayerPrefs.FilePath;
        GameController.gameNum = 0;
        Host.Errors.Clear();
        Host.RegisterScene(SaveLoad.MainSceneName, MainScene.Build);
        Host.LoadScene(SaveLoad.MainSceneName);
        Host.Run(0.5f);
    }

    public static Transform Cell(int r, int c) => GameObject.Find("Game/SudokuPanel/SudokuGrid").GetComponent<SudokuGrid>().numBtn[r, c].transform;

    public static int[,] Saved(string key) => SaveLoad.LoadSudoku(key);

    /// <summary>What the cell shows: its given digit, the player's digit or ".".</summary>
    public static string Shown(int r, int c)
    {
        Text given = Cell(r, c).Find("DefaultTxt").GetComponent<Text>();
        return given.enabled ? given.text : Cell(r, c).Find("NumTxt").GetComponent<Text>().text;
    }

    public static bool Lit(int r, int c) => Cell(r, c).Find("HighLight").GetComponent<Image>().color.a > 0.5f;

    public static bool Active(string path) => GameObject.Find(path) != null;

    public static string Text(string path) => GameObject.Find(path).GetComponent<Text>().text;

    public static void Tap(int r, int c)
    {
        Host.Pointer(Cell(r, c).gameObject, (t, e) => t.OnPointerDown(e));
        Host.Pointer(Cell(r, c).gameObject, (t, e) => t.OnPointerUp(e));
        Host.Run(0.25f);
    }

    public static void Pointer(string path, System.Action<EventTrigger, PointerEventData> send)
    {
        Host.Pointer(GameObject.Find(path), send);
        Host.Run(0.25f);
    }

    public static void Click(string path)
    {
        GameObject button = GameObject.Find(path);
        Assert.True(button != null, path + " is not shown");
        Host.Click(button.GetComponent<Button>());
        Host.Run(0.25f);
    }

    public static void Key(int digit) => Click(Pad + "NumBtn/" + digit);

    public static void Enter(int r, int c, int digit)
    {
        Tap(r, c);
        Key(digit);
    }

    /// <summary>The skip-th cell that the puzzle leaves empty.</summary>
    public static (int r, int c) Empty(int skip = 0)
    {
        int[,] puzzle = Saved(SaveLoad.SudokuKey);
        return Enumerable.Range(0, 81).Where(i => puzzle[i / 9, i % 9] == 0).Select(i => (i / 9, i % 9)).ElementAt(skip);
    }

    public static AudioSource Audio => GameObject.Find("AudioMaster").GetComponent<AudioSource>();
}
