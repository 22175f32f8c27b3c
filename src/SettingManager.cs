/*
 * Turns off multi-touch on start, flushes PlayerPrefs on quit, and can wipe every saved value
 * before reloading the main scene.
 */
using UnityEngine;

public class SettingManager : MonoBehaviour
{
    private void Awake()
    {
        Input.multiTouchEnabled = false;
    }

    public void DeleteAll()
    {
        PlayerPrefs.DeleteAll();
        SaveLoad.LoadScene();
    }
    private void OnApplicationQuit()
    {
        PlayerPrefs.Save();
    }
}
