/*
 * Drives the pop-up number picker shown over a long-pressed cell. InitData scales it in, and
 * slides it when isEdge is set. Child LPNumButtons report the hovered number through SetNum, and
 * SetDestroy delivers that number to numBtn before scaling the picker out. SudokuGrid sets numBtn,
 * isEdge and both positions before it calls InitData.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using DG.Tweening;

public class LPGrid : EventTrigger
{
    private float scaleTime = 0.2f;
    private Ease scaleEase = Ease.OutBack;
    bool canSendNum;
    int number = -1;
    public Vector3 startPos, targetPos;
    public bool isEdge;
    public NumButton numBtn;


    private void Awake()
    {
        // Tints the base image only when the style index is nonzero.
        if (StyleManager.Index != 0)
        {
            this.transform.Find("Base").GetComponent<Image>().color = StyleManager.NumColor;
        }
    }


    public void InitData()
    {
        transform.localScale = Vector3.zero;
        // Cancels running exit tweens so a quick re-press is not shrunk away again.
        DOTween.Kill("LPGridScaleOut");
        DOTween.Kill("LPGridMoveOut");
        // Numbers are accepted only once the scale-in has finished.
        transform.DOScale(1, scaleTime).SetEase(scaleEase).SetId("LPGridScaleIn").OnComplete(() => { canSendNum = true; });
        if (isEdge)
        {
            transform.DOMove(targetPos, scaleTime).SetEase(scaleEase).SetId("LPGridMoveIn");
        }
    }

    public void SetNum(int num)
    {
        number = num;
    }

    public void SendNum()
    {
        if (!canSendNum)
        {
            return;
        }
        if (number < 0)
        {
            return;
        }
        if (numBtn == null)
        {
            return;
        }
        numBtn.SetNum(number);
    }

    public override void OnPointerExit(PointerEventData eventData)
    {
        SetNum(-1);
    }

    public void SetDestroy()
    {
        SendNum();
        canSendNum = false;
        numBtn = null;
        number = -1;
        DOTween.Kill("LPGridScaleIn");
        if (isEdge)
        {
            DOTween.Kill("LPGridMoveIn");
            transform.DOMove(startPos, scaleTime).SetId("LPGridMoveOut");
        }
        transform.DOScale(0, scaleTime).SetId("LPGridScaleOut");
    }
}
