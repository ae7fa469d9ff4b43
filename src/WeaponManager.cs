/*
 * Singleton that loads weapon and effect prefabs from Resources, spawns spears, arrows and
 * fireballs under a shared parent, and tracks them so Reset can destroy them all. Init must run
 * before any create call, since every spawn reads the stored prefabs and parent. Init also reads
 * the gravity scale of each projectile prefab; PlayerControl's arc preview uses the spear value.
 * Effect clones are destroyed on timers, and a rolling list keeps the weapons stuck in a boss.
 */
using System.Collections.Generic;
using UnityEngine;
using ZALRIZA;

/// <summary>
/// 武器管理
/// </summary>
public class WeaponManager : Singleton<WeaponManager>
{
    private GameObject _prefabBloodSpear;  //预设矛血
    private GameObject _prefabBloodHead;  //预设头部血
    private GameObject _prefabSpearObj;  //预设矛物体
    private GameObject _prefabSpearEnemyObj;  //预设敌人矛物体
    private GameObject _prefabArrowObj;  //预设箭物体
    private GameObject _prefabFireballMissileObj;  //预设火球导弹物体
    private GameObject _prefabFireballExplosionObj;  //预设火球爆炸物体
    private Transform _parentTrans;  //父节点
    private List<WeaponBase> _weaponList = new List<WeaponBase>();  //武器列表
    private List<GameObject> _hitBossWeaponList = new List<GameObject>();  //击中Boss的武器列表

    /// <summary> 矛飞行的重力系数 </summary>
    public float SpearGravityScale { get; private set; }

    /// <summary> 箭飞行的重力系数 </summary>
    public float ArrowGravityScale { get; private set; }

    /// <summary> 火球飞行的重力系数 </summary>
    public float FireballGravityScale { get; private set; }

    /// <summary>
    /// 初始化
    /// </summary>
    /// <param name="parentTrans">父节点</param>
    public void Init(Transform parentTrans)
    {
        _parentTrans = parentTrans;
        _prefabSpearObj = Resources.Load<GameObject>("Weapon/Spear");
        _prefabSpearEnemyObj = Resources.Load<GameObject>("Weapon/SpearEnemy");
        // The spear gravity scale comes from the enemy spear prefab, not from the player's
        // equipped weapon.
        SpearGravityScale = _prefabSpearEnemyObj.GetComponent<Rigidbody2D>().gravityScale;

        _prefabArrowObj = Resources.Load<GameObject>("Weapon/Arrow");
        ArrowGravityScale = _prefabArrowObj.GetComponent<Rigidbody2D>().gravityScale;

        _prefabFireballMissileObj = Resources.Load<GameObject>("Weapon/FireballMissile");
        _prefabFireballExplosionObj = Resources.Load<GameObject>("Weapon/FireballExplosion");
        FireballGravityScale = _prefabFireballMissileObj.GetComponent<Rigidbody2D>().gravityScale;

        _prefabBloodSpear = Resources.Load<GameObject>("Particle/BloodSpear");
        _prefabBloodHead = Resources.Load<GameObject>("Particle/BloodHead");
    }

    /// <summary>
    /// 创建矛
    /// </summary>
    /// <param name="templateTrans">模板，一般以施法者的手臂上的矛模板物体的位置角度为坐标系</param>
    /// <param name="force">力</param>
    /// <param name="isPlayer">是否玩家</param>
    /// <param name="role">发射此矛的角色</param>
    /// <param name="weaponId">矛id,-1表示默认矛</param>
    /// <returns>矛子弹物体</returns>
    public GameObject CreateSpear(Transform templateTrans, float force, bool isPlayer, RoleBase role, int weaponId = -1)
    {
        // Player spears come from EquipmentResManager by weapon id, where -1 stands for the
        // default; enemies always get the enemy spear prefab.
        var obj = isPlayer ? Singleton<EquipmentResManager>.Instance.GetWeapon(weaponId) : _prefabSpearEnemyObj;

        GameObject clone = GameObject.Instantiate(obj,
        templateTrans.position,
        templateTrans.rotation,
        _parentTrans);
        clone.transform.localScale = templateTrans.lossyScale;
        clone.name = "spear";
        WeaponSpear weaponSpear = clone.GetComponent<WeaponSpear>();


        if (isPlayer)
        {
            // Player damage comes from equipment data for the weapon id; enemy spears always deal
            // 51.
            weaponSpear.Init(force, isPlayer, role, Singleton<EquipmentDataManager>.Instance.GetOneWeaponDamage(weaponId, -1));
        }
        else
        {
            weaponSpear.Init(force, isPlayer, role, 51);
        }

        // Every spawned weapon is kept until Reset, even after it destroys itself.
        _weaponList.Add(weaponSpear);
        AudioManager.Instance.PlayAudio(AudioPlayType.WeaponCreateSpear);
        return clone;
    }

