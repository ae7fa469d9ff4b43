/*
 * Spear-throwing fighter on RoleBase with 100 hit points and an upper-body range of -10..78
 * degrees, which SetMinMaxEulerAngle mirrors to -78..10. Attack splits by side. For the player it
 * stores side and force and places a copy of the held weapon at WeaponTrans, and the spear is only
 * created when DelayAttack runs, using that copy and WeaponId. For others it spawns a spear at
 * once with id -1, hides the held weapon after 0.05 s and shows it again after 0.5 s. Every step
 * returns early once IsDead is set.
 */
using System;
using UnityEngine;

/// <summary>
/// Caster角色
/// </summary>
public class CasterRole : RoleBase
{
    /// <summary>
    /// 上部分
    /// </summary>
    public Transform UpperTrans;
    /// <summary>
    /// _isPlayer and _force hold the last player Attack arguments until DelayAttack uses them.
    /// </summary>
    private bool _isPlayer;
    private float _force;
    /// <summary>
    /// _heldWeaponTrans is the last child of UpperTrans's first child; _throwTrans is its clone,
    /// used as the spear's spawn transform.
    /// </summary>
    private Transform _heldWeaponTrans;
    private Transform _throwTrans;
    [NonSerialized]
    public int WeaponId;

    private void Awake()
    {
        _hp = _maxHp = 100;
        MinEulerAngle = -10;
        MaxEulerAngle = 78;
        SetStatus();
    }
    public void SetMinMaxEulerAngle()
    {
        MinEulerAngle = -78;
        MaxEulerAngle = 10;
    }

    public override void RotateUpperBody(float angle)
    {
        if (IsDead)
        {
            return;
        }
        float curAngle = UpperTrans.localEulerAngles.z;
        curAngle = curAngle > 180 ? curAngle - 360 : curAngle;
        curAngle += angle;
        SetUpperBodyAngle(curAngle);
    }
    public override void SetUpperBodyAngle(float angle)
    {
        if (IsDead)
        {
            return;
        }
        angle = angle > MaxEulerAngle ? MaxEulerAngle : angle;
        angle = angle < MinEulerAngle ? MinEulerAngle : angle;
        UpperTrans.localEulerAngles = new Vector3(0, 0, angle);
    }
    public override void Attack(bool isPlayer, float force)
    {
        if (IsDead)
        {
            return;
        }
        if (isPlayer)
        {
            _isPlayer = isPlayer;
            _force = force;
            // Set up lazily on the first player attack; later attacks reuse the same clone.
            if (!_heldWeaponTrans)
            {
                _heldWeaponTrans = UpperTrans.GetChild(0);
                _heldWeaponTrans = _heldWeaponTrans.GetChild(_heldWeaponTrans.childCount - 1);
                _throwTrans = Instantiate(_heldWeaponTrans);
                _throwTrans.parent = transform;
                // Assigning parent keeps the world scale, so the local scale is forced back to
                // one.
                _throwTrans.localScale = Vector3.one;
            }
            _throwTrans.position = WeaponTrans.position;
            _throwTrans.eulerAngles = WeaponTrans.eulerAngles;
        }
        else
        {
            WeaponManager.Instance.CreateSpear(WeaponTrans, force, isPlayer, this, -1);
            // Invoke looks methods up by name, so renaming DelayHideWeapon or ShowWeapon silently
            // stops these calls.
            Invoke("DelayHideWeapon", 0.05f);
            Invoke("ShowWeapon", 0.5f);
        }
    }
    private void DelayHideWeapon()
    {
        if (IsDead)
        {
            return;
        }
        WeaponTrans.gameObject.SetActive(false);
    }
    public void ShowWeapon()
    {
        if (IsDead)
        {
            return;
        }
        WeaponTrans.gameObject.SetActive(true);
    }
    public void DelayAttack()
    {
        if (IsDead)
        {
            return;
        }
        // Must follow a player Attack, which sets _throwTrans, _force and _isPlayer.
        WeaponManager.Instance.CreateSpear(_throwTrans, _force, _isPlayer, this, WeaponId);
        DelayHideWeapon();
    }
}
