/*
 * Loads weapon, helmet and shield tables from comma-separated text assets, merges them with JSON
 * saves in PlayerPrefs, and keeps per-item NEW tags as comma-joined int lists. Ids are 1-based and
 * used as indices (id - 1), so config rows, save entries and tag entries line up by position. Init
 * must run first: it loads configs before the save and tag steps, which pad their lists to the
 * config length. A save Count below 0 means the item is not owned. Weapon gains and level-ups
 * change a running level total that is reported to GameCenter.
 */
using System.Collections.Generic;
using UnityEngine;
using ZALRIZA;

/// <summary>
/// 装备数据管理器(武器 盔甲 、头盔)
/// </summary>
public class EquipmentDataManager : Singleton<EquipmentDataManager>
{
    // 武器相关
    private List<WeaponConfigData> _weaponConfigDataList = new List<WeaponConfigData>(); // 武器配置数据列表
    /// <summary>
    /// Null until Init has run InitWeaponData.
    /// </summary>
    public WeaponSaveData WeaponSaveData { get; private set; } // 武器存储数据

    /// <summary>
    /// Sum of the levels of owned weapons; a newly owned weapon adds 1 (it starts at level 1) and
    /// each level-up adds 1, so the sum stays in step without a rescan.
    /// </summary>
    private int _totalWeaponLevel = 0; // 总武器等级,用于上传GameCenter排行榜
    /// <summary>
    /// Sum of every weapon's config weight; it sets the range of the random roll in
    /// GetWeaponOpenBox.
    /// </summary>
    private int _totalWeaponWeight = 0; // 武器总权重

    public const int WeaponLevelUpMax = 5; // 武器最大可升级到5级

    /// <summary>
    /// Indexed by current level minus 1: level 1 to 2 costs 50 and level 4 to 5 costs 300. The four
    /// entries cover levels 1 to 4, the levels below the maximum.
    /// </summary>
    public static List<int> WeaponLevelUpNeedGold { get; } = new List<int>() { 50, 100, 200, 300 }; // 武器升级需要花费的金币

    // 头盔相关
    private List<HelmetConfigData> _helmetConfigDataList = new List<HelmetConfigData>(); // 头盔配置数据列表
    public HelmetSaveData HelmetSaveData { get; private set; } // 头盔存储数据

    // NEW标记
    private List<int> _newWeaponTagList = new List<int>(); // 武器NEW标记列表
    /// <summary>
    /// One entry per config row. For weapons, 1 shows NEW. For helmets the meaning depends on the
    /// id; see IsShowNewTagHelmet.
    /// </summary>
    private List<int> _newHelmetTagList = new List<int>(); // 头盔NEW标记列表

    /// <summary>
    /// 武器是否可以升级,金币是否足够
    /// </summary>
    public bool IsWeaponLevelUpGoldEnough(int level)
    {
        // Level must be 1 to 4; at level 5 the index is out of range. WeaponData.IsCanLevelUp
        // checks the maximum level first, and && short-circuits, so it never reaches this at level
        // 5.
        return DataManager.Instance.Gold >= WeaponLevelUpNeedGold[level - 1];
    }

    /// <summary>
    /// 装备库界面，是否显示可升级标记
    /// </summary>
    public bool IsShowCanLevelUpTag()
    {
        // True as soon as any weapon is below the maximum level, has enough copies and has enough
        // gold for its next level.
        List<WeaponData> list = WeaponSaveData.DataList;
        int count = list.Count;
        for (int i = 0; i < count; i++)
        {
            if (list[i].IsCanLevelUp)  return true;
        }

        return false;
    }

    /// <summary>
    /// 装备库界面，是否显示NEW标记
    /// </summary>
    public bool IsShowNewTag()
    {
        return IsShowNewTagWeapon() || IsShowNewTagHelmet();
    }

    public bool IsShowNewTagWeapon()
    {
        // True if any weapon tag equals 1.
        int count = _newWeaponTagList.Count;
        for (int i = 0; i < count; i++)
        {
            if (_newWeaponTagList[i] == 1)
            {
                return true;
            }
        }

        return false;
    }

