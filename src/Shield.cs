/*
 * Breakable shield that counts its remaining hits; unlike Helmet, it leaves colliders alone when
 * set up. Each HitFly spends a hit, and at zero it detaches the shield under physics, destroys it
 * after 5 seconds and sets IsDestroy.
 */
using UnityEngine;

/// <summary>
/// 角色盾牌
/// </summary>
public class Shield : MonoBehaviour
{
    /// <summary>
    /// 如果被销毁
    /// </summary>
    public bool IsDestroy { get; private set; }
    private bool _isPlayer;
    /// <summary>
    /// Defaults to one hit, so an unconfigured shield breaks on the first HitFly.
    /// </summary>
    private int _hitCount = 1;

    /// <summary>
    /// 设置可生效的次数
    /// </summary>
    public void SetHitCount(int count, bool isPlayer = false)
    {
        _hitCount = count;
        _isPlayer = isPlayer;
    }

    /// <summary>
    /// 攻击之后的飞翔
    /// </summary>
    /// <param name="direct"></param>
    public void HitFly(Vector2 direct)
    {
        _hitCount--;
        if (_hitCount > 0)
        {
            return;
        }
        // The player's shield flies with y mirrored and the force times 10. Other shields move
        // under a new "ShieldFly" object pushed up by 2000 times 10, keeping the x of the hit.
        if (_isPlayer)
        {
            transform.SetParent(null);
            GetComponent<Collider2D>().enabled = false;
            Rigidbody2D rbody = gameObject.AddComponent<Rigidbody2D>();
            rbody.gravityScale = 100;
            rbody.AddForce(new Vector2(direct.x, -direct.y) * 10);
            // Torque is 0.2 of the hit's length; e.g. a (-1000, -1000) hit gives about 283.
            rbody.AddTorque(direct.magnitude * 0.2f);
            Destroy(gameObject, 5);
        }
        else
        {
            GameObject obj = new GameObject("ShieldFly");
            obj.transform.localEulerAngles = Vector3.zero;
            obj.transform.localScale = Vector3.one;
            obj.transform.position = transform.position;
            transform.SetParent(obj.transform);
            GetComponent<Collider2D>().enabled = false;
            Rigidbody2D rbody = obj.AddComponent<Rigidbody2D>();
            rbody.gravityScale = 100;
            rbody.AddForce(new Vector2(direct.x, 2000) * 10);
            rbody.AddTorque(direct.magnitude * 0.2f);
            Destroy(obj, 5);
        }
        IsDestroy = true;
    }
}
