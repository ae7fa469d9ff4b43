/*
 * Shows one helmet row of the equipment list and handles buying, equipping and unequipping it.
 * RefreshView turns the saved count, the equipped helmet id and the kill or headshot counters into
 * one of four states (1 locked, 2 owned, 3 equipped, 4 unlocked but not bought). SetStatus then
 * sets the background, foreground icons, buttons, texts and a lazily loaded sprite for that state.
 * A purchase spends gold, adds one to the count and asks EquipmentView to redraw every panel.
 * HelmetView calls SetIsLooked while scrolling so the new tag is checked when the row comes into
 * view.
 */
using System;

using UnityEngine;
using UnityEngine.UI;
using TMPro;
using DG.Tweening;

public class HelmetCell : MonoBehaviour
{
    [Header("外界引用")]
    public Image Bg;
    public GameObject IconForeObj1;
    public GameObject IconForeObj2;
    public GameObject IconForeObj3;
    public GameObject BtnLockObj;
    public GameObject EquipBtnObj;
    public GameObject EquipNoBtnObj;
    public GameObject BtnBuyObj;
    public Button BuyBtn;
    public TextMeshProUGUI BuyGoldTxt;
    public GameObject BuyCanIconObj;
    public GameObject BuyNotCanIconObj;
    public TextMeshProUGUI NameTxt;
    public TextMeshProUGUI DescTxt;
    public Image Icon;
    public GameObject TagNewObj;

    private HelmetData _data;
    private HelmetConfigData _configData;

    private Sprite _lockSprite;
    private Sprite _canBuySprite;
    private Sprite _unlockSprite;

    /// <summary>
    /// Whether the row was inside the visible range at the last check; reset each time the helmet
    /// tab is shown.
    /// </summary>
    private bool _isLooked = false;

    /// <summary>
    /// Must run before any other method, since they all read _data and _configData.
    /// </summary>
    public void Init(HelmetData data)
    {
        _data = data;
        _configData = EquipmentDataManager.Instance.GetHelmetConfigData(_data.Id);
        RefreshView();

        Icon.SetNativeSize();
        BuyGoldTxt.text = _configData.Gold.ToString();
    }

    public void RefreshView()
    {
        int status = 0;
        // A negative count means not owned; zero or more means owned.
        if (_data.Count < 0)
        {
            // Helmet 4 stays locked until owned, whatever the counters say.
            if (_configData.Id != 4)
            {
                if (_configData.ConditionType == 2)
                {
                    // Example: with ConditionCount 50, 50 headshots make the row buyable (4) and
                    // 49 keep it locked (1).
                    status = DataManager.Instance.EnemyCountHeadshot >= _configData.ConditionCount ? 4 : 1;
                }
                else
                {
                    status = DataManager.Instance.EnemyCountDefeat >= _configData.ConditionCount ? 4 : 1;
                }
            }
            else
            {
                status = 1;
            }
        }
        else
        {
            // OnClickEquipNo passes 0 for HelmetId to unequip.
            status = DataManager.Instance.HelmetId == _data.Id ? 3 : 2;
        }

        SetStatus(status);
    }

