// Stand-in for the LF ads, store and tracking SDK (LF.Native, and the LF.Unity classes that
// src/LF does not hold): an ad service, so no real ads. A rewarded video loads on a frame once a
// callback is registered and the game has asked for a strategy id, and reports the ids asked for;
// Show calls shown, completed, then closed, and the next video loads on a later frame; without a
// video Show fails. An interstitial Show calls shown then closed. NoFill is
// a switch only tests use. EventTracker records and logs events; Feedback logs.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace LF.Native
{
    public static class IAPDelegate
    {
        public delegate void DidFetchProducts(string productsJson);
        public delegate void DidBuy(string productId);
        public delegate void DidRestorePurchased(string productIdsJson);
        public delegate void DidGetRenewInfos(string renewInfosJson);
        public delegate void DidError(string error);
    }

    public static class CommonDelegate
    {
        public delegate void DidTimingReward(string strategyId);
    }

    /// <summary>Holds the callbacks of the native bridge; there is no Java class off Android.</summary>
    public class NativeController
    {
        public static NativeController Instance { get; private set; }

        public AndroidJavaClass AndroidPurchaseUtils;
        public IAPDelegate.DidFetchProducts didFetchProductsDelegate;
        public IAPDelegate.DidBuy didBuyDelegate;
        public IAPDelegate.DidRestorePurchased didRestorePurchasedDelegate;
        public IAPDelegate.DidGetRenewInfos didGetRenewInfosDelegate;
        public IAPDelegate.DidError didErrorDelegate;
        public CommonDelegate.DidTimingReward didTimingReward;

        public static void Start(Transform parent)
        {
            Instance = new NativeController();
        }
    }
}

namespace LF.Unity
{
    public class RewardVideoAd : MonoBehaviour
    {
        /// <summary>Test switch: no video loads while it is set.</summary>
        public static bool NoFill;

        private Action<string> _didReceive;
        private bool _loaded;
        private readonly List<string> _strategyIds = new List<string>();

        public void registerDidReceive(Action<string> didReceive)
        {
            _didReceive = didReceive;
        }

        /// <summary>A video loads on a frame after the last one was used, once there is fill.</summary>
        private void Update()
        {
            if (_loaded || NoFill || _didReceive == null || _strategyIds.Count == 0)
            {
                return;
            }
            _loaded = true;
            _didReceive(string.Join(",", _strategyIds));
        }

        public bool isAvailable(string strategyId)
        {
            if (!_strategyIds.Contains(strategyId))
            {
                _strategyIds.Add(strategyId);
            }
            return _loaded;
        }

        public void Show(string strategyId, Action<string> didComplete, Action<string> didShow, Action<string> didFail, Action<string> didClose)
        {
            if (!isAvailable(strategyId))
            {
                didFail?.Invoke(strategyId);
                return;
            }
            _loaded = false;
            didShow?.Invoke(strategyId);
            didComplete?.Invoke(strategyId);
            didClose?.Invoke(strategyId);
        }
    }

    public class InterstitialAd : MonoBehaviour
    {
        public void CheckPreloadAd(string strategyId)
        {
        }

        public void Show(string strategyId, Action<string> didShow, Action<string> didFail, Action<string> didClose)
        {
            didShow?.Invoke(strategyId);
            didClose?.Invoke(strategyId);
        }
    }

    public class EventTracker : MonoBehaviour
    {
        public readonly List<string> Events = new List<string>();

        public void Track(string eventName)
        {
            Events.Add(eventName);
            Debug.Log("Track " + eventName);
        }

        public void Track(string eventName, Dictionary<string, string> parameters)
        {
            Events.Add(eventName);
            Debug.Log("Track " + eventName + " " + string.Join(",", parameters));
        }
    }

    public class Feedback : MonoBehaviour
    {
        public int ShowCount;

        public void Show()
        {
            ShowCount++;
            Debug.Log("Feedback shown");
        }
    }

    public class ExitAd : MonoBehaviour
    {
    }

    public class Banner : MonoBehaviour
    {
    }

    public class NativeAd : MonoBehaviour
    {
    }

    public class AppGuide : MonoBehaviour
    {
    }
}
