/*
 * Lightning effect: when active, a hit on a role that has a floor object calls a strike 0.3 s
 * later at that floor's position. The strike kills every other role within 150 units and knocks
 * all of them back. Each kill in the strike adds gold and the defeat count and reports the death
 * to the enemy manager, then a heavy vibration plays.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using ZALRIZA;

/// <summary>
/// 闪电魔法杖突破技能
/// </summary>
public class WeaponEffect12 : WeaponEffectBase
{
    public GameObject EffectPrefab;
    public override void HitEnemy(Collider2D other, RoleBase roleBase)
    {
        base.HitEnemy(other, roleBase);
        if (!_isHasEffect|| roleBase.FloorObj == null)
        {
            return;
        }
        StartCoroutine(RealizeEffect(roleBase));
    }

    public override void HitOther(Collider2D other, RoleBase roleBase)
    {
        base.HitOther(other, roleBase);
        if (!_isHasEffect || roleBase == null ||roleBase.FloorObj == null)
        {
            return;
        }
        StartCoroutine(RealizeEffect(roleBase));
    }

    private IEnumerator RealizeEffect(RoleBase roleBase)
    {
        // Read before the wait, so the strike lands where the floor was at the moment of the hit.
        var pos = roleBase.FloorObj.transform.position;
        yield return new WaitForSeconds(0.3f);
        var obj = GameObject.Instantiate(EffectPrefab);
        obj.transform.position = pos;
        obj.GetComponent<AudioSource>().enabled = AudioManager.Instance.IsPlaySound;
        GameObject.Destroy(obj,1.2f);

        Collider2D[] collider2Ds = Physics2D.OverlapCircleAll(pos,150);
       
        // A role has several colliders, and the list makes sure each role is hit and knocked back
        // only once.
        List<RoleBase> effectedRoleList = new List<RoleBase>();
        var roleMine = GetComponent<WeaponSpear>().Role;
        for (int i = 0, imax = collider2Ds.Length; i < imax; i++)
        {
            var role = collider2Ds[i].GetComponentInParent<RoleBase>();
            if (!role || role == roleMine)
            {
                continue;
            }
            if (effectedRoleList.Contains(role))
            {
                continue;
            }
            // Roles already dead are knocked back but are not killed or counted again.
            if (!role.IsDead)
            {
                role.Hit(999999);
                Singleton<DataManager>.Instance.HitDeadAddGold(1, 1);
                Singleton<DataManager>.Instance.AddEnemyCountDefeat();
                role.SetStatus(true);
                Singleton<EnemyManager>.Instance.Dead(role);
            }

            
            role.HitByLightningEffect(pos, 200000);
            effectedRoleList.Add(role);
        }
        TapticPlugin.TapticManager.Impact(TapticPlugin.ImpactFeedback.Heavy);
    }
}
