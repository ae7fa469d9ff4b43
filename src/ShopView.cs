/*
 * Runs the shop panel: store purchases by product id, a box bought with gold, and gold earned by
 * watching a rewarded ad. Awake registers the single instance, reads from PlayerPrefs whether a
 * box was ever bought and hides the panel. Show refreshes the gift tag and gold display and fades
 * the content in before popping the close button. While the panel is shown, Update keeps the ad
 * cover on until a rewarded video is loaded.
 */
using System;
using DG.Tweening;
using TMPro;
using UnityEngine;
using Random = UnityEngine.Random;

public class ShopView : MonoBehaviour
{
    public GameObject ContentObj, PurchasedGiftTagObj, GiftStarEffectObj;
    public GameObject AdsGoldCoverObj, BuyBoxCoverObj;
    public TextMeshProUGUI GoldTxt;
    public GameObject AllCoverObj;
    public CanvasGroup ContentCG;
    public Transform CloseBtnTrans;
    public Animator BoxAnim;

    public static ShopView Instance { get; private set; }

    private const int _AdsGold = 50;
    private const int _BuyBoxGold = 800;

    private bool _isShow;
    private bool _isFirstBuyBox;

    private void Awake()
    {
        Instance = this;
        // A stored BuyBoxCount of 0, or no stored value, marks the first box purchase, which
        // always opens 3 times.
        _isFirstBuyBox = PlayerPrefs.GetInt("BuyBoxCount", 0) == 0;
        Hide();
    }

    public void OnClickGift()
    {
        IOSPurchaseManager.Instance.PurchaseShop("com.galrivio.thewarrior.gift");
    }

    public void OnClick900()
    {
        IOSPurchaseManager.Instance.PurchaseShop("com.galrivio.thewarrior.900");
    }

    public void OnClick5000()
    {
        IOSPurchaseManager.Instance.PurchaseShop("com.galrivio.thewarrior.5000");
    }

    public void OnClick11000()
    {
        IOSPurchaseManager.Instance.PurchaseShop("com.galrivio.thewarrior.11000");
    }

    public void OnClick24000()
    {
        IOSPurchaseManager.Instance.PurchaseShop("com.galrivio.thewarrior.24000");
    }

    public void OnClickBuyBox()
    {
        if (DataManager.Instance.Gold < _BuyBoxGold)
        {
            // With too little gold, only the display is refreshed, which also greys out the box.
            RefreshGoldTxt();
            return;
        }
        DataManager.Instance.ChangeGold(-_BuyBoxGold);
        RefreshGoldTxt();

        int openBoxCount;
        if (_isFirstBuyBox)
        {
            openBoxCount = 3;
            _isFirstBuyBox = false;
            // Saved to PlayerPrefs so the guaranteed 3 openings happen only once, including after
            // a restart.
            PlayerPrefs.SetInt("BuyBoxCount", 1);
        }
        else
        {
            // Later boxes open 1 to 3 times, because Random.Range's int upper bound is exclusive.
            openBoxCount = Random.Range(1, 4);
        }
        var rewardList = EquipmentDataManager.Instance.GetWeaponOpenBox(openBoxCount, 1);
        BoxRewardControl.Instance.Show(rewardList, false);
        //统计
        StatsManager.Instance.LogEvent("BuyBoxReward");
        StatsManager.Instance.LogEvent2("game_purchase", null);
    }

    public void OnClickAdsGold()
    {
        // The full cover blocks input while the ad runs and is lifted in the callback whatever the
        // result.
        ShowOrHideAllCover(true);
        AdsManager.Instance.ShowRewardedInterstitial(ClickAdsGoldCallBack);
        AdsGoldCoverObj.SetActive(true);
    }

    //广告回调
    private void ClickAdsGoldCallBack(bool isAward)
    {
        ShowOrHideAllCover(false);
        if (isAward)
        {
            // Gold is granted only when the callback reports that the reward was earned.
            DataManager.Instance.ChangeGold(_AdsGold);
            RefreshGoldTxt();

            //统计
            StatsManager.Instance.LogEvent("AdsShowRewardedGetGold");
        }
    }

    private void Update()
    {
        if (_isShow)
        {
            AdsGoldCoverObj.SetActive(!AdsManager.Instance.IsLoadRewardedVideoComplete);
        }
    }

    public void RefreshGoldTxt()
    {
        var gold = DataManager.Instance.Gold;
        GoldTxt.text = gold.ToString();
        var isCanBuyBox = gold >= _BuyBoxGold;
        BuyBoxCoverObj.SetActive(!isCanBuyBox);
        // The box animation runs only while the player can afford the box.
        BoxAnim.enabled = isCanBuyBox;
    }

    private void ShowOrHideAllCover(bool isVisible)
    {
        AllCoverObj.SetActive(isVisible);
    }

    public void Show()
    {
        RefreshGiftTagObj();
        RefreshGoldTxt();
        ContentObj.SetActive(true);
        ShowOrHideAllCover(false);
        _isShow = true;
        // The close button starts at zero scale and, after the 0.3 s fade, scales to 1.2 and then
        // 1 through chained onComplete tweens.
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

    public void RefreshGiftTagObj()
    {
        PurchasedGiftTagObj.SetActive(ShopDataManager.Instance.IsBuyGift);
        // The star effect shows only while the gift is not yet bought, the opposite of the tag
        // just set.
        GiftStarEffectObj.SetActive(!PurchasedGiftTagObj.activeSelf);
    }

    public void Hide()
    {
        ContentObj.SetActive(false);
        // Clearing _isShow stops Update from changing the ad cover while the panel is hidden.
        _isShow = false;
    }
}
