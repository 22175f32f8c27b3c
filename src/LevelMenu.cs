/*
 * Offers the four levels for a new game. Each LevelNBtn gets a click action that passes N to
 * GameController.StartNewGame on the Game object, and Back pops this screen off the Menu stack.
 * Listeners are added on enable and removed on disable using the stored delegates.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

/// <summary>
/// Level choice for a new game: Level1Btn to Level4Btn start levels 1 to 4.
/// </summary>
public class LevelMenu : MonoBehaviour
{
    Menu menu;
    Button backBtn;
    Button[] levelBtns = new Button[4];
    UnityAction[] levelActions = new UnityAction[4];

    public void OnEnable()
    {
        menu = GetComponentInParent<Menu>();
        backBtn = transform.Find("BackBtn").GetComponent<Button>();
        for (int i = 0; i < levelBtns.Length; i++)
        {
            levelBtns[i] = transform.Find("Level" + (i + 1) + "Btn").GetComponent<Button>();
            // A local copy per pass, so Level1Btn's closure keeps 1 and Level4Btn's keeps 4.
            int level = i + 1;
            levelActions[i] = () => StartNewGame(level);
        }
        AddLisener();
    }
    public void OnDisable()
    {
        RemoveLisener();
        menu = null;
        backBtn = null;
    }

    void AddLisener()
    {
        backBtn.onClick.AddListener(Back);
        for (int i = 0; i < levelBtns.Length; i++)
        {
            levelBtns[i].onClick.AddListener(levelActions[i]);
        }
    }

    void RemoveLisener()
    {
        backBtn.onClick.RemoveListener(Back);
        for (int i = 0; i < levelBtns.Length; i++)
        {
            levelBtns[i].onClick.RemoveListener(levelActions[i]);
        }
    }

    void Back()
    {
        menu.PopMenu(gameObject);
    }

    void StartNewGame(int level)
    {
        GameObject.Find("Game").GetComponent<GameController>().StartNewGame(level);
    }
}
