/*
 * Loads every weapon, helmet and shield asset by 1-based id in Init and returns them by id. For
 * weapons it keeps the display prefab, the in-game prefab and the icon. The counts come from the
 * saved equipment lists, so Init must run after those are loaded.
 */
using System.Collections.Generic;
using UnityEngine;
using ZALRIZA;

public class EquipmentResManager : Singleton<EquipmentResManager>
{
    private List<GameObject> _weaponShowList = new List<GameObject>();
    private List<GameObject> _weaponList = new List<GameObject>();
    private List<GameObject> _helmetList = new List<GameObject>();
    private List<GameObject> _shieldList = new List<GameObject>();
    private List<Sprite> _weaponIconList = new List<Sprite>();

    public void Init()
    {
        // Slot i - 1 holds id i, so id 1 loads Weapon/Player/1. A missing asset leaves null but
        // keeps the later ids in their slots.
        for (int i = 1, count = EquipmentDataManager.Instance.WeaponSaveData.DataList.Count; i <= count; i++)
        {
            _weaponShowList.Add(Resources.Load<GameObject>("Weapon/PlayerShow/" + i));
            _weaponList.Add(Resources.Load<GameObject>("Weapon/Player/" + i));
            _weaponIconList.Add(Resources.Load<Sprite>("EquipmentIcon/Weapon/" + i + "_1"));
        }

        for (int i = 1, count = EquipmentDataManager.Instance.HelmetSaveData.DataList.Count; i <= count; i++)
        {
            _helmetList.Add(Resources.Load<GameObject>("Helmet/" + i));
        }

        for (int i = 1, count = EquipmentDataManager.Instance.ShieldSaveData.DataList.Count; i <= count; i++)
        {
            _shieldList.Add(Resources.Load<GameObject>("Shield/" + i));
        }
    }

    public GameObject GetWeapon(int id)
    {
        // Ids below 1 or above the loaded count throw an out-of-range exception from the list.
        return _weaponList[id - 1];
    }

    public GameObject GetWeaponShow(int id)
    {
        return _weaponShowList[id - 1];
    }

    public GameObject GetHelmet(int id)
    {
        return _helmetList[id - 1];
    }

    public GameObject GetShield(int id)
    {
        return _shieldList[id - 1];
    }

    public Sprite GetWeaponIcon(int id)
    {
        return _weaponIconList[id - 1];
    }
}
