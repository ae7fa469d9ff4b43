/*
 * Archer fighter built on RoleBase. Awake gives it 100 hit points and a ±30 degree aiming range,
 * then applies the living pose. Aiming turns the upper body's local z rotation within that range,
 * and attacking asks WeaponManager to spawn an arrow at WeaponTrans. On death, SetStatus moves the
 * bow string onto ragdoll body 3 and the weapon onto body 5, and ReleaseWeapon throws both loose
 * with those bodies' velocities.
 */
using UnityEngine;

/// <summary>
/// Archer角色
/// </summary>
public class ArcherRole : RoleBase
{
    /// <summary>
    /// 上部分
    /// </summary>
    public Transform UpperTrans;
    /// <summary>
    /// 手臂
    /// </summary>
    public Transform ArmTrans;
    /// <summary>
    /// 弓弦
    /// </summary>
    public LineRenderer BowLine;
    /// <summary>
    /// 手臂2
    /// </summary>
    public Transform ArmTrans2;
    /// <summary>
    /// 脚
    /// </summary>
    public Transform FootTrans;
    /// <summary>
    /// 脚
    /// </summary>
    public Transform FootTrans2;

    private void Awake()
    {
        _hp = _maxHp = 100;
        MinEulerAngle = -30;
        MaxEulerAngle = 30;
        SetStatus();
    }

    public override void RotateUpperBody(float angle)
    {
        if (IsDead)
        {
            return;
        }
        float curAngle = UpperTrans.localEulerAngles.z;
        // Unity reports euler angles in 0..360, so values above 180 are turned negative before
        // adding; e.g. 350 becomes -10, and adding 5 gives -5, which the clamp can compare.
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
        // Clamp to [MinEulerAngle, MaxEulerAngle]; with this role's range, 45 becomes 30 and -40
        // becomes -30.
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
        WeaponManager.Instance.CreateArrow(WeaponTrans, force, isPlayer, this);
    }

    public override void SetStatus(bool isDead = false)
    {
        if (isDead)
        {
            // The bow string is moved onto body 3 before base.SetStatus runs, so it follows that
            // body rather than the upper body.
            BowLine.transform.parent = Rigidbody2DArray[3].transform;
            BowLine.enabled = false;
            GetComponent<ArcherControl>().DeadReset();
        }
        base.SetStatus(isDead);
        if (isDead)
        {
            // The weapon is reparented only after the base call, onto body 5, whose velocity
            // ReleaseWeapon reuses.
            WeaponTrans.parent = Rigidbody2DArray[5].transform;
        }
    }

    protected override void ReleaseWeapon()
    {
        // WeaponTrans is cleared at the end of the weapon step, so a repeated call stops here.
        if (WeaponTrans == null)
        {
            return;
        }
        Vector2 vec = Rigidbody2DArray[5].velocity;
        WeaponTrans.SetParent(null);
        WeaponTrans.GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Dynamic;
        WeaponTrans.GetComponent<Rigidbody2D>().velocity = vec;
        // A thrown piece keeps the velocity of the body it hung on and is destroyed 6 seconds
        // later.
        Destroy(WeaponTrans.gameObject, 6);
        WeaponTrans = null;

        vec = Rigidbody2DArray[3].velocity;
        BowLine.transform.SetParent(null);
        BowLine.GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Dynamic;
        BowLine.GetComponent<Rigidbody2D>().velocity = vec;
        Destroy(BowLine.gameObject, 6);
    }
}