    private void SetStatus(int status)
    {

        if (status == 1)
        {
            Bg.color = new Color(0.4117647f, 0.4117647f, 0.4117647f);
            IconForeObj1.SetActive(true);
            IconForeObj2.SetActive(false);
            IconForeObj3.SetActive(false);
            BtnLockObj.SetActive(true);
            EquipBtnObj.SetActive(false);
            EquipNoBtnObj.SetActive(false);
            BtnBuyObj.SetActive(false);

            // Each sprite is loaded from Resources once per cell and cached; the suffixes _3, _2
            // and _1 are used for the locked, buyable and owned states.
            if (!_lockSprite)
            {
                _lockSprite = Resources.Load<Sprite>("EquipmentIcon/Helmet/" + _data.Id + "_3");
            }
            Icon.sprite = _lockSprite;
            NameTxt.text = _configData.Name;
            if (_configData.Id == 4)
            {
                // The progress always reads 0/1 here, because helmet 4 leaves this state only once
                // it is owned.
                DescTxt.text = "Buy the super gift " + "0" + "/" + 1;
            }
            else if (_configData.Id == 13 || _configData.Id == 14)
            {
                // Helmets 13 and 14 still reach state 4 through the kill or headshot counter; only
                // the locked text differs.
                DescTxt.text = "Daily reward";
            }
            else if (_configData.ConditionType == 2)
            {
                DescTxt.text = "Make " + DataManager.Instance.EnemyCountHeadshot + "/" + _configData.ConditionCount + " headshots";
            }
            else
            {
                DescTxt.text = "Defeat " + DataManager.Instance.EnemyCountDefeat + "/" + _configData.ConditionCount + " enemies";
            }
        }
        else if (status == 4)
        {
            Bg.color = new Color(0.4117647f, 0.4117647f, 0.4117647f);
            IconForeObj1.SetActive(true);
            IconForeObj2.SetActive(false);
            IconForeObj3.SetActive(false);
            BtnLockObj.SetActive(false);
            EquipBtnObj.SetActive(false);
            EquipNoBtnObj.SetActive(false);
            BtnBuyObj.SetActive(true);

            if (!_canBuySprite)
            {
                _canBuySprite = Resources.Load<Sprite>("EquipmentIcon/Helmet/" + _data.Id + "_2");
            }
            Icon.sprite = _canBuySprite;
            NameTxt.text = _configData.Name;
            DescTxt.text = "Braves " + _configData.ProtectCount + " hit";
            if (_configData.Id == 4)
            {
                DescTxt.text += "\nAdd 100% gold";
            }

            // Only state 4 shows a buy button, so affordability is checked here and again when a
            // purchase fails.
            RefreshBuyBtn();
        }
        else
        {
            if (status == 3)
            {
                Bg.color = new Color(0.08235294f, 0.7529412f, 0.3019608f);
                IconForeObj1.SetActive(false);
                IconForeObj2.SetActive(false);
                IconForeObj3.SetActive(true);
                BtnLockObj.SetActive(false);
                EquipBtnObj.SetActive(false);
                EquipNoBtnObj.SetActive(true);
                BtnBuyObj.SetActive(false);
            }
            else
            {
                // State 2: owned but not equipped.
                Bg.color = new Color(0.30588236f, 0.42352942f, 0.62352943f);
                IconForeObj1.SetActive(false);
                IconForeObj2.SetActive(true);
                IconForeObj3.SetActive(false);
                BtnLockObj.SetActive(false);
                EquipBtnObj.SetActive(true);
                EquipNoBtnObj.SetActive(false);
                BtnBuyObj.SetActive(false);
            }

            if (!_unlockSprite)
            {
                _unlockSprite = Resources.Load<Sprite>("EquipmentIcon/Helmet/" + _data.Id + "_1");
            }
            Icon.sprite = _unlockSprite;
            NameTxt.text = _configData.Name;
            DescTxt.text = "Braves " + _configData.ProtectCount + " hit";
            if (_configData.Id == 4)
            {
                DescTxt.text += "\nAdd 100% gold";
            }
        }
    }

    private void RefreshBuyBtn()
    {
        // Having exactly the price is enough.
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
        // Stops a second purchase of a row that is already owned; the row is just redrawn.
        if (_data.Count >= 0)
        {
            RefreshView();
            return;
        }

        int gold = _configData.Gold;
        if (DataManager.Instance.Gold < gold)
        {
            RefreshBuyBtn();
            return;
        }

        DataManager.Instance.ChangeGold(-gold);

        EquipmentDataManager.Instance.HelmetAddCount(_data.Id, 1);



        // Redraws this cell along with every other panel, so both the new count and the lower gold
        // show up.
        EquipmentView.Instance.RefreshGold();

        Icon.transform.DOScale(1.3f, 0.17f).onComplete =
            delegate
            {
                Icon.transform.DOScale(1, 0.17f);
            };
    }

    /// <summary>
    /// Hides the new tag at once on equip, whether or not the row was marked as looked at.
    /// </summary>
    public void OnClickEquip()
    {
        DataManager.Instance.ChangeHelmet(_data.Id);

        TagNewObj.SetActive(false);
    }

    public void OnClickEquipNo()
    {
        // Passes 0 instead of a helmet id to leave no helmet equipped.
        DataManager.Instance.ChangeHelmet(0);
    }

    public void ResetSome()
    {
        _isLooked = false;
    }

    /// <summary>
    /// The early return keeps a row that stays in view from querying and rewriting its tag every
    /// frame. A row leaving the range sets _isLooked to false, so it checks again on its next
    /// entry. While out of view the tag keeps its last state.
    /// </summary>
    public void SetIsLooked(bool isLooked)
    {
        if (_isLooked && isLooked)
            return;

        _isLooked = isLooked;

        if (_isLooked)
        {
            bool isShow = EquipmentDataManager.Instance.IsShowNewTagHelmet(_data.Id);
            TagNewObj.SetActive(isShow);
            if (isShow)
            {
                EquipmentDataManager.Instance.ChangeHelmetTag(_data.Id, 2);
            }
        }
    }
}
