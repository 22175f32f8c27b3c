// The start: a console host that does Unity's part for the scene "Main". It loads the scene, runs
// frames, delivers the user's commands (one a line on standard input) as taps and clicks, and
// prints what the screen shows. The first argument, if given, is the PlayerPrefs file.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

static class Program
{
    const string Panel = "Game/SudokuPanel/";
    /// <summary>
    /// The digit picker; its digits are children named 1 to 9, so "hover 3" looks up LPGridPath +
    /// "/3".
    /// </summary>
    const string LPGridPath = Panel + "LPParent/LPGrid";
    static readonly Action<EventTrigger, PointerEventData> Down = (t, e) => t.OnPointerDown(e), Up = (t, e) => t.OnPointerUp(e),
        Enter = (t, e) => t.OnPointerEnter(e), Exit = (t, e) => t.OnPointerExit(e);
    /// <summary>
    /// Pointer state carried between commands: held is the cell pressed by hold and still waiting
    /// for release, and hovered is the picker digit or clear field the pointer is over, or null.
    /// </summary>
    static GameObject held, hovered;

    static void Main(string[] args)
    {
        // Set before the scene is loaded, so anything the scene reads from PlayerPrefs while
        // starting comes from the given file.
        if (args.Length > 0)
        {
            PlayerPrefs.FilePath = args[0];
        }
        Host.RegisterScene(SaveLoad.MainSceneName, MainScene.Build);
        Host.LoadScene(SaveLoad.MainSceneName);
        Host.Run(0.5f);
        Console.WriteLine("Sudoku: type show to see the screen; tap R C, hold R C, hover N|clear, leave, release, click PATH, slide PATH V, wait S, quit.");
        string line;
        while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
        {
            string[] a = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            try
            {
                if (a.Length > 0 && Command(a))
                {
                    // A quarter second of frames after each input, so the game has reacted before
                    // the next line is read.
                    Host.Run(0.25f);
                }
            }
            catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException || e is ArgumentException)
            {
                // Reached on bad input: a missing word indexes past a, a non-number fails to
                // parse, an unknown command throws ArgumentException, and a cell such as "tap 9 0"
                // falls outside numBtn. The line is echoed and reading goes on, but other
                // exception types still end the program.
                Console.WriteLine("? " + line);
            }
        }
        Host.Quit();
    }

    /// <summary>Carries out one command; true when it was the user's input, after which a moment passes.</summary>
    static bool Command(string[] a)
    {
        switch (a[0])
        {
            case "tap":
                GameObject cell = Cell(a);
                // Press and lift with no frames between them, so the game sees a short tap on that
                // cell.
                Host.Pointer(cell, Down);
                Host.Pointer(cell, Up);
                return true;
            case "hold":
                held = Cell(a);
                Host.Pointer(held, Down);
                // Keeps the press down through 0.3 s of frames before returning. It returns false
                // because that time has already passed, and held lets release lift the cell later.
                Host.Run(0.3f);
                return false;
            case "hover":
                // Moving to a digit only exits the previous target, so the pointer stays inside
                // the picker; moving to clear also exits the LPGrid object itself. "hover 4" finds
                // LPGrid/4 and "hover clear" finds ClearNumField. A target that GameObject.Find
                // cannot reach stays null and gets no events.
                Leave(a[1] == "clear");
                hovered = GameObject.Find(a[1] == "clear" ? Panel + "Menu/NumMenu/ClearNumField" : LPGridPath + "/" + int.Parse(a[1]));
                Send(hovered, Enter);
                return true;
            case "leave":
                Leave(true);
                return true;
            case "release":
                // Lifts the pointer from the held cell, not from the hovered target. Both are then
                // forgotten, and with no earlier hold nothing is sent.
                Send(held, Up);
                held = hovered = null;
                return true;
            case "click":
                Button button = Find(a[1])?.GetComponent<Button>();
                if (button != null)
                {
                    Host.Click(button);
                }
                return true;
            case "slide":
                Slider slider = Find(a[1])?.GetComponent<Slider>();
                if (slider != null)
                {
                    Host.Slide(slider, float.Parse(a[2], CultureInfo.InvariantCulture));
                }
                return true;
            case "wait":
                Host.Run(float.Parse(a[1], CultureInfo.InvariantCulture));
                return false;
            case "show":
                Show();
                return false;
        }
        throw new ArgumentException(a[0]);
    }

    static GameObject Cell(string[] a)
    {
        // Row first, then column, matching Show's layout: "tap 2 5" presses numBtn[2, 5], the cell
        // in row 2 under column heading 5.
        return Grid().numBtn[int.Parse(a[1]), int.Parse(a[2])].gameObject;
    }

    static SudokuGrid Grid()
    {
        return GameObject.Find(Panel + "SudokuGrid").GetComponent<SudokuGrid>();
    }

    static GameObject Find(string path)
    {
        GameObject found = GameObject.Find(path);
        if (found == null)
        {
            Console.WriteLine("no active object " + path);
        }
        return found;
    }

    static void Send(GameObject target, Action<EventTrigger, PointerEventData> send)
    {
        if (target != null)
        {
            Host.Pointer(target, send);
        }
    }

    /// <summary>Moves the pointer off what it is on; off the picker too when it goes elsewhere.</summary>
    static void Leave(bool offPicker)
    {
        Send(hovered, Exit);
        if (offPicker)
        {
            Send(GameObject.Find(LPGridPath), Exit);
        }
        hovered = null;
    }

    static void Show()
    {
        SudokuGrid grid = Grid();
        // Each cell prints as three characters: the selection mark, then the value and its marker.
        // The lit column on the right holds one # or . per cell.
        Console.WriteLine("     0  1  2    3  4  5    6  7  8      lit  (5 given, 5' yours, 5! error, * marks, > selected)");
        List<string> marks = new List<string>();
        for (int r = 0; r < 9; r++)
        {
            string row = r + "  ", lit = "";
            for (int c = 0; c < 9; c++)
            {
                Transform cell = grid.numBtn[r, c].transform;
                Text given = cell.Find("DefaultTxt").GetComponent<Text>(), num = cell.Find("NumTxt").GetComponent<Text>();
                // Tag names are the digits 1 to 9, so a cell marked with 1, 3 and 7 yields "137";
                // only tags that are both active and enabled count.
                string tagged = string.Concat(cell.Find("Tags").Cast<Transform>().Where(t => t.gameObject.activeInHierarchy && t.GetComponent<Text>().enabled).Select(t => t.name));
                // Given digits win, then marks, then the player's number. NumTxt holds "." for an
                // empty cell, so an empty cell shows ". ", a given 5 shows "5 " and a player's 7
                // shows "7'".
                string text = given.enabled ? given.text + " " : tagged != "" ? "* " : num.text + (num.text == "." ? " " : "'");
                if (cell.Find("ErrorTxt").gameObject.activeSelf)
                {
                    // An error keeps the first character and swaps the marker, so "7'" becomes
                    // "7!".
                    text = text[0] + "!";
                }
                if (tagged != "")
                {
                    marks.Add("r" + r + "c" + c + " " + tagged);
                }
                row += (c % 3 == 0 && c > 0 ? "| " : "") + (cell.Find("SelectTag").gameObject.activeSelf ? ">" : " ") + text;
                // A cell counts as lit when its HighLight image is more than half opaque; the
                // scene starts it at alpha 0.
                lit += cell.Find("HighLight").GetComponent<Image>().color.a > 0.5f ? "#" : ".";
            }
            Console.WriteLine(row + "    " + lit);
        }
        if (marks.Count > 0)
        {
            Console.WriteLine("marks: " + string.Join(", ", marks));
        }
        Transform panel = GameObject.Find("Game/SudokuPanel").transform;
        string message = panel.Find("ShowText").GetComponent<Text>().text;
        Console.WriteLine("message: " + (message == "" ? "-" : message));
        foreach (Transform screen in panel.Find("Menu"))
        {
            if (screen.gameObject.activeSelf)
            {
                Console.WriteLine("screen " + screen.name + ": " + string.Join(" ", Items(screen)));
            }
        }
        // The picker starts at scale zero, so any scale above 0.01 counts as open.
        if (panel.Find("LPParent/LPGrid").localScale.x > 0.01f)
        {
            Console.WriteLine("picker: open");
        }
        if (panel.Find("WinMask").gameObject.activeSelf)
        {
            Console.WriteLine("win mask: shown");
        }
        Image wallpaper = GameObject.Find("StyleMaster").transform.Find("Wallpaper").GetComponent<Image>();
        Console.WriteLine("theme: panel " + panel.GetComponent<Image>().color + ", zones " + grid.zones[0].GetComponent<Image>().color
            + ", wallpaper " + (wallpaper.gameObject.activeSelf && wallpaper.sprite != null ? wallpaper.sprite.name : "none"));
        AudioSource audio = GameObject.Find("AudioMaster").GetComponent<AudioSource>();
        // The clip is named only while it plays. Mute is reported separately, since a muted source
        // can still be playing.
        Console.WriteLine("music: " + (audio.isPlaying ? audio.clip.name + (audio.loop ? " (loop)" : "") : "none") + (audio.mute ? ", muted" : ""));
    }

    /// <summary>The buttons, sliders and texts that a screen shows.</summary>
    static IEnumerable<string> Items(Transform parent)
    {
        // Walks direct children and skips inactive ones with their subtrees. A child with no
        // Button, Slider or Text is treated as a container and walked in turn, so StyleInfo yields
        // its StyleInfoTxt.
        foreach (Transform t in parent)
        {
            if (!t.gameObject.activeSelf)
            {
                continue;
            }
            Text text = t.GetComponent<Text>();
            if (t.GetComponent<Button>() != null)
            {
                Transform lit = t.Find("HighLight");
                // The label is the first Text under the button; "(lit)" is added when a HighLight
                // child is active, as on TagBtn.
                yield return t.name + "[" + t.GetComponentInChildren<Text>().text + "]" + (lit != null && lit.gameObject.activeSelf ? "(lit)" : "");
            }
            else if (t.GetComponent<Slider>() != null)
            {
                yield return t.name + "=" + t.GetComponent<Slider>().value.ToString("0.00", CultureInfo.InvariantCulture);
            }
            else if (text != null)
            {
                yield return t.name + "[" + text.text + "]";
            }
            else
            {
                foreach (string item in Items(t))
                {
                    yield return item;
                }
            }
        }
    }
}
