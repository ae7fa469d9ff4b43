/*
 * Base for the per-weapon breakthrough effects. WeaponSpear calls JudgeEffect once when a player
 * weapon is launched, DamageChange on a person hit, and HitEnemy, HitEnemyDead or HitOther on
 * impacts. Subclasses override these and act only while _isHasEffect is true; JudgeEffect alone
 * sets it and SetNotEffect clears it.
 */
using UnityEngine;
using ZALRIZA;

/// <summary>
/// 武器技能基类
/// </summary>
public class WeaponEffectBase : MonoBehaviour
{
    /// <summary>
    /// 武器有突破技能时的特效
    /// </summary>
    public GameObject EffectHasObj;

    /// <summary>
    /// 武器的突破技能
    /// </summary>
    public int Id = 1;

    /// <summary>
    /// 此次判断是就是有效果
    /// </summary>
    protected bool _isHasEffect;


    /// <summary>
    /// 武器初始化时，判断此次开局是否会触发技能
    /// </summary>
    public virtual void JudgeEffect()
    {
        Debug.Log("判断触发");
        // A weapon other than Id 1, used for the first time in a started game, always gets its
        // effect. The use is stored in the dictionary and in PlayerPrefs, so this happens only
        // once.
        bool isFirstUseWeapon = Id != 1 && GameControl.Instance.IsStart && Singleton<EquipmentDataManager>.Instance.WeaponFirstUseDic[Id] == 0;
        if (isFirstUseWeapon)
        {
            Singleton<EquipmentDataManager>.Instance.WeaponFirstUseDic[Id] = 1;
            PlayerPrefs.SetInt("WeaponFirstUse"+Id,1);
        }
        //武器特质技能蓄力率
        int rate = Singleton<EquipmentDataManager>.Instance.GetOneWeaponEffectProbability(Id);
        // rate is a percent chance: with 30, rolls 0 to 29 out of 0..99 trigger the effect, and
        // rolls of 30 or more hide the indicator.
        if (Random.Range(0, 100) >= rate && !isFirstUseWeapon)
        {
            EffectHasObj.SetActive(false);
            return;
        }
        _isHasEffect = true;
        EffectHasObj.SetActive(true);
    }

    /// <summary>
    /// 武器发射初加入技能时会调用，比如修改初速度和攻击力
    /// </summary>
    /// <param name="damage">武器原始攻击力</param>
    public virtual int DamageChange(int damage)
    {
        Debug.Log("变更伤害");
        return damage;
    }

    /// <summary>
    /// 打中敌人时触发
    /// </summary>
    /// <param name="other">打中的碰撞</param>
    /// <param name="roleBase">打中的敌人</param>
    public virtual void HitEnemy(Collider2D other,RoleBase roleBase)
    {
        Debug.Log("击中敌人");
        if (!_isHasEffect)
        {
            return;
        }
        EffectHasObj.SetActive(false);
    }

    /// <summary>
    /// 打中敌人并且敌人死亡时触发
    /// </summary>
    /// <param name="other"></param>
    /// <param name="roleBase"></param>
    public virtual void HitEnemyDead(Collider2D other, RoleBase roleBase)
    {
        Debug.Log("击中敌人并死亡");
    }

    /// <summary>
    /// 打中其他时触发
    /// </summary>
    /// <param name="other"></param>
    /// <param name="roleBase"></param>
    public virtual void HitOther(Collider2D other, RoleBase roleBase)
    {
        Debug.Log("击中其他");
        if (!_isHasEffect)
        {
            return;
        }
        EffectHasObj.SetActive(false);
    }

    /// <summary>
    /// 强制不产生任何技能效果
    /// </summary>
    public virtual void SetNotEffect()
    {
        // Also hides the indicator, so a copy never shows the charged look.
        _isHasEffect = false;
        EffectHasObj.SetActive(false);
    }
}
