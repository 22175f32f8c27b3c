/*
 * One Sudoku cell that shows a given digit, a player's digit or up to nine marks, and reports
 * changes to its SudokuGrid. A press selects the cell. Holding it past intervalTime makes Update
 * call sudokugrid.LongPress, and the release closes the picker, which then calls SetNum on this
 * cell. SetNum and SetTag notify the grid or save marks, while DrawNum, LoadNum and RestartNum
 * change state silently. The grid must assign Row, Column and sudokugrid before any input arrives.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using DG.Tweening;

public class NumButton : EventTrigger
{
    /// <summary>
    /// Seconds a press must last before it counts as a long press.
    /// </summary>
    private float intervalTime = 0.1f;
    /// <summary>
    /// Digit font size; sizeTxtPoint is used for the '.' of an empty cell.
    /// </summary>
    private int sizeTxt = 50;
    private int sizeTxtPoint = 60;
    private int number;

    public int Row, Column;

    public SudokuGrid sudokugrid;

    //长按
    float pressTime;
    /// <summary>
    /// isDown keeps Update timing the press; isLongPress makes the release close the picker instead
    /// of ending a tap.
    /// </summary>
    bool isDown, isLongPress;

    #region 重复代码
    //高亮

    public int Num
    {
        get
        {
            return number;
        }
        set
        {
            // A changed value hides any shown error mark before it is stored; the same value does
            // nothing extra.
            if (number != value)
            {
                NumChange();
            }
            number = value;
        }
    }
    Image highLight;
    public Image HighLight
    {
        get
        {
            if (highLight == null)
            {
                highLight = transform.Find("HighLight").GetComponent<Image>();
            }
            return highLight;
        }
    }
    private Transform selectTag;
    public Transform SelectTag
    {
        get
        {
            if (selectTag == null)
            {
                selectTag = transform.Find("SelectTag");
            }
            return selectTag;
        }
    }
    private bool isHighLight;
    public bool IsHighLight
    {
        get
        {
            return isHighLight;
        }
        set
        {
            // Each assignment starts a 0.2 s fade even when the value is unchanged.
            isHighLight = value;
            if (value)
            {
                OnHighLight();
            }
            else
            {
                DisHighLight();
            }
        }
    }
    #endregion

    //记录文本
    public Text numText;
    public Text defaultText;

    //标记
    Transform tags;
    Transform Tags
    {
        get
        {
            if (tags == null)
            {
                tags = transform.Find("Tags");
            }
            return tags;
        }
    }
    private bool isTag;
    public bool IsTag
    {
        get { return isTag; }
        set
        {
            if (isTag == value)
            {
                return;
            }
            isTag = value;
            if (isTag)
            {
                numText.enabled = false;
            }
            else
            {
                // Leaving tag mode hides each mark, zeroes the mark array and deletes this cell's
                // saved marks.
                foreach (Transform t in Tags)
                {
                    t.GetComponent<Text>().enabled = false;
                }
                System.Array.Clear(tagArr, 0, tagArr.Length);
                numText.enabled = true;
                ClearTagData();
            }
        }
    }
    int[] tagArr;
    public int[] TagArr
    {
        get
        {
            if (tagArr == null)
            {
                tagArr = new int[9];
            }
            return tagArr;
        }
        set
        {
            // Switches to tag mode and shows the Text child named i + 1 for each nonzero entry.
            // The array needs at least nine values, and zero entries do not hide marks already
            // shown.
            print("SetTag");
            tagArr = value;
            IsTag = true;
            for (int i = 0; i < 9; i++)
            {
                if (tagArr[i] != 0)
                {
                    Text t = Tags.Find((i + 1).ToString()).GetComponent<Text>();
                    t.enabled = true;
                    t.color = StyleManager.TagColor;
                }
            }
        }
    }

    //错误提示
    Transform errorTxt;
    public Transform ErrorTxt
    {
        get
        {
            if (errorTxt == null)
            {
                errorTxt = transform.Find("ErrorTxt");
            }
            return errorTxt;
        }
    }

    private void Awake()
    {
        numText = transform.Find("NumTxt").GetComponent<Text>();
        defaultText = transform.Find("DefaultTxt").GetComponent<Text>();
    }

    private void Update()
    {
        if (isDown)
        {
            // The check runs before this frame's time is added, so the long press fires on the
            // first frame after pressTime has reached intervalTime.
            if (pressTime >= intervalTime)
            {
                LongPressDown();
            }
            pressTime += Time.deltaTime;
        }
    }

    public override void OnPointerDown(PointerEventData eventData)
    {
        isDown = true;
        pressTime = 0;
        sudokugrid.TheSelectNum = this;
    }

    public override void OnPointerUp(PointerEventData eventData)
    {
        // After a long press isDown is already false, so only the picker needs closing.
        if (isLongPress)
        {
            LongPressUp();
            return;
        }
        isDown = false;
    }

    void LongPressDown()
    {
        isDown = false;
        isLongPress = true;
        sudokugrid.LongPress(this, Row, Column);
    }

    void LongPressUp()
    {
        isLongPress = false;
        sudokugrid.LongPressUp(transform.parent);
    }

    public void SetNum(int num)
    {
        // Negative values are ignored; a real entry always leaves tag mode first.
        if (num < 0)
        {
            return;
        }
        if (IsTag)
        {
            IsTag = false;
        }
        // Re-entering the same digit is a no-op, but 0 always passes, so every clear is reported
        // to the grid.
        if (num == Num && num != 0)
        {
            return;
        }
        Num = num;
        SetNumTxt(Num);
        SendNum(num, Row, Column);
    }

    /// <summary>
    /// 设置标记，为0则关闭标记功能
    /// </summary>
    /// <param name="num"></param>
    public void SetTag(int num)
    {
        // Example: SetTag(4) twice first shows mark 4 with TagArr[3] = 1, then hides it with
        // TagArr[3] = 0, and each toggle is saved. A 0 leaves tag mode if it is active, and
        // otherwise clears the digit.
        if (isTag && num == 0)
        {
            IsTag = false;
            return;
        }
        if (num == 0)
        {
            SetNum(0);
            return;
        }
        if (Num != 0)
        {
            SetNum(0);
        }
        if (!IsTag)
        {
            IsTag = true;
        }
        Text tag = Tags.Find(num.ToString()).GetComponent<Text>();
        TagArr[num - 1] = tag.enabled ? 0 : 1;
        tag.enabled = !tag.enabled;
        tag.color = StyleManager.TagColor;
        SaveLoad.SaveTag(SaveLoad.TagKey, TagArr, Row, Column);
    }

    void SendNum(int num, int r, int c)
    {
        sudokugrid.SendNum(num, r, c);
    }

    public void DrawNum(int num)
    {
        Num = num;
        isDown = false;
        isLongPress = false;
        if (Num == 0)
        {
            numText.text = ".";
            defaultText.enabled = false;
        }
        else
        {
            numText.enabled = false;
            defaultText.text = num.ToString();
            Tags.gameObject.SetActive(false);
            // A given digit locks the cell: disabling this component stops Update and its pointer
            // callbacks, and runs OnDisable.
            enabled = false;
        }
    }

    public void LoadNum(int num)
    {
        Num = num;
        isDown = false;
        isLongPress = false;
        SetNumTxt(Num);
    }

    public void OnHighLight()
    {
        HighLight.DOFade(1, 0.2f);
    }
    public void DisHighLight()
    {
        HighLight.DOFade(0, 0.2f);
    }

    public void Select()
    {
        SelectTag.gameObject.SetActive(true);
        SelectTag.localScale = Vector3.one;
    }
    public void DisSelect()
    {
        SelectTag.gameObject.SetActive(false);
    }

    public void RestartNum()
    {
        IsTag = false;
        Num = 0;
        SetNumTxt(Num);
    }

    void SetNumTxt(int value)
    {
        if (value == 0)
        {
            numText.text = ".";
            numText.fontSize = sizeTxtPoint;
            return;
        }
        numText.text = value.ToString();
        numText.fontSize = sizeTxt;
    }

    private void OnDisable()
    {
        // Cached Transforms are found again on next use, but sudokugrid is not restored.
        sudokugrid = null;
        tags = null;
        errorTxt = null;
        tagArr = null;
    }

    public void ShowError()
    {
        print("错误");
        ErrorTxt.gameObject.SetActive(true);
        ErrorTxt.GetComponent<Text>().color = StyleManager.DefaultNumColor;
    }

    public void NumChange()
    {
        // Tests the field, not the property, so nothing is hidden unless ErrorTxt was looked up
        // since the cache was last cleared.
        if (errorTxt == null)
        {
            return;
        }
        ErrorTxt.gameObject.SetActive(false);
        errorTxt = null;
    }

    public void LoadTagData()
    {
        // Marks are stored under TagKey followed by the row and column digits, e.g. row 2, column
        // 5 gives TagKey + "25"; nothing loads when that key is absent.
        if (!PlayerPrefs.HasKey(SaveLoad.TagKey + Row.ToString() + Column.ToString()))
        {
            return;
        }
        TagArr = SaveLoad.LoadTag(SaveLoad.TagKey, Row, Column);
    }

    public void ClearTagData()
    {
        SaveLoad.DeleteKey(SaveLoad.TagKey + Row.ToString() + Column.ToString());
    }
}
