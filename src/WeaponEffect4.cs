using UnityEngine;
using ZALRIZA;

/// <summary>
/// 武器突破技能
/// </summary>
public class WeaponEffect4 : WeaponEffectBase
{
    public override void HitEnemy(Collider2D other, RoleBase roleBase)
    {
        if (!_isHasEffect)
        {
            return;
        }
        EffectHasObj.SetActive(false);
        float speed = GetComponent<Rigidbody2D>().velocity.magnitude;
        // Speed is capped at 2000. The extra spear is launched with speed × 50, at most 100000, at
        // a random angle of ±45°.
        speed = speed > 2000 ? 2000 : speed;
        var eulerAngle = transform.localEulerAngles;
        transform.localEulerAngles = new Vector3(0,0,Random.Range(-45,45));
        // The spawned spear belongs to the role that was hit, not to the thrower. The hitting
        // weapon then gets its own angle back.
        Singleton<WeaponManager>.Instance.CreateSpear(transform, speed * 50, true, roleBase, Id);
        transform.localEulerAngles = eulerAngle;
    }
}
