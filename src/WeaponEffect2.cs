/*
 * Poison effect: when active, an enemy hit hides the effect indicator and attaches a poison object
 * to the struck collider, which then damages that enemy over time.
 */
using UnityEngine;

/// <summary>
/// 染色武器突破技能
/// </summary>
public class WeaponEffect2 : WeaponEffectBase
{
    public GameObject HitEffectPrefabObj;

    public override void HitEnemy(Collider2D other, RoleBase roleBase)
    {
        if (!_isHasEffect)
        {
            return;
        }
        EffectHasObj.SetActive(false);
        var obj = GameObject.Instantiate(HitEffectPrefabObj, other.transform);
        obj.transform.position = transform.position;
        obj.GetComponent<WeaponEffect2Poison>().SetEffect(roleBase);
    }
}
