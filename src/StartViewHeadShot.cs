/*
 * Shows a pop-up that scales in, fades out and hides itself 5 s after the latest Show. Shows
 * inside that window add up in Count and are labelled "X2", "X3" and so on. StartView calls Init
 * and drives the countdown through FrameUpdate.
 */
using DG.Tweening;
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class StartViewHeadShot : MonoBehaviour
{
    public TextMeshProUGUI TipTxt;
    public CanvasGroup CanvasGroup;
    public static StartViewHeadShot Instance { get; private set; }

    /// <summary>
    /// Seconds the pop-up stays active; each Show restarts the full window.
    /// </summary>
    const int _TotalTime = 5;
    float _restTime;
    Tweener _tweenerCanvasGroup;

    public int Count { get; private set; }

    public void Init()
    {
        Instance = this;
        TipTxt.raycastTarget = false;

        Hide();
    }
    /// <summary>
    /// The earlier fade and pop-in are killed so a re-show can't keep fading the fresh pop-up;
    /// alpha goes back to 1 before the pop-in.
    /// </summary>
    public void Show()
    {
        gameObject.SetActive(true);

        if (_tweenerCanvasGroup != null)
            _tweenerCanvasGroup.Kill();
        transform.DOKill();

        transform.localScale = Vector3.zero;
        CanvasGroup.alpha = 1;

        transform.DOScale(1.8f, 0.1f).onComplete = () =>
        {
            transform.DOScale(1f, 0.2f).onComplete = () =>
            {
                _tweenerCanvasGroup = CanvasGroup.DOFade(0f, 1.5f).SetDelay(0.5f);
            };
        };

        _restTime = _TotalTime;

        // Count is reset only by Hide, so a single show has no label and a third show within the
        // window reads X3.
        Count++;
        if (Count > 1)
        {
            TipTxt.text = "X" + Count;
        }
        else
        {
            TipTxt.text = string.Empty;
        }
    }

    /// <summary>
    /// Returns at once while inactive, so the countdown is frozen when hidden.
    /// </summary>
    public void FrameUpdate()
    {
        if (!gameObject.activeSelf)
            return;

        _restTime -= Time.deltaTime;
        if (_restTime < 0)
        {
            Hide();
        }
    }

    public void Hide()
    {
        Count = 0;
        gameObject.SetActive(false);
    }
}
