/*
 * Fireball effect: when active, damage is multiplied by 100. A kill knocks the role back with
 * force scaled by the fireball's speed and stops the fireball, and a kill or any other hit spawns
 * an explosion.
 */
using UnityEngine;
using ZALRIZA;

/// <summary>
/// 火球拳突破技能
/// </summary>
public class WeaponEffect11 : WeaponEffectBase
{
    public override int DamageChange(int damage)
    {
        return _isHasEffect ? damage * 100 : damage;
    }

    public override void HitEnemyDead(Collider2D other, RoleBase roleBase)
    {
        base.HitEnemyDead(other, roleBase);
        if (!_isHasEffect)
        {
            return;
        }

        var rigidbody2D =  GetComponent<Rigidbody2D>();
        // A speed of 20 gives a knockback of 2000.
        roleBase.HitByFireBall(transform.position, rigidbody2D.velocity.magnitude * 100);
        rigidbody2D.velocity = Vector2.zero;
        Singleton<WeaponManager>.Instance.CreateFireballExplosion(transform.position);
    }

    public override void HitOther(Collider2D other, RoleBase roleBase)
    {
        base.HitOther(other, roleBase);
        if(!_isHasEffect)
        {
            return;
        }
        Singleton<WeaponManager>.Instance.CreateFireballExplosion(transform.position);
    }
}