    public bool IsShowNewTagHelmet()
    {
        // Tag index i pairs with config row i. Ids 4, 13 and 14 show NEW while their tag is 1. Any
        // other helmet shows NEW while its tag is still 0 and its unlock condition is met:
        // ConditionType 2 compares headshots with ConditionCount, and any other type compares
        // total defeated enemies. Example: type 1, count 50, 50 defeats, tag 0 gives NEW; setting
        // the tag to 1 clears it.
        int count = _newHelmetTagList.Count;
        for (int i = 0; i < count; i++)
        {
            if (IsSpecialHelmetTagNew(_helmetConfigDataList[i].Id))
            {
                if (_newHelmetTagList[i] == 1)
                {
                    return true;
                }
            }
            else
            {
                if (_newHelmetTagList[i] == 0)
                {
                    if (_helmetConfigDataList[i].ConditionType == 2)
                    {
                        if (DataManager.Instance.EnemyCountHeadshot >= _helmetConfigDataList[i].ConditionCount) return true;
                    }
                    else
                    {
                        if (DataManager.Instance.EnemyCountDefeat >= _helmetConfigDataList[i].ConditionCount) return true;
                    }
                }
            }
        }

        return false;
    }

    /// <summary>
    /// These three ids follow the acquisition-tag rule instead of the kill-count rule.
    /// </summary>
    private bool IsSpecialHelmetTagNew(int id)
    {
        return id == 4 || id == 13 || id == 14;
    }

    public bool IsShowNewTagWeapon(int id)
    {
        // No range check; an id outside 1..count throws.
        return _newWeaponTagList[id - 1] == 1;
    }

    public bool IsShowNewTagHelmet(int id)
    {
        // Same rule as the loop above, applied to one helmet.
        int index = id - 1;
        if (IsSpecialHelmetTagNew(id))
        {
            if (_newHelmetTagList[index] == 1) return true;
        }
        else
        {
            if (_newHelmetTagList[index] == 0)
            {
                if (_helmetConfigDataList[index].ConditionType == 2)
                {
                    if (DataManager.Instance.EnemyCountHeadshot >= _helmetConfigDataList[index].ConditionCount) return true;
                }
                else
                {
                    if (DataManager.Instance.EnemyCountDefeat >= _helmetConfigDataList[index].ConditionCount) return true;
                }
            }
        }

        return false;
    }

    /// <summary>
    /// 改变指定武器NEW标记
    /// </summary>
    public void ChangeWeaponTag(int id, int tag)
    {
        _newWeaponTagList[id - 1] = tag;
        // The whole list is rewritten on every change, for example "0,1,0" for three weapons.
        PlayerPrefs.SetString("NewWeaponTag", string.Join(",", _newWeaponTagList));
    }

    public void ChangeHelmetTag(int id, int tag)
    {
        _newHelmetTagList[id - 1] = tag;
        PlayerPrefs.SetString("NewHelmetTag", string.Join(",", _newHelmetTagList));
    }

    /// <summary>
    /// 读取NEW标记
    /// </summary>
    private void LoadNewTag()
    {
        // Shared by both tag keys. With no stored value, it fills count zeros and saves. Otherwise
        // it parses every entry (int.Parse throws on non-numeric text) and pads with zeros up to
        // count when the config has grown, saving only when it padded. A stored list longer than
        // count is kept as it is.
        System.Action<string, List<int>, int> OnLoadNewTag = (tag, list, count) =>
        {
            string dataStr = PlayerPrefs.GetString(tag, string.Empty);

            if (string.IsNullOrEmpty(dataStr))
            {
                for (int i = 0; i < count; i++)
                {
                    list.Add(0);
                }

                PlayerPrefs.SetString(tag, string.Join(",", list));
            }
            else
            {
                string[] arr = dataStr.Split(new char[] { ',' });
                int len = arr.Length;
                for (int i = 0; i < len; i++)
                {
                    list.Add(int.Parse(arr[i]));
                }

                if (count > list.Count)
                {
                    for (int i = list.Count; i < count; i++)
                    {
                        list.Add(0);
                    }

                    PlayerPrefs.SetString(tag, string.Join(",", list));
                }
            }
        };

        // Counts come from the config lists, so this must follow the config loads.
        OnLoadNewTag("NewWeaponTag", _newWeaponTagList, _weaponConfigDataList.Count);
        OnLoadNewTag("NewHelmetTag", _newHelmetTagList, _helmetConfigDataList.Count);
    }

