/*
 * Edits one theme colour at a time through three HSV sliders. OnEnable finds the sliders and one
 * button per ColorTypeEnum value, each found under the value's name, and builds a click action for
 * each. It then loads the current role's saved colour and subscribes; OnDisable unsubscribes with
 * the same delegates. Each slider change updates h, s or v and goes through ApplyColor, which
 * converts the colour to RGB, passes it to the matching StyleManager setter and saves the HSV
 * triple.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

/// <summary>
/// Custom theme: a button per ColorTypeEnum role picks the colour being edited, and the H, S and V
/// sliders set it; each change is applied and saved under the role's SaveLoad key.
/// </summary>
public class CustomMenu : MonoBehaviour
{
    Menu menu;
    StyleManager styleManager;
    Button backBtn;
    Button[] typeBtns;
    /// <summary>
    /// Kept so RemoveLisener can pass the very delegate instances that were added; a freshly made
    /// lambda would not match, and the old one would stay subscribed.
    /// </summary>
    UnityAction[] typeActions;
    Slider hSlider;
    Slider sSlider;
    Slider vSlider;
    /// <summary>
    /// Not reset in OnDisable, so reopening the screen shows the last edited role. It starts as
    /// default(ColorTypeEnum).
    /// </summary>
    ColorTypeEnum colorType;
    float h, s, v;

    public void OnEnable()
    {
        menu = GetComponentInParent<Menu>();
        styleManager = GameObject.Find("StyleMaster").GetComponent<StyleManager>();
        backBtn = transform.Find("BackBtn").GetComponent<Button>();
        hSlider = transform.Find("HSlider").GetComponent<Slider>();
        sSlider = transform.Find("SSlider").GetComponent<Slider>();
        vSlider = transform.Find("VSlider").GetComponent<Slider>();
        ColorTypeEnum[] types = (ColorTypeEnum[])System.Enum.GetValues(typeof(ColorTypeEnum));
        typeBtns = new Button[types.Length];
        typeActions = new UnityAction[types.Length];
        for (int i = 0; i < types.Length; i++)
        {
            typeBtns[i] = transform.Find(types[i].ToString()).GetComponent<Button>();
            // Copied into a local so each lambda captures its own value; capturing the shared loop
            // variable would leave every button acting on the value after the loop.
            ColorTypeEnum type = types[i];
            typeActions[i] = () => SelectType(type);
        }
        SelectType(colorType);
        AddLisener();
    }
    public void OnDisable()
    {
        RemoveLisener();
        menu = null;
        styleManager = null;
        backBtn = null;
        hSlider = null;
        sSlider = null;
        vSlider = null;
    }

    void AddLisener()
    {
        backBtn.onClick.AddListener(Back);
        hSlider.onValueChanged.AddListener(SetH);
        sSlider.onValueChanged.AddListener(SetS);
        vSlider.onValueChanged.AddListener(SetV);
        for (int i = 0; i < typeBtns.Length; i++)
        {
            typeBtns[i].onClick.AddListener(typeActions[i]);
        }
    }

    void RemoveLisener()
    {
        backBtn.onClick.RemoveListener(Back);
        hSlider.onValueChanged.RemoveListener(SetH);
        sSlider.onValueChanged.RemoveListener(SetS);
        vSlider.onValueChanged.RemoveListener(SetV);
        for (int i = 0; i < typeBtns.Length; i++)
        {
            typeBtns[i].onClick.RemoveListener(typeActions[i]);
        }
    }

    void Back()
    {
        menu.PopMenu(gameObject);
    }

    /// <summary>
    /// Loads the role's saved colour into the sliders without applying it again.
    /// </summary>
    void SelectType(ColorTypeEnum type)
    {
        colorType = type;
        SaveLoad.LoadColor(type.ToString(), out h, out s, out v);
        hSlider.SetValueWithoutNotify(h);
        sSlider.SetValueWithoutNotify(s);
        vSlider.SetValueWithoutNotify(v);
    }

    void SetH(float value)
    {
        h = value;
        ApplyColor();
    }

    void SetS(float value)
    {
        s = value;
        ApplyColor();
    }

    void SetV(float value)
    {
        v = value;
        ApplyColor();
    }

    /// <summary>
    /// The role's SaveLoad key is its name, for example SaveLoad.ZoneColorKey is "ZoneColor".
    /// </summary>
    void ApplyColor()
    {
        // A slider added with AddComponent keeps Unity's default 0 to 1 range, which is the range
        // Color.HSVToRGB takes for h, s and v.
        Color color = Color.HSVToRGB(h, s, v);
        switch (colorType)
        {
            case ColorTypeEnum.DefaultNumColor: styleManager.SetDefaultNumColor(color); break;
            case ColorTypeEnum.NumColor: styleManager.SetNumColor(color); break;
            case ColorTypeEnum.PanelColor: styleManager.SetPanelColor(color); break;
            case ColorTypeEnum.HighLightColor: styleManager.SetHighLightColor(color); break;
            case ColorTypeEnum.ZoneColor: styleManager.SetZoneColor(color); break;
            case ColorTypeEnum.MenuColor: styleManager.SetMenuColor(color); break;
            case ColorTypeEnum.UITextColor: styleManager.SetUITextColor(color); break;
        }
        // Saved as HSV rather than RGB on every slider move, so SelectType can put the sliders
        // back exactly where they were.
        SaveLoad.SaveColor(colorType.ToString(), h, s, v);
    }
}
