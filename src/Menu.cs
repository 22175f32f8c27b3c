using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

/// <summary>
/// Keeps the open screens as a stack with the number pad at the bottom; only the top one shows.
/// </summary>
public class Menu : MonoBehaviour
{
    public GameObject NumMenu;
    public GameObject MainMenu;
    public GameObject LevelMenu;
    public GameObject StyleMenu;
    public GameObject CustomMenu;
    public GameObject AboutMenu;
    public GameObject WinMenu;
    public GameObject clearNumField;

    private Stack<GameObject> menus = new Stack<GameObject>();

    private void Awake()
    {
        menus.Push(NumMenu);
    }

    public void PushMenu(GameObject menu)
    {
        menus.Peek().SetActive(false);
        menu.SetActive(true);
        menus.Push(menu);
        PushAnim();
    }

    public void PopMenu(GameObject menu)
    {
        menu.SetActive(false);
        if (menus.Peek() == menu)
        {
            menus.Pop();
        }
        menus.Peek().SetActive(true);
    }

    public void PushAnim()
    {
        menus.Peek().transform.DOScale(0.9f, 0.2f).From().SetEase(Ease.OutBack);
    }

    /// <summary>
    /// Shows an overlay such as the clear field without touching the stack.
    /// </summary>
    public void DrawMenu(GameObject menu)
    {
        menu.SetActive(true);
    }

    public void DisDrawMenu(GameObject menu)
    {
        menu.SetActive(false);
    }

    public void Win()
    {
        PushMenu(WinMenu);
    }
}
