/*
 * Spawns and tracks a level's enemies and the boss that follows them. The StartGame coroutine
 * clears old enemies, then creates the level's enemies one by one, with delays and a cap on how
 * many are alive. Most spawns take a free x column from five fixed ones. Dead removes a killed
 * enemy, frees its column and updates progress. Once all enemies have spawned and none remain, it
 * ends the level, brings in the boss or shows the boss chest. Init must run first to load the
 * prefabs and build the columns.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using ZALRIZA;

public class EnemyManager : Singleton<EnemyManager>
{
    public List<RoleBase> RoleList
    {
        get { return _roleList; }
    }

    public List<RoleBase> RoleDestroyList
    {
        get { return _roleDestroyList; }
    }

    /// <summary>
    /// Share of this level's enemies that are dead: 3 of 12 gives 0.25. It is pushed to the
    /// progress bar after each death.
    /// </summary>
    public float Progress => _curDeadEnemy / (float) _totalEnemy;

    private GameObject _prefabCasterRoleObj;
    private GameObject _prefabFireballObj;
    private GameObject _prefabArcherObj;
    private GameObject _prefabSwordmanObj;
    private Transform _parentTrans;

    private readonly List<RoleBase> _roleList = new List<RoleBase>(); //生成的所有敌人
    private readonly List<RoleBase> _roleDestroyList = new List<RoleBase>(); //待摧毁的敌人

    private bool _isCreateEnd; // 是否创建完当前关卡的所有小怪
    private int _totalEnemy;
    private int _curDeadEnemy;

    /// <summary>
    /// Packed bounds: x and y are the lowest and highest spawn y, z and w the lowest and highest
    /// spawn x.
    /// </summary>
    private readonly Vector4 _minMaxPos = new Vector4(-102f, 263f, -218f, 722f);
    private readonly int[] _posXArray = new int[5];
    /// <summary>
    /// Indices of columns held by live enemies. An index can appear twice after the random search
    /// gives up.
    /// </summary>
    private readonly List<int> _recordXIndexList = new List<int>();

    /// <summary>
    /// Swordmen start off to the right. Init shifts this and SwordmanFinalPos by half the screen
    /// offset each time it runs.
    /// </summary>
    private Vector3 _swordmanStartPos = new Vector3(1092f, -270f);
    public Vector2 SwordmanFinalPos = new Vector2(-580f, -580f);

    public void Init(Transform trans)
    {
        _parentTrans = trans;
        _prefabCasterRoleObj = Resources.Load<GameObject>("Enemy/Caster");
        _prefabFireballObj = Resources.Load<GameObject>("Enemy/Fireball");
        _prefabArcherObj = Resources.Load<GameObject>("Enemy/Archer");
        _prefabSwordmanObj = Resources.Load<GameObject>("Enemy/Swordman");

        _swordmanStartPos.x += AdjustScreenControl.Instance.OffsetWidthHalf;
        _swordmanStartPos.y -= AdjustScreenControl.Instance.OffsetHeightHalf;
        SwordmanFinalPos.x -= AdjustScreenControl.Instance.OffsetWidthHalf;
        SwordmanFinalPos.y -= AdjustScreenControl.Instance.OffsetHeightHalf;
        //计算最大间隔
        int maxInterval = (int) ((_minMaxPos.w - _minMaxPos.z) / 5);
        // (722 - -218) / 5 = 188, which gives columns at -218, -30, 158, 346 and 534; x = 722
        // itself is never used.
        for (int i = 0; i < 5; i++)
        {
            _posXArray[i] = (int) _minMaxPos.z + i * maxInterval;
        }
    }

    /// <summary>
    /// 生成物
    /// </summary>
    /// <param name="isReset"></param>
    /// <returns></returns>
    public IEnumerator StartGame(bool isReset)
    {
        // Destroys every enemy left from an earlier run and frees all columns before spawning.
        Reset();
        _isCreateEnd = false;
        Vector3 scale = new Vector3(0.35f, 0.35f, 0.35f);
        _totalEnemy = DataManager.Instance.TotalEnemyCountByLevel;
        // Without a reset the dead count is kept, so spawning resumes at that index and killed
        // enemies are not made again. If every enemy is already dead, the boss comes in at once.
        if (isReset)
        {
            _curDeadEnemy = 0;
        }

        if (_curDeadEnemy < _totalEnemy)
        {
            for (int i = _curDeadEnemy; i < _totalEnemy; i++)
            {
                GameObject role = CreateEnemy(i, out EnemyType type);
                role.transform.localPosition = GenerateEnemyPos(type);
                role.transform.localScale = scale;
                RoleBase item = role.GetComponent<RoleBase>();
                _roleList.Add(item);
                // Apples appear only while the player is hurt. Random.Range(0, 100) <= 30 gives 31
                // chances in 100.
                bool isShowApple = !PlayerMgr.Instance.PlayerContrl.IsFullHp && Random.Range(0, 100) <= 30;
                item.AppleObj.SetActive(isShowApple);
                if (isShowApple)
                {
                    item.AppleObj.transform.parent = Random.Range(0, 100) < 50 ? item.ApplePosTrans1 : item.ApplePosTrans2;
                    item.AppleObj.transform.localPosition = Vector3.zero;
                    item.AppleObj.transform.localEulerAngles = Vector3.zero;
                    item.AppleObj.GetComponent<Rigidbody2D>().bodyType = type == EnemyType.Swordman || type == EnemyType.SwordmanShield
                        ? RigidbodyType2D.Kinematic
                        : RigidbodyType2D.Dynamic;
                }

                // In a fresh run, the first enemy must die before the next one spawns. After that,
                // spawning waits while four or more are alive.
                while ((i == 0 && _roleList.Count > 0) || _roleList.Count >= 4)
                {
                    yield return null;
                }

                if (i < _totalEnemy - 1)
                {
                    // The gap shrinks by 0.4 s per enemy down to 2.5 s: index 0 waits 4 s, index 3
                    // waits 2.8 s, and index 4 on waits 2.5 s. There is no wait after the last
                    // enemy.
                    float delay = 4f - i * 0.4f;
                    delay = delay < 2.5f ? 2.5f : delay;
                    yield return new WaitForSeconds(delay);
                }

                while (GameControl.Instance.IsPause)
                {
                    yield return null;
                }

                // Leaving here skips setting _isCreateEnd, so Dead will not treat the level as
                // cleared.
                if (!GameControl.Instance.IsStart)
                {
                    yield break;
                }
            }
        }
        else
        {
            EnterBossStatus();
        }

        // From here on, Dead may end the level once the live list is empty.
        _isCreateEnd = true;
    }

    /// <summary>
    /// 创建敌人
    /// </summary>
    /// <param name="index"></param>
    private GameObject CreateEnemy(int index, out EnemyType type)
    {
        // Variants only add gear. Casters get a helmet, a shield or both. Fireballs keep the
        // flicker area only in the flicker variant. Swordmen may get a shield. Any other type
        // becomes an archer, with a helmet only for ArcherHelmet.
        type = DataManager.Instance.GetEnemyCreateType(index);
        GameObject obj;
        if (type == EnemyType.Caster || type == EnemyType.CasterHelmet || type == EnemyType.CasterShield ||
            type == EnemyType.CasterHelmetShield)
        {
            obj = GameObject.Instantiate(_prefabCasterRoleObj, _parentTrans);
            if (type == EnemyType.CasterHelmet)
            {
                obj.GetComponent<EnemyEquipmentControl>().AddHelmet();
            }
            else if (type == EnemyType.CasterShield)
            {
                obj.GetComponent<EnemyEquipmentControl>().AddShield();
            }
            else if (type == EnemyType.CasterHelmetShield)
            {
                obj.GetComponent<EnemyEquipmentControl>().AddHelmet();
                obj.GetComponent<EnemyEquipmentControl>().AddShield();
            }
        }
        else if (type == EnemyType.Fireball || type == EnemyType.FireballFlicker)
        {
            obj = GameObject.Instantiate(_prefabFireballObj, _parentTrans);
            if (type == EnemyType.Fireball)
            {
                obj.transform.Find("FlickerArea").gameObject.SetActive(false);
            }
        }
        else if (type == EnemyType.Swordman || type == EnemyType.SwordmanShield)
        {
            obj = GameObject.Instantiate(_prefabSwordmanObj, _parentTrans);
            if (type == EnemyType.SwordmanShield)
            {
                obj.GetComponent<EnemyEquipmentControl>().AddShield();
            }
        }
        else
        {
            obj = GameObject.Instantiate(_prefabArcherObj, _parentTrans);
            if (type == EnemyType.ArcherHelmet)
            {
                obj.GetComponent<EnemyEquipmentControl>().AddHelmet();
            }
        }

        return obj;
    }

    /// <summary>
    /// 生成敌人的坐标
    /// </summary>
    /// <returns></returns>
    private Vector3 GenerateEnemyPos(EnemyType type)
    {
        // During the attack guide the enemy appears at one fixed point, and no column is recorded,
        // just as for swordmen.
        if (GameControl.Instance.IsShowGuideAttack())
        {
            return new Vector3(600f, 130f);
        }

        //剑出去的固定坐标
        if (type == EnemyType.Swordman || type == EnemyType.SwordmanShield)
        {
            return _swordmanStartPos;
        }

        // Tries up to 100 random columns to find a free one. After that it uses the last random
        // index even if that column is taken.
        int index = 0;
        int count = 0;
        while (true)
        {
            count++;
            if (count > 100)
            {
                Debug.Log("超了，完全随机");
                break;
            }

            index = Random.Range(0, 5);
            if (!_recordXIndexList.Contains(index))
            {
                break;
            }
        }

        Vector3 pos = Vector3.zero;
        pos.x = _posXArray[index];
        // Height is random between -102 and 263.
        pos.y = Random.Range(_minMaxPos.x, _minMaxPos.y);
        _recordXIndexList.Add(index);
        return pos;
    }

    /// <summary>
    /// 闪烁的小怪移动
    /// </summary>
    /// <returns></returns>
    public Vector3 GetFlickerEnemyPos(float x)
    {
        // Frees the column the flickering enemy stood in before picking a new one, so it may land
        // in the same column again.
        JudgeDeadXIndex(x);
        return GenerateEnemyPos(EnemyType.Fireball);
    }

    /// <summary>
    /// 重置
    /// </summary>
    public void Reset()
    {
        foreach (RoleBase t in _roleList)
        {
            GameObject.Destroy(t.gameObject);
        }

        _roleList.Clear();

        // Entries here may already be gone through the 8 s destroy in Dead, so each is checked
        // before it is destroyed.
        foreach (RoleBase t in _roleDestroyList)
        {
            if (t && t.gameObject)
            {
                GameObject.Destroy(t.gameObject);
            }
        }

        _roleDestroyList.Clear();
        _recordXIndexList.Clear();
    }

    public void Dead(RoleBase role)
    {
        // Deaths after the game has stopped, or of enemies not in the live list, are ignored. The
        // Contains check also stops a second call for the same enemy from counting twice.
        if (!GameControl.Instance.IsStart)
        {
            return;
        }

        if (!_roleList.Contains(role))
        {
            return;
        }

        bool isBoss = role.IsBoss;
        Vector3 pos = role.transform.position;
        _roleList.Remove(role);
        // Only enemies at or above the lower edge of the spawn band free a column. Swordmen start
        // below it and never took one.
        if (role.transform.localPosition.y >= _minMaxPos.x)
        {
            JudgeDeadXIndex(role.transform.localPosition.x);
        }

        //删除影子box
        GameObject.Destroy(role.FloorObj, 1f);
        // The body lasts 8 s and is kept in the destroy list so Reset can remove it sooner.
        GameObject.Destroy(role.gameObject, 8f);
        _roleDestroyList.Add(role);
        _curDeadEnemy++;
        StartView.Instance.RefreshLevelProgress(Progress);
        AudioManager.Instance.PlayAudio(AudioPlayType.EnemyBeHitDead);
        // Checked only after every enemy has spawned. Levels below 2 finish here; otherwise the
        // last ordinary kill brings in the boss, and the boss kill shows its chest where the boss
        // stood.
        if (_isCreateEnd && _roleList.Count == 0)
        {
            if (DataManager.Instance.Level < 2)
            {
                Debug.Log("过关了..");
                GameControl.Instance.Success();
            }
            else
            {
                if (isBoss)
                {
                    Debug.Log("BOSS挂了..");
                    GameControl.Instance.ShowBossBox(pos);
                }
                else
                {
                    Debug.Log("进入BOSS..");
                    EnterBossStatus();
                }
            }
        }

        if (GameControl.Instance.IsShowGuideAttack())
        {
            // Saves the attack guide as done after the first kill made while it is showing, then
            // hides it.
            PlayerPrefs.SetInt("GuideAttack", 1);
            GameControl.Instance.ShowOrHideGuideObj(false);
        }
    }

    /// <summary>
    /// 判断死亡的单位的x坐标，移除占用的x coord
    /// </summary>
    /// <param name="x"></param>
    private void JudgeDeadXIndex(float x)
    {
        //判断死亡的单位的x坐标，移除占用的x coord
        int index = -1;
        for (int i = 0, count = _posXArray.Length; i < count; i++)
        {
            // A column matches when x is within 1 unit of it. With no match, index stays -1, which
            // is never recorded, so nothing is removed.
            if (Mathf.Abs(x - _posXArray[i]) < 1)
            {
                index = i;
                break;
            }
        }

        if (_recordXIndexList.Contains(index))
        {
            _recordXIndexList.Remove(index);
        }
    }

    /// <summary>
    /// 进入BOSS关卡
    /// </summary>
    private void EnterBossStatus()
    {
        List<BossConfigData> list = BossDataManager.Instance.ConfigDataList;
        // Level 2 uses the first boss; with three bosses, level 5 wraps back to it. A missing
        // prefab falls back to Boss/1.
        int index = (DataManager.Instance.Level - 2) % list.Count;
        BossConfigData data = list[index];
        GameObject prefab = Resources.Load<GameObject>("Boss/" + data.Id);
        if (!prefab)
        {
            prefab = Resources.Load<GameObject>("Boss/" + 1);
        }

        GameObject obj = GameObject.Instantiate(prefab, _parentTrans);
        obj.name = "boss";
        // The boss's type picks its spawn rule, so a swordman-type boss starts at the swordman
        // start point.
        obj.transform.localPosition = GenerateEnemyPos((EnemyType) data.Type);
        obj.transform.localScale = new Vector3(0.35f, 0.35f, 0.35f);
        RoleBase item = obj.GetComponent<RoleBase>();
        item.SetHp(data.Hp);
        item.IsBoss = true;
        // Tracked like any enemy, so its death goes through Dead, where IsBoss leads to the chest.
        _roleList.Add(item);
        item.AppleObj.SetActive(false);
        StartView.Instance.EnterBossStatus(data.Name);
        WeaponManager.Instance.ClearHitBossWeaponList();
    }
}
