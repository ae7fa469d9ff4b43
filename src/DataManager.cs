/*
 * Holds the player's saved progress in PlayerPrefs, along with the game's score, gold and
 * enemy-spawn formulas. Init first initialises the other data managers, then loads level, gold,
 * best score, equipped item ids and kill counts, each with a default. Each change method writes
 * its value back to PlayerPrefs and then updates the view or player object that shows it, so those
 * singletons must exist before such calls. The current score starts each session at the saved best
 * score.
 */
using UnityEngine;
using ZALRIZA;

public class DataManager : Singleton<DataManager>
{
    public int Level { get; private set; }
    public int Gold { get; private set; }
    public int MaxScore { get; private set; }
    public int CurScore { get; private set; }
    public int WeaponId { get; private set; }
    public int ShieldId { get; private set; }
    public int HelmetId { get; private set; }
    public int EnemyCountDefeat { get; private set; }
    public int EnemyCountHeadshot { get; private set; }

    /// <summary>
    /// 当前等级敌人数量
    /// </summary>
    public int TotalEnemyCountByLevel => (int)(2 + Mathf.Pow(Level, 0.8f));

    public void Init()
    {
        EquipmentDataManager.Instance.Init();
        BossDataManager.Instance.Init();
        ShopDataManager.Instance.Init();
        DailyGiftManager.Instance.Init();
        BlackMarketManager.Instance.Init();

        Level = PlayerPrefs.GetInt("Level", 1);
        Gold = PlayerPrefs.GetInt("Gold", 0);
        MaxScore = PlayerPrefs.GetInt("MaxScore", 0);
        CurScore = MaxScore;
        WeaponId = PlayerPrefs.GetInt("EquipedWeaponId", 1);
        ShieldId = PlayerPrefs.GetInt("EquipedShieldId", 0);
        HelmetId = PlayerPrefs.GetInt("EquipedHelmetId", 0);
        EnemyCountDefeat = PlayerPrefs.GetInt("EnemyCountDefeat", 0);
        // Loading and saving both use the key EnemyCountHeatshot, so renaming only one side would
        // lose the saved count.
        EnemyCountHeadshot = PlayerPrefs.GetInt("EnemyCountHeatshot", 0);
    }

    public void AddEnemyCountDefeat()
    {
        EnemyCountDefeat++;
        PlayerPrefs.SetInt("EnemyCountDefeat", EnemyCountDefeat);
    }

    public void AddEnemyCountHeadshot()
    {
        EnemyCountHeadshot++;
        PlayerPrefs.SetInt("EnemyCountHeatshot", EnemyCountHeadshot);

        // A headshot also counts as a defeat, so both counters grow.
        AddEnemyCountDefeat();
    }

    public void ChangeHelmet(int id)
    {
        HelmetId = id;
        PlayerPrefs.SetInt("EquipedHelmetId", HelmetId);
        EquipmentView.Instance.RefreshHelmetView();
        PlayerMgr.Instance.PlayerContrl.SetHelmet(HelmetId);
    }

    public void ChangeShield(int id)
    {
        ShieldId = id;
        PlayerPrefs.SetInt("EquipedShieldId", ShieldId);
        EquipmentView.Instance.RefreshShieldView();
        PlayerMgr.Instance.PlayerContrl.SetShield(ShieldId);
    }

    public void ChangeWeapon(int id)
    {
        WeaponId = id;
        PlayerPrefs.SetInt("EquipedWeaponId", WeaponId);
        EquipmentView.Instance.RefreshWeaponView();

        PlayerMgr.Instance.PlayerContrl.SetWeapon(WeaponId);
    }

    public void ChangeLevel()
    {
        Level++;
        PlayerPrefs.SetInt("Level", Level);

        GameCenterManager.Instance.ReportScore(GameCenterManager.Level, Level);
        StatsManager.Instance.LogEvent("Level" + Level.ToString("000"));
    }

    public void ChangeGold(int gold)
    {
        var last = Gold;
        Gold += gold;
        // Gold is clamped at zero: 30 gold minus 50 stores 0, while the view still receives the
        // requested change of -50.
        Gold = Gold < 0 ? 0 : Gold;
        PlayerPrefs.SetInt("Gold", Gold);
        StartView.Instance.RefreshGold(last, gold);
    }

