/*
 * Turns a mouse or touch drag into a throw by the player's role. A press records an anchor point,
 * dragging sets the upper-body aim angle and a force, and release calls the role's Attack with
 * that force. While dragging, a preview arc of the throw is redrawn every frame. After each throw
 * a short cast pause blocks all input until DelayCanAttack clears it. The class also forwards
 * equipment changes and shield hits to the equipment control and exposes the role's health state.
 */
using System.Collections.Generic;
using UnityEngine;
using ZALRIZA;

/// <summary>
/// 玩家控制
/// </summary>
public class PlayerControl : MonoBehaviour
{
    /// <summary> 施法者角色 </summary>
    public CasterRole CasterRole;
    /// <summary> 玩家装备控制 </summary>
    public PlayerEquipmentControl PlayerEquipmentContrl;

    public GameObject EffectPrefabObj;  //保护罩特效物体

    /// <summary>
    /// Force given to each new press, and the base that DrawTrailLine measures the arc length from.
    /// </summary>
    private const int _MinForce = 40000;  //最小力
    private const int _MaxForce = 100000;  //最大力

    private RoleBase _role;  //角色
    private LineRenderer _pathLineRenderer;  //路径线段渲染器
    private LineControl _lineContrl;  //线段控制
    private Vector2 _lastPos;  //上一次鼠标的位置
    private float _curForce;  //当前力度
    private float _defaultForce;  //默认力度
    private float _forcePerPixel;  //每像素的力度
    private bool _isStartShoot;  //是否开始射击
    private bool _isPlayCastAnim;  //是否正在播放施法动画
    private Animator _anim;  //动画组件
    private int _weaponId;  //武器id
    private int _helmetId;  //头盔id

    private void Awake()
    {
        _role = GetComponent<RoleBase>();
        // WeaponTrans needs a LineRenderer and at least two children; child index 1 must carry the
        // LineControl that draws the preview.
        _pathLineRenderer = _role.WeaponTrans.GetComponent<LineRenderer>();
        _lineContrl = _role.WeaponTrans.GetChild(1).GetComponent<LineControl>();
        // With these defaults the drag force runs from 70000 - 30000 = 40000 at the dead-zone edge
        // up to 40000 + 300 * 200 = 100000 at the cap, which are the _MinForce and _MaxForce
        // values.
        _defaultForce = 70000;
        _forcePerPixel = 200;
        _anim = GetComponent<Animator>();
    }

    void Start()
    {
        // Only a CasterRole gets its angle limits set; other role types skip this.
        CasterRole casterRole = _role as CasterRole;
        if (casterRole != null)
        {
            casterRole.SetMinMaxEulerAngle();
        }

        //"策划案要求Boss.和玩家的初始血量用常量表示。我们统一设为150滴血"
        //玩家的血量
        _role.SetHp(150);
        // The preview line starts hidden and is shown only while a drag is outside the dead zone.
        _lineContrl.gameObject.SetActive(false);
    }

    private void Update()
    {
        // While the cast pause runs, press, drag and release are all ignored, so a release during
        // the pause throws nothing.
        if (_isPlayCastAnim)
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
        // A hidden weapon blocks aiming and throwing.
        if (!_role.WeaponTrans.gameObject.activeSelf)
        {
            return;
        }
        if (Input.GetMouseButtonDown(0))
        {
            // A press that starts on UI clears _isStartShoot, even when an earlier drag was released
            // in the dead zone, so the hold and release of that touch throw nothing.
            _isStartShoot = !Singleton<JudgeClickUI>.Instance.IsClickUI();
            if (!_isStartShoot)
            {
                return;
            }

            //计算力度
            Vector3 mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            // The anchor is stored in the parent's local space, so the 50-unit dead zone and the
            // 300-unit cap are measured in that space.
            _lastPos = transform.parent.InverseTransformPoint(mousePos);

            //初始化力度
            _curForce = _MinForce;

            //播放动画
            _anim.SetInteger("idle", 1);
        }

        if (Input.GetMouseButton(0))
        {
            if (!_isStartShoot)
            {
                return;
            }
            Vector3 mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            Vector3 curPos = transform.parent.InverseTransformPoint(mousePos);
            float distance = Vector2.Distance(curPos, _lastPos);

            // Within 50 units of the anchor the force becomes -1, so a release here throws
            // nothing, and the preview is hidden.
            if (distance <= 50.0f)
            {
                _curForce = -1;
                _lineContrl.gameObject.SetActive(false);
                return;
            }

            float angle = Mathf.Atan2(curPos.y - _lastPos.y, curPos.x - _lastPos.x) * 180 / Mathf.PI;

            // A drag to the left of the anchor has its angle turned by 180 degrees; for example
            // 150 becomes -30 and -150 becomes 30, so the angle always lies between -90 and 90.
            if (curPos.x < _lastPos.x)
            {
                if (angle > 0)
                {
                    angle = angle - 180;
                }
                else
                {
                    angle = angle + 180;
                }
            }

            _role.SetUpperBodyAngle(angle - 72.8f);

            // Trace: a drag 150 units long leaves 100 past the dead zone, giving 70000 - 30000 +
            // 100 * 200 = 60000; any drag longer than 350 is capped at 100000.
            distance -= 50.0f;

            distance = distance > 300.0f ? 300.0f : distance;
            _curForce = _defaultForce - 30000.0f + (distance * _forcePerPixel);

            DrawTrailLine();
        }

        if (Input.GetMouseButtonUp(0))
        {
            //播放动作
            _anim.SetInteger("idle", 0);

            // The animation resets on every release, even when nothing is thrown.
            if (!_isStartShoot || _curForce <= 0.0f)
            {
                return;
            }
            // Cleared so one press throws at most once.
            _isStartShoot = false;
            _role.Attack(true, _curForce);
            _lineContrl.gameObject.SetActive(false);

            //让施法者停顿片刻
            _isPlayCastAnim = true;
            _anim.SetTrigger("attack");
            // DelayCanAttack ends the 0.35-second pause that blocks input.
            Invoke("DelayCanAttack", 0.35f);
        }
    }

