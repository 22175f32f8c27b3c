/*
 * Style selection screen. On enable it gathers its buttons, has StyleManager gather its grid and
 * pad references, shows the current theme label and adds click listeners; on disable it removes
 * them and drops every reference. The previous and next buttons cycle presets and play the menu's
 * push animation. Custom applies the saved custom colours and opens the custom menu, and back
 * releases the manager's references and closes this screen.
 */
using UnityEngine;
using UnityEngine.UI;

public class StyleMenu : MonoBehaviour
{

    private Menu menu;
    private StyleManager styleManager;
    private Button backBtn;
    private Button customBtn;
    private Button lastBtn;
    private Button nextBtn;
    private Text styleInfoTxt;
    public void OnEnable()
    {
        menu = GetComponentInParent<Menu>();
        styleManager = GameObject.Find("StyleMaster").GetComponent<StyleManager>();
        // Back drops the manager's grid and pad references, so they are gathered again on open.
        styleManager.Init();
        backBtn = transform.Find("BackBtn").GetComponent<Button>();
        customBtn = transform.Find("CustomBtn").GetComponent<Button>();
        lastBtn = transform.Find("LastBtn").GetComponent<Button>();
        nextBtn = transform.Find("NextBtn").GetComponent<Button>();
        styleInfoTxt = transform.Find("StyleInfo/StyleInfoTxt").GetComponent<Text>();
        styleInfoTxt.text = styleManager.ColorDataInfo;
        AddLisener();
    }
    /// <summary>
    /// Removing listeners here keeps a second enable from adding each handler twice.
    /// </summary>
    public void OnDisable()
    {
        RemoveLisener();
        menu = null;
        styleManager = null;
        backBtn = null;
        customBtn = null;
        lastBtn = null;
        nextBtn = null;
        styleInfoTxt = null;
    }
    private void AddLisener()
    {
        backBtn.onClick.AddListener(Back);
        customBtn.onClick.AddListener(Custom);
        lastBtn.onClick.AddListener(LastStyle);
        nextBtn.onClick.AddListener(NextStyle);
    }
    private void RemoveLisener()
    {
        backBtn.onClick.RemoveListener(Back);
        customBtn.onClick.RemoveListener(Custom);
        lastBtn.onClick.RemoveListener(LastStyle);
        nextBtn.onClick.RemoveListener(NextStyle);
    }

    private void Back()
    {
        // Only Back releases the manager's references; Custom leaves them gathered while the
        // custom menu is pushed.
        styleManager.DisInit();
        menu.PopMenu(gameObject);
    }
    private void Custom()
    {
        // The label is set directly because ChangeCustomStyle returns nothing.
        styleInfoTxt.text = "自定义主题";
        styleManager.ChangeCustomStyle();
        menu.PushMenu(menu.CustomMenu);
    }
    private void LastStyle()
    {
        styleInfoTxt.text = styleManager.ChangeLastStyle();
        menu.PushAnim();
    }
    private void NextStyle()
    {
        styleInfoTxt.text = styleManager.ChangeNextStyle();
        menu.PushAnim();
    }
}