    /// <summary>
    /// 增加签名品数量
    /// </summary>
    public void HelmetAddCount(int id, int count)
    {
        // For the three special ids, a Count below 0 before the add means this is the first
        // acquisition, so the NEW tag is set to 1. The check runs before the count changes.
        if (IsSpecialHelmetTagNew(id))
        {
            if (HelmetSaveData.DataList[id - 1].Count < 0) ChangeHelmetTag(id, 1);
        }

        HelmetSaveData.DataList[id - 1].Count += count;
        // The full helmet save is written after every change.
        PlayerPrefs.SetString("HelmetData", JsonUtility.ToJson(HelmetSaveData));
    }

    // 盾相关
    private List<ShieldConfigData> _shieldConfigDataList = new List<ShieldConfigData>(); // 盾配置数据列表
    
    /// <summary>
    /// Null until Init has run InitShieldData.
    /// </summary>
    public ShieldSaveData ShieldSaveData { get; private set; } // 盾存储数据
    
    /// <summary>
    /// 返回一个尚未获取的的盾编号列表,可以用于随机抽取
    /// </summary>
    public List<int> ShieldNotGotIdList
    {
        get
        {
            // Returns a new list on each read, with the ids of shields whose Count is below 0, in
            // save-list order. IsAllShieldGot is true when every such id has a weight of 0 or
            // less, so nothing left can be drawn; an empty list also counts as true.
            List<ShieldData> list = ShieldSaveData.DataList;
            List<int> idList = new List<int>();
            int count = list.Count;
            for (int i = 0; i < count; i++)
            {
                if (list[i].Count < 0)
                {
                    idList.Add(list[i].Id);
                }
            }
            return idList;
        }
    }
    
    /// <summary>
    /// 是否获得了所有盾牌
    /// </summary>
    public bool IsAllShieldGot => ShieldNotGotIdList.TrueForAll(id => GetShieldConfigData(id).Weight <= 0);

    
    /// <summary>
    /// 增加盾牌数量
    /// </summary>
    public void ShieldAddCount(int id, int count)
    {
        // Unlike weapons, shields set no tag and report no score.
        ShieldSaveData.DataList[id - 1].Count += count;
        PlayerPrefs.SetString("ShieldData", JsonUtility.ToJson(ShieldSaveData));
    }
    
    /// <summary>
    /// 增加指定武器数量
    /// </summary>
    public void WeaponAddCount(int id, int count)
    {
        // Count below 0 means this is the first copy: the total gains 1 for the new level-1
        // weapon, the score is reported and NEW is set. Example: Count -1 plus 1 gives 0, owned
        // with no spare copies.
        if (WeaponSaveData.DataList[id - 1].Count < 0)
        {
            _totalWeaponLevel++;
            GameCenterManager.Instance.ReportScore("YOUR_TOTAL_WEAPON_LEVELS_LEADERBOARD_ID", _totalWeaponLevel);
            ChangeWeaponTag(id, 1);
        }

        WeaponSaveData.DataList[id - 1].Count += count;
        PlayerPrefs.SetString("WeaponData", JsonUtility.ToJson(WeaponSaveData));
    }

    /// <summary>
    /// 同时为多把武器增加数量
    /// </summary>
    public void WeaponAddCount(List<int> idList, int count = 1)
    {
        // The batch version reports at most once, and only if a weapon was newly owned. Duplicate
        // ids are allowed: with [3, 3], weapon 3 at -1 and count 1, the first entry takes it to 0
        // and raises the total, and the second takes it to 1.
        int lastTotalLevel = _totalWeaponLevel;
        int loopCount = idList.Count;
        for (int i = 0; i < loopCount; i++)
        {
            var id = idList[i];
            if (WeaponSaveData.DataList[id - 1].Count < 0)
            {
                _totalWeaponLevel++;
                ChangeWeaponTag(id, 1);
            }

            WeaponSaveData.DataList[id - 1].Count += count;
        }

        if (_totalWeaponLevel > lastTotalLevel)
        {
            GameCenterManager.Instance.ReportScore("YOUR_TOTAL_WEAPON_LEVELS_LEADERBOARD_ID", _totalWeaponLevel);
        }

        PlayerPrefs.SetString("WeaponData", JsonUtility.ToJson(WeaponSaveData));
    }


