/*
 * Drives one slot of the black market view. SetData looks up the slot's config by id and chooses
 * the title, the icon or box, and which of the ads, gold or money buttons to show for the config
 * Type. The click handlers then grant the reward or start a store purchase. SetSoldOut records the
 * sale and saves it through BlackMarketManager. FrameUpdate, called from outside, keeps the ads
 * and gold buttons covered while they cannot be used.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using ZALRIZA;

public class BlackMarketCell : MonoBehaviour
{
    public TextMeshProUGUI TitleTxt;
    public GameObject BoxRewardObj;
    public Image IconImg;
    public GameObject SellOutObj;

    public GameObject AdsBtnObj;
    public GameObject AdsBtnCoverObj;

    public GameObject GoldBtnObj;
    public TextMeshProUGUI GoldBtnTxt;
    public GameObject GoldBtnCoverObj;

    public GameObject MoneyBtnObj;
    public TextMeshProUGUI MoneyBtnTxt;

    public GameObject BtnSellOutCoverObj;

    private BlackMarketShowData _data;
    private BlackMarketData _configData;
    /// <summary>
    /// Snapshot taken at ad-click time, so the reward matches the item clicked even if SetData
    /// rebinds this cell before the ad finishes.
    /// </summary>
    private BlackMarketData _recordConfigData = new();

    public void SetData(BlackMarketShowData data)
    {
        _data = data;
        _configData = BlackMarketManager.Instance.ConfigDic[_data.Id];

        switch (_configData.Type)
        {
            // Type 1 is a weapon whose Count is the weapon id; BuyType 1 sells it for an ad, and
            // any other value sells it for Gold.
            case 1:
                var conf = EquipmentDataManager.Instance.GetWeaponConfigData(_configData.Count);
                TitleTxt.text = conf.Name;

                MoneyBtnObj.SetActive(false);
                if (_data.BuyType == 1)
                {
                    AdsBtnObj.SetActive(true);
                    GoldBtnObj.SetActive(false);
                }
                else
                {
                    AdsBtnObj.SetActive(false);
                    GoldBtnObj.SetActive(true);
                    GoldBtnTxt.text = _configData.Gold.ToString();
                }

                break;
            // Type 2 grants Count gold for watching an ad.
            case 2:
                TitleTxt.text = _configData.Count.ToString();

                AdsBtnObj.SetActive(true);
                GoldBtnObj.SetActive(false);
                MoneyBtnObj.SetActive(false);
                break;
            // Type 3 is a treasure box, shown with BoxRewardObj instead of an icon and paid for
            // with an ad.
            case 3:
                TitleTxt.text = "Treasure";

                AdsBtnObj.SetActive(true);
                GoldBtnObj.SetActive(false);
                MoneyBtnObj.SetActive(false);
                break;
            // Types 4 and 5 are sold for Money, shown with two decimals, so 4.99 displays as
            // $4.99.
            case 4:
                TitleTxt.text =_configData.Count.ToString();

                AdsBtnObj.SetActive(false);
                GoldBtnObj.SetActive(false);
                MoneyBtnObj.SetActive(true);
                MoneyBtnTxt.text = "$" + _configData.Money.ToString("F2");
                break;
            case 5:
                TitleTxt.text = "NO ADS";
                AdsBtnObj.SetActive(false);
                GoldBtnObj.SetActive(false);
                MoneyBtnObj.SetActive(true);
                MoneyBtnTxt.text = "$" + _configData.Money.ToString("F2");
                break;
        }

        if (_configData.Type == 3)
        {
            BoxRewardObj.SetActive(true);
            IconImg.gameObject.SetActive(false);
        }
        else
        {
            BoxRewardObj.SetActive(false);
            IconImg.gameObject.SetActive(true);
            IconImg.sprite = BlackMarketManager.Instance.GetSpriteById(_configData.Id);
        }

        RefreshSellOut();
    }

    private void RefreshSellOut()
    {
        // Id 17 also counts as sold out once ads have been removed, whether or not it was bought
        // here.
        if (_data.BuyStatus == 1 || (_data.Id == 17 && ShopDataManager.Instance.IsRemovedAds))
        {
            SellOutObj.SetActive(true);
            BtnSellOutCoverObj.SetActive(true);
        }
        else
        {
            SellOutObj.SetActive(false);
            BtnSellOutCoverObj.SetActive(false);
        }
    }

    public void OnClickAds()
    {
        // Covers every cell so no other purchase can start while the ad is up; ClickAdsCallBack
        // lifts the cover.
        BlackMarketView.Instance.ShowOrHideAllCover(true);

        _recordConfigData.CloneData(_configData);
        AdsManager.Instance.ShowRewardedInterstitial(ClickAdsCallBack);
    }

    private void ClickAdsCallBack(bool isAward)
    {
        BlackMarketView.Instance.ShowOrHideAllCover(false);
        if (isAward)
        {
            // Any type other than 2 and 3 is treated as a weapon grant, with Count as the weapon
            // id.
            if (_recordConfigData.Type == 2)
            {
                DataManager.Instance.ChangeGold(_recordConfigData.Count);
                BlackMarketView.Instance.RefreshGoldTxt();
                GetEffectManager.Instance.ShowGoldGetEffect(transform.position, 1);
            }
            else if (_recordConfigData.Type == 3)
            {
                var data = EquipmentDataManager.Instance.GetWeaponOpenBox(1, 1);
                BoxRewardControl.Instance.Show(data, false);
            }
            else
            {
                EquipmentDataManager.Instance.WeaponAddCount(_recordConfigData.Count, 1);
                GetEffectManager.Instance.ShowView(GetEffectShowType.Weapon, _recordConfigData.Count, -1, -1);
            }

            // Marks this cell sold out only if it still shows the rewarded item.
            if (_recordConfigData.Id == _configData.Id)
            {
                SetSoldOut();
            }

            StatsManager.Instance.LogEvent("AdsShowRewardedBlackMarket" + _recordConfigData.Type);
        }
    }

    public void OnClickGold()
    {
        // OnClickGold does not check the balance itself; FrameUpdate covers the gold button while
        // Gold is below the price.
        DataManager.Instance.ChangeGold(-_configData.Gold);
        EquipmentDataManager.Instance.WeaponAddCount(_configData.Count, 1);
        GetEffectManager.Instance.ShowView(GetEffectShowType.Weapon, _configData.Count, -1, -1);
        BlackMarketView.Instance.RefreshGoldTxt();

        SetSoldOut();
    }

    public void OnClickMoney()
    {
        Debug.Log("点击购买：" + _data.Id);
        // Only ids 16 and 17 start a store purchase; SetMoneyBuySoldOut marks the matching cell
        // sold by id.
        if (_data.Id == 16)
        {
            IOSPurchaseManager.Instance.PurchaseShop("com.galrivio.thewarrior.blackmarket.5000");
        }
        else if (_data.Id == 17)
        {
            IOSPurchaseManager.Instance.PurchaseShop("com.galrivio.thewarrior.blackmarket.ads");
        }
    }

    private void SetSoldOut()
    {
        _data.BuyStatus = 1;
        RefreshSellOut();
        // Persists BlackMarketManager's show data after the status change.
        BlackMarketManager.Instance.SaveShowData();

        // Id 16 additionally plays the gold pickup effect at this cell.
        if (_data.Id == 16)
        {
            GetEffectManager.Instance.ShowGoldGetEffect(transform.position, 1);
        }
    }

    public void SetMoneyBuySoldOut(int id)
    {
        if (_configData.Id == id)
        {
            SetSoldOut();
        }
    }

    public void FrameUpdate()
    {
        // The ads button stays covered until a rewarded video is loaded.
        AdsBtnCoverObj.SetActive(!AdsManager.Instance.IsLoadRewardedVideoComplete);
        GoldBtnCoverObj.SetActive(DataManager.Instance.Gold < _configData.Gold);
    }
}
