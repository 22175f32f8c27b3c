/*
 * Option inside the picker: its GameObject name, parsed as an int, is its number. It reports the
 * number to the parent LPGrid on pointer enter and resets it to -1 on exit.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class LPNumButton : EventTrigger
{
    int number;
    LPGrid lpGrid;

    private void Awake()
    {
        lpGrid = GetComponentInParent<LPGrid>();
        number = int.Parse(this.gameObject.name);
    }

    void Start()
    {

    }

    public override void OnPointerEnter(PointerEventData eventData)
    {
        lpGrid.SetNum(number);
    }

    public override void OnPointerExit(PointerEventData eventData)
    {
        lpGrid.SetNum(-1);
    }
}