    /// <summary>
    /// 指定武器升级
    /// </summary>
    public bool WeaponLevelUp(int id)
    {
        WeaponData data = WeaponSaveData.DataList[id - 1];
        // Copies needed are 2^Level, so level 2 needs 4 copies and 100 gold. On failure nothing
        // changes except the gold display refresh.
        int needCount = data.LevelUpNeedCount;
        int needGold = WeaponLevelUpNeedGold[data.Level - 1];
        if (data.Count < needCount || DataManager.Instance.Gold < needGold)
        {
            EquipmentView.Instance.RefreshGold();
            return false;
        }

        // Copies are spent and the level raised before the save, then gold is deducted and the new
        // total reported.
        data.Count -= needCount;
        data.Level++;
        PlayerPrefs.SetString("WeaponData", JsonUtility.ToJson(WeaponSaveData));
        DataManager.Instance.ChangeGold(-needGold);
        EquipmentView.Instance.RefreshGold();

        _totalWeaponLevel++;
        GameCenterManager.Instance.ReportScore("YOUR_TOTAL_WEAPON_LEVELS_LEADERBOARD_ID", _totalWeaponLevel);
        return true;
    }

    /// <summary>
    /// 初始化
    /// </summary>
    public void Init()
    {
        // Config loads come first because the Init*Data and LoadNewTag steps size or pad their
        // lists from the config counts.
        LoadWeaponData();
        LoadHelmetData();
        LoadShieldData();
        InitWeaponData();
        InitShieldData();
        InitHelmetData();
        LoadNewTag();
        LoadWeaponFirstUse();
    }

    // 初始化签名品数据
    private void InitHelmetData()
    {
        // An existing save gets entries with Count -1 for config rows added since, and is resaved
        // only then. A new save marks every helmet as not owned.
        string str = PlayerPrefs.GetString("HelmetData", string.Empty);
        if (!string.IsNullOrEmpty(str))
        {
            HelmetSaveData = JsonUtility.FromJson<HelmetSaveData>(str);
            List<HelmetData> list = HelmetSaveData.DataList;
            if (_helmetConfigDataList.Count > list.Count)
            {
                for (int i = list.Count, count = _helmetConfigDataList.Count; i < count; i++)
                {
                    HelmetData helmetData = new HelmetData()
                    {
                        Id = _helmetConfigDataList[i].Id,
                        Count = -1
                    };
                    list.Add(helmetData);
                }

                PlayerPrefs.SetString("HelmetData", JsonUtility.ToJson(HelmetSaveData));
            }
        }
        else
        {
            HelmetSaveData = new HelmetSaveData();
            List<HelmetData> list = new List<HelmetData>();
            int count = _helmetConfigDataList.Count;
            for (int i = 0; i < count; i++)
            {
                HelmetData helmetData = new HelmetData()
                {
                    Id = _helmetConfigDataList[i].Id,
                    Count = -1
                };
                list.Add(helmetData);
            }

            HelmetSaveData.DataList = list;
            PlayerPrefs.SetString("HelmetData", JsonUtility.ToJson(HelmetSaveData));
        }
    }

    // 初始化防弹衣数据
    private void InitShieldData()
    {
        // Same pattern as helmets: pad an existing save with Count -1 entries, or build a new one
        // with every shield not owned.
        string str = PlayerPrefs.GetString("ShieldData", string.Empty);
        if (!string.IsNullOrEmpty(str))
        {
            ShieldSaveData = JsonUtility.FromJson<ShieldSaveData>(str);
            List<ShieldData> list = ShieldSaveData.DataList;
            if (_shieldConfigDataList.Count > list.Count)
            {
                for (int i = list.Count, count = _shieldConfigDataList.Count; i < count; i++)
                {
                    ShieldData shieldData = new ShieldData()
                    {
                        Id = _shieldConfigDataList[i].Id,
                        Count = -1
                    };
                    list.Add(shieldData);
                }

                PlayerPrefs.SetString("ShieldData", JsonUtility.ToJson(ShieldSaveData));
            }
        }
        else
        {
            ShieldSaveData = new ShieldSaveData();
            List<ShieldData> list = new List<ShieldData>();
            int count = _shieldConfigDataList.Count;
            for (int i = 0; i < count; i++)
            {
                ShieldData shieldData = new ShieldData()
                {
                    Id = _shieldConfigDataList[i].Id,
                    Count = -1
                };
                list.Add(shieldData);
            }

            ShieldSaveData.DataList = list;
            PlayerPrefs.SetString("ShieldData", JsonUtility.ToJson(ShieldSaveData));
        }
    }

