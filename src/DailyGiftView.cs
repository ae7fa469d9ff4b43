/*
 * Builds the daily gift grid once, on the first Show. Each day is marked from the manager's claim
 * list: claimed days, the first unclaimed day as claimable, and the rest as future days. The
 * right-hand panel shows the claimable gift with buttons chosen by today's state. Claiming with
 * one or two times the reward goes through DailyGiftManager, moves the grid on to the next day and
 * rebuilds the panel. The Next button takes the following day's gift early after an ad. Each
 * frame, the ad-gated buttons stay covered while no rewarded video is loaded.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class DailyGiftView : MonoBehaviour
{
    public Transform CellParentTrans;
    public GameObject CellPrefab;

    public DailyGiftContent RightContent;

    public GameObject OneBtnObj;
    public GameObject DoubleBtnObj;
    public GameObject DoubleBtnCoverObj;

    public GameObject NextBtnObj;
    public GameObject NextBtnCoverObj;

    public CanvasGroup ContentCG;
    public Transform CloseBtnTrans;

    /// <summary>
    /// _index is the grid slot of the claimable gift, _canGetData is its config row, and _status is
    /// a copy of TakeStatusToday.
    /// </summary>
    private int _index;
    private DailyGiftData _canGetData;
    private int _status;
    private List<DailyGiftCell> _cellList = new List<DailyGiftCell>();

    private Vector3 _defaultPos;

    private void Awake()
    {
        // Keeps the single button's own position so it can return there after being moved onto the
        // double button's spot.
        _defaultPos = OneBtnObj.transform.localPosition;
    }

    // 0未领取 1已领取 2今天可领取 3今天已领取，明天可领取
    public void Show()
    {
        // Cells are built only once. Later Show calls reuse them without reading the manager's
        // lists again.
        if (_cellList.Count == 0)
        {
            var takeStatus = DailyGiftManager.Instance.TakeStatusList;
            var configList = DailyGiftManager.Instance.ConfigList;
            _status = DailyGiftManager.Instance.TakeStatusToday;
            var isFind = false;
            for (int i = 0, len = takeStatus.Count; i < len; i++)
            {
                var go = Instantiate(CellPrefab, CellParentTrans);
                go.SetActive(true);
                // Five slots per row, 200 apart, with 250 between rows: i = 6 sits at (-200,
                // -120).
                go.transform.localPosition = new Vector3(-400 + 200 * (i % 5), 130 - 250 * (i / 5));
                var cell = go.GetComponent<DailyGiftCell>();
                var status = 1;
                if (takeStatus[i] == 0)
                {
                    if (isFind)
                    {
                        status = 0;
                    }
                    else
                    {
                        // If today's gift was already taken, the first unclaimed slot belongs to
                        // tomorrow and gets status 3.
                        status = _status == 1 ? 3 : 2;
                        isFind = true;

                        _index = i;
                        _canGetData = configList[i];
                    }
                }
                // Day labels start at 1.
                cell.Init(i + 1, configList[i], status);
                _cellList.Add(cell);
            }
            // The template is hidden after cloning so that only the clones show.
            CellPrefab.SetActive(false);

            RefreshRightView();
        }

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
    }

    private void RefreshRightView()
    {
        RightContent.SetData(_canGetData);
        if (_status == 1)
        {
            OneBtnObj.SetActive(false);
            DoubleBtnObj.SetActive(false);
            NextBtnObj.SetActive(true);
        }
        else
        {
            // Only gold and weapon gifts offer a doubled reward. Other gifts get a single button,
            // moved into the double button's place.
            if (_canGetData.Type == 1 || _canGetData.Type == 3)
            {
                OneBtnObj.SetActive(true);
                DoubleBtnObj.SetActive(true);
                NextBtnObj.SetActive(false);
                OneBtnObj.transform.localPosition = _defaultPos;
            }
            else
            {
                OneBtnObj.SetActive(true);
                DoubleBtnObj.SetActive(false);
                NextBtnObj.SetActive(false);
                OneBtnObj.transform.localPosition = DoubleBtnObj.transform.localPosition;
            }
        }
    }

    public void OnClickOne()
    {
        GetCurDailyGift(1);
    }

    public void OnClickDouble()
    {
        // The reward is given only when the ad callback reports success.
        AdsManager.Instance.ShowRewardedInterstitial(isreward =>
        {
            if (!isreward)
                return;
            GetCurDailyGift(2);
        });
    }

    private void GetCurDailyGift(int rate)
    {
        DailyGiftManager.Instance.TakeTodayGift(rate);

        _cellList[_index].RefreshStatus(_index, 1);
        // _index now points at the next day, so the gold effect uses _index - 1 to start from the
        // slot just claimed.
        _index++;
        if (_canGetData.Type == 1)
        {
            GetEffectManager.Instance.ShowGoldGetEffect(_cellList[_index - 1].transform.position, rate);
        }
        // Once past the last day, no claim buttons remain.
        if (_index >= _cellList.Count)
        {
            OneBtnObj.SetActive(false);
            DoubleBtnObj.SetActive(false);
            NextBtnObj.SetActive(false);
            return;
        }
        _canGetData = DailyGiftManager.Instance.ConfigList[_index];
        // TakeTodayGift has set TakeStatusToday to 1. The next slot therefore reads Next Day, and
        // the panel switches to the Next button.
        _cellList[_index].RefreshStatus(_index, 3);
        _status = DailyGiftManager.Instance.TakeStatusToday;
        RefreshRightView();
    }

    public void OnClickNext()
    {
        AdsManager.Instance.ShowRewardedInterstitial(isreward =>
        {
            if (!isreward)
                return;
            // TakeTomorrowGift claims the first unclaimed row, which is the slot at _index that
            // this handler marks.
            DailyGiftManager.Instance.TakeTomorrowGift();
            _cellList[_index].RefreshStatus(_index, 1);
            NextBtnObj.SetActive(false);
            if (_canGetData.Type == 1)
            {
                GetEffectManager.Instance.ShowGoldGetEffect(_cellList[_index].transform.position, 1);
            }
        });
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    private void Update()
    {
        var isNotLoaded = !AdsManager.Instance.IsLoadRewardedVideoComplete;
        DoubleBtnCoverObj.SetActive(isNotLoaded);
        NextBtnCoverObj.SetActive(isNotLoaded);
    }
}
