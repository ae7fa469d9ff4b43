/*
 * Checks the game's rules through their visible results on a freshly booted game: score and gold,
 * which enemy types spawn, equipment config and save padding, new-item tags, chest roll weights,
 * daily gift reset, black market refresh timing and boss choice. Each test writes PlayerPrefs in
 * the boot callback, so the managers load that state at startup. It then reads values back from
 * the managers, or from PlayerPrefs to prove they were saved. Random choices are checked by
 * sampling many times and testing the set or the share of outcomes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class RuleTests
    {
        [Fact]
        public void DataManagerScoresGoldEnemyCountsAndTiers()
        {
            // The saved Level of 5 is what TotalEnemyCountByLevel reads below; the enemy-type
            // checks pass their level as an argument instead.
            TestGame.Boot(() => PlayerPrefs.SetInt("Level", 5));
            var data = DataManager.Instance;

            // Hit parts 1 to 4 score 5, 10, 20 and 5, so the running score is 40. The best score
            // is written to PlayerPrefs as soon as it is beaten.
            Assert.Equal(new[] { 5, 10, 20, 5 }, new[] { 1, 2, 3, 4 }.Select(data.HitAddScore));
            Assert.Equal(40, data.CurScore);
            Assert.Equal(40, PlayerPrefs.GetInt("MaxScore"));
            // The two kills together must add up to 21 gold. Taking away far more gold than the
            // player holds leaves the balance at zero rather than negative.
            data.HitDeadAddGold(3, 2);
            data.HitDeadAddGold(1, 5);
            Assert.Equal(21, data.Gold);
            data.ChangeGold(-1000);
            Assert.Equal(0, data.Gold);
            Assert.Equal(5, data.TotalEnemyCountByLevel);

            // Level 2 draws only archers and level 4 adds casters. The repeated draws make it very
            // likely that any other type reachable at that level would show up.
            var early = Enumerable.Range(0, 300).Select(_ => data.GetEnemyCreateType(2)).Distinct().ToList();
            Assert.Equal(new[] { EnemyType.Archer }, early);
            var second = Enumerable.Range(0, 300).Select(_ => data.GetEnemyCreateType(4)).Distinct().OrderBy(t => t);
            Assert.Equal(new[] { EnemyType.Archer, EnemyType.Caster }, second);
            // 3000 draws at level 30 must cover ten distinct enemy types.
            var late = Enumerable.Range(0, 3000).Select(_ => data.GetEnemyCreateType(30)).Distinct().Count();
            Assert.Equal(10, late);
        }

        [Fact]
        public void EquipmentConfigParsesAndOldSavesArePadded()
        {
            TestGame.Boot(() =>
            {
                // A save with only two weapon entries stands for an older save that predates most
                // of the weapons. The second entry's Count of -1 is the same value the padding
                // gives to weapons the player does not own.
                PlayerPrefs.SetString("WeaponData", "{\"DataList\":[{\"Id\":1,\"Level\":3,\"Count\":5},{\"Id\":2,\"Level\":1,\"Count\":-1}]}");
                PlayerPrefs.SetString("NewWeaponTag", "1,0");
            });
            var equipment = EquipmentDataManager.Instance;

            var thunder = equipment.GetWeaponConfigData(12);
            Assert.Equal("Thunder Staff", thunder.Name);
            Assert.Equal(4, thunder.Rare);
            Assert.Equal(25, thunder.EffectPro[4]);
            Assert.Contains("{0}", thunder.Effect);
            Assert.Equal(14, equipment.TotalHelmetCount);
            Assert.Equal(9, equipment.TotalShieldCount);
            Assert.Equal(120, equipment.GetOneWeaponDamage(11, 3));
            Assert.Equal(61, equipment.GetOneWeaponDamage(1));
            Assert.Equal(16, equipment.GetOneWeaponEffectProbability(2, 3));

            // Loading pads the list to all 12 weapons, filling new entries with Count -1. Both the
            // padded weapon list and the 12-entry tag string are written back to PlayerPrefs.
            Assert.Equal(12, equipment.WeaponSaveData.DataList.Count);
            Assert.Equal(-1, equipment.WeaponSaveData.DataList[11].Count);
            Assert.Contains("\"Id\":12", PlayerPrefs.GetString("WeaponData"));
            Assert.Equal(12, PlayerPrefs.GetString("NewWeaponTag").Split(',').Length);
            Assert.True(equipment.IsShowNewTagWeapon(1));
        }

        [Fact]
        public void WeaponUpgradesCostCopiesAndGoldByLevel()
        {
            TestGame.Boot(() => PlayerPrefs.SetInt("Gold", 120));
            var equipment = EquipmentDataManager.Instance;
            var spear = equipment.WeaponSaveData.DataList[0];
            // A fresh save starts the spear at Count 0 (the chest test relies on this too), so
            // adding 7 gives 7. Levelling to 2 uses two copies and 50 gold, leaving 5 copies and
            // 70 gold.
            equipment.WeaponAddCount(1, 7);

            Assert.True(spear.IsCanLevelUp);
            Assert.True(equipment.WeaponLevelUp(1));
            Assert.Equal(70, DataManager.Instance.Gold);
            // The next level needs 4 copies, which the player has, but 70 gold is not enough. So
            // IsCanLevelUp fails on gold, and a failed WeaponLevelUp takes neither copies nor
            // gold.
            Assert.Equal(4, spear.LevelUpNeedCount);
            Assert.False(equipment.IsWeaponLevelUpGoldEnough(spear.Level));
            Assert.False(spear.IsCanLevelUp);
            Assert.False(equipment.WeaponLevelUp(1));
            Assert.Equal(5, spear.Count);
            Assert.Equal(2, spear.Level);
        }

        [Fact]
        public void NewTagsFollowGainsConditionsAndSightings()
        {
            TestGame.Boot(() => PlayerPrefs.SetInt("EnemyCountDefeat", 5));
            var equipment = EquipmentDataManager.Instance;

            Assert.False(equipment.IsShowNewTagWeapon());
            // The first copy of weapon 3 unlocks it by moving Count from -1 to 0, and the second
            // raises it to 1. Gaining it sets the new tag, and tag state 2 clears it.
            equipment.WeaponAddCount(new List<int> { 3, 3 });
            Assert.True(equipment.IsShowNewTagWeapon(3));
            Assert.Equal(1, equipment.WeaponSaveData.DataList[2].Count);
            equipment.ChangeWeaponTag(3, 2);
            Assert.False(equipment.IsShowNewTagWeapon());

            // With 5 defeats saved, helmet 1 shows a new tag but helmet 2 does not. Helmet 13
            // shows one only after it is gained.
            Assert.True(equipment.IsShowNewTagHelmet(1));
            Assert.False(equipment.IsShowNewTagHelmet(2));
            Assert.False(equipment.IsShowNewTagHelmet(13));
            equipment.HelmetAddCount(13, 1);
            Assert.True(equipment.IsShowNewTagHelmet(13));
            equipment.ChangeHelmetTag(1, 2);
            equipment.ChangeHelmetTag(13, 2);
            Assert.False(equipment.IsShowNewTagHelmet());
        }

        [Fact]
        public void ChestRollsFollowWeaponWeights()
        {
            TestGame.Boot();
            // Each roll adds its weapon to the save, which is why the spear's Count equals the
            // number of spear rolls at the end.
            var rolls = EquipmentDataManager.Instance.GetWeaponOpenBox(3000);

            Assert.Equal(3000, rolls.Count);
            Assert.All(rolls, id => Assert.InRange(id, 1, 12));
            var spears = rolls.Count(id => id == 1);
            // The expected spear share is 120 out of 598. In integer arithmetic that gives 602 of
            // 3000, accepted between 482 and 722.
            Assert.InRange(spears, 3000 * 120 / 598 - 120, 3000 * 120 / 598 + 120);
            Assert.True(rolls.Count(id => id == 12) < spears / 5);
            Assert.Equal(spears, EquipmentDataManager.Instance.WeaponSaveData.DataList[0].Count);
        }

        [Fact]
        public void DailyGiftStatusResetsOnANewDay()
        {
            var yesterday = DateTime.Now.AddDays(-1);
            var game = TestGame.Boot(() =>
            {
                // The date is saved as year,month,day. Because it is not today, the boot sets
                // today's status back to 0 and shows the gift button again.
                PlayerPrefs.SetString("DailyGiftTakeDate", yesterday.Year + "," + yesterday.Month + "," + yesterday.Day);
                PlayerPrefs.SetInt("DailyGiftTakeStatusToday", 2);
                PlayerPrefs.SetInt("DailyGiftTakeStatus0", 1);
            });
            Assert.Equal(0, DailyGiftManager.Instance.TakeStatusToday);
            Assert.True(StartView.Instance.DailyGiftObj.activeSelf);

            StartView.Instance.OnClickDailyGift();
            TestGame.InCanvas<DailyGiftView>().OnClickOne();
            // Taking day 1's gift unlocks weapon 3, moving Count from -1 to 0.
            Assert.Equal(0, EquipmentDataManager.Instance.WeaponSaveData.DataList[2].Count);
            Assert.Equal(1, DailyGiftManager.Instance.TakeStatusToday);

            // Rebooting on the same prefs file proves that the status was saved, and that a date
            // saved today does not trigger another reset.
            TestGame.Boot(path: game.PrefsPath);
            Assert.Equal(1, DailyGiftManager.Instance.TakeStatusToday);
            Assert.Equal(new[] { 1, 1, 0 }, DailyGiftManager.Instance.TakeStatusList.Take(3));
        }

        [Fact]
        public void BlackMarketRefreshAlignsToTheLastHalfHour()
        {
            var saved = new BlackMarketShowSaveData { DataList = new List<BlackMarketShowData> { new BlackMarketShowData { Id = 1 } } };
            TestGame.Boot(() =>
            {
                PlayerPrefs.SetString("BlackMarketShowData", JsonUtility.ToJson(saved));
                // 4000 seconds is two 1800-second periods plus 400 seconds.
                PlayerPrefs.SetString("BlackMarketRefreshTime", DateTime.Now.AddSeconds(-4000).Ticks.ToString());
            });
            BlackMarketManager.Instance.RefreshShowData();

            var refreshed = new DateTime(long.Parse(PlayerPrefs.GetString("BlackMarketRefreshTime")));
            // The refresh time moves to the last half-hour boundary, 400 seconds ago, rather than
            // to now. The range allows for the time the test takes to run.
            Assert.InRange((DateTime.Now - refreshed).TotalSeconds, 399, 402);
        }

        [Fact]
        public void EnemiesTakeFreeLanesWithShrinkingSpawnGaps()
        {
            var game = TestGame.BootInLevel(out var first, () => PlayerPrefs.SetInt("Level", 10));
            TestGame.Shoot(game, TestGame.Part(first, "Head"));
            var times = new List<float>();
            // The loop samples every 3 frames and stops at four enemies, or after 400 samples if
            // they never appear.
            for (int i = 0; i < 400 && EnemyManager.Instance.RoleList.Count < 4; i++)
            {
                int count = EnemyManager.Instance.RoleList.Count;
                game.RunFrames(3);
                if (EnemyManager.Instance.RoleList.Count > count)
                {
                    times.Add(Time.time);
                }
            }

            // Zip pairs each spawn time with the one before it. Rounding to tenths absorbs the
            // 3-frame sampling, and the gap shrinks by 0.4 seconds with each spawn.
            var gaps = times.Skip(1).Zip(times, (a, b) => (float)Math.Round((a - b) * 10) / 10);
            Assert.Equal(new[] { 3.6f, 3.2f, 2.8f }, gaps);
            var lanes = EnemyManager.Instance.RoleList.Select(r => r.transform.localPosition.x).ToList();
            Assert.Equal(4, lanes.Distinct().Count());
            // The five lanes are 188 units apart, and each living enemy holds its own lane.
            Assert.All(lanes, x => Assert.Contains((int)x, new[] { -218, -30, 158, 346, 534 }));
            // Ten more seconds with no fifth spawn shows that spawning stops at four living
            // enemies here.
            game.Run(10);
            Assert.Equal(4, EnemyManager.Instance.RoleList.Count);
        }

        [Fact]
        public void BossesCycleThroughTheConfigByLevel()
        {
            var game = TestGame.Boot(() =>
            {
                PlayerPrefs.SetInt("GuideAttack", 1);
                PlayerPrefs.SetInt("Level", 4);
            });
            TestGame.StartLevel(game);
            TestGame.ClearLevel(game);

            // Clearing level 4's enemies brings on its boss. Its role type and the name in the
            // start view both come from the boss config.
            var boss = TestGame.WaitEnemy(game);
            Assert.True(boss.IsBoss);
            Assert.IsType<FireballRole>(boss);
            Assert.Equal("Fire Lord", StartView.Instance.BossNameTxt.text);
        }
    }
}
