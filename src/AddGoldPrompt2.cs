/*
 * World-space variant of the gold popup: Init sets the "+N" text, raises the prompt 30 units above
 * its current local height in 0.3 seconds, then fades the text and coin sprite over one second.
 */
using UnityEngine;
using TMPro;
using DG.Tweening;

public class AddGoldPrompt2 : MonoBehaviour
{
    public TextMeshPro GoldTxt;
    public SpriteRenderer GoldSr;

    /// <summary>
    /// 初始化
    /// </summary>
    public void Init(int gold)
    {
        GoldTxt.text = "+" + gold;

        transform.DOLocalMoveY(transform.localPosition.y + 30, 0.3f).onComplete = delegate
        {
            GoldTxt.DOFade(0, 1);
            GoldSr.DOFade(0, 1);
        };
    }
}