    // 初始化武器
    private void InitWeaponData()
    {
        string str = PlayerPrefs.GetString("WeaponData", string.Empty);
        if (!string.IsNullOrEmpty(str))
        {
            // Rebuilds the level total from the saved levels of owned weapons (Count 0 or more).
            WeaponSaveData = JsonUtility.FromJson<WeaponSaveData>(str);
            List<WeaponData> list = WeaponSaveData.DataList;

            int loopCount = list.Count;
            for (int i = 0; i < loopCount; i++)
            {
                if (list[i].Count >= 0)
                {
                    _totalWeaponLevel += list[i].Level;
                }
            }

            // Padding entries start at level 1 with Count -1, so they do not add to the total.
            if (_weaponConfigDataList.Count > list.Count)
            {
                for (int i = list.Count, count = _weaponConfigDataList.Count; i < count; i++)
                {
                    WeaponData weaponData = new WeaponData()
                    {
                        Id = _weaponConfigDataList[i].Id,
                        Level = 1,
                        Count = -1
                    };
                    list.Add(weaponData);
                }

                PlayerPrefs.SetString("WeaponData", JsonUtility.ToJson(WeaponSaveData));
            }
        }
        else
        {
            // A new save owns only the first weapon (Count 0, level 1), so the total starts at 1.
            WeaponSaveData = new WeaponSaveData();
            List<WeaponData> list = new List<WeaponData>();
            int count = _weaponConfigDataList.Count;
            for (int i = 0; i < count; i++)
            {
                WeaponData weaponData = new WeaponData()
                {
                    Id = _weaponConfigDataList[i].Id,
                    Level = 1,
                    Count = i == 0 ? 0 : -1,
                };
                list.Add(weaponData);
            }

            WeaponSaveData.DataList = list;
            PlayerPrefs.SetString("WeaponData", JsonUtility.ToJson(WeaponSaveData));
            _totalWeaponLevel = 1;
        }
    }

    // 加载武器配置数据
    private void LoadWeaponData()
    {
        // A missing asset leaves t null. An empty text logs an error and leaves the list empty.
        // Rows are id, name, attack, weight, five per-level effect chances joined by '|', rarity
        // and effect; lines starting with "--" and blank lines are skipped. Ids are expected to
        // run 1..n in order, since lookups use id - 1.
        TextAsset t = Resources.Load<TextAsset>("Config/weapon");
        string str = t.text;
        if (string.IsNullOrEmpty(str))
        {
            Debug.LogError("武器数据为空");
            return;
        }

        string[] lineArr = str.Split(new char[] { '\n' });
        int lineLen = lineArr.Length;
        for (int i = 0; i < lineLen; i++)
        {
            // Lines starting with "--" are table comments; blank lines are skipped.
            if (lineArr[i].StartsWith("--") || string.IsNullOrWhiteSpace(lineArr[i]))
            {
                continue;
            }

            string config = lineArr[i].Replace("\r", string.Empty).Trim();
            string[] arr = config.Split(new char[] { ',' });
            // One effect chance per level 1 to 5, read by GetOneWeaponEffectProbability.
            string[] effectPros = arr[4].Split(new char[] { '|' });
            WeaponConfigData weaponConfigData = new WeaponConfigData()
            {
                Id = int.Parse(arr[0]),
                Name = arr[1],
                Attack = int.Parse(arr[2]),
                Weight = int.Parse(arr[3]),
                EffectPro = new int[]
                {
                    int.Parse(effectPros[0]),
                    int.Parse(effectPros[1]),
                    int.Parse(effectPros[2]),
                    int.Parse(effectPros[3]),
                    int.Parse(effectPros[4]),
                },
                Rare = int.Parse(arr[5]),
                Effect = arr[6]
            };
            _totalWeaponWeight += weaponConfigData.Weight;
            _weaponConfigDataList.Add(weaponConfigData);
        }
    }