    //延迟能攻击
    private void DelayCanAttack()
    {
        _isPlayCastAnim = false;
    }

    private void DrawTrailLine()
    {
        // The arc is stepped from the weapon position: each step adds a fixed offset of the aimed
        // force divided by 5000, plus a gravity term that grows by one unit per step, so the path
        // bends downward more and more.
        Vector3 fireVector3 = Quaternion.Euler(_role.WeaponTrans.eulerAngles) * Vector3.right * _curForce;

        Vector3 unitSpeed = new Vector3(fireVector3.x / 50.0f, fireVector3.y / 50.0f);

        Vector3 unitSustainGravity = unitSpeed * 0.01f;
        Vector3 acceleratedGravity = Vector3.up * Physics2D.gravity.y * Singleton<WeaponManager>.Instance.SpearGravityScale * 0.0001f;

        Vector3 pos = _role.WeaponTrans.position;
        Vector3 finalPos = _role.WeaponTrans.position;
        Vector3 originalPos = finalPos;
        int index = 0;

        List<Vector3> pathPointList = new List<Vector3>();
        // Step count grows with force: 40000 gives 8 steps and 100000 gives 22; a fractional count
        // such as 8.5 runs to 9 steps.
        float count = 8.0f + (_curForce - _MinForce) / 60000.0f * 14.0f;
        while (index < count)
        {
            index++;
            finalPos = originalPos + unitSustainGravity + acceleratedGravity * index;
            // Only odd steps are kept, so 8 steps give 4 points and 22 steps give 11.
            if (index % 2 == 1)
            {
                pathPointList.Add(finalPos);
            }
            originalPos = finalPos;
        }
        _lineContrl.SetPosition(pathPointList);

        _lineContrl.gameObject.SetActive(true);
    }

    /// <summary>
    /// 是否满血
    /// </summary>
    public bool IsFullHp
    {
        get { return _role.IsFullHp; }
    }

    /// <summary>
    /// 是否死亡
    /// </summary>
    public bool IsDead
    {
        get { return _role.IsDead; }
    }

    /// <summary>
    /// 设置装备
    /// </summary>
    /// <param name="weaponId">武器id</param>
    /// <param name="helmetId">头盔id</param>
    /// <param name="shieldId">盾牌id</param>
    public void SetEquipment(int weaponId, int helmetId, int shieldId)
    {
        SetWeapon(weaponId);
        SetHelmet(helmetId);
        SetShield(shieldId);
    }

    /// <summary>
    /// 设置武器
    /// </summary>
    /// <param name="id">武器id</param>
    public void SetWeapon(int id)
    {
        _weaponId = id;
        // The weapon id is also written to the public CasterRole field, which is a separate
        // reference from the _role found in Awake.
        CasterRole.WeaponId = _weaponId;
        PlayerEquipmentContrl.ChangeWeapon(_weaponId);
    }

    /// <summary>
    /// 设置头盔
    /// </summary>
    /// <param name="id">头盔id</param>
    public void SetHelmet(int id)
    {
        _helmetId = id;
        PlayerEquipmentContrl.ChangeHelmet(_helmetId);
    }

    /// <summary>
    /// 是否金盔甲
    /// </summary>
    public bool IsGoldHelmet
    {
        // True only while the last id passed to SetHelmet is 4.
        get { return _helmetId==4; }
    }

    /// <summary>
    /// 设置盾牌
    /// </summary>
    /// <param name="id">盾牌id</param>
    public void SetShield(int id)
    {
        PlayerEquipmentContrl.ChangeShield(id);
    }

    /// <summary>
    /// 是否有盾牌
    /// </summary>
    public bool IsHasShield
    {
        get { return PlayerEquipmentContrl.IsHasShield; }
    }

    /// <summary>
    /// 盾牌被击中
    /// </summary>
    public void HitShield()
    {
        PlayerEquipmentContrl.HitShield();
    }

    /// <summary>
    /// 创建保护罩
    /// </summary>
    public void CreateProtectiveCover()
    {
        // The cover is parented to this object at a fixed local offset and scale; nothing here
        // tracks or destroys it.
        var clone = Instantiate(EffectPrefabObj, transform);
        clone.transform.localScale = new Vector3(1.3f, 1.3f, 1.3f);
        clone.transform.localPosition = new Vector3(-5.0f, 118.0f);
    }
}
