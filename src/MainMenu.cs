/*
 * Routes the main menu's seven buttons. NewGame, Style and About push their screens onto the Menu
 * stack, and Back pops this one. Restart resets the board through GameController and then pops;
 * Mute toggles AudioManager and saves the result; DeleteAll hands over to SettingManager. Those
 * scene objects are looked up by name on each click rather than cached.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Main menu, opened from the pad; listeners are added in OnEnable and removed in OnDisable.
/// </summary>
public class MainMenu : MonoBehaviour
{
    Menu menu;
    Button backBtn;
    Button newGameBtn;
    Button restartBtn;
    Button styleBtn;
    Button aboutBtn;
    Button muteBtn;
    Button deleteBtn;

    public void OnEnable()
    {
        menu = GetComponentInParent<Menu>();
        // Each name must exist as a direct child of this screen, or GetComponent is called on a
        // null Transform and enabling the screen throws.
        backBtn = transform.Find("BackBtn").GetComponent<Button>();
        newGameBtn = transform.Find("NewGameBtn").GetComponent<Button>();
        restartBtn = transform.Find("RestartBtn").GetComponent<Button>();
        styleBtn = transform.Find("StyleBtn").GetComponent<Button>();
        aboutBtn = transform.Find("AboutBtn").GetComponent<Button>();
        muteBtn = transform.Find("MuteBtn").GetComponent<Button>();
        deleteBtn = transform.Find("DeleteBtn").GetComponent<Button>();
        AddLisener();
    }
    public void OnDisable()
    {
        // Listeners are removed before the fields are cleared, because RemoveLisener still needs
        // the button references.
        RemoveLisener();
        menu = null;
        backBtn = null;
        newGameBtn = null;
        restartBtn = null;
        styleBtn = null;
        aboutBtn = null;
        muteBtn = null;
        deleteBtn = null;
    }

    void AddLisener()
    {
        backBtn.onClick.AddListener(Back);
        newGameBtn.onClick.AddListener(NewGame);
        restartBtn.onClick.AddListener(Restart);
        styleBtn.onClick.AddListener(Style);
        aboutBtn.onClick.AddListener(About);
        muteBtn.onClick.AddListener(Mute);
        deleteBtn.onClick.AddListener(DeleteAll);
    }

    void RemoveLisener()
    {
        backBtn.onClick.RemoveListener(Back);
        newGameBtn.onClick.RemoveListener(NewGame);
        restartBtn.onClick.RemoveListener(Restart);
        styleBtn.onClick.RemoveListener(Style);
        aboutBtn.onClick.RemoveListener(About);
        muteBtn.onClick.RemoveListener(Mute);
        deleteBtn.onClick.RemoveListener(DeleteAll);
    }

    void Back()
    {
        menu.PopMenu(gameObject);
    }

    void NewGame()
    {
        // Only opens LevelMenu; the game starts when a level is picked there.
        menu.PushMenu(menu.LevelMenu);
    }

    /// <summary>
    /// Restarts the board and goes back to the pad.
    /// </summary>
    void Restart()
    {
        GameObject.Find("Game").GetComponent<GameController>().RestartGame();
        menu.PopMenu(gameObject);
    }

    void Style()
    {
        menu.PushMenu(menu.StyleMenu);
    }

    void About()
    {
        menu.PushMenu(menu.AboutMenu);
    }

    /// <summary>
    /// Flips the sound and saves it, so AudioManager.Start brings it back at the next launch.
    /// </summary>
    void Mute()
    {
        AudioManager audioManager = GameObject.Find("AudioMaster").GetComponent<AudioManager>();
        audioManager.Mute = !audioManager.Mute;
        SaveLoad.SaveBool(SaveLoad.MuteKey, audioManager.Mute);
    }

    void DeleteAll()
    {
        GameObject.Find("SettingMaster").GetComponent<SettingManager>().DeleteAll();
    }
}
