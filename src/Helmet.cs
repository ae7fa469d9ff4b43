/*
 * Breakable helmet that takes hits before its wearer does. SetHitCount sets the remaining hits and
 * swaps which collider is active: the helmet's own, or the one on its grandparent. Each HitFly
 * spends a hit, and at zero it turns the grandparent collider back on, launches the helmet with a
 * new Rigidbody2D, destroys it after 5 seconds and sets IsDestroy.
 */
using UnityEngine;

/// <summary>
/// 角色头盔
/// </summary>
public class Helmet : MonoBehaviour
{
    /// <summary>
    /// 如果被销毁
    /// </summary>
    public bool IsDestroy { get; private set; }
    private bool _isPlayer;
    /// <summary>
    /// -1 means not configured; Start then falls back to one hit, so a count set before Start is
    /// kept.
    /// </summary>
    private int _hitCount = -1;

    void Start()
    {
        if (_hitCount < 0)
        {
            SetHitCount(1);
        }
    }

    /// <summary>
    /// 设置可生效的次数
    /// </summary>
    public void SetHitCount(int count, bool isPlayer = false)
    {
        _hitCount = count;
        _isPlayer = isPlayer;
        GetComponent<Collider2D>().enabled = _hitCount > 0;
        // Only one collider is active at a time: the helmet's while hits remain, the grandparent's
        // once none do.
        transform.parent.parent.GetComponent<Collider2D>().enabled = _hitCount <= 0;
    }

    /// <summary>
    /// 攻击之后的飞翔
    /// </summary>
    /// <param name="direct"></param>
    public void HitFly(Vector2 direct)
    {
        // With a count of 2, the first hit leaves 1 and returns, and the second reaches 0 and
        // knocks the helmet off.
        _hitCount--;
        if (_hitCount > 0)
        {
            return;
        }

        transform.parent.parent.GetComponent<Collider2D>().enabled = true;
        if (_isPlayer)
        {
            transform.SetParent(null);
            GetComponent<Collider2D>().enabled = false;
            Rigidbody2D rbody = gameObject.AddComponent<Rigidbody2D>();
            rbody.gravityScale = 100;
            // The player's helmet is pushed with y mirrored. Other helmets move under a new
            // "HelmetFly" object and get a fixed upward push of 1100 times 18.
            rbody.AddForce(new Vector2(direct.x, -direct.y) * 30);
            rbody.AddTorque(direct.magnitude);
            Destroy(gameObject, 5);
        }
        else
        {
            GameObject obj = new GameObject("HelmetFly");
            obj.transform.localEulerAngles = Vector3.zero;
            obj.transform.localScale = Vector3.one;
            obj.transform.position = transform.position;
            transform.SetParent(obj.transform);
            GetComponent<Collider2D>().enabled = false;
            Rigidbody2D rbody = obj.AddComponent<Rigidbody2D>();
            rbody.gravityScale = 100;
            rbody.AddForce(new Vector2(direct.x, 1100) * 18);
            rbody.AddTorque(direct.magnitude);
            Destroy(obj, 5);
        }
        IsDestroy = true;
    }
}
