/*
 * When active, an enemy hit hides the effect indicator, adds one gold and shows a one-gold prompt
 * at the weapon's position.
 */
using UnityEngine;
using ZALRIZA;

/// <summary>
/// 铁锤突破技能,击中敌人后获得金币
/// </summary>
public class WeaponEffect5 : WeaponEffectBase
{
    public override void HitEnemy(Collider2D other, RoleBase roleBase)
    {
        if (!_isHasEffect)
        {
            return;
        }
        EffectHasObj.SetActive(false);

        //增加一个金币
        Singleton<DataManager>.Instance.ChangeGold(1);
        Singleton<PromptManager>.Instance.CreateAddGold2(1, transform.position);
    }
}