    /// <summary>
    /// 创建箭
    /// </summary>
    /// <param name="templateTrans">模板，一般以施法者的手臂上的矛模板物体的位置角度为坐标系</param>
    /// <param name="force">力</param>
    /// <param name="isPlayer">是否玩家</param>
    /// <param name="role">发射此矛的角色</param>
    public void CreateArrow(Transform templateTrans, float force, bool isPlayer, RoleBase role)
    {
        GameObject clone = GameObject.Instantiate(_prefabArrowObj,
        templateTrans.position,
        templateTrans.rotation,
        _parentTrans);
        clone.transform.localScale = templateTrans.lossyScale;
        clone.name = "arrow";
        WeaponArrow weaponArrow = clone.GetComponent<WeaponArrow>();

        weaponArrow.Init(force, isPlayer, role);

        _weaponList.Add(weaponArrow);
        AudioManager.Instance.PlayAudio(AudioPlayType.WeaponCreateArrow);
    }

    /// <summary>
    /// 创建火球
    /// </summary>
    /// <param name="templateTrans">模板，一般以施法者的手臂上的矛模板物体的位置角度为坐标系</param>
    /// <param name="force">力</param>
    /// <param name="isPlayer">是否玩家</param>
    /// <param name="role">发射此矛的角色</param>
    public void CreateFireball(Transform templateTrans, float force, bool isPlayer, RoleBase role)
    {
        // The fireball keeps its prefab scale, unlike the spear and the arrow, which copy the
        // template's world scale.
        GameObject clone = GameObject.Instantiate(_prefabFireballMissileObj,
        templateTrans.position,
        templateTrans.rotation,
        _parentTrans);
        clone.name = "fireball";
        WeaponFireBall weaponFireBall = clone.GetComponent<WeaponFireBall>();

        weaponFireBall.Init(force, isPlayer, role);

        _weaponList.Add(weaponFireBall);
        AudioManager.Instance.PlayAudio(AudioPlayType.WeaponCreateFireball);
    }

    /// <summary>
    /// 创建火球爆炸
    /// </summary>
    /// <param name="pos">爆炸坐标</param>
    public void CreateFireballExplosion(Vector3 pos)
    {
        // The explosion has no parent, is removed after 1.5 seconds and plays the fireball hit
        // sound.
        GameObject clone = GameObject.Instantiate(_prefabFireballExplosionObj);
        clone.transform.position = pos;
        GameObject.Destroy(clone,1.5f);
        AudioManager.Instance.PlayAudio(AudioPlayType.FireballHit);
    }

    /// <summary>
    /// 重置
    /// </summary>
    public void Reset()
    {
        for (int i = 0, count = _weaponList.Count; i < count; i++)
        {
            // Unity's null check is false for destroyed objects, so weapons that already destroyed
            // themselves, such as exploded fireballs, are skipped.
            if (_weaponList[i] && _weaponList[i].gameObject)
            {
                GameObject.Destroy(_weaponList[i].gameObject);
            }
        }
        _weaponList.Clear();
    }

    /// <summary>
    /// 创建血
    /// </summary>
    public void CreateBlood(Vector3 pos)
    {
        var clone = GameObject.Instantiate(_prefabBloodSpear);
        clone.transform.position = pos;
        // Spear blood is removed after 1.2 seconds; head blood below is parented to the hit part
        // with no timed removal.
        GameObject.Destroy(clone, 1.2f);
    }

    /// <summary>
    /// 创建头部血
    /// </summary>
    public void CreateBloodHead(Transform parentTrans, Vector3 pos, float rotate)
    {
        // The X rotation mirrors the arrow's Z angle; an arrow at 30 degrees gives 150.
        GameObject.Instantiate(_prefabBloodHead, pos, Quaternion.Euler(-rotate + 180.0f, 90.0f, -90.0f), parentTrans);
    }

    /// <summary>
    /// 添加击中的Boss武器
    /// </summary>
    /// <param name="obj">武器物体</param>
    public void AddBossHitWeapon(GameObject obj)
    {
        // Trace: with three stored, adding a fourth destroys the oldest if it still exists and
        // removes it, leaving the three newest.
        if (_hitBossWeaponList.Count >= 3)
        {
            if (_hitBossWeaponList[0])
            {
                GameObject.Destroy(_hitBossWeaponList[0]);
            }
            _hitBossWeaponList.RemoveAt(0);
        }
        _hitBossWeaponList.Add(obj);
    }

    /// <summary>
    /// 清除击中Boss的武器列表
    /// </summary>
    public void ClearHitBossWeaponList()
    {
        // Only the references are cleared; the stuck weapons stay in the scene.
        _hitBossWeaponList.Clear();
    }
}
