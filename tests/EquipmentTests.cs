/*
 * Drives the equipment screen through each tab: weapons, helmets, shields and gifts. It also
 * checks that an equipped gift helmet changes kill gold. OpenEquipment boots the game, opens the
 * screen and waits a second, and Cell finds a visible list entry by its displayed name. Each test
 * changes gold, copies or saved prefs, then asserts on saved data, on PlayerPrefs and on the
 * equipment actually attached to the player.
 */
using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class EquipmentTests
    {
        /// <summary>
        /// Matches only active cells with a component of type T, so hidden or pooled entries are
        /// skipped. First throws if none matches, which fails the test.
        /// </summary>
        private static T Cell<T>(Transform content, System.Func<T, string> name, string value) where T : Component =>
            content.Cast<Transform>().Select(t => t.GetComponent<T>()).First(c => c != null && c.gameObject.activeSelf && name(c) == value);

        private static Example.Game OpenEquipment(System.Action prefs = null)
        {
            var game = TestGame.Boot(prefs);
            StartView.Instance.OnClickEquip();
            game.Run(1);
            return game;
        }

        [Fact]
        public void WeaponsTabEquipsAndLevelsUpWithCopiesAndGold()
        {
            var game = OpenEquipment();
            var data = EquipmentDataManager.Instance;
            // Gives weapon 2 one copy and weapon 1 two copies, then refreshes so the cells show
            // the new counts.
            data.WeaponAddCount(2, 1);
            data.WeaponAddCount(1, 2);
            EquipmentView.Instance.RefreshWeaponView();
            var content = EquipmentView.Instance.WeaponView.ContentTrans;

            Cell<WeaponCell>(content, c => c.NameTxt.text, "Sword").OnClickEquip();
            Assert.Equal(2, DataManager.Instance.WeaponId);
            Assert.Equal(2, PlayerPrefs.GetInt("EquipedWeaponId"));
            Assert.Equal(2, PlayerMgr.Instance.PlayerContrl.CasterRole.WeaponId);

            var spear = Cell<WeaponCell>(content, c => c.NameTxt.text, "Spear");
            spear.OnClickLevelUp();
            Assert.True(WeaponLevelUpView.Instance.gameObject.activeSelf);
            // With no gold, the level-up button is hidden. The click after it must change nothing:
            // level stays 1 and count stays 2.
            Assert.False(WeaponLevelUpView.Instance.BtnObj.activeSelf);
            WeaponLevelUpView.Instance.OnClickLevelUp();
            Assert.Equal(1, data.WeaponSaveData.DataList[0].Level);
            Assert.Equal(2, data.WeaponSaveData.DataList[0].Count);

            DataManager.Instance.ChangeGold(60);
            // With 60 gold the upgrade goes through: level 1 becomes 2, both copies are spent (2
            // to 0) and 50 gold is spent (60 to 10).
            WeaponLevelUpView.Instance.OnClickLevelUp();
            Assert.Equal(2, data.WeaponSaveData.DataList[0].Level);
            Assert.Equal(0, data.WeaponSaveData.DataList[0].Count);
            Assert.Equal(10, DataManager.Instance.Gold);
            Assert.Equal("Lv2", spear.LevelTxt.text);
            // The description text is checked only after half a second, so the damage value is
            // expected to update later than the level label.
            game.Run(0.5f);
            Assert.Equal("Damage 56", spear.DescTxt.text);
        }

        [Fact]
        public void HelmetsTabBuysOnceTheConditionIsMetAndEquips()
        {
            // Five defeated enemies meet the cap's buy condition but not the helm's, which stays
            // locked.
            var game = OpenEquipment(() =>
            {
                PlayerPrefs.SetInt("EnemyCountDefeat", 5);
                PlayerPrefs.SetInt("Gold", 300);
            });
            EquipmentView.Instance.OnToggleClick(0);
            var content = EquipmentView.Instance.HelmetView.ContentTrans;
            var cap = Cell<HelmetCell>(content, c => c.NameTxt.text, "Leather Cap");
            var helm = Cell<HelmetCell>(content, c => c.NameTxt.text, "Iron Helm");
            Assert.True(cap.BtnBuyObj.activeSelf);
            Assert.True(helm.BtnLockObj.activeSelf);

            cap.OnClickBuy();
            // Buying the cap spends 200 of the 300 gold.
            Assert.Equal(100, DataManager.Instance.Gold);
            Assert.True(cap.EquipBtnObj.activeSelf);
            cap.OnClickEquip();
            Assert.Equal(1, PlayerPrefs.GetInt("EquipedHelmetId"));
            Assert.NotNull(PlayerMgr.Instance.PlayerContrl.GetComponentInChildren<Helmet>());
            cap.OnClickEquipNo();
            // Unequipping is checked one frame later, because the helmet object is expected to be
            // gone from the player only after that frame.
            game.RunFrames(1);
            Assert.Equal(0, DataManager.Instance.HelmetId);
            Assert.Null(PlayerMgr.Instance.PlayerContrl.GetComponentInChildren<Helmet>());
        }

        [Fact]
        public void GiftHelmetDoublesKillGold()
        {
            var game = TestGame.BootInLevel(out var enemy, () => PlayerPrefs.SetInt("EquipedHelmetId", 4));
            TestGame.Shoot(game, TestGame.Part(enemy, "Head"));
            // A headshot kill yields 10 gold without this helmet (see PlayTests), so 20 shows the
            // doubling.
            Assert.Equal(20, DataManager.Instance.Gold);
        }

        [Fact]
        public void ShieldsTabBuysRandomOrChosenShieldsAndEquips()
        {
            var game = OpenEquipment(() => PlayerPrefs.SetInt("Gold", 2999));
            EquipmentView.Instance.OnToggleClick(2);
            var view = EquipmentView.Instance.ShieldView;
            var data = EquipmentDataManager.Instance;
            Assert.True(view.BuyBgImg.gameObject.activeSelf);

            view.OnClickBuy();
            // At 2999 gold the random buy must fail and leave gold untouched, so its price is
            // 3000. Nine shields are still unowned.
            Assert.Equal(2999, DataManager.Instance.Gold);
            Assert.Equal(9, data.ShieldNotGotIdList.Count);

            DataManager.Instance.ChangeGold(1);
            view.OnClickBuy();
            Assert.Equal(0, DataManager.Instance.Gold);
            // Owned shields are those with Count 0, and exactly one is expected. Its id must fall
            // in 1–8, so shield 9 is never a random result.
            var got = data.ShieldSaveData.DataList.Single(d => d.Count == 0).Id;
            Assert.InRange(got, 1, 8);
            var gotCell = Cell<ShieldCell>(view.ContentTrans, c => c.NameTxt.text, data.GetShieldConfigData(got).Name);
            Assert.True(gotCell.BtnBuyObj.activeSelf);
            // The cell is expected to switch from its buy button to its equip button only after
            // about 1.2 s, not at once.
            game.Run(1.2f);
            Assert.True(gotCell.EquipBtnObj.activeSelf);
            Assert.False(gotCell.BtnBuyObj.activeSelf);

            DataManager.Instance.ChangeGold(3000);
            var content = view.ContentTrans;
            // A negative Count marks a shield not yet owned, and shield 9 is left out of this
            // choice.
            var chosen = data.ShieldSaveData.DataList.First(d => d.Count < 0 && d.Id != 9).Id;
            var cell = Cell<ShieldCell>(content, c => c.NameTxt.text, data.GetShieldConfigData(chosen).Name);
            cell.OnClickBuy();
            // A chosen purchase must cost exactly the configured gold of that shield.
            Assert.Equal(3000 - data.GetShieldConfigData(chosen).Gold, DataManager.Instance.Gold);
            // The cell is refreshed by hand before equipping so that it reflects the new purchase.
            cell.RefreshView();
            cell.OnClickEquip();
            Assert.Equal(chosen, PlayerPrefs.GetInt("EquipedShieldId"));
            Assert.True(PlayerMgr.Instance.PlayerContrl.IsHasShield);
            cell.OnClickEquipNo();
            Assert.False(PlayerMgr.Instance.PlayerContrl.IsHasShield);
        }

        [Fact]
        public void ShieldBannerIsGoneOnceEveryShieldARandomBuyCanRollIsOwned()
        {
            // Saves shields 1–8 as owned (Count 0) and shield 9 as unowned (-1). The buy banner
            // must still hide, since a random buy never rolls shield 9.
            var owned = new ShieldSaveData
            {
                DataList = Enumerable.Range(1, 9).Select(id => new ShieldData { Id = id, Count = id == 9 ? -1 : 0 }).ToList()
            };
            OpenEquipment(() => PlayerPrefs.SetString("ShieldData", JsonUtility.ToJson(owned)));
            EquipmentView.Instance.OnToggleClick(2);

            Assert.False(EquipmentView.Instance.ShieldView.BuyBgImg.gameObject.activeSelf);
        }

        [Fact]
        public void GiftTabGivesFreeGoldEverySixHoursAndGoldByAd()
        {
            var game = OpenEquipment();
            EquipmentView.Instance.OnToggleClick(3);
            var gift = EquipmentView.Instance.GiftView;
            // One frame is run so the gift view can set up its button state.
            game.RunFrames(1);
            Assert.True(gift.GiftBtn.enabled);
            Assert.Equal("GET", gift.GiftBtnTxt.text);

            gift.OnClickGift();
            // The gold label must update at once. The stored gold is read only after the next
            // frame.
            Assert.Equal("100", EquipmentView.Instance.GoldTxt.text);
            game.RunFrames(1);
            Assert.Equal(100, DataManager.Instance.Gold);
            Assert.False(gift.GiftBtn.enabled);
            Assert.StartsWith("0", gift.GiftBtnTxt.text);
            // After claiming, the button is disabled and shows a countdown in
            // hours:minutes:seconds. The leading 05 or 06 allows a frame of drift below six hours.
            Assert.Matches(@"^0[56]:\d\d:\d\d$", gift.GiftBtnTxt.text);

            gift.OnClickWatchAds();
            // Watching an ad adds another 100 on top of the claimed gift (100 to 200).
            Assert.Equal("200", EquipmentView.Instance.GoldTxt.text);
        }
    }
}
