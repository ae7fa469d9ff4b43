/*
 * A thrown weapon moved by a Rigidbody2D. Init pushes it along its local angle with gravity off,
 * Update restores gravity once it moves sideways, and OnUpdate keeps it facing its velocity.
 * OnTriggerEnter2D sorts contacts by tag: apples, fireballs and some weapon or cover contacts
 * return early. A role's part takes damage by part, with score, gold, kill counts and effect calls
 * for player weapons, and the weapon then sticks into what it hit with physics off. _isAttack, set
 * on the first real strike, stops all later triggers and steering.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using ZALRIZA;

public class WeaponSpear : WeaponBase
{
    public GameObject TrailObj;
    protected Rigidbody2D _mineRigidbody2D;
    protected bool _isPlayer;
    protected bool _isAttack;
    protected RoleBase _role;
    protected int _damage;
    private float _time = -1;
    public bool IsAttack
    {
        get
        {
            return _isAttack;
        }
    }

    public RoleBase Role
    {
        get
        {
            return _role;
        }
    }

    /// <summary>
    /// Gravity scale restored once the weapon moves. It is read from the rigidbody in Awake and can
    /// be replaced through DefaultGS, where 0 keeps a spawned copy flying without gravity.
    /// </summary>
    private float _defaultGS;

    public float DefaultGS
    {
        set
        {
            _defaultGS = value;
        }
    }

    private void Awake()
    {
        _mineRigidbody2D = GetComponent<Rigidbody2D>();
        _defaultGS = _mineRigidbody2D.gravityScale;
        TrailObj.SetActive(false);
        for (int i = 0, imax = transform.childCount; i < imax; i++)
        {
            transform.GetChild(i).gameObject.SetActive(false);
        }
        _damage = 51;
    }

    /// <summary>
    /// Shows the children after 0.05 s but keeps the trail off for another 0.05 s, then turns it on
    /// only if nothing has been struck by then.
    /// </summary>
    IEnumerator Start()
    {
        yield return new WaitForSeconds(0.05f);
        var count = transform.childCount;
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

    /// <summary>
    /// Must follow Awake, which caches the rigidbody. The force points along the local angle: 0
    /// degrees pushes along +X and 90 along +Y. Only player weapons fetch an effect component and
    /// roll JudgeEffect, so _effectBase stays null otherwise and each later use is guarded by
    /// _isPlayer.
    /// </summary>
    public void Init(float force, bool isPlayer,RoleBase role,int damage = 51)
    {
        _isPlayer = isPlayer;
        _role = role;
        _damage = damage;
        _mineRigidbody2D.gravityScale = 0;
        _mineRigidbody2D.AddForce(Quaternion.Euler(transform.localEulerAngles) * Vector3.right * force);
        if (_isPlayer)
        {
            _effectBase = GetComponent<WeaponEffectBase>();
            _effectBase.JudgeEffect();
        }
    }

    WeaponEffectBase _effectBase;
    private void OnTriggerEnter2D(Collider2D other)
    {
        // After the first strike all triggers are ignored, so one throw applies damage at most
        // once.
        if (_isAttack)
        {
            return;
        }
        if (other.gameObject.CompareTag("Apple"))
        {
            _role.Recover();
            Destroy(other.gameObject);
            Singleton<EffectManager>.Instance.CreateHitSpark(transform.position);
            TapticPlugin.TapticManager.Impact(TapticPlugin.ImpactFeedback.Light);
            return;
        }
        else
        if (other.gameObject.CompareTag("Weapon") && !_isPlayer)
        {
            // A non-player weapon touching a Weapon-tagged object gets a vertical force of 30
            // times that object's Y velocity, e.g. a Y velocity of -100 pushes it down with 3000.
            transform.GetComponent<Rigidbody2D>().AddForce(Vector2.up * other.GetComponent<Rigidbody2D>().velocity.y * 30f);
            TapticPlugin.TapticManager.Impact(TapticPlugin.ImpactFeedback.Heavy);
            return;
        }
        else if (other.gameObject.CompareTag("Fireball"))
        {
            // Fireballs never stop the weapon; a player weapon only passes them to its effect,
            // with no role.
            if (_isPlayer)
            {
                _effectBase.HitOther(other, null);
            }
            return;
        }else if (other.gameObject.CompareTag("FlickerArea"))
        {
            return;
        }
        else if (!_isPlayer && other.gameObject.CompareTag("ProtectiveCover"))
        {
            TapticPlugin.TapticManager.Impact(TapticPlugin.ImpactFeedback.Medium);
            return;
        }

        // Any body part resolves to its role, and the thrower's own parts are ignored.
        var role = other.GetComponentInParent<RoleBase>();
        if (!role || role == _role)
        {
            return;
        }
        // Before the game starts, player weapons ignore roles, and after a win the player can no
        // longer be hit.
        if (!GameControl.Instance.IsStart && _isPlayer)
        {
            return;
        }
        if (GameControl.Instance.IsSuccess && role.GetComponent<PlayerControl>() != null)
        {
            return;
        }

        int forceMultiple = 1;
        // Set before the tag checks, so striking a role's helmet, shield, floor or other part also
        // ends this weapon's flight logic.
        _isAttack = true;
        bool isDead = false;
        if (other.gameObject.CompareTag("Person"))
        {
            int bodyType;
            // Head ×4, body ×2, other parts ×1: the default 51 gives 204, 102 or 51, and a 100×
            // effect makes a head hit 20400.
            int realDamage = _isPlayer ? _effectBase.DamageChange(_damage) : _damage;
            if (other.name.StartsWith("Head"))
            {
                isDead = role.Hit(realDamage * 4);
                Singleton<WeaponManager>.Instance.CreateBloodHead(other.transform,transform.position, transform.localEulerAngles.z);
                bodyType = 3;
            }
            else if (other.name.StartsWith("Body"))
            {
                isDead = role.Hit(realDamage * 2);
                bodyType = 2;
                forceMultiple = 2;
            }
            else
            {
                isDead = role.Hit(realDamage);
                bodyType = 1;
            }
            Singleton<WeaponManager>.Instance.CreateBlood(transform.position);

            // Body type 4 marks a kill and replaces the hit-part code for score and gold.
            // Headshot audio and the headshot prompt therefore only fire while the target survives
            // the hit.
            if (role.IsDead)
            {
                bodyType = 4;
            }
            AudioManager.Instance.PlayAudio(bodyType == 3 ? AudioPlayType.WeaponHitHead : AudioPlayType.WeaponHitBody);

            if (_isPlayer)
            {
                int scoreAdd = Singleton<DataManager>.Instance.HitAddScore(bodyType);
                Singleton<PromptManager>.Instance.CreateAddScore(role.Rigidbody2DArray[0].transform.position, scoreAdd, bodyType == 3);
                if (bodyType == 3)
                {
                    StartView.Instance.ShowHeadShot();
                }

                // Gold and kill counts are tied to isDead on a role not yet marked dead.
                // SetStatus(true) further down is what marks it, so each kill is rewarded once.
                if (isDead && !role.IsDead)
                {
                    //增加金币数量
                    Singleton<DataManager>.Instance.HitDeadAddGold(bodyType,StartViewHeadShot.Instance.Count);
                }

                if (role.IsBoss)
                {
                    Singleton<WeaponManager>.Instance.AddBossHitWeapon(gameObject);
                }

                if (isDead && !role.IsDead)
                {
                    // IsDead is still false for a role killed by this very hit, so bodyType keeps
                    // its part code and a killing head hit counts as a headshot.
                    if (bodyType == 3)
                    {
                        Singleton<DataManager>.Instance.AddEnemyCountHeadshot();
                    }
                    else
                    {
                        Singleton<DataManager>.Instance.AddEnemyCountDefeat();
                    }
                }
                _effectBase.HitEnemy(other, role);
            }
            else
            {
                if (role.GetComponent<PlayerControl>() && !isDead)
                {
                    AudioManager.Instance.PlayAudio(AudioPlayType.PlayerBeHitNoDead);
                }
            }

            TapticPlugin.TapticManager.Impact(TapticPlugin.ImpactFeedback.Medium);
        }
        else
        {
            if (other.gameObject.CompareTag("Helmet"))
            {
                // A helmet deflects the weapon: trail and collider go off, the weapon gets a
                // reverse force of five times its velocity, and the helmet flies off with the
                // original velocity. The return skips sticking.
                TrailObj.SetActive(false);
                transform.GetComponentInChildren<Collider2D>().enabled = false;
                var v = _mineRigidbody2D.velocity;
                _mineRigidbody2D.velocity = Vector2.zero;
                _mineRigidbody2D.AddForce(-v * 5f);
                other.GetComponent<Helmet>().HitFly(v);
                if (_isPlayer)
                {
                    _effectBase.HitOther(other, role);
                }
                TapticPlugin.TapticManager.Impact(TapticPlugin.ImpactFeedback.Heavy);
                return;
            }
            else if (other.gameObject.CompareTag("Shield"))
            {
                // A shield is knocked away, and the weapon still sticks into it below.
                other.GetComponent<Shield>().HitFly(_mineRigidbody2D.velocity);
                if (_isPlayer)
                {
                    _effectBase.HitOther(other, role);
                }
                TapticPlugin.TapticManager.Impact(TapticPlugin.ImpactFeedback.Heavy);
            }
            else if (other.gameObject.CompareTag("Floor"))
            {
                if (_isPlayer)
                {
                    _effectBase.HitOther(other, role);
                }
                TapticPlugin.TapticManager.Impact(TapticPlugin.ImpactFeedback.Light);
            }
        }
        // Moves the weapon one 0.02 s step further along its velocity before parenting, e.g. a
        // velocity of (1000, 0) shifts it 20 units.
        transform.position += (Vector3)_mineRigidbody2D.velocity * 0.02f;
        // Once parented to the struck collider, with its collider and simulation off, the weapon
        // moves with that part from then on.
        transform.SetParent(other.transform);
        TrailObj.SetActive(false);
        transform.GetComponentInChildren<Collider2D>().enabled = false;
        transform.GetComponent<Rigidbody2D>().simulated = false;
        if (isDead)
        {
            // Only a role killed by this hit and not yet marked dead is handled. Kills by player
            // weapons, or kills of non-player roles, go to the enemy manager, while an enemy
            // weapon killing the player fails the game.
            if (!role.IsDead)
            {
                role.SetStatus(true);
                //敌方
                if (_isPlayer || role.GetComponent<PlayerControl>() == null)
                {
                    Singleton<EnemyManager>.Instance.Dead(role);
                    if (_isPlayer)
                    {
                        _effectBase.HitEnemyDead(other, role);
                    }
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
            // A knockback of 700 times the weapon's velocity, doubled for body hits, applies
            // whenever this hit returned a kill.
            other.GetComponent<Rigidbody2D>().AddForce(_mineRigidbody2D.velocity * 700 * forceMultiple);
        }
    }


    private void Update()
    {
        // Runs only while gravity is still near zero, so a DefaultGS of 0 leaves gravity off.
        if (Mathf.Abs(_mineRigidbody2D.velocity.x) > 0 && _mineRigidbody2D.gravityScale < float.Epsilon)
        {
            _mineRigidbody2D.gravityScale = _defaultGS;
            _time = Time.time;
        }
        OnUpdate();
    }

    /// <summary>
    /// Aims the X axis along the velocity until the first strike; subclasses replace this.
    /// </summary>
    protected virtual void OnUpdate()
    {
        if (_isAttack)
        {
            return;
        }
        transform.right = _mineRigidbody2D.velocity;
    }
}
