/*
 * Floating "+N" score popup in world space, with an optional tag sprite that is shown and faded
 * only when isShowTag is set.
 */
using UnityEngine;
using TMPro;
using DG.Tweening;

public class AddScorePrompt : MonoBehaviour
{
    public TextMeshPro ScoreTxt;
    public SpriteRenderer TagSpriteRenderer;

    /// <summary>
    /// 初始化
    /// </summary>
    public void Init(int score, bool isShowTag)
    {
        ScoreTxt.text = "+" + score;
        TagSpriteRenderer.gameObject.SetActive(isShowTag);
        // Lifts the prompt 70 units first so the 15-unit rise below starts above the spawn point;
        // spawned at y 100, it appears at 170 and settles at 185.
        transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y + 70);

        transform.DOLocalMoveY(transform.localPosition.y + 15, 0.3f).onComplete = delegate
        {
            ScoreTxt.DOFade(0, 1);
            if (isShowTag)
            {
                TagSpriteRenderer.DOFade(0, 1);
            }
        };
    }
}
