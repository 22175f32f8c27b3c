/*
 * Wires the About panel's back and link buttons. On enable it finds the parent Menu and both child
 * buttons and subscribes the handlers; on disable it unsubscribes and drops the references. Back
 * pops this panel from the menu, and Link opens an external page.
 */
using UnityEngine;
using UnityEngine.UI;

public class AboutMenu : MonoBehaviour
{
    Menu menu;
    Button backBtn;
    Button linkBtn;


    public void OnEnable()
    {
        menu = GetComponentInParent<Menu>();
        backBtn = transform.Find("BackBtn").GetComponent<Button>();
        linkBtn = transform.Find("LinkBtn").GetComponent<Button>();
        // This must run after the Find calls. The listeners are removed again in OnDisable, so
        // repeated enables do not stack duplicate handlers.
        AddLisener();
    }
    public void OnDisable()
    {
        RemoveLisener();

        menu = null;
        backBtn = null;
        linkBtn = null;

    }

    void AddLisener()
    {
        backBtn.onClick.AddListener(Back);
        linkBtn.onClick.AddListener(Link);
    }

    void RemoveLisener()
    {
        backBtn.onClick.RemoveListener(Back);
        linkBtn.onClick.RemoveListener(Link);
    }

    //*-----------------------------响应函数---------------------------------*//
    void Back()
    {
        menu.PopMenu(gameObject);
    }



    
    void Link()
    {
        Application.OpenURL("https://profile.example/u/1000000001");
    }
}
