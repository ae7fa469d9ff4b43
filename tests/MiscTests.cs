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
        public void Job17_SkinSwitchChangesEverySkinAndTheBackgrounds()
        {
            var game = TestGame.Boot();
            var canvas = GameObject.Find("UICanvas").transform;
            var imageObj = new GameObject("SkinImage", typeof(RectTransform));
            imageObj.transform.SetParent(canvas, false);
            var image = imageObj.AddComponent<Image>();
            var skinImage = imageObj.AddComponent<SkinImage>();
            skinImage.Sprite1 = Resources.Load<Sprite>("Skin/1");
            skinImage.Sprite2 = Resources.Load<Sprite>("Skin/2");
            var textObj = new GameObject("SkinText");
            textObj.transform.SetParent(SkinManager.Instance.GameParentTrans, false);
            var text = textObj.AddComponent<TextMeshProUGUI>();
            var skinText = textObj.AddComponent<SkinTextColorPos>();
            skinText.Pos1 = new Vector2(10, 20);
            skinText.FontColor1 = new Color(0, 0, 0);
            game.RunFrames(1);
            Assert.Same(skinImage.Sprite2, image.sprite);

            StartView.Instance.ChangeSkin();

            Assert.Equal(1, SkinManager.Instance.SkinId);
            Assert.Same(skinImage.Sprite1, image.sprite);
            Assert.Equal(new Vector3(10, 20), textObj.transform.localPosition);
            Assert.Equal(0, text.color.r);
            Assert.True(SkinManager.Instance.BgObj1.activeSelf);
            Assert.False(SkinManager.Instance.BgObj2.activeSelf);
        }

        [Fact]
        public void Job19_ProgressPersistsAcrossARestart()
        {
            string path = TestGame.NewPrefsPath();
            var game = TestGame.Boot(() => PlayerPrefs.SetInt("GuideAttack", 1), path);
            TestGame.StartLevel(game);
            TestGame.ClearLevel(game);
            EquipmentDataManager.Instance.WeaponAddCount(4, 1);
            DataManager.Instance.ChangeWeapon(4);
            DataManager.Instance.ChangeShield(9);

            TestGame.Boot(path: path);

            Assert.Equal(2, DataManager.Instance.Level);
            Assert.Equal(10 + 20 + 30, DataManager.Instance.Gold);
            Assert.Equal(12, DataManager.Instance.MaxScore);
            Assert.Equal(4, PlayerMgr.Instance.PlayerContrl.CasterRole.WeaponId);
            Assert.True(PlayerMgr.Instance.PlayerContrl.IsHasShield);
            Assert.Equal(0, EquipmentDataManager.Instance.WeaponSaveData.DataList[3].Count);
            Assert.Equal("60", StartView.Instance.GoldTxt.text);
            Assert.Equal("MAX SCORE:12", StartView.Instance.MaxScoreTxt.text);
        }

        [Fact]
        public void Job20_AnalyticsEventsReachTheTrackerWithPaddedNames()
        {
            var game = TestGame.Boot();
            game.Run(5);
            Assert.Contains("Level001", game.Events);
            Assert.Contains("game_gamestart", game.Events);
            TestGame.StartLevel(game);
            Assert.Contains("GameRestart", game.Events);
            GameControl.Instance.Fail();
            Assert.Contains("GameFailLevel001", game.Events);
            Assert.Contains("WeaponUse01", game.Events);

            PlayView.Instance.ReEnterLevel(false);
            TestGame.ClearLevel(game);
            Assert.Contains("Level002", game.Events);
            game.Quit();
            Assert.Contains("playtime_session", game.Events);
        }

        [Fact]
        public void Job21_SceneHelpersMoveHideCountAndForward()
        {
            var game = TestGame.Boot(width: 2400, height: 1080);
            Assert.Equal(240, AdjustScreenControl.Instance.OffsetWidthHalf);
            var root = new GameObject("Helpers");
            T Make<T>(string name, Vector3 pos) where T : Component
            {
                var go = new GameObject(name);
                go.transform.SetParent(root.transform, false);
                go.transform.localPosition = pos;
                return go.AddComponent<T>();
            }
            var cloud = Make<CloudMove>("Cloud", new Vector3(2040, 5));
            var bgDown = Make<AdjustBgDown>("BgDown", new Vector3(0, -400));
            var left = Make<AdjustLeftMountain>("Left", new Vector3(-800, 0));
            var right = Make<AdjustRightMountain>("Right", new Vector3(800, 0));
            Make<AdjustIPhoneX>("IPhoneX", Vector3.zero);
            var autoFalse = Make<AutoActiveFalse>("Auto", Vector3.zero);
            autoFalse.AutoTime = 0.5f;
            Make<ShowFrame>("Fps", Vector3.zero);
            var shake = Make<CameraShake>("Shake", new Vector3(1, 2));
            var renderers = Make<RendererListOrderInLayer>("Order", Vector3.zero);
            renderers.RendererArray = new Renderer[] { renderers.gameObject.AddComponent<SpriteRenderer>(), renderers.gameObject.AddComponent<MeshRenderer>() };
            var sorting = Make<MeshRendererSortingLayer>("Sorting", Vector3.zero);
            var scroll = Make<ScrollRect>("Scroll", Vector3.zero);
            var button = new GameObject("Button");
            button.transform.SetParent(scroll.transform, false);
            var forward = button.AddComponent<ScrollRectButton>();
            var label = Make<TextMeshProUGUI>("Label", Vector3.zero);
            label.gameObject.AddComponent<TextMeshProUGUIPropertyChange>();
            var bench = Make<TMPro.Examples.Benchmark03>("Bench", Vector3.zero);
            bench.NumberOfNPC = 3;
            var speed = Make<TestSpeed>("Speed", Vector3.zero);
            speed.pointA = bgDown.transform;
            speed.pointB = right.transform;
            Make<Rigidbody2D>("Hinge", Vector3.zero).gameObject.AddComponent<TestHingeJoint>();
            Make<TestHSLToColor>("Hsl", Vector3.zero);

            game.RunFrames(6);
            shake.DoShake();
            shake.Shake();
            var data = new PointerEventData(EventSystem.current);
            forward.OnBeginDrag(data);
            forward.OnDrag(data);
            Assert.True(scroll.Dragging);
            forward.OnEndDrag(data);
            Assert.False(scroll.Dragging);
            renderers.Sort(10);
            game.Run(1);

            Assert.InRange(cloud.transform.position.x, 0, 200);
            Assert.Equal(-400, bgDown.transform.localPosition.y);
            Assert.Equal(-800 + 120, left.transform.localPosition.x);
            Assert.Equal(800 + 240, right.transform.localPosition.x);
            Assert.False(autoFalse.gameObject.activeSelf);
            Assert.Matches(@"^FPS: (59|60)", GUI.LastLabel);
            Assert.NotEqual(new Vector3(1, 2), shake.transform.position);
            Assert.Equal(11, renderers.RendererArray[1].sortingOrder);
            Assert.Equal(0, sorting.GetComponent<MeshRenderer>().sortingOrder);
            Assert.False(label.raycastTarget);
            Assert.Equal("@", GameObject.Find("New Game Object").GetComponent<TextMeshPro>().text);
            Assert.NotEqual(Vector3.zero, speed.transform.position);
        }

        [Fact]
        public void Job22_LFInitBuildsItsComponentsOnceAndStoreCallsSendNothingOffDevice()
        {
            var game = TestGame.Boot();
            var lf = GameObject.Find("LF");
            Assert.NotNull(LF.Unity.LF.RewardVideoAd);
            Assert.Same(lf, LF.Unity.LF.EventTracker.gameObject);
            int components = lf.GetComponents<Component>().Length;

            LF.Unity.LF.Init();
            Assert.Equal(components, lf.GetComponents<Component>().Length);
            LF.Unity.LF.InAppPurchase.Init();
            bool bought = false;
            LF.Unity.LF.InAppPurchase.Buy("com.galrivio.thewarrior.900", "consumable", id => bought = true);
            LF.Unity.LF.InAppPurchase.GetRenewInfos(new System.Collections.Generic.List<string> { "a" });
            LF.Unity.LF.TimingReward.Register(new[] { "1" }, id => bought = true);
            game.Run(1);
            Assert.False(bought);
            Assert.NotNull(LF.Native.NativeController.Instance.didBuyDelegate);
            Assert.Null(LF.Native.NativeController.Instance.AndroidPurchaseUtils);
        }
    }
}
