/*
 * Applies colour themes to the sudoku grid, number pad and menus. A theme is either one entry of
 * the styles array, chosen by Index from 0 upward, or the custom theme at Index -1, whose colours
 * come from PlayerPrefs. The seven theme colours live in static fields shared with other code.
 * Each apply step copies colours into those fields before painting the target Images and Texts.
 * Init must gather the grid and pad references before a theme or single-colour setter paints them,
 * and DisInit drops them again; LoadStyle runs both around applying the saved theme on Start.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class StyleManager : MonoBehaviour
{
    /// <summary>
    /// Presets selected by Index; ChangeNextStyle and ChangeLastStyle wrap around its length.
    /// </summary>
    public ColorData[] styles;
    public SudokuGrid sudokuGrid;
    public NumMenu numMenu;
    #region //格子颜色

    public Text[] defaultNum;
    public Text[] num;
    public Image[] selectTag;
    public Image[] numHightLight;
    #endregion
    #region //菜单颜色
    public Text[] uiNumText;
    public Image[] uiHightLight;
    public Text[] lpText;
    #endregion

    #region //颜色分区
    [Header("颜色分区")]
    public Image[] menu;
    public Image[] zones;
    public Image[] uiIcon;
    public Text[] uiText;
    public Image wallPaper;
    public Image panel;
    public Image lpGrid;
    #endregion
    /// <summary>
    /// Every write persists the value under StyleIndexKey, so the last chosen theme returns on the
    /// next LoadStyle.
    /// </summary>
    public static int Index
    {
        get => index;
        set
        {
            index = value;
            SaveLoad.SaveInt(SaveLoad.StyleIndexKey, Index);
        }
    }
    /// <summary>
    /// 当前样式信息
    /// </summary>
    public string ColorDataInfo
    {
        get
        {
            if (Index < 0)
            {
                return "自定义主题";
            }
            // Presets show one-based, e.g. Index 2 of 5 reads "3/5 " followed by the style's name.
            return (Index + 1) + "/" + styles.Length + " " + styles[Index].styleName;
        }
    }
    private static int index = 0;
    #region //颜色
    public static Color DefaultNumColor = new Color(0.274509817f, 0.274509817f, 0.274509817f);
    public static Color NumColor = new Color(0.243137255f, 0.796078444f, 0.8196078f);
    public static Color PanelColor = new Color(0, 0.5137255f, 0.6235294f);
    public static Color HighLightColor = new Color(0.7686275f, 0.9882353f, 1f);
    public static Color ZoneColor = new Color(1f, 1f, 1f);
    public static Color MenuColor = new Color(1f, 1f, 1f);
    public static Color UITextColor = new Color(0.3921569f, 0.3921569f, 0.3921569f);
    /// <summary>
    /// Tag colour is the default-number colour at alpha 1 - 0.2941176, about 0.71.
    /// </summary>
    public static Color TagColor { get { return new Color(DefaultNumColor.r, DefaultNumColor.g, DefaultNumColor.b, 1 - 0.2941176f); } }
    #endregion

    private void Awake()
    {
    }

    private void Start()
    {
        LoadStyle();
        // The wallpaper scales from 1.1 back to its set size over 1.1 seconds, only when
        // GameController.gameNum is 0 and the saved index is above 2.
        if (GameController.gameNum == 0)
        {
            if (index > 2)
                wallPaper.transform.DOScale(1.1f, 1.1f).From().SetEase(Ease.OutQuad);
        }


    }

    #region //加载
    public void LoadStyle()
    {
        index = SaveLoad.LoadInt(SaveLoad.StyleIndexKey, 0);
        //0为默认 小于0为自定义 大于0为储存好的样式
        if (index == 0)
        {
            // Index 0 is the scene's own colours, preset 0. It is applied all the same, because the
            // static colours and the picker's base outlive a reload and may still hold another theme.
            Init();
            ChangeStyle(styles[0]);
            DisInit();
            return;
        }


        // A saved index past the end of styles is reset to 0 and saved; nothing is painted on this
        // load.
        if (index >= styles.Length)
        {
            Index = 0;
        }
        else
        {
            Init();
            if (index < 0)
            {
                ChangeCustomStyle();
            }
            else
            {
                ChangeStyle(styles[index]);
            }
            DisInit();
        }
    }
    #endregion

    #region //初始化对象
    public void Init()
    {
        // Objects are looked up by scene path, so these hierarchy names must stay as written.
        sudokuGrid = GameObject.Find("Game/SudokuPanel/SudokuGrid").GetComponent<SudokuGrid>();
        // Found through the panel, because the pad is hidden while a menu screen is open.
        numMenu = sudokuGrid.transform.parent.Find("Menu/NumMenu").GetComponent<NumMenu>();
        defaultNum = sudokuGrid.DefaultText;
        num = sudokuGrid.NumText;
        selectTag = sudokuGrid.SelectTag;
        numHightLight = sudokuGrid.HighLight;
        // Reads the pad's property arrays, so NumMenu must already have built its buttons in
        // Awake.
        uiNumText = numMenu.numBtnText;
        uiHightLight = numMenu.numBtnHighLight;
        lpText = lpGrid.transform.parent.GetComponent<LPColor>().texts;
    }
    /// <summary>
    /// Clears only the references gathered from the grid and pad; lpText and the inspector-assigned
    /// panel, zones, menu and UI arrays stay set.
    /// </summary>
    public void DisInit()
    {
        sudokuGrid = null;
        numMenu = null;
        defaultNum = null;
        num = null;
        selectTag = null;
        numHightLight = null;
        uiNumText = null;
        uiHightLight = null;
    }
    #endregion

    #region//设置单个颜色
    /// <summary>
    /// 设置图片颜色
    /// </summary>
    private void SetColor(Image img, Color color, bool isTransparency = false)
    {
        if (img == null)
        {
            return;
        }
        // Transparent mode takes the new RGB but keeps the image's current alpha, e.g. a highlight
        // at alpha 0.5 stays at 0.5.
        if (isTransparency)
            color = new Color(color.r, color.g, color.b, img.color.a);
        img.color = color;
    }
    /// <summary>
    /// 设置图片颜色
    /// </summary>
    private void SetColor(Image[] imgs, Color color, bool isTransparency = false)
    {
        // A null entry is skipped, but the array itself is iterated directly, which is why the
        // grid and pad arrays need Init first.
        if (isTransparency)
        {
            foreach (Image item in imgs)
            {
                if (item == null)
                    continue;
                item.color = new Color(color.r, color.g, color.b, item.color.a);
            }
        }
        else
        {
            foreach (Image item in imgs)
            {
                if (item == null)
                    continue;
                item.color = color;
            }
        }


    }
    /// <summary>
    /// 设置文字颜色
    /// </summary>
    private void SetColor(Text[] txts, Color color, bool isTransparency = false)
    {
        // Same alpha rule as the image overloads, applied to Text colours.
        if (isTransparency)
        {
            foreach (Text item in txts)
            {
                if (item == null)
                    continue;
                item.color = new Color(color.r, color.g, color.b, item.color.a);
            }
        }
        else
        {
            foreach (Text item in txts)
            {
                if (item == null)
                    continue;
                item.color = color;
            }
        }
    }
    #endregion

    #region //更换样式
    /// <summary>
    /// 使用样式
    /// </summary>
    private void ChangeStyle(ColorData data)
    {
        // Statics are updated first, so anything reading them, such as TagColor, sees the new
        // theme.
        DefaultNumColor = data.defaultNumColor;
        NumColor = data.numColor;
        PanelColor = data.panelColor;
        HighLightColor = data.highLightColor;
        ZoneColor = data.zoneColor;
        MenuColor = data.menuColor;
        UITextColor = data.UITextColor;


        SetColor(panel, PanelColor);
        SetColor(defaultNum, DefaultNumColor);
        SetColor(uiIcon, UITextColor);
        SetColor(uiText, UITextColor);
        SetColor(uiNumText, UITextColor);
        SetColor(num, NumColor);
        SetColor(selectTag, NumColor);
        // Highlights keep their own alpha, so only their RGB changes across themes.
        SetColor(numHightLight, HighLightColor, true);
        SetColor(uiHightLight, HighLightColor, true);

        SetColor(zones, ZoneColor);
        SetColor(menu, MenuColor);
        // The lpGrid image takes the number colour while its texts take the zone colour.
        SetColor(lpGrid, NumColor);
        SetColor(lpText, ZoneColor);

        wallPaper.gameObject.SetActive(data.hasWallpaper);

        wallPaper.sprite = data.wallpaper;
        // The AudioManager is found on a GameObject named AudioMaster and given the preset's
        // isJungle flag.
        GameObject.Find("AudioMaster").GetComponent<AudioManager>().IsJungle = data.isJungle;

    }


    private void InitCustomColor()
    {
        //本地化存储未创建:新建存储并赋初值
        if (SaveLoad.IsHasKey(SaveLoad.CustomKey))
        {

            return;
        }
        // First use seeds all seven custom colours as greys with hue and saturation 0, with values
        // from 0 (black) to 1 (white).
        SaveLoad.SaveInt(SaveLoad.CustomKey, 1);
        //0-0-0
        SaveLoad.SaveColor(SaveLoad.DefaultNumColorKey, 0, 0, 0);
        //0-0-0.2
        SaveLoad.SaveColor(SaveLoad.NumColorKey, 0, 0, 0.2f);
        //0-0-0.5
        SaveLoad.SaveColor(SaveLoad.PanelColorKey, 0, 0, 0.5f);
        //0-0-1
        SaveLoad.SaveColor(SaveLoad.MenuColorKey, 0, 0, 1);
        //0-0-1
        SaveLoad.SaveColor(SaveLoad.ZoneColorKey, 0, 0, 1);
        //0-0-0.8
        SaveLoad.SaveColor(SaveLoad.HighLightColorKey, 0, 0, 0.8f);
        //0-0-0.2
        SaveLoad.SaveColor(SaveLoad.UITextColorKey, 0, 0, 0.2f);
    }

    public void ChangeCustomStyle()
    {
        // Index -1 is persisted, so the next LoadStyle takes the custom branch.
        Index = -1;
        InitCustomColor();
        //load
        DefaultNumColor = SaveLoad.LoadColor(SaveLoad.DefaultNumColorKey);
        MenuColor = SaveLoad.LoadColor(SaveLoad.MenuColorKey);
        PanelColor = SaveLoad.LoadColor(SaveLoad.PanelColorKey);
        NumColor = SaveLoad.LoadColor(SaveLoad.NumColorKey);
        HighLightColor = SaveLoad.LoadColor(SaveLoad.HighLightColorKey);
        ZoneColor = SaveLoad.LoadColor(SaveLoad.ZoneColorKey);
        UITextColor = SaveLoad.LoadColor(SaveLoad.UITextColorKey);
        SetColor(panel, PanelColor);
        SetColor(defaultNum, DefaultNumColor);
        SetColor(uiIcon, UITextColor);
        SetColor(uiText, UITextColor);
        SetColor(uiNumText, UITextColor);
        SetColor(num, NumColor);
        SetColor(selectTag, NumColor);
        SetColor(numHightLight, HighLightColor, true);
        SetColor(uiHightLight, HighLightColor, true);

        SetColor(zones, ZoneColor);
        SetColor(menu, MenuColor);
        SetColor(lpGrid, NumColor);
        SetColor(lpText, ZoneColor);

        // Custom themes have no wallpaper and set the AudioManager's IsJungle to false.
        wallPaper.sprite = null;
        wallPaper.gameObject.SetActive(false);
        GameObject.Find("AudioMaster").GetComponent<AudioManager>().IsJungle = false;
    }

    public string ChangeNextStyle()
    {
        // Steps forward and wraps, e.g. with 5 styles Index 4 goes to 0 and the label reads "1/5 "
        // plus its name; from the custom theme, -1, it goes to 0.
        Index++;
        if (Index >= styles.Length)
        {
            Index = 0;
        }
        string s = (Index + 1) + "/" + styles.Length + " " + styles[Index].styleName;

        ChangeStyle(styles[Index]);
        // Resetting the scale first makes the tween end at scale 1 rather than at a size an
        // earlier tween left behind.
        wallPaper.transform.localScale = Vector3.one;
        if (wallPaper.gameObject.activeSelf)
            wallPaper.transform.DOScale(1.1f, 1.1f).From().SetEase(Ease.OutQuad);
        return s;
    }
    public string ChangeLastStyle()
    {
        // Steps back and wraps, so 0 goes to styles.Length - 1; from the custom theme, -1 becomes
        // -2, which also wraps to the last style.
        Index--;
        if (Index < 0)
        {
            Index = styles.Length - 1;
        }
        string s = (Index + 1) + "/" + styles.Length + " " + styles[Index].styleName;

        ChangeStyle(styles[Index]);
        wallPaper.transform.localScale = Vector3.one;
        if (wallPaper.gameObject.activeSelf)
            wallPaper.transform.DOScale(1.1f, 1.1f).From().SetEase(Ease.OutQuad);
        return s;

    }
    #endregion

    #region//设置颜色
    /// <summary>
    /// These setters change one theme colour at a time and repaint only its targets; the grid and
    /// pad arrays need Init to have run.
    /// </summary>
    public void SetZoneColor(Color color)
    {
        ZoneColor = color;
        SetColor(zones, ZoneColor);
        SetColor(lpText, ZoneColor);
    }
    public void SetHighLightColor(Color color)
    {
        HighLightColor = color;
        SetColor(numHightLight, HighLightColor, true);
        SetColor(uiHightLight, HighLightColor, true);

    }

    public void SetNumColor(Color color)
    {
        NumColor = color;
        SetColor(num, NumColor);
        SetColor(selectTag, NumColor);
        SetColor(lpGrid, NumColor);
    }

    public void SetUITextColor(Color color)
    {
        UITextColor = color;
        SetColor(uiIcon, UITextColor);
        SetColor(uiText, UITextColor);
        SetColor(uiNumText, UITextColor);
    }

    public void SetDefaultNumColor(Color color)
    {
        DefaultNumColor = color;
        SetColor(defaultNum, DefaultNumColor);
    }

    public void SetPanelColor(Color color)
    {
        PanelColor = color;
        SetColor(panel, PanelColor);
    }

    public void SetMenuColor(Color color)
    {
        MenuColor = color;
        SetColor(menu, MenuColor);
    }
    #endregion
}
