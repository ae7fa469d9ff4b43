/*
 * Split effect: when the launch roll succeeds, the spear waits 0.2 s. If it has not struck yet, it
 * plays an effect and fires two copies at its current speed, turned 15 degrees up and down, before
 * restoring its own angle.
 */
using UnityEngine;
using ZALRIZA;

/// <summary>
/// 长矛突破技能，飞行角度增加，生成更多长矛
/// </summary>
public class WeaponEffect7 : WeaponEffectBase
{
    public GameObject EffectPrefab;
    public override void JudgeEffect()
    {
        base.JudgeEffect();
        if (!_isHasEffect)
        {
            return;
        }
        Invoke("RealizeEffect", 0.2f);
    }

    private void RealizeEffect()
    {
        var spear = GetComponent<WeaponSpear>();
        if (spear.IsAttack)
        {
            return;
        }
        var obj = GameObject.Instantiate(EffectPrefab);
        obj.transform.position = transform.position;
        Destroy(obj,1.1f);
        float v = GetComponent<Rigidbody2D>().velocity.magnitude;
        float z = transform.localEulerAngles.z;
        transform.localEulerAngles = new Vector3(0, 0, z + 15);
        var go = Singleton<WeaponManager>.Instance.CreateSpear(transform, v * 50, true, spear.Role, Id);
        // Copies get SetNotEffect so they do not split in turn.
        go.GetComponent<WeaponEffect7>().SetNotEffect();
        transform.localEulerAngles = new Vector3(0, 0, z - 15);
        var go1 = Singleton<WeaponManager>.Instance.CreateSpear(transform, v * 50, true, spear.Role, Id);
        go1.GetComponent<WeaponEffect7>().SetNotEffect();
        transform.localEulerAngles = new Vector3(0, 0, z);
    }

    public override void SetNotEffect()
    {
        base.SetNotEffect();
        // Cancelling the pending split means that a SetNotEffect call within the 0.2 s also stops
        // the copies.
        if (IsInvoking("RealizeEffect"))
        {
            CancelInvoke("RealizeEffect");
        }
    }
}
