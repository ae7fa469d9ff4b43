/*
 * Plays through levels: enemy spawning, aiming and throwing, scoring by body part, weapon skills,
 * enemy counter-attacks, the fail and win screens, the boss chest, and pausing. Most tests start
 * from TestGame.BootInLevel or StartLevel, then step simulated time and resolve hits with Shoot,
 * Throw or Contact. WaitEnemyWeapon polls the player parent for new enemy projectiles. Assertions
 * read DataManager, EnemyManager and the views, so each step relies on the state the one before it
 * left behind.
 */
using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class PlayTests
    {
        [Fact]
        public void StartingALevelSpawnsItsEnemiesOverTime()
        {
            var game = TestGame.Boot();
            var first = TestGame.StartLevel(game);

            Assert.True(PlayView.Instance.gameObject.activeSelf);
            Assert.True(GameControl.Instance.IsStart);
            Assert.True(GameControl.Instance.GuideCircleContrl.gameObject.activeSelf);
            // The first enemy of a level always appears at (600, 130).
            Assert.Equal(new Vector3(600, 130), first.transform.localPosition);
            game.Run(10);
            // While the attack guide is showing, no second enemy spawns, even after ten seconds.
            Assert.Single(EnemyManager.Instance.RoleList);

            TestGame.Shoot(game, TestGame.Part(first, "Head"));
            // The guided kill saves GuideAttack as 1 and hides the guide, after which spawning
            // resumes.
            Assert.Equal(1, PlayerPrefs.GetInt("GuideAttack"));
            Assert.False(GameControl.Instance.GuideObj.activeSelf);
            game.Run(10);
            Assert.Equal(2, EnemyManager.Instance.RoleList.Count);
            // Level 1 holds three enemies in total.
            Assert.Equal(3, DataManager.Instance.TotalEnemyCountByLevel);
        }

        [Fact]
        public void DragAimsAndReleaseThrowsTheEquippedWeapon()
        {
            var game = TestGame.Boot(() => PlayerPrefs.SetInt("EquipedWeaponId", 3));
            TestGame.StartLevel(game);
            var player = PlayerMgr.Instance.PlayerContrl;
            var press = new Vector2(960, 540);

            game.Press(press);
            game.Move(press + new Vector2(20, 20));
            game.Release();
            // A 20-unit drag is too short to throw anything.
            Assert.Null(game.LastSpear());

            game.Run(0.5f);
            game.Press(press);
            game.Move(press + new Vector2(-150, -100));
            // Dragging by (-150, -100) tilts the upper body to 320.9°, which is −39.1°.
            Assert.Equal(360 - 39.1f, player.CasterRole.UpperTrans.localEulerAngles.z, 0);
            Assert.True(player.CasterRole.WeaponTrans.GetChild(1).gameObject.activeSelf);
            game.Release();

            var spear = game.LastSpear();
            Assert.NotNull(spear);
            // Weapon 3's private damage field is read through reflection and must be 55.
            Assert.Equal(55, (int)typeof(WeaponSpear).GetField("_damage", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(spear));
            var velocity = spear.GetComponent<Rigidbody2D>().velocity;
            // The throw goes opposite the drag, toward (150, 100): atan(100/150) ≈ 33.7°.
            Assert.Equal(33.7f, Mathf.Atan2(velocity.y, velocity.x) * Mathf.Rad2Deg, 0);
        }

        [Fact]
        public void HitsScoreByPartAndHelmetsApplesAndKillsCount()
        {
            var game = TestGame.BootInLevel(out var enemy);
            var progress = StartView.Instance.LevelProgressTrans;

            TestGame.Shoot(game, TestGame.Part(enemy, "ArmLeft"));
            Assert.False(enemy.IsDead);
            // An arm hit scores 1 point and does not kill.
            Assert.Equal(1, DataManager.Instance.CurScore);
            enemy.GetComponent<EnemyEquipmentControl>().AddHelmet();
            var helmet = enemy.GetComponentInChildren<Helmet>();
            // A shot at the helmet destroys it but leaves the enemy alive.
            TestGame.Shoot(game, helmet);
            Assert.False(enemy.IsDead);
            Assert.True(helmet.IsDestroy);
            TestGame.Shoot(game, TestGame.Part(enemy, "Head"));
            game.Run(1);

            Assert.True(enemy.IsDead);
            // The headshot kill adds 4, so the score is 1 + 4 = 5, and it pays 10 gold.
            Assert.Equal(1 + 4, DataManager.Instance.CurScore);
            Assert.Equal(10, DataManager.Instance.Gold);
            Assert.Equal(1, DataManager.Instance.EnemyCountHeadshot);
            Assert.Equal(1, DataManager.Instance.EnemyCountDefeat);
            // With one of three enemies killed, the progress bar is expected to be 400/3 ≈ 133.3
            // wide.
            Assert.Equal(400 / 3f, progress.sizeDelta.x, 1);

            var second = TestGame.WaitEnemy(game);
            TestGame.Shoot(game, TestGame.Part(second, "Body"));
            Assert.True(second.IsDead);
            // A body-shot kill pays 1 gold (10 to 11).
            Assert.Equal(11, DataManager.Instance.Gold);
            Assert.Equal(2, DataManager.Instance.EnemyCountDefeat);

            var player = PlayerMgr.Instance.PlayerContrl;
            player.CasterRole.Hit(50);
            Assert.False(player.IsFullHp);
            var third = TestGame.WaitEnemy(game);
            third.AppleObj.SetActive(true);
            var spear = TestGame.Throw(game, new Vector2(-150, -100));
            game.Run(0.1f);
            // Hitting the apple heals the player back to full health.
            Assert.True(game.Contact(spear, third.AppleObj.transform));
            Assert.True(player.IsFullHp);
            game.RunFrames(1);
            // The apple is destroyed by the next frame, and Unity's overloaded equality makes a
            // destroyed object test as false.
            Assert.False(third.AppleObj);

            var headShot = StartView.Instance.HeadShot;
            game.Run(6);
            StartView.Instance.ShowHeadShot();
            game.Run(0.2f);
            // A second headshot display within 0.2 s of the first shows the counter "X2". After
            // 0.7 s the popup is expected fully visible at normal scale.
            StartView.Instance.ShowHeadShot();
            game.Run(0.7f);
            Assert.Equal("X2", headShot.TipTxt.text);
            Assert.Equal(1f, headShot.CanvasGroup.alpha);
            Assert.Equal(Vector3.one, headShot.transform.localScale);
        }

        [Fact]
        public void FirstUseOfAWeaponAlwaysTriggersItsSkill()
        {
            var game = TestGame.BootInLevel(out var enemy, () => PlayerPrefs.SetInt("EquipedWeaponId", 9));

            var spear = TestGame.Shoot(game, TestGame.Part(enemy, "ArmLeft"));

            // The first throw of weapon 9 sets WeaponFirstUse9, and that throw kills from an arm
            // hit.
            Assert.Equal(1, PlayerPrefs.GetInt("WeaponFirstUse9"));
            Assert.True(enemy.IsDead);
            Assert.False(spear.GetComponent<WeaponEffect9>().EffectHasObj.activeSelf);
            // Only the struck arm's hinge joint is disabled; the head's joint stays enabled.
            Assert.False(TestGame.Part(enemy, "ArmLeft").GetComponent<HingeJoint2D>().enabled);
            Assert.True(TestGame.Part(enemy, "Head").GetComponent<HingeJoint2D>().enabled);

            DataManager.Instance.ChangeWeapon(1);
            // The half-second wait comes before the next throw with weapon 1, which must show no
            // skill effect.
            game.Run(0.5f);
            var plain = TestGame.Throw(game, new Vector2(-150, -100));
            game.Run(0.1f);
            Assert.False(plain.GetComponent<WeaponEffectBase>().EffectHasObj.activeSelf);
        }

        [Fact]
        public void GoldHammerSkillGivesGoldOnHit()
        {
            var game = TestGame.BootInLevel(out var enemy, () => PlayerPrefs.SetInt("EquipedWeaponId", 5));

            TestGame.Shoot(game, TestGame.Part(enemy, "ArmLeft"));

            Assert.False(enemy.IsDead);
            // Weapon 5 gives 1 gold for a non-lethal arm hit.
            Assert.Equal(1, DataManager.Instance.Gold);
        }

        [Fact]
        public void EnemiesFightBackUntilTheFailScreenThenContinueOrRestart()
        {
            var game = TestGame.BootInLevel(out var enemy);
            TestGame.Shoot(game, TestGame.Part(enemy, "Head"));
            var archer = TestGame.WaitEnemy(game);
            var player = PlayerMgr.Instance.PlayerContrl;

            // Allows the archer one full attack interval plus half a second to launch an arrow.
            var arrow = WaitEnemyWeapon(game, archer.GetComponent<ArcherControl>().AttackInterval + 0.5f);
            Assert.NotNull(arrow);
            game.Run(0.1f);
            // A body hit costs health but does not kill; a later head hit kills.
            Assert.True(game.Contact(arrow, TestGame.Part(player.CasterRole, "Body")));
            Assert.False(player.IsFullHp);
            Assert.False(player.IsDead);
            arrow = WaitEnemyWeapon(game, 4);
            game.Run(0.1f);
            game.Contact(arrow, TestGame.Part(player.CasterRole, "Head"));
            Assert.True(player.IsDead);
            game.Run(2);

            Assert.True(PlayView.Instance.SettlementViewObj.activeSelf);
            Assert.True(PlayView.Instance.ContinueBtnObj.activeSelf);
            // The player died with 1 of 3 enemies killed, so progress shows 33%.
            Assert.Equal("33%", PlayView.Instance.ProgressTxt.text);
            PlayView.Instance.ReEnterLevel(true);
            game.Run(0.5f);
            Assert.True(GameControl.Instance.IsStart);
            // Continuing keeps the progress at 1/3 and gives the player a protective cover.
            Assert.NotNull(PlayerMgr.Instance.PlayerContrl.GetComponentInChildren<WeaponEffect8ProtectiveCover>());
            Assert.Equal(1 / 3f, EnemyManager.Instance.Progress, 3);

            PlayView.Instance.ReEnterLevel(false);
            // Restarting with false resets progress to 0 and closes the settlement screen.
            Assert.Equal(0, EnemyManager.Instance.Progress);
            Assert.False(PlayView.Instance.SettlementViewObj.activeSelf);
        }

        [Fact]
        public void FailScreenOffersOnlyRestartWithoutALoadedVideo()
        {
            // NoFill is static, so it is reset in finally; otherwise the other tests would see no
            // video either.
            LF.Unity.RewardVideoAd.NoFill = true;
            try
            {
                var game = TestGame.BootInLevel(out _);
                GameControl.Instance.Fail();
                game.Run(2);

                // With no video, continue is hidden and only restart is offered.
                Assert.False(PlayView.Instance.ContinueBtnObj.activeSelf);
                Assert.True(PlayView.Instance.RestartBtnObj.activeSelf);
            }
            finally
            {
                LF.Unity.RewardVideoAd.NoFill = false;
            }
        }

        /// <summary>Waits for the next arrow or spear that an enemy launches.</summary>
        private static Component WaitEnemyWeapon(Example.Game game, float seconds)
        {
            var parent = GameControl.Instance.PlayerParentTrans;
            // Children that exist before polling are recorded so that only newly launched weapons
            // are returned.
            var seen = parent.Cast<Transform>().ToList();
            // Takes 20 steps of 0.05 s per second requested. It returns null if nothing tagged
            // WeaponEnemy appears in time.
            for (int i = 0; i < seconds * 20; i++)
            {
                game.Run(0.05f);
                var weapon = parent.Cast<Transform>().FirstOrDefault(t => !seen.Contains(t) && t.CompareTag("WeaponEnemy"));
                if (weapon != null)
                {
                    return weapon;
                }
            }
            return null;
        }

        [Fact]
        public void WinningLevelsBringsTheBossChestRewardsAndNextLevel()
        {
            var game = TestGame.BootInLevel(out _);
            TestGame.ClearLevel(game);
            game.Run(1);
            // Clearing level 1 advances the saved level to 2 and shows the success screen.
            Assert.Equal(2, DataManager.Instance.Level);
            Assert.True(PlayView.Instance.SuccessImg.gameObject.activeSelf);
            Assert.True(PlayView.Instance.SuccessBtnObj.activeSelf);

            PlayView.Instance.OnClickNext();
            TestGame.WaitEnemy(game);
            TestGame.ClearLevel(game);
            // The enemy that appears after this clear must be the boss.
            var boss = TestGame.WaitEnemy(game);
            Assert.True(boss.IsBoss);
            Assert.True(StartView.Instance.BossHpObj.activeSelf);
            Assert.Equal("Dark Caster", StartView.Instance.BossNameTxt.text);
            TestGame.Shoot(game, TestGame.Part(boss, "Head"));
            // The first headshot takes 204 of the boss's 300 HP, so the bar is left at about 0.32.
            Assert.Equal(1 - 204 / 300f, StartView.Instance.BossHpImg.fillAmount, 3);
            TestGame.Shoot(game, TestGame.Part(boss, "Head"));
            Assert.True(boss.IsDead);
            Assert.True(GameControl.Instance.BoxBossContrl.gameObject.activeSelf);

            game.Tap(GameControl.Instance.BoxBossContrl);
            var reward = BoxRewardControl.Instance;
            Assert.True(reward.ContentObj.activeSelf);
            // Opening the chest grants the weapon at index 1 with count 0; the double reward is
            // not yet offered.
            Assert.Equal(0, EquipmentDataManager.Instance.WeaponSaveData.DataList[1].Count);
            Assert.False(reward.BtnObj.activeSelf);
            game.Run(2);
            Assert.True(reward.DoubleBtnObj.activeSelf);
            game.Press(game.WorldToScreen(reward.DoubleBtnObj.transform.position));
            game.Release();
            // The double button, available after 2 s, adds one copy (0 to 1).
            Assert.Equal(1, EquipmentDataManager.Instance.WeaponSaveData.DataList[1].Count);
            game.Run(2);
            Assert.False(reward.DoubleBtnObj.activeSelf);
            // A press away from the buttons, once the double button is gone, closes the reward and
            // leaves the level at 3.
            game.Press(new Vector2(100, 1000));
            game.Release();

            Assert.False(reward.ContentObj.activeSelf);
            Assert.Equal(3, DataManager.Instance.Level);
            PlayView.Instance.OnClickNext();
            game.Run(0.5f);
            Assert.True(GameControl.Instance.IsStart);
            Assert.Equal("3", StartView.Instance.CurLevelTxt.text);
        }

        [Fact]
        public void PauseResumeRestartAndReturnToMenu()
        {
            var game = TestGame.BootInLevel(out var enemy);
            TestGame.Shoot(game, TestGame.Part(enemy, "Head"));

            PlayView.Instance.ShowPauseView();
            // Pausing sets timeScale to 0 and resuming sets it back to 1.
            Assert.Equal(0, Time.timeScale);
            Assert.True(PlayView.Instance.PauseViewObj.activeSelf);
            PlayView.Instance.HidePauseView();
            Assert.Equal(1, Time.timeScale);

            PlayView.Instance.ShowPauseView();
            PlayView.Instance.ResetCurLevel();
            // Restarting from the pause screen also restores timeScale and clears progress and the
            // progress bar.
            Assert.Equal(1, Time.timeScale);
            Assert.Equal(0, EnemyManager.Instance.Progress);
            Assert.Equal(0, StartView.Instance.LevelProgressTrans.sizeDelta.x);

            PlayView.Instance.ShowPauseView();
            PlayView.Instance.OnClickReturn();
            game.Run(1);
            Assert.False(GameControl.Instance.IsStart);
            Assert.False(PlayView.Instance.gameObject.activeSelf);
            Assert.Empty(EnemyManager.Instance.RoleList);
            // Returning to the menu clears all enemies, and the max score becomes the 4 points
            // from the headshot.
            Assert.Equal("MAX SCORE:4", StartView.Instance.MaxScoreTxt.text);
        }
    }
}
