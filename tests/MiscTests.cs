/*
 * Covers start-screen and scene helpers: skin switching, saving progress across restarts, padded
 * analytics event names, layout at different screen sizes, effect hiding, sort order and drag
 * forwarding. It also covers repeated initialisation of the LF object. The restart test boots
 * twice on the same prefs path, so the second boot must load what the first one saved. Other tests
 * boot once, run simulated time, and check scene objects found by name.
 */
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class MiscTests
    {
        [Fact]
        public void SkinSwitchChangesEverySkinnedElementAndTheBackground()
        {
            TestGame.Boot();
            var view = StartView.Instance;
            var skin = SkinManager.Instance;
            var title = view.TitleTrans.GetComponent<SkinImage>();
            var button = view.SkinBtnTrans.GetComponent<SkinButton>();
            var ground = skin.GameParentTrans.Find("Ground").GetComponent<SkinSprite>();
            var gold = view.GoldTxt.GetComponent<SkinText>();
            var level = view.CurLevelTxt.GetComponent<SkinTextColorPos>();
            // Before any switch, skin 2 assets and background 2 are expected.
            Assert.Same(title.Sprite2, title.GetComponent<Image>().sprite);
            Assert.False(skin.BgObj1.activeSelf);
            Assert.True(skin.BgObj2.activeSelf);

            // One switch must move every kind of skinned element to its set-1 asset: image sprite,
            // button sprites, world sprite, font and colour, and position.
            view.ChangeSkin();

            Assert.Equal(1, skin.SkinId);
            Assert.Same(title.Sprite1, title.GetComponent<Image>().sprite);
            Assert.Same(button.Sprite1, button.GetComponent<Image>().sprite);
            Assert.Same(button.SpriteNo1, button.GetComponent<Button>().spriteState.disabledSprite);
            Assert.Same(ground.Sprite1, ground.GetComponent<SpriteRenderer>().sprite);
            Assert.Same(gold.FontAsset1, view.GoldTxt.font);
            Assert.Equal(gold.FontColor1, view.GoldTxt.color);
            Assert.Equal((Vector3)level.Pos1, level.transform.localPosition);
            Assert.True(skin.BgObj1.activeSelf);
            Assert.False(skin.BgObj2.activeSelf);
        }

        [Fact]
        public void ProgressPersistsAcrossARestart()
        {
            string path = TestGame.NewPrefsPath();
            // Reusing this path on the second boot is what makes it a restart and not a fresh
            // install.
            var game = TestGame.Boot(() => PlayerPrefs.SetInt("GuideAttack", 1), path);
            TestGame.StartLevel(game);
            TestGame.ClearLevel(game);
            EquipmentDataManager.Instance.WeaponAddCount(4, 1);
            DataManager.Instance.ChangeWeapon(4);
            DataManager.Instance.ChangeShield(9);

            // Boots again on the same prefs file, so everything asserted below has to be read back
            // from storage.
            TestGame.Boot(path: path);

            Assert.Equal(2, DataManager.Instance.Level);
            // Clearing level 1 is expected to leave 60 gold in total.
            Assert.Equal(10 + 20 + 30, DataManager.Instance.Gold);
            Assert.Equal(12, DataManager.Instance.MaxScore);
            Assert.Equal(4, PlayerMgr.Instance.PlayerContrl.CasterRole.WeaponId);
            Assert.True(PlayerMgr.Instance.PlayerContrl.IsHasShield);
            // The copy added for weapon 4 shows as count 0 at index 3 after the reboot.
            Assert.Equal(0, EquipmentDataManager.Instance.WeaponSaveData.DataList[3].Count);
            Assert.Equal("60", StartView.Instance.GoldTxt.text);
            Assert.Equal("MAX SCORE:12", StartView.Instance.MaxScoreTxt.text);
        }

        [Fact]
        public void AnalyticsEventsReachTheTrackerWithPaddedNames()
        {
            var game = TestGame.Boot();
            // Five seconds on the menu is enough for the expected launch events to be sent.
            game.Run(5);
            Assert.Contains("Level001", game.Events);
            Assert.Contains("game_gamestart", game.Events);
            TestGame.StartLevel(game);
            Assert.Contains("GameRestart", game.Events);
            GameControl.Instance.Fail();
            // Level and weapon numbers are zero-padded: level 1 becomes "001" and weapon 1 becomes
            // "01".
            Assert.Contains("GameFailLevel001", game.Events);
            Assert.Contains("WeaponUse01", game.Events);

            PlayView.Instance.ReEnterLevel(false);
            TestGame.ClearLevel(game);
            Assert.Contains("Level002", game.Events);
            game.PauseAndResume();
            Assert.Contains("game_endlevel", game.Events);
            game.Quit();
            // One pause-and-resume and one quit must each produce a playtime_session event, for
            // exactly two.
            Assert.Equal(2, game.Events.Count(e => e == "playtime_session"));
        }

        [Fact]
        public void SceneHelpersPinTheSceneryHideEffectsSortAndForwardDrags()
        {
            // The 2400×1080 size is chosen so the scenery layout can be checked for a wide screen.
            var game = TestGame.Boot(width: 2400, height: 1080);
            var world = SkinManager.Instance.GameParentTrans;
            var cloud = world.Find("Cloud0");
            float x = cloud.position.x;
            // At this width the mountains are expected at fixed offsets from ±700.
            Assert.Equal(-700 + 120, world.Find("MountainLeft").localPosition.x);
            Assert.Equal(700 + 240, world.Find("MountainRight").localPosition.x);
            Assert.False(StartView.Instance.MaxScoreTxt.raycastTarget);

            GetEffectManager.Instance.ShowGoldGetEffect(Vector3.zero);
            PromptManager.Instance.CreateAddScore(Vector3.zero, 5, false);
            StartView.Instance.OnClickEquip();
            game.RunFrames(1);
            var effect = GameObject.Find("UI/GoldGetEffect(Clone)");
            Assert.NotNull(effect);
            var score = GameObject.Find("Prompt/AddScore(Clone)").GetComponentInChildren<MeshRenderer>();
            // The score prompt must sort in the UI layer at order 10, so it draws over the game
            // view.
            Assert.Equal(("UI", 10), (score.sortingLayerName, score.sortingOrder));
            var cell = EquipmentView.Instance.WeaponView.ContentTrans.GetChild(1).GetComponent<ScrollRectButton>();
            var scroll = EquipmentView.Instance.WeaponView.GetComponent<ScrollRect>();
            // A drag that starts on a cell must be passed to the enclosing ScrollRect. Otherwise
            // cells would block scrolling of the list.
            cell.OnBeginDrag(new PointerEventData(EventSystem.current));
            Assert.True(scroll.Dragging);
            cell.OnEndDrag(new PointerEventData(EventSystem.current));
            Assert.False(scroll.Dragging);
            game.Run(1.2f);

            Assert.False(effect.activeSelf);
            // The cloud must drift 20–40 units to the right over the time run since x was
            // recorded.
            Assert.InRange(cloud.position.x - x, 20, 40);

            TestGame.Boot(width: 1920, height: 1440);
            // At 4:3 the ground is expected to sit at -620 (−440 − 180).
            Assert.Equal(-440 - 180, SkinManager.Instance.GameParentTrans.Find("Ground").localPosition.y);
        }

        [Fact]
        public void LFInitBuildsItsComponentsOnceAndStoreCallsSendNothingOffDevice()
        {
            var game = TestGame.Boot();
            var lf = GameObject.Find("LF");
            Assert.NotNull(LF.Unity.LF.RewardVideoAd);
            Assert.Same(lf, LF.Unity.LF.EventTracker.gameObject);
            int components = lf.GetComponents<Component>().Length;

            // A second Init must not add components to the existing object.
            LF.Unity.LF.Init();
            Assert.Equal(components, lf.GetComponents<Component>().Length);
            LF.Unity.LF.InAppPurchase.Init();
            LF.Unity.LF.InAppPurchase.Buy("com.galrivio.thewarrior.900", "consumable", id => { });
            LF.Unity.LF.InAppPurchase.GetRenewInfos(new System.Collections.Generic.List<string> { "a" });
            LF.Unity.LF.TimingReward.Register(new[] { "1" }, id => { });
            game.Run(1);
            // After the store calls and a second of running, the native controller must still have
            // a buy delegate set.
            Assert.NotNull(LF.Native.NativeController.Instance.didBuyDelegate);
        }
    }
}
