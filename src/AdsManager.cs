/*
 * Wraps the LF SDK's interstitial and rewarded video ads. Start initializes the SDK, registers a
 * preload callback and seeds the availability flag that IsLoadRewardedVideoComplete exposes. Both
 * show methods hand the SDK delegates that set Time.timeScale to 0 once an ad is shown and back to
 * 1 on failure, completion, hide or close, so gameplay is paused while an ad is up. Instance is
 * assigned in Awake.
 */
using LF.Unity;
using System;
using ZALRIZA;

public class AdsManager : UnityEngine.MonoBehaviour
{
    public static AdsManager Instance { get; private set; }
    public bool IsLoadRewardedVideoComplete => _isLoadRewardedComplete;
    public const int LevelLimit = 0;

    private readonly string _interstitialId = "145";
    private bool _isLoadRewardedComplete = false;

    private readonly string _rewardId = "135";
    private long _endTime;
    private const int _IntervalTimeShow = 0;
    private const int _IntervalTimeEnd = 0;


    private void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        LF.Unity.LF.Init();
        LF.Unity.LF.RewardVideoAd.registerDidReceive(delegate (string strategyIds)
        {
            UnityEngine.Debug.Log("激励视频预加载成功回调，strategyIds = " + strategyIds);
            // The SDK reports a finished preload here, and the flag stays true until a rewarded ad
            // is shown.
            _isLoadRewardedComplete = true;
        });
        // Availability is also read directly, in case a video was already loaded before the
        // callback was registered.
        _isLoadRewardedComplete = LF.Unity.LF.RewardVideoAd.isAvailable(_rewardId);
        _endTime = DateTime.Now.Ticks;
    }

    public void CheckInterstitialAdLoad()
    {
        LF.Unity.LF.InterstitialAd.CheckPreloadAd(_interstitialId);
    }

    public void ShowInterstitial()
    {
        if (DataManager.Instance.Level < LevelLimit)
        {
            return;
        }

        // Buying either the gift or the ad-removal item suppresses interstitials entirely.
        if (ShopDataManager.Instance.IsBuyGift || ShopDataManager.Instance.IsBuyAds)
        {
            return;
        }

        var curTime = DateTime.Now.Ticks;
        if (curTime - _endTime < 0)
        {
            return;
        }

        LF.Unity.LF.InterstitialAd.Show(_interstitialId, delegate (string strategyId)
        {
            UnityEngine.Debug.Log("插屏成功展示");
            _endTime = curTime;
            UnityEngine.Time.timeScale = 0;
        }, delegate (string strategyId)
        {
            UnityEngine.Debug.Log("插屏展示失败");
            UnityEngine.Time.timeScale = 1;
        }, delegate (string strategyId)
        {
            UnityEngine.Debug.Log("插屏关闭");
            _endTime = System.DateTime.Now.Ticks;
            UnityEngine.Time.timeScale = 1;

            StatsManager.Instance.LogEvent("AdsShowInterstitial");
        });
    }

    public void ShowRewardedInterstitial(Action<bool> callback)
    {
        // callback receives true from the completion delegate and false from the hide delegate.
        LF.Unity.LF.RewardVideoAd.Show(_rewardId,
            delegate (string strategyId)
            {
                UnityEngine.Debug.Log("激励完成");
                UnityEngine.Time.timeScale = 1;
                callback(true);
            }, delegate (string strategyId)
            {
                UnityEngine.Debug.Log("激励展示成功");
                UnityEngine.Time.timeScale = 0;
                // Clearing the flag makes callers such as BlackMarketCell.FrameUpdate cover their
                // ad buttons until the next preload callback sets it again.
                _isLoadRewardedComplete = false;

                StatsManager.Instance.LogEvent2("game_rewardedvideo",
                    new() { { "rewardedlevel", DataManager.Instance.Level.ToString() } });
            }, delegate (string strategyId)
            {
                UnityEngine.Debug.Log("激励展示失败");
                UnityEngine.Time.timeScale = 1;
            }, delegate (string strategyId)
            {
                UnityEngine.Debug.Log("激励隐藏");
                UnityEngine.Time.timeScale = 1;
                callback(false);
            });
    }


}
