/*
 * Drives the on-screen number pad for the sudoku grid. Awake builds ten buttons from a prefab,
 * digits 1 to 9 plus an erase button that sends 0, and wires each one to SelectNum. With no grid
 * cell selected, a press highlights that digit on the grid and on the pad. With a cell selected,
 * it writes the digit into that cell through SudokuGrid.TheSelectNum, or writes a tag when IsTag
 * is on. The two array properties expose the buttons for restyling, so they need Awake to have run
 * first.
 */
using UnityEngine;
using UnityEngine.UI;

public class NumMenu : MonoBehaviour
{

    /// <summary>
    /// Backing field for IsTag; write through the property so the labels and highlights follow.
    /// </summary>
    private bool isTag;
    public bool IsTag
    {
        get
        {
            return isTag;
        }
        set
        {
            isTag = value;
            if (isTag)
            {
                tagBtn.transform.Find("HighLight").gameObject.SetActive(true);
                // Only the first nine buttons, digits 1 to 9, are relabeled, e.g. index 2 reads
                // "3*" in tag mode; the tenth, the erase button, keeps its "×".
                for (int i = 0; i < numBtnArr.Length; i++)
                {
                    if (i > 8)
                        break;
                    numBtnArr[i].GetComponentInChildren<Text>().text = (i + 1) + "*";
                }
            }
            else
            {
                tagBtn.transform.Find("HighLight").gameObject.SetActive(false);
                for (int i = 0; i < numBtnArr.Length; i++)
                {
                    if (i > 8)
                        break;
                    numBtnArr[i].GetComponentInChildren<Text>().text = (i + 1).ToString();
                }
                // Leaving tag mode also drops the pad highlight and the grid's selection.
                ClearSelect();
                sudokuGrid.ClearSelect();
            }
        }
    }
    private Menu menu;
    public GameObject menuNumBtnPrefab;
    /// <summary>
    /// 格子脚本
    /// </summary>
    public SudokuGrid sudokuGrid;
    private Transform numBtn;
    private Button[] numBtnArr;
    private Button menuBtn;
    private Button tagBtn;
    /// <summary>
    /// Builds a new 11-entry array on each read: indexes 0 to 9 are the pad buttons' HighLight
    /// images in creation order, and index 10 is the tag button's.
    /// </summary>
    public Image[] numBtnHighLight
    {
        get
        {
            Image[] high = new Image[11];
            for (int i = 0; i < 10; i++)
            {
                high[i] = numBtnArr[i].transform.Find("HighLight").GetComponent<Image>();
            }
            high[10] = tagBtn.transform.Find("HighLight").GetComponent<Image>();
            return high;
        }
    }
    /// <summary>
    /// Includes the erase button's text at index 9.
    /// </summary>
    public Text[] numBtnText
    {
        get
        {
            Text[] txts = new Text[10];
            for (int i = 0; i < 10; i++)
            {
                txts[i] = numBtnArr[i].GetComponentInChildren<Text>();
            }
            return txts;
        }
    }
    private void Awake()
    {
        Init();
    }
    private void Init()
    {
        menu = GetComponentInParent<Menu>();
        numBtn = transform.Find("NumBtn");
        numBtnArr = new Button[10];
        for (int i = 0; i < 10; i++)
        {
            GameObject btn = Instantiate(menuNumBtnPrefab, numBtn);
            // (i + 1) % 10 names the buttons "1" to "9" and then "0" for i = 9, which is labeled
            // "×" instead.
            btn.name = ((i + 1) % 10).ToString();
            if (i == 9)
            {
                btn.GetComponentInChildren<Text>().text = "×";
            }
            else
            {
                btn.GetComponentInChildren<Text>().text = btn.name;
            }
            // Copy of the loop variable, so each listener keeps its own index rather than the
            // loop's final value.
            int index = i;
            numBtnArr[i] = btn.GetComponent<Button>();
            numBtnArr[i].onClick.AddListener(() =>
           {
               SelectNum(index, (index + 1) % 10);
           });
        }

        menuBtn = transform.Find("MenuBtn").GetComponent<Button>();
        tagBtn = transform.Find("TagBtn").GetComponent<Button>();
        menuBtn.onClick.AddListener(MenuBtnOnClick);
        tagBtn.onClick.AddListener(TagBtnOnClick);
    }
    /// <summary>
    /// 选择数字:对之前选择的格子赋值并对相同数字高亮显示
    /// </summary>
    public void SelectNum(int index, int num)
    {
        //未选择格子时点击数字:高亮相同数字
        if (sudokuGrid.TheSelectNum == null)
        {
            // With no cell selected, the erase value 0 has nothing to highlight, so it is ignored.
            if (num == 0)
                return;
            sudokuGrid.HighLights(num);
            HighLight(index);
        }
        else
        {
            
            if(IsTag)
            {
                sudokuGrid.TheSelectNum.SetTag(num);
            }
            else
            {
                sudokuGrid.TheSelectNum.SetNum(num);
            }

        }

    }
    /// <summary>
    /// 高亮数字界面按键
    /// </summary>
    /// <param name="index"></param>
    public void HighLight(int index)
    {
        for (int i = 0; i < numBtnArr.Length; i++)
        {
            // Lights only the button at index; any index outside 0 to 9 turns every pad highlight
            // off.
            if (index == i)
            {
                numBtnArr[i].transform.Find("HighLight").gameObject.SetActive(true);
            }
            else
            {
                numBtnArr[i].transform.Find("HighLight").gameObject.SetActive(false);
            }
        }
    }
    /// <summary>
    /// 取消高亮
    /// </summary>
    void DisHighLight()
    {
        for (int i = 0; i < numBtnArr.Length; i++)
        {
            numBtnArr[i].transform.Find("HighLight").gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// 其他高亮后不显示任何高亮
    /// </summary>
    public void ClearSelect()
    {
        DisHighLight();
    }
    private void MenuBtnOnClick()
    {
        menu.PushMenu(menu.MainMenu);
    }
    private void TagBtnOnClick()
    {
        // Goes through the property so the setter's relabeling and clearing run.
        IsTag = !IsTag;
    }

}