    // 加载头盔配置数据
    private void LoadHelmetData()
    {
        // Helmet rows are id, name, condition type, condition count, gold and protect count.
        TextAsset t = Resources.Load<TextAsset>("Config/helmet");
        string str = t.text;
        if (string.IsNullOrEmpty(str))
        {
            Debug.LogError("头盔数据为空");
            return;
        }

        string[] lineArr = str.Split(new char[] { '\n' });
        int lineLen = lineArr.Length;
        for (int i = 0; i < lineLen; i++)
        {
            if (lineArr[i].StartsWith("--") || string.IsNullOrWhiteSpace(lineArr[i]))
            {
                continue;
            }

            string config = lineArr[i].Replace("\r", string.Empty).Trim();
            string[] arr = config.Split(new char[] { ',' });
            HelmetConfigData helmetConfigData = new HelmetConfigData()
            {
                Id = int.Parse(arr[0]),
                Name = arr[1],
                ConditionType = int.Parse(arr[2]),
                ConditionCount = int.Parse(arr[3]),
                Gold = int.Parse(arr[4]),
                ProtectCount = int.Parse(arr[5]),
            };
            _helmetConfigDataList.Add(helmetConfigData);
        }

        // Set only when the text is not empty.
        TotalHelmetCount = _helmetConfigDataList.Count;
    }

    // 加载护盾配置数据
    private void LoadShieldData()
    {
        // Shield rows are id, name, brave hits, weight and gold.
        TextAsset t = Resources.Load<TextAsset>("Config/shield");
        string str = t.text;
        if (string.IsNullOrEmpty(str))
        {
            Debug.LogError("盾牌数据为空");
            return;
        }

        string[] lineArr = str.Split(new char[] { '\n' });
        int lineLen = lineArr.Length;
        for (int i = 0; i < lineLen; i++)
        {
            if (lineArr[i].StartsWith("--") || string.IsNullOrWhiteSpace(lineArr[i]))
            {
                continue;
            }

            string config = lineArr[i].Replace("\r", string.Empty).Trim();
            string[] arr = config.Split(new char[] { ',' });
            ShieldConfigData shieldConfigData = new ShieldConfigData()
            {
                Id = int.Parse(arr[0]),
                Name = arr[1],
                BraveHits = int.Parse(arr[2]),
                Weight = int.Parse(arr[3]),
                Gold = int.Parse(arr[4]),
            };
            _shieldConfigDataList.Add(shieldConfigData);
        }

        TotalShieldCount = _shieldConfigDataList.Count;
    }

    /// <summary>
    /// Config row counts, set by the two config loads.
    /// </summary>
    public int TotalHelmetCount { get; private set; }

    public int TotalShieldCount { get; private set; }

    /// <summary>
    /// 返回指定编号武器的配置信息
    /// </summary>
    public WeaponConfigData GetWeaponConfigData(int id) => _weaponConfigDataList[id - 1];

    /// <summary>
    /// 返回指定编号签名品的配置信息
    /// </summary>
    public HelmetConfigData GetHelmetConfigData(int id) => _helmetConfigDataList[id - 1];

    /// <summary>
    /// 返回指定编号防弹衣的配置信息
    /// </summary>
    public ShieldConfigData GetShieldConfigData(int id) => _shieldConfigDataList[id - 1];


    /// <summary>
    /// 获取一把武器的伤害提升
    /// </summary>
    public int GetOneWeaponDamage(int id, int level = -1)
    {
        // A negative level (the default -1) means the saved level is used.
        if (level < 0) level = WeaponSaveData.DataList[id - 1].Level;
        // Attack grows by 10% for each level above 1 and is truncated: attack 10 at level 3 gives
        // 12.
        return (int)(GetWeaponConfigData(id).Attack * (1 + (level - 1) * 0.1f));
    }

    /// <summary>
    /// 获取指定武器的特效概率
    /// </summary>
    public int GetOneWeaponEffectProbability(int id, int level = -1)
    {
        if (level < 0) level = WeaponSaveData.DataList[id - 1].Level;
        // Level 1 reads element 0 of the five-entry array.
        return _weaponConfigDataList[id - 1].EffectPro[level - 1];
    }


