/*
 * When the effect triggers at launch, the weapon is scaled uniformly to three times its X scale,
 * e.g. 1 becomes 3.
 */
using UnityEngine;

/// <summary>
/// 战斧突破技能，增加武器大小
/// </summary>
public class WeaponEffect6 : WeaponEffectBase
{
    public override void JudgeEffect()
    {
        base.JudgeEffect();
        if (!_isHasEffect)
        {
            return;
        }
        var rate = transform.localScale.x * 3;
        transform.localScale = new Vector3(rate, rate, rate);
    }
}
