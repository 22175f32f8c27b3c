/*
 * Static helpers over PlayerPrefs that store the game's settings and boards under the key names
 * declared here, plus a loader for the main scene. A board is stored as one 81-digit string read
 * row by row, and cell tags as a digit string under a key suffixed with row and column. Booleans
 * are stored as 1 or 0, and colours as three floats under the key plus H, S and V. Loads return
 * null, or a supplied default, when a key is missing.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SaveLoad : MonoBehaviour
{
    public const string MainSceneName = "Main";
    public const string LevelKey = "Level";
    public const string MuteKey = "IsMute";
    public const string StyleKey = "Style";
    public const string OnImageKey = "OnImage";
    public const string GyroscopeKey = "IsGyroscope";
    public const string AnswerSudokuKey = "AnswerSudoku";
    public const string SudokuKey = "Sudoku";
    public const string DrawSudokuKey = "DrawSudoku";
    public const string StyleIndexKey = "StyleIndex";
    public const string CustomKey = "Custom";
    public const string ZoneColorKey = "ZoneColor";
    public const string PanelColorKey = "PanelColor";
    public const string DefaultNumColorKey = "DefaultNumColor";
    public const string MenuColorKey = "MenuColor";
    public const string NumColorKey = "NumColor";
    public const string HighLightColorKey = "HighLightColor";
    public const string UITextColorKey = "UITextColor";
    public const string TagKey = "Tag";

    #region //场景加载
    public static void LoadScene()
    {
        SceneManager.LoadScene(MainSceneName);
    }
    #endregion
    #region //数"独"读取与存储
    /// <summary>
    /// Writes the 9×9 board row by row into one string, so each cell must be a single digit 0 to 9
    /// for LoadSudoku to read it back; e.g. a row 5,3,0,0,7,0,0,0,0 becomes "530070000".
    /// </summary>
    public static void SaveSudoku(string key, int[,] num)
    {
        // Concatenating onto a null string starts from empty text.
        string save = null;
        for (int i = 0; i < 9; i++)
        {
            for (int j = 0; j < 9; j++)
            {
                save += num[i, j].ToString();
            }
        }
        PlayerPrefs.SetString(key, save);
        Debug.Log("储存" + key + ":" + save);
    }
    public static int[,] LoadSudoku(string key)
    {
        if (!PlayerPrefs.HasKey(key))
        {
            return null;
        }
        int[,] num = new int[9, 9];
        // Each character is one cell, consumed in the same row-major order SaveSudoku wrote.
        char[] chars = PlayerPrefs.GetString(key).ToCharArray();
        int k = 0;
        for (int i = 0; i < 9; i++)
        {
            for (int j = 0; j < 9; j++)
            {
                string s = chars[k].ToString();
                num[i, j] = int.Parse(s);
                k++;
            }
        }
        return num;
    }
    #endregion
    #region //bool 读取与存储
    public static void SaveBool(string key, bool isValue)
    {
        PlayerPrefs.SetInt(key, isValue ? 1 : 0);
    }
    public static bool LoadBool(string key, bool defaultValue = false)
    {
        // Any stored number other than 1 reads as false.
        int value = PlayerPrefs.GetInt(key, defaultValue ? 1 : 0);
        if (value == 1)
            return true;
        else return false;
    }
    #endregion
    #region //Int 读取与存储

    public static void SaveInt(string key, int num)
    {
        PlayerPrefs.SetInt(key, num);
    }
    public static int LoadInt(string key, int defaultValue)
    {
        return PlayerPrefs.GetInt(key, defaultValue);
    }
    #endregion
    #region //Color 读取与存储
    public static void SaveColor(string key, float h, float s, float v)
    {
        PlayerPrefs.SetFloat(key + "H", h);
        PlayerPrefs.SetFloat(key + "S", s);
        PlayerPrefs.SetFloat(key + "V", v);
    }
    public static Color LoadColor(string key, out float h, out float s, out float v)
    {
        // A missing component reads as 1; the out parameters return the raw HSV components
        // alongside the converted colour.
        h = PlayerPrefs.GetFloat(key + "H", 1);
        s = PlayerPrefs.GetFloat(key + "S", 1);
        v = PlayerPrefs.GetFloat(key + "V", 1);
        return Color.HSVToRGB(h, s, v);
    }
    public static Color LoadColor(string key)
    {
        return Color.HSVToRGB(PlayerPrefs.GetFloat(key + "H", 1),
                              PlayerPrefs.GetFloat(key + "S", 1),
                              PlayerPrefs.GetFloat(key + "V", 1));
    }
    #endregion
    #region //删除
    /// <summary>
    /// Returns whether the key existed, deleting it only in that case.
    /// </summary>
    public static bool DeleteKey(string key)
    {
        if (!PlayerPrefs.HasKey(key))
        {
            return false;
        }
        else
        {
            PlayerPrefs.DeleteKey(key);
            return true;
        }

    }
    public static bool IsHasKey(string key)
    {
        return PlayerPrefs.HasKey(key);
    }
    #endregion

    public static void SaveTag(string key,int[] arr ,int r, int c)
    {
        // Row and column are appended as text, e.g. key "Tag" with r = 2 and c = 7 becomes
        // "Tag27".
        key += r.ToString() + c.ToString();
        string save = null;
        for (int i = 0; i < arr.Length; i++)
        {
            save += arr[i].ToString();
        }
        print("标记存档:" + save);
        PlayerPrefs.SetString(key, save);
    }
    public static int[] LoadTag(string key, int r, int c)
    {
        key += r.ToString() + c.ToString();
        if (!PlayerPrefs.HasKey(key))
        {
            return null;
        }
        // Only the first nine characters are read, one digit per entry.
        int[] nums = new int[9];
        char[] chars = PlayerPrefs.GetString(key).ToCharArray();
        for (int i = 0; i < 9; i++)
        {
            string s = chars[i].ToString();
            nums[i] = int.Parse(s);
        }
        return nums;
    }
}