    /// <summary>
    /// 获得武器宝箱物品
    /// </summary>
    public List<int> GetWeaponOpenBox(int count, int addCount = 1)
    {
        List<int> idList = new List<int>();
        for (int i = 0; i < count; i++)
        {
            // Weighted pick: each weapon owns the range [start, start + weight). With weights 5, 3
            // and 2 the total is 10, and a roll of 6 falls in [5, 8), the second weapon. Weapons
            // with weight 0 are never picked.
            int randomNumber = Random.Range(0, _totalWeaponWeight);
            int weightStart = 0;
            int loopCount = _weaponConfigDataList.Count;
            for (int j = 0; j < loopCount; j++)
            {
                int weightEnd = weightStart + _weaponConfigDataList[j].Weight;
                if (randomNumber >= weightStart && randomNumber < weightEnd)
                {
                    idList.Add(_weaponConfigDataList[j].Id);
                    break;
                }

                weightStart = weightEnd;
            }
        }

        // All picks are added in one batch and returned, duplicates included.
        WeaponAddCount(idList, addCount);
        return idList;
    }

    /// <summary>
    /// Indexed by Rare minus 1, so rarity runs from 1 to 4.
    /// </summary>
    private readonly Color[] _weaponColorArray =
    {
        Color.white,
        new Color(170 / 255f, 255 / 255f, 39 / 255f),
        new Color(74 / 255f, 39 / 255f, 255 / 255f),
        new Color(255 / 255f, 146 / 255f, 39 / 255f)
    };

    public Color GetWeaponColor(int id)
    {
        int rare = GetWeaponConfigData(id).Rare;
        return _weaponColorArray[rare - 1];
    }

    /// <summary>
    /// 首次详情页使用标记
    /// </summary>
    public Dictionary<int, int> WeaponFirstUseDic = new Dictionary<int, int>();

    /// <summary>
    /// 记录详情页首次状态
    /// </summary>
    private void LoadWeaponFirstUse()
    {
        int loopCount = _weaponConfigDataList.Count;
        for (int i = 0; i < loopCount; i++)
        {
            int id = _weaponConfigDataList[i].Id;
            // Unstored ids read 0. Dictionary.Add throws if a config id repeats.
            WeaponFirstUseDic.Add(id, PlayerPrefs.GetInt("WeaponFirstUse" + id, 0));
        }
    }
}

/// <summary>
/// 武器配置数据
/// </summary>
public class WeaponConfigData
{
    public int Id;
    public string Name;
    public int Attack;
    public int Weight;
    public int[] EffectPro;
    public int Rare;
    public string Effect;
}

/// <summary>
/// 头盔配置数据
/// </summary>
public class HelmetConfigData
{
    public int Id;
    public string Name;
    public int ConditionType;
    public int ConditionCount;
    public int Gold;
    public int ProtectCount;
}

/// <summary>
/// 盾配置数据
/// </summary>
public class ShieldConfigData
{
    public int Id;
    public string Name;
    public int BraveHits;
    public int Weight;
    public int Gold;
}

/// <summary>
/// 武器存储数据
/// </summary>
[System.Serializable]
public class WeaponData
{
    public int Id;
    public int Level;
    /// <summary>
    /// Below 0 means not owned; 0 or more is owned, counting spare copies. Level-ups spend 2^Level
    /// copies: 2 at level 1 and 16 at level 4.
    /// </summary>
    public int Count;

    // 升级所需数量
    public int LevelUpNeedCount => (int)Mathf.Pow(2, Level);

    // 是否可以升级
    public bool IsCanLevelUp => Level < EquipmentDataManager.WeaponLevelUpMax && Count >= LevelUpNeedCount && EquipmentDataManager.Instance.IsWeaponLevelUpGoldEnough(Level);

    // 是否已满级
    public bool IsMaxLevel => Level >= EquipmentDataManager.WeaponLevelUpMax;
}

/// <summary>
/// JsonUtility serializes objects, not bare lists, so each save list is wrapped in a serializable
/// class.
/// </summary>
[System.Serializable]
public class WeaponSaveData
{
    public List<WeaponData> DataList;
}

[System.Serializable]
public class ShieldData
{
    public int Id;
    public int Count;
}

[System.Serializable]
public class ShieldSaveData
{
    public List<ShieldData> DataList;
}

[System.Serializable]
public class HelmetData
{
    public int Id;
    public int Count;
}

[System.Serializable]
public class HelmetSaveData
{
    public List<HelmetData> DataList;
}
