/*
 * Build makes the hierarchy in a set order. First comes an inactive Prefabs root holding the cell
 * and keypad templates, then Game with the board, digit picker and menu screens, then AudioMaster,
 * StyleMaster and SettingMaster. Each component's fields are filled right after it is added, from
 * objects made earlier in the same method. UI labels (button texts, the clear field, the style
 * info and the message) are gathered in labels so StyleManager gets them. Most starting colours
 * come from the first preset.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The scene "Main" (SaveLoad.MainSceneName) built in code in place of Unity's scene file: the
/// named objects that the scripts look up, their components and the fields the inspector holds.
/// Components wake in the order they are added, so SudokuGrid comes before GameController and
/// AudioManager before StyleManager. Art and music are blank placeholders.
/// </summary>
public static class MainScene
{
    static readonly Sprite jungleWallpaper = new Sprite("JungleWallpaper");
    static readonly Sprite starWallpaper = new Sprite("StarWallpaper");
    static readonly AudioClip[] audioGroup = { new AudioClip("Music1", 3), new AudioClip("Music2", 4), new AudioClip("Music3", 6) };
    static readonly AudioClip jungleClip = new AudioClip("Jungle", 8);
    static readonly AudioClip winClip = new AudioClip("Win", 2);

    /// <summary>
    /// Index 0 is the scene's own colours, StyleManager's defaults as they stand before any theme.
    /// </summary>
    static readonly ColorData[] styles =
    {
        Preset("经典", null, false, StyleManager.DefaultNumColor, StyleManager.NumColor, StyleManager.PanelColor,
            StyleManager.HighLightColor, StyleManager.ZoneColor, StyleManager.MenuColor, StyleManager.UITextColor),
        Preset("夜间", null, false, new Color(0.9f, 0.9f, 0.9f), new Color(0.4f, 0.8f, 1f), new Color(0.1f, 0.1f, 0.15f),
            new Color(0.25f, 0.3f, 0.4f), new Color(0.18f, 0.2f, 0.25f), new Color(0.15f, 0.15f, 0.2f), new Color(0.85f, 0.85f, 0.85f)),
        Preset("暖阳", null, false, new Color(0.35f, 0.2f, 0.1f), new Color(0.9f, 0.45f, 0.1f), new Color(0.95f, 0.6f, 0.2f),
            new Color(1f, 0.9f, 0.7f), new Color(1f, 0.97f, 0.9f), new Color(1f, 0.95f, 0.85f), new Color(0.45f, 0.3f, 0.2f)),
        Preset("丛林", jungleWallpaper, true, new Color(0.1f, 0.25f, 0.1f), new Color(0.2f, 0.6f, 0.2f), new Color(0.15f, 0.4f, 0.15f),
            new Color(0.75f, 0.95f, 0.7f), new Color(0.95f, 1f, 0.95f), new Color(0.9f, 1f, 0.9f), new Color(0.2f, 0.35f, 0.2f)),
        Preset("星空", starWallpaper, false, new Color(0.95f, 0.95f, 1f), new Color(1f, 0.85f, 0.4f), new Color(0.08f, 0.1f, 0.3f),
            new Color(0.3f, 0.35f, 0.6f), new Color(0.15f, 0.18f, 0.4f), new Color(0.12f, 0.14f, 0.35f), new Color(0.9f, 0.9f, 1f)),
    };

    static List<Text> labels;

    /// <summary>
    /// The seven colours must come in the order default number, number, panel, highlight, zone,
    /// menu and UI text; fewer than seven throws. hasWallpaper is simply whether a sprite was
    /// given.
    /// </summary>
    static ColorData Preset(string name, Sprite wallpaper, bool isJungle, params Color[] c)
    {
        return new ColorData
        {
            styleName = name, defaultNumColor = c[0], numColor = c[1], panelColor = c[2], highLightColor = c[3],
            zoneColor = c[4], menuColor = c[5], UITextColor = c[6], hasWallpaper = wallpaper != null, wallpaper = wallpaper, isJungle = isJungle
        };
    }

    public static void Build()
    {
        ColorData scene = styles[0];
        labels = new List<Text>();

        GameObject prefabs = Node("Prefabs", null);
        // Kept inactive so the templates are not part of the live board; SudokuGrid and NumMenu
        // receive them through their prefab fields.
        prefabs.SetActive(false);
        GameObject numButton = Node("NumButton", prefabs.transform);
        numButton.AddComponent<NumButton>();
        Image highLight = AddImage(Node("HighLight", numButton.transform), scene.highLightColor);
        // The highlight colour with alpha 0, so a cell starts unlit; Program treats alpha above
        // 0.5 as lit.
        highLight.color = new Color(scene.highLightColor.r, scene.highLightColor.g, scene.highLightColor.b, 0);
        AddImage(Node("SelectTag", numButton.transform), scene.numColor).gameObject.SetActive(false);
        // "." marks an empty cell; Program prints it as ". ".
        AddText(Node("NumTxt", numButton.transform), ".", scene.numColor);
        AddText(Node("DefaultTxt", numButton.transform), "", scene.defaultNumColor);
        GameObject tags = Node("Tags", numButton.transform);
        // Nine mark texts named 1 to 9, all disabled. A mark shows when its Text is enabled, and
        // Program lists the enabled names.
        for (int i = 1; i <= 9; i++)
        {
            AddText(Node(i.ToString(), tags.transform), i.ToString(), scene.defaultNumColor).enabled = false;
        }
        AddText(Node("ErrorTxt", numButton.transform), "!", scene.defaultNumColor).gameObject.SetActive(false);
        GameObject numKey = Node("NumKey", prefabs.transform);
        numKey.AddComponent<Button>();
        AddImage(numKey, scene.menuColor);
        AddText(Node("Text", numKey.transform), "", scene.UITextColor);
        AddImage(Node("HighLight", numKey.transform), scene.highLightColor).gameObject.SetActive(false);

        GameObject game = Node("Game", null);
        GameObject sudokuPanel = Node("SudokuPanel", game.transform);
        Image panel = AddImage(sudokuPanel, scene.panelColor);
        SudokuGrid sudokuGrid = Node("SudokuGrid", sudokuPanel.transform).AddComponent<SudokuGrid>();
        sudokuGrid.numBtnPrefab = numButton;
        // Zone0 to Zone8 under SudokuGrid. The same images go to sudokuGrid.zones as transforms
        // and to styleManager.zones as images, and Program reads zones[0]'s colour as the zone
        // colour.
        Image[] zones = Enumerable.Range(0, 9).Select(i => AddImage(Node("Zone" + i, sudokuGrid.transform), scene.zoneColor)).ToArray();
        sudokuGrid.zones = zones.Select(z => z.transform).ToArray();
        sudokuGrid.sudokuGridShadow = AddImage(Node("Shadow", sudokuPanel.transform), new Color(0, 0, 0, 0.3f));

        GameObject lpGridObject = Node("LPGrid", Node("LPParent", sudokuPanel.transform).transform);
        // The picker starts shrunk to nothing; Program reports it open once its scale passes 0.01.
        lpGridObject.transform.localScale = Vector3.zero;
        sudokuGrid.lpgrid = lpGridObject.AddComponent<LPGrid>();
        LPColor lpColor = lpGridObject.AddComponent<LPColor>();
        Image lpBase = AddImage(Node("Base", lpGridObject.transform), scene.numColor);
        // texts holds the digit texts in order, so index 0 is digit 1; each digit object is named
        // by its number, which is how "hover N" finds it.
        lpColor.texts = Enumerable.Range(1, 9).Select(i =>
        {
            GameObject digit = Node(i.ToString(), lpGridObject.transform);
            digit.AddComponent<LPNumButton>();
            return AddText(digit, i.ToString(), scene.zoneColor);
        }).ToArray();

        GameObject menuObject = Node("Menu", sudokuPanel.transform);
        Menu menu = menuObject.AddComponent<Menu>();
        menu.NumMenu = Screen("NumMenu", menuObject, scene, true);
        menu.NumMenu.AddComponent<NumMenu>().menuNumBtnPrefab = numKey;
        // Has no components, so Program's Items lists what sits under it rather than the node
        // itself.
        Node("NumBtn", menu.NumMenu.transform);
        AddButton("MenuBtn", menu.NumMenu, "菜单");
        // TagBtn gets its own hidden HighLight child, which Items reports as "(lit)" when active.
        AddImage(Node("HighLight", AddButton("TagBtn", menu.NumMenu, "标记").transform), scene.highLightColor).gameObject.SetActive(false);
        menu.clearNumField = Node("ClearNumField", menu.NumMenu.transform);
        menu.clearNumField.AddComponent<ClearNumField>();
        labels.Add(AddText(menu.clearNumField, "清除", scene.UITextColor));
        // Hidden at start, and GameObject.Find skips inactive objects, so "hover clear" finds
        // nothing until the field is shown.
        menu.clearNumField.SetActive(false);

        menu.MainMenu = Screen("MainMenu", menuObject, scene, false, "BackBtn", "返回", "NewGameBtn", "新游戏", "RestartBtn", "重新开始",
            "StyleBtn", "主题", "AboutBtn", "关于", "MuteBtn", "静音", "DeleteBtn", "删除存档");
        menu.MainMenu.AddComponent<MainMenu>();
        menu.LevelMenu = Screen("LevelMenu", menuObject, scene, false, "Level1Btn", "入门", "Level2Btn", "简单", "Level3Btn", "中等",
            "Level4Btn", "困难", "BackBtn", "返回");
        menu.LevelMenu.AddComponent<LevelMenu>();
        menu.StyleMenu = Screen("StyleMenu", menuObject, scene, false, "BackBtn", "返回", "CustomBtn", "自定义", "LastBtn", "上一个",
            "NextBtn", "下一个");
        menu.StyleMenu.AddComponent<StyleMenu>();
        labels.Add(AddText(Node("StyleInfoTxt", Node("StyleInfo", menu.StyleMenu.transform).transform), "", scene.UITextColor));
        // Buttons named after each ColorTypeEnum name, with the name doubling as the label:
        // SelectMany turns each name into a pair such as "ZoneColor", "ZoneColor", and CustomMenu
        // finds the button by the same ToString name.
        menu.CustomMenu = Screen("CustomMenu", menuObject, scene, false, System.Enum.GetNames(typeof(ColorTypeEnum))
            .SelectMany(n => new[] { n, n }).Concat(new[] { "BackBtn", "返回" }).ToArray());
        menu.CustomMenu.AddComponent<CustomMenu>();
        foreach (string slider in new[] { "HSlider", "SSlider", "VSlider" })
        {
            // Names CustomMenu looks up; the sliders keep the default 0 to 1 range.
            Node(slider, menu.CustomMenu.transform).AddComponent<Slider>();
        }
        menu.AboutMenu = Screen("AboutMenu", menuObject, scene, false, "BackBtn", "返回", "LinkBtn", "作者主页");
        menu.AboutMenu.AddComponent<AboutMenu>();
        menu.WinMenu = Screen("WinMenu", menuObject, scene, false, "NewGameBtn", "新游戏");
        menu.WinMenu.AddComponent<WinMenu>();

        labels.Add(AddText(Node("ShowText", sudokuPanel.transform), "", scene.UITextColor));
        AddImage(Node("WinMask", sudokuPanel.transform), new Color(1, 1, 1, 0.5f)).gameObject.SetActive(false);
        GameController gameController = game.AddComponent<GameController>();
        gameController.mask = AddImage(Node("Mask", game.transform), Color.black);
        gameController.sudokuGrid = sudokuGrid;

        GameObject audioMaster = Node("AudioMaster", null);
        audioMaster.AddComponent<AudioSource>();
        AudioManager audioManager = audioMaster.AddComponent<AudioManager>();
        audioManager.audioGroup = audioGroup;
        audioManager.jungleClip = jungleClip;
        audioManager.winClip = winClip;

        GameObject styleMaster = Node("StyleMaster", null);
        StyleManager styleManager = styleMaster.AddComponent<StyleManager>();
        styleManager.styles = styles;
        styleManager.wallPaper = AddImage(Node("Wallpaper", styleMaster.transform), Color.white);
        // Hidden at start, so Program prints "none" for the wallpaper until it is shown.
        styleManager.wallPaper.gameObject.SetActive(false);
        styleManager.panel = panel;
        styleManager.lpGrid = lpBase;
        styleManager.zones = zones;
        // Taken from Menu's direct children, which by now are the seven screens built above, each
        // with the background Image that Screen gives it. A screen added after this line would be
        // missing from the array.
        styleManager.menu = menuObject.transform.Cast<Transform>().Select(t => t.GetComponent<Image>()).ToArray();
        styleManager.uiIcon = new Image[0];
        // A copy of the labels gathered so far, so a label made after this line would not be in
        // it. The cell, mark and key texts are never added.
        styleManager.uiText = labels.ToArray();

        Node("SettingMaster", null).AddComponent<SettingManager>();
    }

    static GameObject Node(string name, Transform parent)
    {
        GameObject go = new GameObject(name);
        go.transform.parent = parent;
        return go;
    }

    static Image AddImage(GameObject go, Color color)
    {
        Image image = go.AddComponent<Image>();
        image.color = color;
        return image;
    }

    static Text AddText(GameObject go, string text, Color color)
    {
        Text t = go.AddComponent<Text>();
        t.text = text;
        t.color = color;
        return t;
    }

    static Button AddButton(string name, GameObject parent, string label)
    {
        GameObject go = Node(name, parent.transform);
        // The label lives on a child named Text in the first preset's UI colour; the Button
        // component is returned, not the label.
        labels.Add(AddText(Node("Text", go.transform), label, styles[0].UITextColor));
        return go.AddComponent<Button>();
    }

    /// <summary>
    /// A screen under Menu with its background and buttons, given as name and label pairs.
    /// </summary>
    static GameObject Screen(string name, GameObject menu, ColorData scene, bool active, params string[] buttons)
    {
        GameObject screen = Node(name, menu.transform);
        AddImage(screen, scene.menuColor);
        // Names and labels alternate, so i steps by two: ("BackBtn", "返回") makes one button. An
        // odd count throws at buttons[i + 1].
        for (int i = 0; i < buttons.Length; i += 2)
        {
            AddButton(buttons[i], screen, buttons[i + 1]);
        }
        // Set after the buttons exist, so the whole screen hides at once; only NumMenu is built
        // active.
        screen.SetActive(active);
        return screen;
    }
}
