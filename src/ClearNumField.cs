/*
 * Reacts to the pointer hovering over this object by calling SetNum on an LPGrid: 0 on enter, with
 * the parent shrinking to 0.9, and -1 on exit, with the parent growing back to 0.95. The LPGrid is
 * found once by scene path. On disable, the two tagged hover tweens are killed and the parent
 * returns to scale 1.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using DG.Tweening;

public class ClearNumField : EventTrigger
{
    LPGrid lp;

    public override void OnPointerEnter(PointerEventData eventData)
    {
        lp.SetNum(0);
        //背景缩小
        transform.parent.DOScale(0.9f, 0.2f).SetId("InClear");

    }

    public override void OnPointerExit(PointerEventData eventData)
    {
        lp.SetNum(-1);
        //背景放大
        transform.parent.DOScale(0.95f, 0.2f).SetId("ExitClear");
    }

    private void OnEnable()
    {
        if (lp == null)
        {
            lp = GameObject.Find("Game/SudokuPanel/LPParent/LPGrid").GetComponent<LPGrid>();
        }

        transform.parent.DOScale(0.95f, 0.2f);
    }

    private void OnDisable()
    {
        // The hover tweens are killed first so they cannot override the scale-back to 1.
        DOTween.Kill("InClear", false);
        DOTween.Kill("ExitClear", false);
        transform.parent.DOScale(1f, 0.2f);
    }
}
