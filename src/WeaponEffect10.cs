/*
 * Copies the hit: when this throw has its effect, hitting an enemy or anything else plays a short
 * hit effect and launches two extra spears toward the hit point, one from below the screen and one
 * from above. Both copies are spawned by briefly moving and turning this weapon's own transform,
 * which is then restored.
 */
using UnityEngine;
using ZALRIZA;

/// <summary>
/// 复制技能
/// </summary>
public class WeaponEffect10 : WeaponEffectBase
{
    public GameObject HitEffectPrefab;
    public override void HitEnemy(Collider2D other, RoleBase roleBase)
    {
        base.HitEnemy(other, roleBase);
        if (!_isHasEffect)
        {
            return;
        }
        GenerateEffect();
    }

    public override void HitOther(Collider2D other, RoleBase roleBase)
    {
        base.HitOther(other, roleBase);
        if (!_isHasEffect)
        {
            return;
        }
        GenerateEffect();
    }

    private void GenerateEffect()
    {
        var effect = GameObject.Instantiate(HitEffectPrefab);
        effect.transform.position = transform.position;
        Destroy(effect,1.8f);
        // Saved so the transform can serve as the spawn pose for both copies and be put back
        // afterwards.
        var eulerAngle = transform.localEulerAngles;
        var position = transform.localPosition;
        float offScreenY = AdjustScreenControl.TrueHeight / 2 + 100;
        int halfWidth = (int)AdjustScreenControl.TrueWidth / 2;
        var spear = GetComponent<WeaponSpear>();
        // The start point is 100 units past the bottom edge; if its x is within 150 of the hit, it
        // moves 150 to the right, e.g. hit x 20 and roll 60 gives 210.
        Vector3 vector = new Vector3(Random.Range(-500, halfWidth), -offScreenY);
        if (Mathf.Abs(vector.x - position.x) < 150)
        {
            vector.x += 150;
        }
        transform.localPosition = vector;
        transform.right = position - vector;
        var weapon = Singleton<WeaponManager>.Instance.CreateSpear(transform, 100000, true, spear.Role, Id);
        // Copies cannot trigger the effect again, and a DefaultGS of 0 keeps them flying without
        // gravity.
        weapon.GetComponent<WeaponEffect10>().SetNotEffect();
        weapon.GetComponent<WeaponSpear>().DefaultGS = 0;
        vector = new Vector3(Random.Range(-halfWidth, halfWidth), offScreenY);
        if (Mathf.Abs(vector.x - position.x) < 150)
        {
            vector.x -= 150;
        }
        transform.localPosition = vector;
        transform.right = position - vector;
        weapon = Singleton<WeaponManager>.Instance.CreateSpear(transform, 100000, true, spear.Role, Id);
        weapon.GetComponent<WeaponEffect10>().SetNotEffect();
        weapon.GetComponent<WeaponSpear>().DefaultGS = 0;
        transform.localPosition = position;
        transform.localEulerAngles = eulerAngle;
    }
}
