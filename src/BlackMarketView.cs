/*
 * Drives a shop panel of fixed cells and a restock countdown that steps once per second. Show
 * fills the cells from the given list, fades the content in and pops the close button, then works
 * out the seconds left from the last refresh tick. Update passes a per-frame tick to each cell and
 * steps the countdown. When the countdown reaches zero, it asks BlackMarketManager to rebuild its
 * list and refills the cells from the manager's saved list. Instance is set in Awake, so callers
 * can reach the view only after it has awoken.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using DG.Tweening;

public class BlackMarketView : MonoBehaviour
{
    public static BlackMarketView Instance { get; private set; }

    public TextMeshProUGUI GoldTxt;

    public GameObject AllCoverObj;

    public CanvasGroup ContentCG;

    public Transform CloseBtnTrans;

    public TextMeshProUGUI CountDownTxt;

    public BlackMarketCell[] CellArray;

    /// <summary>
    /// _restTime is the number of seconds left before restock, and _restTimeCal is the tick at
    /// which the last counted second began.
    /// </summary>
    private int _restTime;
    private long _restTimeCal;

    private void Awake()
    {
        Instance = this;
    }

    public void Show(List<BlackMarketShowData> dataList, long lastRefreshTime)
    {
        RefreshGoldTxt();
        RefreshShowDataView(dataList);
        ShowOrHideAllCover(false);

        gameObject.SetActive(true);

        CloseBtnTrans.localScale = Vector3.zero;
        ContentCG.alpha = 0;
        ContentCG.DOFade(1, 0.3f).onComplete = () =>
        {
            CloseBtnTrans.DOScale(1.2f, 0.1f).onComplete = () =>
                {
                    CloseBtnTrans.DOScale(1f, 0.1f);
                };
        };

        _restTimeCal = System.DateTime.Now.Ticks;
        // A refresh 600 s ago leaves 1200 s. The value can be zero or negative, and the first
        // tick in Update then forces a restock.
        _restTime = BlackMarketManager.IntervalRefreshTime - (int)((_restTimeCal - lastRefreshTime) / System.TimeSpan.TicksPerSecond);
        CountDownTxt.text = GetTimeString(_restTime);
    }

    private void RefreshShowDataView(List<BlackMarketShowData> dataList)
    {
        // Cells are filled by index, so dataList must hold at least as many entries as CellArray.
        var len = CellArray.Length;
        for (int i = 0; i < len; i++)
        {
            CellArray[i].SetData(dataList[i]);
        }
    }

    public void RefreshGoldTxt()
    {
        GoldTxt.text = DataManager.Instance.Gold.ToString();
    }

    public void ShowOrHideAllCover(bool isVisible)
    {
        AllCoverObj.SetActive(isVisible);
    }

    public void SetMoneyBuySoldOut(int id)
    {
        if (!gameObject.activeSelf)
            return;
        var len = CellArray.Length;
        for (int i = 0; i < len; i++)
        {
            CellArray[i].SetMoneyBuySoldOut(id);
        }
    }

    void Update()
    {
        var len = CellArray.Length;
        for (int i = 0; i < len; i++)
        {
            CellArray[i].FrameUpdate();
        }

        RefreshCountDownTime();
    }

    private void RefreshCountDownTime()
    {
        var tick = System.DateTime.Now.Ticks;
        // At most one second is counted per frame. A gap of several seconds is caught up over
        // later frames, because _restTimeCal only moves forward one second per step.
        if (tick - _restTimeCal < System.TimeSpan.TicksPerSecond)
            return;
        _restTime--;
        if (_restTime <= 0)
        {
            BlackMarketManager.Instance.RefreshShowData(true);
            RefreshShowDataView(BlackMarketManager.Instance.ShowSaveData.DataList);
            // After a restock the base resets to now, so seconds left over from a long pause do
            // not carry into the new interval.
            _restTimeCal = tick;
            _restTime = BlackMarketManager.IntervalRefreshTime;
        }
        else
        {
            _restTimeCal += System.TimeSpan.TicksPerSecond;
        }
        CountDownTxt.text = GetTimeString(_restTime);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    private static string GetTimeString(int time)
    {
        string str = "Refresh time ";

        // Hours are dropped from the display: 3725 s gives mod 125, which shows as 02:05.
        var mod = time % 3600;
        var min = mod / 60;
        str += min.ToString("00") + ":";

        var sec = mod % 60;
        str += sec.ToString("00");
        return str;
    }
}
