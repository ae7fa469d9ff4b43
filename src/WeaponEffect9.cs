/*
 * When active, damage is multiplied by 100. A kill disables the hinge joint on the struck part,
 * or, if that part has none, the role's hinge joints.
 */
using UnityEngine;

/// <summary>
/// 变大锤突破技能
/// </summary>
public class WeaponEffect9 : WeaponEffectBase
{
    public override int DamageChange(int damage)
    {
        return _isHasEffect ? damage * 100 : damage;
    }

    public override void HitEnemyDead(Collider2D other, RoleBase roleBase)
    {
        if (!_isHasEffect)
        {
            return;
        }
        var joint = other.GetComponent<HingeJoint2D>();
        if (joint)
        {
            joint.enabled = false;
            return;
        }
        roleBase.SetHingeJoint2DStatus(false);
    }
}
