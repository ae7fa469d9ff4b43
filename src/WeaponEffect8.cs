/*
 * When the effect triggers at launch, the player control is asked to create a protective cover.
 */
using UnityEngine;
using ZALRIZA;

/// <summary>
/// 护盾突破技能，战斗开始后自动展开护盾
/// </summary>
public class WeaponEffect8 : WeaponEffectBase
{
    public override void JudgeEffect()
    {
        base.JudgeEffect();
        if (!_isHasEffect)
        {
            return;
        }
        Singleton<PlayerMgr>.Instance.PlayerContrl.CreateProtectiveCover();
    }
}