    public void ChangeCurScore(int score)
    {
        var last = CurScore;
        CurScore += score;
        CurScore = CurScore < 0 ? 0 : CurScore;
        // Only a new best is saved; the current score itself is not stored.
        if (CurScore > MaxScore)
        {
            MaxScore = CurScore;
            PlayerPrefs.SetInt("MaxScore", MaxScore);
        }
        StartView.Instance.RefreshCurScore(last, score);
    }

    public int HitAddScore(int type)
    {
        // Score per hit is the level times 1, times 2 for type 2, or times 4 for type 3. Level 5
        // with type 3 gives 20.
        int addScore = Level * (type == 2 ? 2 : (type == 3 ? 4 : 1));
        ChangeCurScore(addScore);
        return addScore;
    }

    public void HitDeadAddGold(int type, int rate = 1)
    {
        // Type 3 gives 10 gold, multiplied by rate when rate is positive; other types give 1. A
        // gold helmet doubles either amount, so type 3 with rate 2 and a helmet gives 40.
        int addGold = (type == 3 ? 10 : 1);
        if (type == 3 && rate > 0)
        {
            addGold *= rate;
        }
        if (PlayerMgr.Instance.PlayerContrl.IsGoldHelmet)
        {
            addGold *= 2;
        }
        ChangeGold(addGold);
    }

    public float GetHitRate(EnemyType enemyType)
    {
        // Rises 0.4 per level from 10.4 and reaches the cap of 30 at level 50.
        float hitRate = 10 + Level * 0.4f;
        hitRate = hitRate > 30 ? 30 : hitRate;
        return hitRate;
    }

    public float AttackHitRateAdd(EnemyType enemyType, ref float hitRate)
    {
        // Adds a fixed 5 to the caller's value, caps it at 60, and returns the same value it wrote
        // through ref.
        float rateAdd = 5f;
        hitRate += rateAdd;
        hitRate = hitRate > 60 ? 60 : hitRate;

        return hitRate;
    }

    public EnemyType GetEnemyCreateType(int count)
    {
        // Higher counts widen the draw range and unlock later bands. With count 4 the draw is 0 to
        // 179, so only Archer (0-89) or Caster (90-179) can appear.
        int total; // 总权重
        if (count < 3)
        {
            total = 90;
        }
        else if (count < 5)
        {
            total = 180;
        }
        else if (count < 7)
        {
            total = 240;
        }
        else if (count < 9)
        {
            total = 300;
        }
        else if (count < 11)
        {
            total = 350;
        }
        else if (count < 13)
        {
            total = 390;
        }
        else if (count < 16)
        {
            total = 420;
        }
        else if (count < 18)
        {
            total = 440;
        }
        else if (count < 21)
        {
            total = 455;
        }
        else
        {
            total = 465;
        }
        // Integer Random.Range excludes the upper bound, so the draw always stays below total.
        var weightCount = Random.Range(0, total);
        // Draws below 90 match no band and stay Archer.
        var enemyType = EnemyType.Archer;
        if (weightCount >= 90 && weightCount < 180)
        {
            enemyType = EnemyType.Caster;
        }
        else if (weightCount >= 180 && weightCount < 240)
        {
            enemyType = EnemyType.Swordman;
        }
        else if (weightCount >= 240 && weightCount < 300)
        {
            enemyType = EnemyType.ArcherHelmet;
        }
        else if (weightCount >= 300 && weightCount < 350)
        {
            enemyType = EnemyType.CasterHelmet;
        }
        else if (weightCount >= 350 && weightCount < 390)
        {
            enemyType = EnemyType.Fireball;
        }
        else if (weightCount >= 390 && weightCount < 420)
        {
            enemyType = EnemyType.CasterShield;
        }
        else if (weightCount >= 420 && weightCount < 440)
        {
            enemyType = EnemyType.SwordmanShield;
        }
        else if (weightCount >= 440 && weightCount < 455)
        {
            enemyType = EnemyType.CasterHelmetShield;
        }
        else if (weightCount >= 455 && weightCount < 465)
        {
            enemyType = EnemyType.FireballFlicker;
        }
        return enemyType;
    }
}
