/*
 * Runs a free-gold gift that can be claimed once every six hours, plus an ad-watch alternative;
 * both grant 100 gold and refresh the equipment panel. The last claim is kept in PlayerPrefs as
 * DateTime ticks, read in Init, and FrameUpdate compares it with the clock each frame to show
 * either GET or the remaining hh:mm:ss. Button.enabled doubles as the ready flag that drives the
 * tip icons.
 */
using System;

using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class GiftView : MonoBehaviour
{
    [Header("外界引用")]
    public Button GiftBtn;
    public TextMeshProUGUI GiftBtnTxt;
    public GameObject WatchAdsCoverObj;
    public GameObject TipGiftObj;
    public GameObject TipWatchAdsObj;

    /// <summary>
    /// Ticks (100 ns units) of the last claim; 0 when nothing has been saved yet.
    /// </summary>
    private long _lastGiftTime = 0;

    private const int _GiftIntervalTime = 6 * 3600;

    public void Init()
    {
        _lastGiftTime = long.Parse(PlayerPrefs.GetString("GetGiftTime", "0"));

        // Starts disabled so the first FrameUpdate evaluates the timer.
        GiftBtn.enabled = false;
    }

    public void FrameUpdate()
    {
        RefreshTipObj();
        WatchAdsCoverObj.SetActive(!AdsManager.Instance.IsLoadRewardedVideoComplete);

        // Once ready, the countdown stops running; only a claim disables the button again.
        if (GiftBtn.enabled)
            return;

        // Elapsed whole seconds. With no saved claim, the elapsed time is far above the interval,
        // so the gift is ready.
        long elapsedTime = (DateTime.Now.Ticks - _lastGiftTime) / TimeSpan.TicksPerSecond;
        if (elapsedTime > _GiftIntervalTime)
        {
            GiftBtn.enabled = true;
            GiftBtnTxt.text = "GET";
        }
        else
        {
            GiftBtn.enabled = false;
            // Example: 100 s after a claim, 21600 - 100 = 21500 s remain and the button reads
            // 05:58:20.
            GiftBtnTxt.text = GetTimeString(_GiftIntervalTime - elapsedTime);
        }
    }

    private void RefreshTipObj()
    {
        TipGiftObj.SetActive(GiftBtn.enabled);
        TipWatchAdsObj.SetActive(!GiftBtn.enabled && AdsManager.Instance.IsLoadRewardedVideoComplete);
    }

    public void OnClickGift()
    {
        _lastGiftTime = DateTime.Now.Ticks;
        PlayerPrefs.SetString("GetGiftTime", _lastGiftTime.ToString());

        GiftBtn.enabled = false;
        GiftBtnTxt.text = GetTimeString(_GiftIntervalTime);

        RefreshTipObj();

        DataManager.Instance.ChangeGold(100);
        EquipmentView.Instance.RefreshGold();
    }

    public void OnClickWatchAds()
    {
        AdsManager.Instance.ShowRewardedInterstitial(WatchAdsCallBack);
    }

    /// <summary>
    /// The ad route grants gold without touching the gift timer.
    /// </summary>
    private void WatchAdsCallBack(bool isAward)
    {
        if (isAward)
        {
            DataManager.Instance.ChangeGold(100);
            EquipmentView.Instance.RefreshGold();
            RefreshTipObj();
        }
    }

    /// <summary>
    /// Seconds in, zero-padded hh:mm:ss out; hours are not wrapped at 24.
    /// </summary>
    private static string GetTimeString(long time)
    {
        string timeString = string.Empty;
        long hour = time / 3600;
        timeString += hour.ToString("00") + ":";
        long minuteLast = time % 3600;
        long minute = minuteLast / 60;
        timeString += minute.ToString("00") + ":";
        long secondLast = minuteLast % 60;
        timeString += secondLast.ToString("00");

        return timeString;
    }

    public void Show()
    {
        gameObject.SetActive(true);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }
}
