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

            float rate = data.GetHitRate(EnemyType.Archer);
            Assert.Equal(14, rate, 3);
            Assert.Equal(19, data.AttackHitRateAdd(EnemyType.Archer, ref rate), 3);
            Assert.Equal(19, rate, 3);
            for (int i = 0; i < 10; i++)
            {
                data.AttackHitRateAdd(EnemyType.Archer, ref rate);
            }
            Assert.Equal(60, rate);

            TestGame.Boot(() => PlayerPrefs.SetInt("Level", 80));
            Assert.Equal(30, DataManager.Instance.GetHitRate(EnemyType.Caster));
        }

        [Fact]
        public void FireballMageShootsThroughItsCastEventAndShieldsTakeBlows()
        {
            var game = TestGame.Boot(() =>
            {
                PlayerPrefs.SetInt("GuideAttack", 1);
                PlayerPrefs.SetInt("Level", 40);
                PlayerPrefs.SetInt("EquipedShieldId", 1);
            });
            StartView.Instance.StartGame();
            game.Run(1);
            EnemyManager.Instance.Reset();
            var fireball = Object.Instantiate(Resources.Load<GameObject>("Enemy/Fireball"), GameControl.Instance.EnemyParentTrans);
            fireball.transform.localPosition = new Vector3(300, 100);
            EnemyManager.Instance.RoleList.Add(fireball.GetComponent<RoleBase>());

            Component missile = null;
            for (int i = 0; i < 80 && missile == null; i++)
            {
                game.Run(0.05f);
                missile = GameControl.Instance.PlayerParentTrans.Find("fireball");
            }
            Assert.NotNull(missile);
            var player = PlayerMgr.Instance.PlayerContrl;
            var shield = player.GetComponentInChildren<Shield>();
            Assert.True(game.Contact(missile, shield));
            Assert.True(player.IsFullHp);

            var sword = Object.Instantiate(Resources.Load<GameObject>("Enemy/Swordman"), GameControl.Instance.EnemyParentTrans);
            EnemyManager.Instance.RoleList.Add(sword.GetComponent<RoleBase>());
            game.Run(6);
            var blade = sword.GetComponentInChildren<SwordmanAttack>();
            Assert.True(blade.IsCanAttck);
            game.Contact(blade, TestGame.Part(player.CasterRole, "Body"));
            Assert.False(player.IsFullHp);
            Assert.False(player.IsDead);
        }
    }
}
