/*
 * Tutorial spotlight. Show covers the screen and shrinks the mask from scale 30 to 3 over one
 * second with DOTween, then shows the tip text. Three seconds later, ShowEnd hides everything and
 * calls the stored callback with true.
 */
using DG.Tweening;
using System;
using UnityEngine;

public class GuideCircleControl : MonoBehaviour
{
    public GameObject AllCoverObj;
    public Transform MaskTrans;
    public GameObject TipTxtObj;
    private Action<bool> _callBack;

    public void Show(Action<bool> callBack)
    {
        _callBack = callBack;
        gameObject.SetActive(true);
        AllCoverObj.SetActive(true);
        TipTxtObj.SetActive(false);

        MaskTrans.localScale = new Vector3(30, 30, 30);

        Tween tween = MaskTrans.DOScale(3, 1f);
        tween.onComplete = () =>
        {
            TipTxtObj.SetActive(true);
            Invoke("ShowEnd", 3f);
        };
    }
    private void ShowEnd()
    {
        AllCoverObj.SetActive(false);
        Hide();
        _callBack(true);
    }
    public void Hide()
    {
        gameObject.SetActive(false);
    }
}
