/*
 * Arrow projectile that is pushed by a launch force, turns its nose along its velocity in flight
 * and reacts to its first real trigger contact. Apples heal the shooter, and a non-player arrow
 * touched by a spear is knocked upward. People take damage scaled by body part, with score, gold
 * and kill counts credited only for player arrows. A helmet deflects the arrow; otherwise it
 * sticks to the collider it touched and stops simulating. _isAttack marks that first hit, so later
 * contacts and rotation updates are skipped.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using ZALRIZA;

/// <summary>
/// 武器箭
/// </summary>
public class WeaponArrow : WeaponBase
{
    /// <summary> 拖尾物体 </summary>
    public GameObject TrailObj;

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
        // The prefab's gravity scale is saved because Init sets it to zero and Update restores
        // this value once the arrow moves sideways.
        _defaultGS = _mineRigidbody2D.gravityScale;
        TrailObj.SetActive(false);
        int count = transform.childCount;
        // All children start hidden; Start shows them after 0.05 seconds and the trail after
        // another 0.05 seconds, but only if the arrow has not hit yet.
        for (int i = 0; i < count; i++)
        {
            transform.GetChild(i).gameObject.SetActive(false);
        }
        // Base damage: an arm hit deals 51, a body hit 102 and a head hit 204.
        _damage = 51;
    }

    private IEnumerator Start()
    {
        yield return new WaitForSeconds(0.05f);

        int count = transform.childCount;
        for (int i = 0; i < count; i++)
        {
            transform.GetChild(i).gameObject.SetActive(true);
        }

        TrailObj.SetActive(false);

        yield return new WaitForSeconds(0.05f);

        if (!_isAttack)
        {
            TrailObj.SetActive(true);
        }
    }

    public void Init(float force, bool isPlayer, RoleBase role)
    {
        _isPlayer = isPlayer;
        _role = role;
        _mineRigidbody2D.gravityScale = 0;

        // The force pushes along the arrow's own left axis, as rotated by its local Euler angles.
        _mineRigidbody2D.AddForce(Quaternion.Euler(transform.localEulerAngles) * Vector3.left * force);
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
        //碰到苹果
        if (other.gameObject.CompareTag("Apple"))
        {
            _role.Recover();
            Destroy(other.gameObject);
            Singleton<EffectManager>.Instance.CreateHitSpark(transform.position);
            //触发震动
            TapticPlugin.TapticManager.Impact(TapticPlugin.ImpactFeedback.Light);
            return;
        }
        //碰到矛
        else if (other.gameObject.CompareTag("Weapon"))
        {
            //不是玩家发射的箭被矛击中时向上弹开
            if (!_isPlayer)
            {
                // The upward push is the spear's vertical speed times 30, so a slow spear gives a
                // weak push.
                transform.GetComponent<Rigidbody2D>().AddForce(Vector2.up * other.GetComponent<Rigidbody2D>().velocity.y * 30);
                //触发震动
                TapticPlugin.TapticManager.Impact(TapticPlugin.ImpactFeedback.Heavy);
                return;
            }
        }
        else if (other.gameObject.CompareTag("FlickerArea"))
        {
            // Flicker areas and protective covers let the arrow pass through; a cover only
            // triggers vibration.
            return;
        }
        else if (other.gameObject.CompareTag("ProtectiveCover"))
        {
            //触发震动
            TapticPlugin.TapticManager.Impact(TapticPlugin.ImpactFeedback.Medium);
            return;
        }

        // Contacts with no RoleBase above them, or with the shooter's own role, are ignored and
        // the arrow keeps flying; this check runs before the helmet, shield and floor branches.
        RoleBase role = other.GetComponentInParent<RoleBase>();
        if (!role || role == _role)
        {
            return;
        }

        //如果是玩家要攻击施法者,而施法者已经中武器
        if (GameControl.Instance.IsSuccess && role.GetComponent<PlayerControl>() != null)
        {
            return;
        }
        // The knockback multiplier is 1, and 2 for a body hit; it is applied only when the hit
        // kills.
        int force = 1;
        // Set before damage, so every later contact returns at the top, including a helmet
        // deflection.
        _isAttack = true;

        //是否死亡
        bool isDead = false;

        //碰到人
        if (other.gameObject.CompareTag("Person"))
        {
            //身体类型 (1:手臂,2:身体,3:头)
            int bodyType;
            //击中头部
            if (other.name.StartsWith("Head"))
            {
                //伤害增加为4倍
                isDead = role.Hit( _damage * 4 );
                Singleton<WeaponManager>.Instance.CreateBloodHead(other.transform, transform.position, transform.localEulerAngles.z);
                bodyType = 3;
            }
                //击中身体
            else if (other.name.StartsWith("Body"))
            {
                //伤害为2倍
                isDead = role.Hit( _damage * 2 );
                force = 2;
                bodyType = 2;
            }
                //击中手臂
            else
            {
                isDead = role.Hit( _damage );
                bodyType = 1;
            }
            Singleton<WeaponManager>.Instance.CreateBlood(transform.position);

            // role.IsDead is read before SetStatus(true) runs below, so type 4 marks a role that
            // already counted as dead when this arrow hit it.
            if (role.IsDead)
            {
                bodyType = 4;
            }

            // Only type 3 plays the head sound; a hit on a role already dead plays the body sound
            // even on the head.
            AudioManager.Instance.PlayAudio(bodyType == 3 ? AudioPlayType.WeaponHitHead : AudioPlayType.WeaponHitBody);

            if (_isPlayer)
            {
                int addScore = Singleton<DataManager>.Instance.HitAddScore(bodyType);
                // The score popup sits at the role's first rigidbody, so Rigidbody2DArray must not
                // be empty.
                Singleton<PromptManager>.Instance.CreateAddScore(role.Rigidbody2DArray[0].transform.position, addScore, bodyType == 3);

                if (bodyType == 3)
                {
                    StartView.Instance.ShowHeadShot();
                }

                // Gold and kill counts are granted only when this hit reports a kill on a role not
                // yet marked dead, so each kill is counted once.
                if (isDead && !role.IsDead)
                {
                    Singleton<DataManager>.Instance.HitDeadAddGold(bodyType, 1);
                }

                if (role.IsBoss)
                {
                    // The manager keeps only the three newest weapons stuck in a boss.
                    Singleton<WeaponManager>.Instance.AddBossHitWeapon(gameObject);
                }

                if (isDead && !role.IsDead)
                {
                    if (bodyType == 3)
                    {
                        Singleton<DataManager>.Instance.AddEnemyCountHeadshot();
                    }
                    else
                    {
                        Singleton<DataManager>.Instance.AddEnemyCountDefeat();
                    }
                }
            }
            else if (role.GetComponent<PlayerControl>()&&!isDead)
            {
                // A non-killing hit on the player role plays its own sound.
                AudioManager.Instance.PlayAudio(AudioPlayType.PlayerBeHitNoDead);
            }
            //触发震动
            TapticPlugin.TapticManager.Impact(TapticPlugin.ImpactFeedback.Medium);
        }
        //头盔
        else if (other.gameObject.CompareTag("Helmet"))
        {
            TrailObj.SetActive(false);
            // With its collider off and velocity reversed as a force of five times the old
            // velocity, the arrow bounces back while the helmet is sent flying in the arrow's
            // direction.
            transform.GetComponentInChildren<Collider2D>().enabled = false;
            Vector2 lastVelocity = _mineRigidbody2D.velocity;
            _mineRigidbody2D.velocity = Vector2.zero;
            _mineRigidbody2D.AddForce( -lastVelocity * 5);
            other.GetComponent<Helmet>().HitFly(lastVelocity);
            //触发震动
            TapticPlugin.TapticManager.Impact(TapticPlugin.ImpactFeedback.Heavy);
            return;
        }
        //盾牌
        else if (other.gameObject.CompareTag("Shield"))
        {
            other.GetComponent<Shield>().HitFly(_mineRigidbody2D.velocity);
            //触发震动
            TapticPlugin.TapticManager.Impact(TapticPlugin.ImpactFeedback.Heavy);
        }
        //地板
        else if (other.gameObject.CompareTag("Floor"))
        {
            //触发震动
            TapticPlugin.TapticManager.Impact(TapticPlugin.ImpactFeedback.Light);
        }

        // The arrow is nudged forward by a small share of its velocity so its tip sits inside the
        // target, then parented to the collider it hit with physics switched off.
        transform.position += (Vector3)(_mineRigidbody2D.velocity) * 0.005f;
        transform.SetParent(other.transform);
        TrailObj.SetActive(false);
        transform.GetComponent<Collider2D>().enabled = false;
        transform.GetComponent<Rigidbody2D>().simulated = false;

        if (isDead)
        {
            // On a kill, player arrows and hits on roles without PlayerControl report the death to
            // EnemyManager, and a non-player arrow also creates a puzzle; a non-player arrow
            // killing the player role ends the game through Fail.
            if (!role.IsDead)
            {
                role.SetStatus(true);

                if (_isPlayer || role.GetComponent<PlayerControl>()==null)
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

            // Knockback on the hit collider's body is the arrow velocity times 100, doubled for a
            // body hit.
            other.GetComponent<Rigidbody2D>().AddForce(_mineRigidbody2D.velocity * 100.0f * force);
        }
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
        if (_isAttack)
        {
            return;
        }
      
        // The rotation follows the velocity: straight left gives 0, left-down at 45 degrees gives
        // 45, and left-up gives -45 because its angle to down is over 90.
        float angle = Vector2.Angle(_mineRigidbody2D.velocity, Vector2.left);
        //箭头是否向下
        if (Vector2.Angle(_mineRigidbody2D.velocity, Vector2.down) > 90)
        {
            angle = -angle;
        }
        transform.localRotation = Quaternion.Euler(0, 0, angle);
    }
}
