/*
 * Loads two purchase flags from PlayerPrefs, where 1 means bought. The Change methods set a flag,
 * persist it and refresh views. Flags read false before Init, and this code only ever sets them to
 * true.
 */
using UnityEngine;
using ZALRIZA;

public class ShopDataManager : Singleton<ShopDataManager>
{
    public bool IsBuyGift { get; private set; }
    
    public bool IsBuyAds { get; private set; }
    
    /// <summary>
    /// Either purchase removes ads.
    /// </summary>
    public bool IsRemovedAds => IsBuyAds || IsBuyGift;

    public void Init()
    {
        IsBuyGift = PlayerPrefs.GetInt("IsBuyGift", 0) == 1;
        IsBuyAds = PlayerPrefs.GetInt("IsBuyAds", 0) == 1;
    }

    public void ChangeBuyGift()
    {
        IsBuyGift = true;
        PlayerPrefs.SetInt("IsBuyGift", 1);
        ShopView.Instance.RefreshGiftTagObj();
        StartView.Instance.HideAds();
    }

    public void ChangeBuyAds()
    {
        IsBuyAds = true;
        PlayerPrefs.SetInt("IsBuyAds", 1);
        StartView.Instance.HideAds();
    }
}
