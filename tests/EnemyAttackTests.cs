/*
 * Tests enemy attacks: the archer hit-rate curve, then fireball mages and swordsmen attacking a
 * shielded player in a hand-built round. BootEmptyRound starts a level-40 round and clears the
 * enemy manager, and Spawn then places chosen enemy prefabs and registers them with the manager.
 * Every scenario advances simulated time with game.Run and resolves hits through game.Contact.
 */
using UnityEngine;
using Xunit;

namespace Tests
{
    public class EnemyAttackTests
    {
        [Fact]
        public void HitRateStartsByLevelRisesPerAttackAndIsCapped()
        {
            TestGame.Boot(() => PlayerPrefs.SetInt("Level", 10));
            var data = DataManager.Instance;

            // At level 10 the archer's starting rate is expected to be 14.
            float rate = data.GetHitRate(EnemyType.Archer);
            Assert.Equal(14, rate, 3);
            // The first call adds 5 (14 to 19), returns the new value and also writes it back
            // through the ref argument. Ten more calls at that step would pass 60, so an exact
            // result of 60 shows the rate is capped.
            Assert.Equal(19, data.AttackHitRateAdd(EnemyType.Archer, ref rate), 3);
            Assert.Equal(19, rate, 3);
            for (int i = 0; i < 10; i++)
            {
                data.AttackHitRateAdd(EnemyType.Archer, ref rate);
            }
            Assert.Equal(60, rate);
        }

        /// <summary>Starts a level-40 round with the player's shield on and no enemy spawned yet.</summary>
        private static Example.Game BootEmptyRound()
        {
            var game = TestGame.Boot(() =>
            {
                PlayerPrefs.SetInt("GuideAttack", 1);
                PlayerPrefs.SetInt("Level", 40);
                PlayerPrefs.SetInt("EquipedShieldId", 1);
            });
            // Run for one second so the round can start, then Reset so that only the enemies this
            // test spawns are present.
            StartView.Instance.StartGame();
            game.Run(1);
            EnemyManager.Instance.Reset();
            return game;
        }

        private static RoleBase Spawn(string path, Vector3 position)
        {
            // The prefab is placed under the enemy parent and added to RoleList by hand, because
            // it bypasses the manager's own spawning.
            var role = Object.Instantiate(Resources.Load<GameObject>(path), GameControl.Instance.EnemyParentTrans).GetComponent<RoleBase>();
            role.transform.localPosition = position;
            EnemyManager.Instance.RoleList.Add(role);
            return role;
        }

        [Fact]
        public void FireballMageShootsThroughItsCastEventAndShieldsTakeBlows()
        {
            var game = BootEmptyRound();
            Spawn("Enemy/Fireball", new Vector3(300, 100));

            Component missile = null;
            // Polls in 0.05 s steps for up to 80 steps (4 s) until a child named "fireball"
            // appears under the player parent.
            for (int i = 0; i < 80 && missile == null; i++)
            {
                game.Run(0.05f);
                missile = GameControl.Instance.PlayerParentTrans.Find("fireball");
            }
            Assert.NotNull(missile);
            var player = PlayerMgr.Instance.PlayerContrl;
            var shield = player.GetComponentInChildren<Shield>();
            // A fireball that strikes the shield must leave the player at full health.
            Assert.True(game.Contact(missile, shield));
            Assert.True(player.IsFullHp);

            var sword = Spawn("Enemy/Swordman", Vector3.zero);
            // Six seconds gives the swordsman time to walk in and become able to attack.
            game.Run(6);
            var blade = sword.GetComponentInChildren<SwordmanAttack>();
            Assert.True(blade.IsCanAttack);
            game.Contact(blade, TestGame.Part(player.CasterRole, "Body"));
            // A blade hit on the body must cost health without killing the player.
            Assert.False(player.IsFullHp);
            Assert.False(player.IsDead);
        }

        [Fact]
        public void FireballMageHitBySpearCanVanishAndReturn()
        {
            var game = BootEmptyRound();
            var mage = Spawn("Enemy/Fireball", new Vector3(346, 100));
            game.Run(0.5f);
            var area = mage.GetComponentInChildren<FlickerControl>();
            var spear = TestGame.Throw(game, new Vector2(-150, -100));
            game.Run(0.1f);

            // Contact is repeated up to 60 times because the mage is expected to vanish only after
            // one or more hits on its flicker area.
            for (int i = 0; i < 60 && mage.gameObject.activeSelf; i++)
            {
                Assert.True(game.Contact(area, spear.transform.Find("Collider")));
            }
            Assert.False(mage.gameObject.activeSelf);
            // Within 0.6 s of vanishing, the mage must be active again.
            game.Run(0.6f);
            Assert.True(mage.gameObject.activeSelf);
        }
    }
}
