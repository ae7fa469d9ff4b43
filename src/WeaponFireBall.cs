/*
 * Fireball projectile that is pushed along its local right axis, with gravity off until it moves
 * sideways. A person other than the shooter is killed outright through the same death path the
 * arrow uses, then knocked by HitByFireBall. Other weapons in its path are destroyed, helmets and
 * shields are sent flying, apples heal the shooter without ending the flight, and flicker areas
 * are passed through. A protective cover spawns an explosion but lets it fly on; the other
 * contacts that reach the end explode it and destroy it.
 */
using UnityEngine;
using ZALRIZA;

/// <summary>
/// 武器火球
/// </summary>
public class WeaponFireBall : WeaponBase
{
    protected Rigidbody2D _mineRigidbody2D;
    protected bool _isPlayer;
    protected bool _isAttack;
    protected RoleBase _role;
    protected int _damage;

    private float _defaultGS;

    private float _time = -1.0f;

    private void Awake()
    {
        _mineRigidbody2D = GetComponent<Rigidbody2D>();
        _defaultGS = _mineRigidbody2D.gravityScale;
        _damage = 200;
    }

    public void Init(float force, bool isPlayer, RoleBase role)
    {
        _isPlayer = isPlayer;
        _role = role;
        _mineRigidbody2D.gravityScale = 0;

        // Unlike the arrow, the fireball is pushed along its right axis.
        _mineRigidbody2D.AddForce(Quaternion.Euler(transform.localEulerAngles) * Vector3.right * force);
    }

    /// <summary>
    /// 进入触发器
    /// </summary>
    /// <param name="other"></param>
    private void OnTriggerEnter2D(Collider2D other)
    {
        if (_isAttack)
        {
            return;
        }
        // The explosion effect plays here without destroying the fireball, so a later contact can
        // explode it again.
        if (other.gameObject.CompareTag("ProtectiveCover"))
        {
            Singleton<WeaponManager>.Instance.CreateFireballExplosion(transform.position);
            //触发震动
            TapticPlugin.TapticManager.Impact(TapticPlugin.ImpactFeedback.Medium);
            return;
        }

        //碰到人
        if (other.gameObject.CompareTag("Person"))
        {
            RoleBase role = other.GetComponentInParent<RoleBase>();
            // Ignored person contacts neither explode nor destroy the fireball.
            if (!role || role == _role)
            {
                return;
            }
            //如果是玩家要攻击施法者,而施法者已经中武器
            if (GameControl.Instance.IsSuccess && role.GetComponent<PlayerControl>() != null)
            {
                return;
            }
            // Set so no further trigger is handled before the destroy at the end takes effect.
            _isAttack = true;
            // No damage value is applied: one touch kills a living role, with the same
            // EnemyManager, puzzle or Fail routing as an arrow kill.
            if (!role.IsDead)
            {
                role.SetStatus(true);
                if (_isPlayer || role.GetComponent<PlayerControl>() == null)
                {
                    Singleton<EnemyManager>.Instance.Dead(role);
                    if (!_isPlayer)
                    {
                        Singleton<PromptManager>.Instance.CreatePuzzle(role.transform);
                    }
                }
                else
                {
                    GameControl.Instance.Fail();
                }
            }

            // The knock runs even on a role that was already dead, with strength equal to the
            // fireball's speed times 100.
            role.HitByFireBall(transform.position,_mineRigidbody2D.velocity.magnitude * 100);
            //触发震动
            TapticPlugin.TapticManager.Impact(TapticPlugin.ImpactFeedback.Medium);
        }
        else
        {
            // An apple heals and is removed, but the fireball keeps flying.
            if (other.gameObject.CompareTag("Apple"))
            {
                _role.Recover();
                Destroy(other.gameObject);
                Singleton<EffectManager>.Instance.CreateHitSpark(transform.position);
                //触发震动
                TapticPlugin.TapticManager.Impact(TapticPlugin.ImpactFeedback.Light);
                return;
            }
            else if (other.gameObject.CompareTag("Weapon") || other.gameObject.CompareTag("WeaponEnemy"))
            {
                // The other weapon is destroyed, and this fireball then falls through to its own
                // explosion.
                Destroy(other.gameObject);
                //触发震动
                TapticPlugin.TapticManager.Impact(TapticPlugin.ImpactFeedback.Heavy);
            }
            //头盔
            else if (other.gameObject.CompareTag("Helmet"))
            {
                other.GetComponent<Helmet>().HitFly(_mineRigidbody2D.velocity * 5);
                //触发震动
                TapticPlugin.TapticManager.Impact(TapticPlugin.ImpactFeedback.Heavy);
            }
            //盾牌
            else if (other.gameObject.CompareTag("Shield"))
            {
                other.GetComponent<Shield>().HitFly(_mineRigidbody2D.velocity * 5);
                //触发震动
                TapticPlugin.TapticManager.Impact(TapticPlugin.ImpactFeedback.Heavy);
            }
            //地板
            else if (other.gameObject.CompareTag("Floor"))
            {
                //触发震动
                TapticPlugin.TapticManager.Impact(TapticPlugin.ImpactFeedback.Light);
            }
            //闪烁区域
            else if (other.gameObject.CompareTag("FlickerArea"))
            {
                return;
            }
        }

        // Reached by every contact that does not return above, including colliders with none of
        // the listed tags.
        Singleton<WeaponManager>.Instance.CreateFireballExplosion(transform.position);
        Destroy(gameObject);
    }

    private void Update()
    {
        // Gravity stays off from Init until the body first has horizontal velocity, then the saved
        // scale returns.
        if (Mathf.Abs(_mineRigidbody2D.velocity.x) > 0 && _mineRigidbody2D.gravityScale < float.Epsilon)
        {
            _mineRigidbody2D.gravityScale = _defaultGS;
            _time = Time.time;
        }
    }
}
