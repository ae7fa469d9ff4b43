/*
 * Renders one weapon entry of the equipment list in one of three states chosen from its
 * WeaponData: locked, owned or equipped. Init caches the config and rarity colour, then
 * RefreshView picks the state and SetStatus sets colours, icon, buttons and texts for it.
 * Levelling up is handed to WeaponLevelUpView. Its callback refreshes the labels and starts a
 * damage roll that FrameUpdate advances from the old to the new value. New and level-up tags are
 * set when the cell is marked as looked at.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using TMPro;



public class WeaponCell : MonoBehaviour
{
    public Image Bg;
    public GameObject IconForeObj1;
    public GameObject IconForeObj2;
    public GameObject IconForeObj3;
    public GameObject BtnLockObj;
    public GameObject EquipBtnObj;
    public GameObject EquipedTxtObj;
    public TextMeshProUGUI NameTxt;
    public TextMeshProUGUI DescTxt;
    public TextMeshProUGUI EffectTxt;
    public Image IconBg;
    public Image Icon;
    public GameObject LevelObj;
    public TextMeshProUGUI LevelTxt;
    public TextMeshProUGUI CountTxt;
    public GameObject LevelUpObj;
    public GameObject LevelUpNormalObj;
    public GameObject LevelUpEquipedObj;
    public Button LevelUpBtn;
    public GameObject LevelUpEffectObj;
    public GameObject TagLevelUpObj;
    public GameObject TagNewObj;

    WeaponData _data;
    WeaponConfigData _configData;

    Sprite _lockSprite;
    Sprite _unlockSprite;

    /// <summary>
    /// _damage is the final damage shown; _rollValue and _rollOffset drive the count-up toward it.
    /// </summary>
    int _damage;
    bool _isStartRoll;
    float _rollValue;
    float _rollOffset;

    /// <summary>
    /// Icon background colour used whenever the weapon cannot level up.
    /// </summary>
    Color _rareColor;

    public void Init(WeaponData data)
    {
        _data = data;
        _configData = EquipmentDataManager.Instance.GetWeaponConfigData(_data.Id);

        _rareColor = EquipmentDataManager.Instance.GetWeaponColor(_data.Id);


        RefreshView();

        Icon.SetNativeSize();

        LevelUpEffectObj.SetActive(false);

        NameTxt.text = _configData.Name;
    }

    public void RefreshView()
    {
        // A negative Count gives 1 (locked); otherwise 3 if it is the equipped weapon, else 2. The
        // equipped check is reached only for weapons with Count 0 or more.
        SetStatus(_data.Count < 0 ? 1 : DataManager.Instance.WeaponId == _data.Id ? 3 : 2);
    }

    void SetStatus(int status)
    {

        if (status == 1)
        {
            Bg.color = new Color(105f / 255, 105f / 255, 105f / 255);

            IconForeObj1.SetActive(true);
            IconForeObj2.SetActive(false);
            IconForeObj3.SetActive(false);


            BtnLockObj.SetActive(true);

            EquipBtnObj.SetActive(false);
            EquipedTxtObj.SetActive(false);


            // The locked state shows damage for argument 1, while owned states pass -1.
            DescTxt.text = "Damage " + EquipmentDataManager.Instance.GetOneWeaponDamage(_data.Id, 1);


            // Sprites are loaded once per cell and reused on later refreshes.
            if (!_lockSprite)
            {
                _lockSprite = Resources.Load<Sprite>("EquipmentIcon/Weapon/" + _data.Id + "_3");
            }

            Icon.sprite = _lockSprite;



            LevelObj.SetActive(false);

            LevelTxt.text = string.Empty;
            CountTxt.text = string.Empty;

            LevelUpObj.SetActive(false);
            LevelUpBtn.enabled = false;


            // Weapon Id 1 gets no effect text; the others have {0} replaced by a bold percentage,
            // e.g. 15 becomes "<b>15%</b>".
            EffectTxt.text = _data.Id == 1 ? string.Empty :
                _configData.Effect.Replace("{0}", "<b>" + EquipmentDataManager.Instance.GetOneWeaponEffectProbability(_data.Id, 1) + "%</b>");

        }
        else
        {
            if (status == 3)
            {
                Bg.color = new Color(21f / 255, 192f / 255, 77f / 255);

                IconForeObj1.SetActive(false);
                IconForeObj2.SetActive(false);
                IconForeObj3.SetActive(true);


                BtnLockObj.SetActive(false);

                EquipBtnObj.SetActive(false);
                EquipedTxtObj.SetActive(true);


                LevelUpNormalObj.SetActive(false);
                LevelUpEquipedObj.SetActive(true);
            }
            else
            {
                Bg.color = new Color(78f / 255f, 108f / 255f, 159f / 255f);

                IconForeObj1.SetActive(false);
                IconForeObj2.SetActive(true);
                IconForeObj3.SetActive(false);


                BtnLockObj.SetActive(false);

                EquipBtnObj.SetActive(true);
                EquipedTxtObj.SetActive(false);


                LevelUpNormalObj.SetActive(true);
                LevelUpEquipedObj.SetActive(false);
            }

            _damage = EquipmentDataManager.Instance.GetOneWeaponDamage(_data.Id, -1);
            DescTxt.text = "Damage " + _damage;
            // A refresh stops any damage roll in progress.
            _isStartRoll = false;

            if (!_unlockSprite)
            {
                _unlockSprite = EquipmentResManager.Instance.GetWeaponIcon(_data.Id);
            }

            Icon.sprite = _unlockSprite;



            LevelObj.SetActive(true);

            RefreshLevel();
            RefreshCount();
        }
    }

    void RefreshLevel()
    {
        LevelTxt.text = "Lv" + _data.Level;

        EffectTxt.text = _data.Id == 1 ? string.Empty :
            _configData.Effect.Replace("{0}", "<b>" + EquipmentDataManager.Instance.GetOneWeaponEffectProbability(_data.Id, -1) + "%</b>");

    }

    void RefreshCount()
    {
        var curCount = _data.Count;

        // Shows "/MAX" at the top level, otherwise the count needed to level up, e.g. "3/5".
        if (_data.IsMaxLevel)
        {
            CountTxt.text = curCount + "/MAX";
        }
        else
        {
            CountTxt.text = curCount + "/" + _data.LevelUpNeedCount;
        }

        var isCanLevelUp = _data.IsCanLevelUp;

        LevelUpObj.SetActive(isCanLevelUp);
        LevelUpBtn.enabled = true;

        // Icon background turns yellow while a level-up is possible.
        IconBg.color = isCanLevelUp ? new Color(255f / 255, 249f / 255, 81f / 255) : _rareColor;
    }


    /// <summary>
    /// The new tag is cleared on equip; the guide check runs only for weapon Id 2.
    /// </summary>
    public void OnClickEquip()
    {
        DataManager.Instance.ChangeWeapon(_data.Id);
        
        TagNewObj.SetActive(false);
        RefreshTagObj();

        if(_data.Id == 2)
            EquipmentView.Instance.JudgeHideGuide(transform, EquipBtnObj);
    }

    /// <summary>
    /// The callback is passed to WeaponLevelUpView. It spreads the damage gain over 12 FrameUpdate
    /// steps, e.g. 100 to 130 adds 2.5 per call and finishes after 12 calls.
    /// </summary>
    public void OnClickLevelUp()
    {
        Action callback = () =>
        {
            RefreshLevel();
            RefreshCount();

            // Switching off then on re-enables the effect even while it is still active.
            LevelUpEffectObj.SetActive(false);
            LevelUpEffectObj.SetActive(true);

            Icon.transform.DOScale(1.3f, 0.17f).onComplete = () =>
            {
                Icon.transform.DOScale(1f, 0.17f);
            };

            _rollValue = _damage;
            var curDamage = EquipmentDataManager.Instance.GetOneWeaponDamage(_data.Id, -1);
            _rollOffset = (curDamage - _damage) / 12f;
            _damage = curDamage;
            _isStartRoll = true;

            RefreshTagObj();
        };

        WeaponLevelUpView.Instance.Show(_data, _configData, callback, IconBg.transform.position);
    }

    /// <summary>
    /// While the new tag shows, the level-up tag is left unchanged, so the new tag takes
    /// precedence.
    /// </summary>
    public void RefreshTagObj()
    {
        if (!TagNewObj.activeSelf)
            TagLevelUpObj.SetActive(_data.IsCanLevelUp);
    }

    /// <summary>
    /// Clears the looked flag so the next SetIsLooked(true) checks the tags again.
    /// </summary>
    public void ResetSome()
    {
        _isLooked = false;
    }
    bool _isLooked;
    /// <summary>
    /// Repeated true calls are ignored until the flag is reset. The first look shows the new tag if
    /// needed, then changes the weapon's tag to 2 in EquipmentDataManager.
    /// </summary>
    public void SetIsLooked(bool isLooked)
    {
        if (_isLooked && isLooked)
            return;

        _isLooked = isLooked;

        if (_isLooked)
        {
            var isShowNewTag = EquipmentDataManager.Instance.IsShowNewTagWeapon(_data.Id);
            TagNewObj.SetActive(isShowNewTag);
            RefreshTagObj();

            if (isShowNewTag)
            {
                EquipmentDataManager.Instance.ChangeWeaponTag(_data.Id, 2);
            }
        }
    }

    /// <summary>
    /// The roll ends once the value reaches _damage; until then the truncated value is shown.
    /// </summary>
    public void FrameUpdate()
    {
        if (!_isStartRoll)
            return;

        _rollValue += _rollOffset;
        if (_rollValue >= _damage)
        {
            DescTxt.text = "Damage " + _damage;
            _isStartRoll = false;
        }
        else
        {
            DescTxt.text = "Damage " + (int)_rollValue;
        }

    }
}
