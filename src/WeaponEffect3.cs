/*
 * Vampire effect: when active, each enemy hit calls Recover on the role that threw this weapon.
 */
using UnityEngine;

/// <summary>
/// 吸血武器突破技能
/// </summary>
public class WeaponEffect3 : WeaponEffectBase
{
    public override void HitEnemy(Collider2D other, RoleBase roleBase)
    {
        base.HitEnemy(other, roleBase);
        if (!_isHasEffect)
        {
            return;
        }
        GetComponent<WeaponSpear>().Role.Recover();
    }
}
