/*
 * Builds the player's visible gear under three anchor nodes. Each Change method destroys the
 * current piece and instantiates the one for the given id from EquipmentResManager. Helmets and
 * shields are skipped for ids of 0 or less, and otherwise take hit counts from
 * EquipmentDataManager and are marked as player gear. HitShield passes a fixed hit to the shield
 * while it lasts.
 */
using UnityEngine;

public class PlayerEquipmentControl : MonoBehaviour
{
    /// <summary>
    /// 武器节点
    /// </summary>
    public Transform WeaponTrans;
    /// <summary>
    /// 头盔节点
    /// </summary>
    public Transform HelmetTrans;
    /// <summary>
    /// 盾牌节点
    /// </summary>
    public Transform ShieldTrans;
    private GameObject _weaponObj;
    private Helmet _helmet;
    private Shield _shield;

    /// <summary>
    /// One entry per weapon id, counted from 1: x and y are the anchor's local position and z is
    /// its local z rotation. Id 1 reads the first entry, and ids above 12 fall outside the array.
    /// </summary>
    private readonly Vector3[] _weaponTransDataArray = new Vector3[] {
        new Vector3(291.4f,138.1f,13.3f),
        new Vector3(381,141,10.9f),
        new Vector3(-20,172,13.3f),
        new Vector3(0,148,13.3f),
        new Vector3(-4,141,13.3f),
        new Vector3(274,114,13.3f),
        new Vector3(324,128,10.9f),
        new Vector3(351,128,10.9f),
        new Vector3(388,138,10.9f),
        new Vector3(378,138,10.9f),
        new Vector3(-15,161,10.9f),
        new Vector3(378,138,10.9f),
    };

    /// <summary>
    /// False before any shield is set and after it breaks.
    /// </summary>
    public bool IsHasShield { get { return _shield && !_shield.IsDestroy; } }

    /// <summary>
    /// 改变武器
    /// </summary>
    /// <param name="id"></param>
    public void ChangeWeapon(int id)
    {
        if (_weaponObj)
        {
            Destroy(_weaponObj);
        }
        _weaponObj = null;

        Vector3 vecTrans = _weaponTransDataArray[id - 1];
        WeaponTrans.localPosition = new Vector3(vecTrans.x, vecTrans.y);
        WeaponTrans.localEulerAngles = new Vector3(0, 0, vecTrans.z);

        GameObject obj = EquipmentResManager.Instance.GetWeaponShow(id);
        _weaponObj = Instantiate(obj, WeaponTrans);
    }
    /// <summary>
    /// 改变头盔
    /// </summary>
    /// <param name="id"></param>
    public void ChangeHelmet(int id)
    {
        // A broken helmet has already left its parent and destroys itself, so only an intact one
        // is destroyed here.
        if (_helmet && !_helmet.IsDestroy)
        {
            Destroy(_helmet.gameObject);
        }
        _helmet = null;
        if (id <= 0)
        {
            return;
        }

        GameObject obj = EquipmentResManager.Instance.GetHelmet(id);
        GameObject objNew = Instantiate(obj, HelmetTrans);
        _helmet = objNew.GetComponent<Helmet>();
        _helmet.SetHitCount(EquipmentDataManager.Instance.GetHelmetConfigData(id).ProtectCount, true);
    }
    /// <summary>
    /// 改变盾牌
    /// </summary>
    /// <param name="id"></param>
    public void ChangeShield(int id)
    {
        if (IsHasShield)
        {
            Destroy(_shield.gameObject);
        }
        _shield = null;
        if (id <= 0)
        {
            return;
        }

        GameObject obj = EquipmentResManager.Instance.GetShield(id);
        GameObject objNew = Instantiate(obj, ShieldTrans);
        _shield = objNew.GetComponent<Shield>();
        _shield.SetHitCount(EquipmentDataManager.Instance.GetShieldConfigData(id).BraveHits, true);
    }
    /// <summary>
    /// 盾牌被打
    /// </summary>
    public void HitShield()
    {
        if (!IsHasShield)
        {
            return;
        }
        // A player shield mirrors y, so this becomes a force of (-10000, 10000) and a torque of
        // about 283.
        _shield.HitFly(new Vector2(-1, -1) * 1000);
    }
}
