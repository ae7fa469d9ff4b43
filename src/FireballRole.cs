/*
 * Fireball caster on RoleBase with 100 hit points and a ±60 degree range. It does not turn its
 * body; it sets the weapon node's angle directly. Attack only records side and force, and
 * DelayAttack then spawns the fireball from WeaponTrans with them. On death the staff is moved
 * onto ragdoll body 3, and ReleaseWeapon lets it fall with that body's velocity.
 */
using UnityEngine;

/// <summary>
/// Fireball角色
/// </summary>
public class FireballRole : RoleBase
{
    /// <summary>
    /// 法杖节点
    /// </summary>
    public Transform FazhangTrans;
    private bool _isPlayer;
    private float _force;

    private void Awake()
    {
        _hp = _maxHp = 100;
        MinEulerAngle = -60;
        MaxEulerAngle = 60;
        SetStatus();
    }

    /// <summary>
    /// Relative rotation does nothing for this role; only SetUpperBodyAngle aims it.
    /// </summary>
    public override void RotateUpperBody(float angle) { }
    public override void SetUpperBodyAngle(float angle)
    {
        if (IsDead)
        {
            return;
        }
        // The angle is applied as given; MinEulerAngle and MaxEulerAngle are not consulted here.
        WeaponTrans.localEulerAngles = new Vector3(0, 0, angle);
    }
    public override void Attack(bool isPlayer, float force)
    {
        if (IsDead)
        {
            return;
        }
        _isPlayer = isPlayer;
        _force = force;
    }

    public override void SetStatus(bool isDead = false)
    {
        if (isDead)
        {
            FazhangTrans.parent = Rigidbody2DArray[3].transform;
        }
        base.SetStatus(isDead);
    }

    protected override void ReleaseWeapon()
    {
        if (FazhangTrans == null)
        {
            return;
        }
        Vector2 vec = Rigidbody2DArray[3].velocity;
        FazhangTrans.SetParent(null);
        FazhangTrans.GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Dynamic;
        FazhangTrans.GetComponent<Rigidbody2D>().velocity = vec;
        // The staff is destroyed 6 seconds after it is released.
        Destroy(FazhangTrans.gameObject, 6);
    }

    public void DelayAttack()
    {
        if (IsDead)
        {
            return;
        }
        WeaponManager.Instance.CreateFireball(WeaponTrans, _force, _isPlayer, this);
    }
}
