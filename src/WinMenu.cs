/*
 * Win screen that, while enabled, listens on its new-game button and pushes the level menu;
 * disabling it removes the listener and drops the references.
 */
using UnityEngine;
using UnityEngine.UI;

public class WinMenu : MonoBehaviour
{
    Menu menu;
    Button newGameBtn;

    public void OnEnable()
    {
        menu = GetComponentInParent<Menu>();
        newGameBtn = transform.Find("NewGameBtn").GetComponent<Button>();

        AddLisener();
    }
    public void OnDisable()
    {
        RemoveLisener();
        menu = null;
        newGameBtn = null;
    }
    private void AddLisener()
    {
        newGameBtn.onClick.AddListener(NewGame);
    }
    private void RemoveLisener()
    {
        newGameBtn.onClick.RemoveListener(NewGame);
    }

    private void NewGame()
    {
        menu.PushMenu(menu.LevelMenu);
    }
}
