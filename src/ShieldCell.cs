/*
 * Displays one shield entry in the equipment list and drives its buy and equip buttons. Init looks
 * up the shield's config by id and fills the fixed texts. RefreshView works out one of three
 * states from the save data and the equipped shield id, then switches the background colour,
 * foreground icons, buttons and icon sprite to match. Buying spends gold and raises the shield
 * count but does not redraw the cell; the new state appears only when RefreshView runs again, for
 * example when the unlock animation ends and calls PlayUnlockAnimEnd.
 */
using System;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ShieldCell : MonoBehaviour
{
    public Image Bg;

    public GameObject IconForeObj1, IconForeObj2, IconForeObj3;
    public GameObject BtnLockObj, EquipBtnObj, EquipNoBtnObj;

    public GameObject BtnBuyObj;
    public Button BuyBtn;
    public TextMeshProUGUI BuyGoldTxt;
    public GameObject BuyCanIconObj, BuyNotCanIconObj;

    public TextMeshProUGUI NameTxt;
    public TextMeshProUGUI DescTxt;
    public Image Icon;

    public Animator UnlockAnim;

    private ShieldData _data;
    private ShieldConfigData _configData;

    /// <summary>
    /// Loaded from Resources on first use and cached, so later state switches reuse them.
    /// </summary>
    private Sprite _lockSprite, _unlockSprite;
    
    public void Init(ShieldData data)
    {
        _data = data;
        _configData = EquipmentDataManager.Instance.GetShieldConfigData(_data.Id);
        // _configData must be set before this call, since the locked state reads its Id and gold
        // price.
        RefreshView();
        // Runs after RefreshView so the image takes the size of the sprite just assigned.
        Icon.SetNativeSize();
        NameTxt.text = _configData.Name;
        DescTxt.text = "Braves " + _configData.BraveHits + " hits";
        BuyGoldTxt.text = _configData.Gold.ToString();
    }

    public void RefreshView()
    {
        // A negative Count means not owned (1). Otherwise the shield is equipped (3) when its id
        // matches DataManager.ShieldId, or just owned (2). Example: Count 0 with a matching
        // ShieldId gives 3.
        var status = _data.Count < 0 ? 1 : DataManager.Instance.ShieldId == _data.Id ? 3 : 2;
        SetStatus(status);
    }

    private void SetStatus(int status)
    {
        switch (status)
        {
            case 1: //未解锁
                Bg.color = new Color(0.4117647f, 0.4117647f, 0.4117647f);
                IconForeObj1.SetActive(true);
                IconForeObj2.SetActive(false);
                IconForeObj3.SetActive(false);
                if (_configData.Id == 9)//默认盾牌不能购买
                {
                    BtnLockObj.SetActive(true);
                    BtnBuyObj.SetActive(false);
                }
                else
                {
                    BtnLockObj.SetActive(false);
                    BtnBuyObj.SetActive(true);
                }
                EquipBtnObj.SetActive(false);
                EquipNoBtnObj.SetActive(false);
                if (!_lockSprite)
                {
                    // Locked art uses the id with suffix _2 and unlocked art uses suffix _1; for
                    // example, id 4 loads EquipmentIcon/Shield/4_2 here.
                    _lockSprite = Resources.Load<Sprite>("EquipmentIcon/Shield/" + _data.Id + "_2");
                }
                Icon.sprite = _lockSprite;
                // Only the locked state shows the buy button, so affordability is refreshed only
                // here.
                RefreshBuyBtn();
                break;
            case 2: //已解锁
                Bg.color = new Color(0.30588236f, 0.42352942f, 0.62352943f);
                IconForeObj1.SetActive(false);
                IconForeObj2.SetActive(true);
                IconForeObj3.SetActive(false);
                BtnLockObj.SetActive(false);
                EquipBtnObj.SetActive(true);
                EquipNoBtnObj.SetActive(false);
                if (!_unlockSprite)
                {
                    _unlockSprite = Resources.Load<Sprite>("EquipmentIcon/Shield/" + _data.Id + "_1");
                }
                Icon.sprite = _unlockSprite;
                BtnBuyObj.SetActive(false);
                break;
            case 3: //装备正在使用中
                Bg.color = new Color(0.08235294f, 0.7529412f, 0.3019608f);
                IconForeObj1.SetActive(false);
                IconForeObj2.SetActive(false);
                IconForeObj3.SetActive(true);
                BtnLockObj.SetActive(false);
                EquipBtnObj.SetActive(false);
                EquipNoBtnObj.SetActive(true);
                if (!_unlockSprite)
                {
                    _unlockSprite = Resources.Load<Sprite>("EquipmentIcon/Shield/" + _data.Id + "_1");
                }
                Icon.sprite = _unlockSprite;
                BtnBuyObj.SetActive(false);
                break;
        }
    }

    private void RefreshBuyBtn()
    {
        // The shield is affordable when gold is at least the price; for example, 500 gold against
        // a 500 price enables the button.
        if (DataManager.Instance.Gold >= _configData.Gold)
        {
            BuyBtn.interactable = true;
            BuyGoldTxt.color = Color.white;
            BuyCanIconObj.SetActive(true);
            BuyNotCanIconObj.SetActive(false);
        }
        else
        {
            BuyBtn.interactable = false;
            BuyGoldTxt.color = new Color(0.75686276f, 0.75686276f, 0.75686276f);
            BuyCanIconObj.SetActive(false);
            BuyNotCanIconObj.SetActive(true);
        }
    }

    public void OnClickBuy()
    {
        // A shield already owned (Count 0 or more) is not bought again; the cell is redrawn
        // instead, which hides the buy button.
        if (_data.Count >= 0)
        {
            RefreshView();
            return;
        }

        var needGold = _configData.Gold;
        // Gold may have changed since the button was drawn, so the check runs again and the button
        // is greyed if the player can no longer pay.
        if (DataManager.Instance.Gold < needGold)
        {
            RefreshBuyBtn();
            return;
        }
        // Gold is taken before the count is raised, and the equipment screen's gold display is
        // updated afterwards.
        DataManager.Instance.ChangeGold(-needGold);
        EquipmentDataManager.Instance.ShieldAddCount(_data.Id, 1);
        EquipmentView.Instance.RefreshGold();
        // The icon scales up to 1.3 and back to 1 over two 0.17 second tweens, chained through
        // onComplete.
        Icon.transform.DOScale(1.3f, 0.17f).onComplete = () =>
        {
            Icon.transform.DOScale(1f, 0.17f);
        };
    }

    public void OnClickEquip()
    {
        // Neither equip handler redraws this cell; what it shows changes only when RefreshView is
        // next called.
        DataManager.Instance.ChangeShield(_data.Id);
    }

    public void OnClickEquipNo()
    {
        DataManager.Instance.ChangeShield(0);
    }

    public void PlayUnlockAnim()
    {
        // Enabling the Animator starts the unlock clip; ShieldCellUnlockAnim.PlayAnimEnd forwards
        // its end to PlayUnlockAnimEnd, which redraws the cell.
        UnlockAnim.enabled = true;
    }

    public void PlayUnlockAnimEnd()
    {
        RefreshView();
    }
}
