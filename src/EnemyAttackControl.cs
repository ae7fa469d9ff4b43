using UnityEngine;

/// <summary>
/// Enemy fighting back: while a round runs, the role aims at the player and attacks every
/// AttackInterval seconds. A roll under the hit rate aims true, otherwise the shot misses by a
/// margin; each attack raises the hit rate. DeadReset stops it for good.
/// </summary>
public abstract class EnemyAttackControl : MonoBehaviour
{
    public EnemyType Type;
    public float AttackInterval = 3f;
    public float AttackForce = 70000f;

    protected RoleBase _role;
    private float _hitRate;
    private float _lastAttackTime;

    /// <summary>
    /// 未命中时偏离玩家的距离
    /// </summary>
    private const float _MissMargin = 250f;

    private void Start()
    {
        _role = GetComponent<RoleBase>();
        _hitRate = DataManager.Instance.GetHitRate(Type);
        _lastAttackTime = Time.time;
    }

    private void Update()
    {
        if (_role.IsDead || !GameControl.Instance.IsStart || GameControl.Instance.IsPause)
        {
            return;
        }
        PlayerControl player = PlayerMgr.Instance.PlayerContrl;
        if (!player || player.IsDead || Time.time - _lastAttackTime < AttackInterval)
        {
            return;
        }

        _lastAttackTime = Time.time;
        Aim(player);
        Attack();
        DataManager.Instance.AttackHitRateAdd(Type, ref _hitRate);
    }

    private void Aim(PlayerControl player)
    {
        Vector3 target = player.CasterRole.Rigidbody2DArray[0].transform.position;
        if (Random.Range(0, 100) >= _hitRate)
        {
            target.y += Random.Range(0, 2) == 0 ? _MissMargin : -_MissMargin;
        }

        Vector3 direct = target - _role.WeaponTrans.position;
        float angle = Mathf.Atan2(direct.y, direct.x) * Mathf.Rad2Deg;
        // At body angle 0 an enemy shoots straight left, so the body turns by the angle from there.
        angle = angle < 0 ? angle + 180 : angle - 180;
        _role.SetUpperBodyAngle(Mathf.Clamp(angle, _role.MinEulerAngle, _role.MaxEulerAngle));
    }

    protected virtual void Attack()
    {
        _role.Attack(false, AttackForce);
    }

    /// <summary>
    /// 死亡后停止攻击
    /// </summary>
    public void DeadReset()
    {
        enabled = false;
    }
}
