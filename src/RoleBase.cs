using UnityEngine;
using ZALRIZA;

/// <summary>
/// Base of every fighter, player and enemy: health, the ragdoll bodies, the held weapon and the
/// apple. Subclasses set _hp, _maxHp and the aim range in Awake, then call SetStatus().
/// </summary>
public abstract class RoleBase : MonoBehaviour
{
    /// <summary>
    /// 武器节点，发射时的模板
    /// </summary>
    public Transform WeaponTrans;
    /// <summary>
    /// 布娃娃刚体，0 为身体
    /// </summary>
    public Rigidbody2D[] Rigidbody2DArray;
    /// <summary>
    /// 苹果
    /// </summary>
    public GameObject AppleObj;
    public Transform ApplePosTrans1;
    public Transform ApplePosTrans2;
    /// <summary>
    /// 影子
    /// </summary>
    public GameObject FloorObj;
    /// <summary>
    /// Set by EnemyManager when this role is spawned as the level's boss.
    /// </summary>
    [System.NonSerialized]
    public bool IsBoss;

    public bool IsDead { get; private set; }

    public bool IsFullHp => _hp >= _maxHp;

    /// <summary>
    /// Aim range of the upper body in degrees.
    /// </summary>
    public float MinEulerAngle { get; protected set; }
    public float MaxEulerAngle { get; protected set; }

    protected int _hp;
    protected int _maxHp;

    /// <summary>
    /// The dead role keeps its weapon on a limb this long before it drops.
    /// </summary>
    private const float _ReleaseWeaponDelay = 1f;

    public void SetHp(int hp)
    {
        _hp = _maxHp = hp;
    }

    /// <summary>
    /// Takes damage and returns true when this blow leaves no hp; a boss moves the boss bar.
    /// </summary>
    public bool Hit(int damage)
    {
        _hp -= damage;
        if (IsBoss)
        {
            StartView.Instance.ChangeBossHp((float)_hp / _maxHp);
        }
        return _hp <= 0;
    }

    /// <summary>
    /// 回满血
    /// </summary>
    public void Recover()
    {
        if (IsDead)
        {
            return;
        }
        _hp = _maxHp;
        Singleton<EffectManager>.Instance.CreateRecover(transform);
    }

    /// <summary>
    /// Alive: the ragdoll bodies follow the animation. Dead: they fall freely, the animator stops,
    /// and the weapon drops a moment later, so subclasses can first hang it on a limb.
    /// </summary>
    public virtual void SetStatus(bool isDead = false)
    {
        IsDead = isDead;
        for (int i = 0, len = Rigidbody2DArray.Length; i < len; i++)
        {
            Rigidbody2DArray[i].bodyType = isDead ? RigidbodyType2D.Dynamic : RigidbodyType2D.Kinematic;
        }
        Animator anim = GetComponent<Animator>();
        if (anim)
        {
            anim.enabled = !isDead;
        }
        if (isDead)
        {
            Invoke(nameof(ReleaseWeapon), _ReleaseWeaponDelay);
        }
    }

    /// <summary>
    /// 丢下武器
    /// </summary>
    protected virtual void ReleaseWeapon()
    {
        if (WeaponTrans == null)
        {
            return;
        }
        WeaponTrans.SetParent(null);
        Destroy(WeaponTrans.gameObject, 6);
        WeaponTrans = null;
    }

    public abstract void RotateUpperBody(float angle);

    public abstract void SetUpperBodyAngle(float angle);

    public abstract void Attack(bool isPlayer, float force);

    /// <summary>
    /// 被火球击中，身体被炸开
    /// </summary>
    public void HitByFireBall(Vector3 pos, float force)
    {
        PushBodies(pos, force);
    }

    /// <summary>
    /// 被闪电击中，身体被炸开
    /// </summary>
    public void HitByLightningEffect(Vector3 pos, float force)
    {
        PushBodies(pos, force);
    }

    private void PushBodies(Vector3 pos, float force)
    {
        for (int i = 0, len = Rigidbody2DArray.Length; i < len; i++)
        {
            Vector2 direct = ((Vector2)(Rigidbody2DArray[i].transform.position - pos)).normalized;
            Rigidbody2DArray[i].AddForce(direct * force);
        }
    }

    /// <summary>
    /// 开关角色身上所有的铰链
    /// </summary>
    public void SetHingeJoint2DStatus(bool isEnable)
    {
        HingeJoint2D[] joints = GetComponentsInChildren<HingeJoint2D>(true);
        for (int i = 0, len = joints.Length; i < len; i++)
        {
            joints[i].enabled = isEnable;
        }
    }
}
