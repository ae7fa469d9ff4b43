/*
 * Drives a popup that shows one weapon's level, damage, effect chance, copy-count progress and
 * gold cost, and lets the player level the weapon up. Init must run first: it registers the static
 * Instance, records the progress bar's full width and hides the panel. Show binds the weapon data,
 * config and callback, fills the texts through RefreshView and plays a 0.1 s grow-and-move tween.
 * OnClickLevelUp asks the equipment data manager to level up, then redraws. Hide shrinks the panel
 * back to its opening position before deactivating it.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using TMPro;
using ZALRIZA;

public class WeaponLevelUpView : MonoBehaviour
{
    public Image Icon;
    public TextMeshProUGUI LevelTxt;
    public TextMeshProUGUI CountTxt;
    public RectTransform CountProgressCoverTrans;
    public TextMeshProUGUI NameTxt;
    public TextMeshProUGUI ValueTxt;
    public TextMeshProUGUI EffectTxt;
    public GameObject GoldObj;
    public TextMeshProUGUI GoldTxt;
    public GameObject BtnObj;
    public TextMeshProUGUI BtnTipTxt;
    public TextMeshProUGUI NoEnoughCountTxt;
    public Transform ContentTrans;

    private float _defaultWidth;
    private Vector2 _size;

    private WeaponData _data;
    private WeaponConfigData _configData;
    private Action _callBack;
    private Vector3 _pos;

    public static WeaponLevelUpView Instance { get; private set; }
    public void Init()
    {
        Instance = this;
        // _size keeps the bar's original height, and only its x is rewritten later, so the full
        // width read here is the reference for every fill ratio.
        _size = CountProgressCoverTrans.sizeDelta;
        _defaultWidth = _size.x;
        BtnTipTxt.raycastTarget = false;
        GoldTxt.raycastTarget = false;
        NoEnoughCountTxt.raycastTarget = false;
        gameObject.SetActive(false);
    }
    public void Show(WeaponData weaponData, WeaponConfigData configData, Action callBack, Vector3 pos)
    {
        _data = weaponData;
        _configData = configData;
        _callBack = callBack;
        Icon.sprite = ZALRIZA.Singleton<EquipmentResManager>.Instance.GetWeaponIcon(_data.Id);
        NameTxt.text = _configData.Name;
        RefreshView();
        gameObject.SetActive(true);
        _pos = pos;
        ContentTrans.position = _pos;
        ContentTrans.localScale = Vector3.zero;
        // Killing running tweens first stops a Hide tween that is still playing from finishing
        // later and deactivating the panel just opened.
        ContentTrans.DOKill();
        ContentTrans.DOScale(1, 0.1f);
        // The panel grows from scale 0 while it moves 540 units left of pos to a fixed y of 112.
        ContentTrans.DOMove(new Vector3(_pos.x - 540, 112, _pos.z), 0.1f);
    }
    private void RefreshView()
    {
        LevelTxt.text = "Lv" + _data.Level;
        int baseValue = ZALRIZA.Singleton<EquipmentDataManager>.Instance.GetOneWeaponDamage(_data.Id, _data.Level);
        int baseEffect = ZALRIZA.Singleton<EquipmentDataManager>.Instance.GetOneWeaponEffectProbability(_data.Id, _data.Level);
        if (!_data.IsMaxLevel)
        {
            int  nextValue = ZALRIZA.Singleton<EquipmentDataManager>.Instance.GetOneWeaponDamage(_data.Id, _data.Level + 1);
            int nextEffect = ZALRIZA.Singleton<EquipmentDataManager>.Instance.GetOneWeaponEffectProbability(_data.Id, _data.Level + 1);
            ValueTxt.text = "Damage " + baseValue + "<#ff0000>(+" + (nextValue - baseValue) + ")</color>";
            // Weapon Id 1 shows no effect line. For other weapons the "{0}" in the config text
            // becomes the bold current chance, followed by the red gain at the next level.
            EffectTxt.text = _data.Id == 1 ? string.Empty : _configData.Effect.Replace("{0}", "<b>" + baseEffect + "%</b>") + "<b><#ff0000>(+" + (nextEffect - baseEffect) + "%)</color></b>";
            int count = _data.LevelUpNeedCount;
            CountTxt.text = _data.Count + "/" + count;
            if (_data.Count >= count)
            {
                _size.x = _defaultWidth;
                CountProgressCoverTrans.sizeDelta = _size;
                GoldObj.SetActive(true);
                // The gold table is indexed by Level-1, so a level 1 weapon reads entry 0, and
                // Level must be at least 1. The button only shows when the player's gold covers
                // the cost.
                int needGold = EquipmentDataManager.WeaponLevelUpNeedGold[_data.Level-1];
                GoldTxt.text = needGold.ToString();
                NoEnoughCountTxt.text = string.Empty;
                BtnObj.SetActive(ZALRIZA.Singleton<DataManager>.Instance.Gold >= needGold);
            }
            else
            {
                // The fill scales with Count/need: with 3 of 6 copies and a full width of 200, the
                // cover is 100 wide.
                _size.x = (float)_data.Count / count * _defaultWidth;
                CountProgressCoverTrans.sizeDelta = _size;
                GoldObj.SetActive(false);
                NoEnoughCountTxt.text = "Find " + (count - _data.Count) + " more\n copies to LVL";
                BtnObj.SetActive(false);
            }
        }
        else
        {
            CountTxt.text = _data.Count + "/Max";
            ValueTxt.text = "Damage " + baseValue;
            EffectTxt.text = _data.Id == 1 ? string.Empty : _configData.Effect.Replace("{0}", "<b>" + baseEffect + "%</b>");
            _size.x = _defaultWidth;
            CountProgressCoverTrans.sizeDelta = _size;
            BtnObj.SetActive(false);
            GoldObj.SetActive(false);
            NoEnoughCountTxt.text = "MAX";
        }
    }
    public void Hide()
    {
        _callBack = null;
        ContentTrans.DOScale(0, 0.1f);
        // The onComplete callback deactivates the panel only after the shrink tween ends, so the
        // close animation stays visible. Clearing _callBack first means a later click will not
        // notify the caller.
        ContentTrans.DOMove(_pos, 0.1f).onComplete = () =>
        {
            gameObject.SetActive(false);
        };
    }
    public void OnClickLevelUp()
    {
        bool result = ZALRIZA.Singleton<EquipmentDataManager>.Instance.WeaponLevelUp(_data.Id);
        // The view is redrawn whether or not the level-up succeeded, but the caller's callback
        // runs only on success.
        RefreshView();
        if (result)
        {
            _callBack?.Invoke();
        }
    }
}
