/*
 * Plays the shop, daily gift, black market, settings and ad flows through their view click
 * handlers, the way a player would. It checks gold, owned equipment and saved PlayerPrefs after
 * each step. Store purchases go through only when UnityPurchasing has been told to approve the
 * next product, so an unapproved click shows that nothing is granted. Static ad settings that
 * would carry over to later tests are reset in a finally block.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

namespace Tests
{
    public class ShopTests
    {
        [Fact]
        public void ShopSellsChestsGoldByAdAndStorePacks()
        {
            var game = TestGame.Boot(() => PlayerPrefs.SetInt("Gold", 1000));
            StartView.Instance.OnClickShop();
            var shop = ShopView.Instance;
            var owned = EquipmentDataManager.Instance.WeaponSaveData.DataList;

            // A chest costs 800 of the 1000 gold and gives three weapons. Before buying, the fresh
            // save has only the spear at Count 0 and every other weapon at -1, so the sum of Count
            // + 1 goes from 1 to 4.
            shop.OnClickBuyBox();
            Assert.Equal(200, DataManager.Instance.Gold);
            Assert.Equal(1 + 3, owned.Sum(d => d.Count + 1));
            // After the reward animation, one active DownCell shows for each weapon won. A tap
            // then closes the reward panel.
            game.Run(3);
            Assert.Equal(3, BoxRewardControl.Instance.CellDownObj.transform.parent.Cast<Transform>().Count(t => t.name.StartsWith("DownCell") && t.gameObject.activeSelf));
            game.Press(new Vector2(100, 1000));
            game.Release();
            Assert.False(BoxRewardControl.Instance.ContentObj.activeSelf);
            // With only 200 gold, a second chest is refused, nothing is charged and the cover
            // stays over the button.
            shop.OnClickBuyBox();
            Assert.Equal(200, DataManager.Instance.Gold);
            Assert.True(shop.BuyBoxCoverObj.activeSelf);

            shop.OnClickAdsGold();
            Assert.Equal(250, DataManager.Instance.Gold);
            // With no approved purchase, the first click grants nothing. After approval it grants
            // 900 gold and updates the gold text.
            shop.OnClick900();
            Assert.Equal(250, DataManager.Instance.Gold);
            UnityPurchasing.ApproveNextPurchase(IOSPurchaseManager.Shop900);
            shop.OnClick900();
            Assert.Equal(1150, DataManager.Instance.Gold);
            Assert.Equal("1150", shop.GoldTxt.text);
            // Restoring purchases adds no gold again and does not mark the gift pack as bought.
            StartView.Instance.SetView.OnClickRestore();
            Assert.Equal(1150, DataManager.Instance.Gold);
            Assert.False(ShopDataManager.Instance.IsBuyGift);
        }

        [Fact]
        public void DailyGiftTodayDoubledThenNextDayByAd()
        {
            var game = TestGame.Boot();
            Assert.True(StartView.Instance.DailyGiftObj.activeSelf);
            StartView.Instance.OnClickDailyGift();
            var view = TestGame.InCanvas<DailyGiftView>();
            // Doubling the first day's gift gives 200 gold, marks today as taken, and shows the
            // button for the next day's gift, which is bought with an ad.
            view.OnClickDouble();
            Assert.Equal(200, DataManager.Instance.Gold);
            Assert.Equal(1, DailyGiftManager.Instance.TakeStatusToday);
            Assert.True(view.NextBtnObj.activeSelf);

            game.RunFrames(1);
            view.OnClickNext();
            // The next-day gift unlocks weapon 3, moving Count from -1 to 0. Today's status
            // becomes 2, both day slots are saved as 1, and the gift button on the start view
            // hides.
            Assert.Equal(1, EquipmentDataManager.Instance.WeaponSaveData.DataList[2].Count + 1);
            Assert.Equal(2, PlayerPrefs.GetInt("DailyGiftTakeStatusToday"));
            Assert.Equal(1, PlayerPrefs.GetInt("DailyGiftTakeStatus0"));
            Assert.Equal(1, PlayerPrefs.GetInt("DailyGiftTakeStatus1"));
            Assert.False(StartView.Instance.DailyGiftObj.activeSelf);
        }
    
        [Fact]
        public void BlackMarketOffersBuyByGoldOrAdAndRefreshes()
        {
            var saved = new BlackMarketShowSaveData
            {
                DataList = new[] { 1, 12, 14, 16, 17 }.Select(id => new BlackMarketShowData { Id = id }).ToList()
            };
            var game = TestGame.Boot(() =>
            {
                PlayerPrefs.SetInt("Gold", 350);
                PlayerPrefs.SetString("BlackMarketShowData", JsonUtility.ToJson(saved));
                // Ten minutes into the 30-minute cycle, the countdown reads 20:00, or 19:59 if a
                // second goes by.
                PlayerPrefs.SetString("BlackMarketRefreshTime", System.DateTime.Now.AddMinutes(-10).Ticks.ToString());
            });
            StartView.Instance.OnClickBlackMarket();
            var view = BlackMarketView.Instance;
            game.RunFrames(1);
            Assert.Equal("300", view.CellArray[0].GoldBtnTxt.text);
            Assert.Matches("^Refresh time (20:00|19:59)$", view.CountDownTxt.text);

            // 350 - 300 leaves 50 gold, and the weapon at index 1 moves from -1 to 0. An ad offer
            // adds 100 gold and saves BuyStatus 1 for its slot.
            view.CellArray[0].OnClickGold();
            Assert.Equal(50, DataManager.Instance.Gold);
            Assert.Equal(0, EquipmentDataManager.Instance.WeaponSaveData.DataList[1].Count);
            Assert.True(view.CellArray[0].SellOutObj.activeSelf);
            view.CellArray[1].OnClickAds();
            Assert.Equal(150, DataManager.Instance.Gold);
            Assert.Equal(1, BlackMarketManager.Instance.ShowSaveData.DataList[1].BuyStatus);
            UnityEngine.Purchasing.UnityPurchasing.ApproveNextPurchase(IOSPurchaseManager.BlackMarketAds);
            // The real-money offer needs an approved purchase. It removes ads and marks the cell
            // as sold out.
            view.CellArray[4].OnClickMoney();
            Assert.True(ShopDataManager.Instance.IsRemovedAds);
            Assert.True(view.CellArray[4].SellOutObj.activeSelf);

            game = TestGame.Boot(() =>
            {
                PlayerPrefs.SetInt("IsBuyAds", 1);
                PlayerPrefs.SetString("BlackMarketShowData", JsonUtility.ToJson(saved));
                // After 31 minutes, the saved offers are replaced with five distinct ones, and 17
                // is no longer offered once ads are removed. The new list is written to
                // PlayerPrefs.
                PlayerPrefs.SetString("BlackMarketRefreshTime", System.DateTime.Now.AddMinutes(-31).Ticks.ToString());
            });
            StartView.Instance.OnClickBlackMarket();
            var offers = BlackMarketManager.Instance.ShowSaveData.DataList.Select(d => d.Id).ToList();
            Assert.Equal(5, offers.Distinct().Count());
            Assert.DoesNotContain(17, offers);
            Assert.Contains(BlackMarketManager.Instance.ShowSaveData.DataList[0].Id.ToString(), PlayerPrefs.GetString("BlackMarketShowData"));
        }

        [Fact]
        public void SettingsToggleSoundAndReachFeedbackLinkAndRank()
        {
            var game = TestGame.Boot();
            StartView.Instance.OnClickSet();
            var set = StartView.Instance.SetView;
            Assert.True(set.SoundObj.activeSelf);

            set.OnClickSound();
            Assert.False(set.SoundObj.activeSelf);
            // Sound off is saved as 0, and PlayAudio then leaves the clip's play count unchanged
            // until sound is turned back on.
            Assert.Equal(0, PlayerPrefs.GetInt("IsPlaySound", 1));
            AudioManager.Instance.PlayAudio(AudioPlayType.WeaponCreateSpear);
            Assert.Equal(0, AudioManager.Instance.WeaponCreateSpearAudioArray[0].PlayCount);
            set.OnClickSound();
            AudioManager.Instance.PlayAudio(AudioPlayType.WeaponCreateSpear);
            Assert.Equal(1, AudioManager.Instance.WeaponCreateSpearAudioArray[0].PlayCount);

            set.OnClickComment();
            Assert.Equal(1, LF.Unity.LF.Feedback.ShowCount);
            set.OnClickFacebook();
            Assert.Single(Application.OpenedUrls);
        }

        [Fact]
        public void InterstitialsShowBetweenLevelsUnlessAdsAreRemoved()
        {
            // Leaving a level shows an interstitial and resets time scale to 1. Once ads are
            // removed, no interstitial is shown and the start view's ad button hides.
            var game = TestGame.BootInLevel(out _);
            PlayView.Instance.OnClickReturn();
            Assert.Contains("AdsShowInterstitial", game.Events);
            Assert.Equal(1, Time.timeScale);

            game = TestGame.Boot(() => PlayerPrefs.SetInt("IsBuyAds", 1));
            TestGame.StartLevel(game);
            PlayView.Instance.OnClickReturn();
            Assert.DoesNotContain("AdsShowInterstitial", game.Events);
            Assert.False(StartView.Instance.AdsBtnObj.activeSelf);
        }

        [Fact]
        public void AdButtonsStayCoveredUntilAVideoLoads()
        {
            // NoFill is static, so it is set back in finally to stop a failed assertion from
            // leaving later tests with no ad fill.
            LF.Unity.RewardVideoAd.NoFill = true;
            try
            {
                var game = TestGame.Boot(() => PlayerPrefs.SetInt("Gold", 100));
                StartView.Instance.OnClickShop();
                game.RunFrames(1);
                // With no video loaded, the ad cover stays on and a click adds no gold. The cover
                // lifts within a couple of frames after a fill.
                Assert.True(ShopView.Instance.AdsGoldCoverObj.activeSelf);
                ShopView.Instance.OnClickAdsGold();
                Assert.Equal(100, DataManager.Instance.Gold);
                StartView.Instance.OnClickEquip();
                EquipmentView.Instance.OnToggleClick(3);
                game.RunFrames(1);
                Assert.True(EquipmentView.Instance.GiftView.WatchAdsCoverObj.activeSelf);

                LF.Unity.RewardVideoAd.NoFill = false;
                game.RunFrames(2);
                Assert.False(EquipmentView.Instance.GiftView.WatchAdsCoverObj.activeSelf);
            }
            finally
            {
                LF.Unity.RewardVideoAd.NoFill = false;
            }
        }
    }
}
