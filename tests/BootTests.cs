/*
 * Boots the game with saved gold, level, max score and weapon, then checks that the start screen
 * and the player reflect that saved progress. The next-level label is expected to be one above the
 * stored level, so level 3 shows "4".
 */
using UnityEngine;
using Xunit;

namespace Tests
{
    public class BootTests
    {
        [Fact]
        public void LaunchShowsTheStartScreenFromSavedProgress()
        {
            var game = TestGame.Boot(() =>
            {
                PlayerPrefs.SetInt("Gold", 120);
                PlayerPrefs.SetInt("Level", 3);
                PlayerPrefs.SetInt("MaxScore", 50);
                PlayerPrefs.SetInt("EquipedWeaponId", 2);
            });

            // The start screen must be active right after boot, with no click needed to reach it.
            Assert.True(StartView.Instance.gameObject.activeSelf);
            Assert.Equal("120", StartView.Instance.GoldTxt.text);
            Assert.Equal("3", StartView.Instance.CurLevelTxt.text);
            Assert.Equal("4", StartView.Instance.NextLevelTxt.text);
            Assert.Equal("MAX SCORE:50", StartView.Instance.MaxScoreTxt.text);
            var player = PlayerMgr.Instance.PlayerContrl;
            // The player's spawn position is a fixed local offset and does not depend on the saved
            // values.
            Assert.Equal(new Vector3(-529, -252), player.transform.localPosition);
            Assert.Equal(2, player.CasterRole.WeaponId);
            // The equipped weapon id must match the saved value, and exactly one weapon object is
            // expected under the weapon holder.
            Assert.Equal(1, player.PlayerEquipmentContrl.WeaponTrans.childCount);
        }
    }
}
