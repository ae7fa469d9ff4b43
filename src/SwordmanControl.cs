/*
 * Walks a swordsman along x from its starting local position to the enemy manager's final position
 * over five seconds, then stops and starts its attack.
 */
using UnityEngine;
using ZALRIZA;

/// <summary>
/// 剑术师控制器
/// </summary>
public class SwordmanControl : MonoBehaviour
{
    private Animator _anim;  //动画组件
    private SwordmanRole _role;  //角色
    private Vector3 _curPos;  //当前位置
    private float _startPosX;  //起始位置x
    private float _finalPosX;  //结束位置x
    private float _moveTime;  //时间
    private bool _isStopMove;  //是否停止移动
    private SwordmanAttack _swordmanAttack;  //攻击组件
    void Awake()
    {
        _anim = GetComponent<Animator>();
        _role = GetComponent<SwordmanRole>();
        _swordmanAttack = GetComponentInChildren<SwordmanAttack>();
        // Needs a SwordmanAttack on this object or a child; the attack component gets a
        // back-reference to this controller.
        _swordmanAttack.SetControl(this);
    }

    void Start()
    {
        _curPos = transform.localPosition;
        _startPosX = _curPos.x;
        _finalPosX = Singleton<EnemyManager>.Instance.SwordmanFinalPos.x;
        _moveTime = Time.time;
        _isStopMove = false;
    }

    void Update()
    {
        if (_isStopMove)
        {
            return;
        }
        if (!_role)
        {
            return;
        }

        if (_role.IsDead)
        {
            return;
        }
        // The clock starts in Start and keeps running while updates are skipped; for example after
        // 2.5 seconds percent is 0.5 and x is halfway.
        float percent = (Time.time - _moveTime) / 5.0f;
        _curPos.x = Mathf.Lerp(_startPosX, _finalPosX, percent);
        transform.localPosition = _curPos;
        if (percent >= 1.0f)
        {
            // Once set, Update returns at the top, so the attack trigger fires only once.
            _isStopMove = true;
            _swordmanAttack.IsCanAttack = true;
            _anim.SetTrigger("attack");
        }
    }
}
