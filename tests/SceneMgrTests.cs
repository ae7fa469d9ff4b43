/*
 * Checks the scene lifecycle in SceneMgr using a factory that records every scene it builds and
 * every lifecycle call. The manager asks the factory for each scene only the first time it is
 * needed and then calls Init once. Every switch calls Exit on the current scene before Enter on
 * the new one, even when the new scene is the same one.
 */
using System.Collections.Generic;
using Xunit;
using ZALRIZA;

namespace Tests
{
    public class SceneMgrTests
    {
        private class CountingScene : BaseScene
        {
            private readonly EnumSceneID _id;
            public readonly List<string> Calls = new List<string>();

            public CountingScene(EnumSceneID id)
            {
                _id = id;
            }

            public override EnumSceneID SceneType => _id;
            public override void Init() => Calls.Add("Init");
            public override void Enter() => Calls.Add("Enter");
            public override void Exit() => Calls.Add("Exit");
        }

        private class CountingFactory : ISceneFactory
        {
            public readonly Dictionary<EnumSceneID, CountingScene> Made = new Dictionary<EnumSceneID, CountingScene>();

            public BaseScene Create(EnumSceneID sceneId)
            {
                var scene = new CountingScene(sceneId);
                // Dictionary.Add throws on a duplicate key, so any second Create call for the same
                // scene id would fail the test.
                Made.Add(sceneId, scene);
                return scene;
            }
        }

        [Fact]
        public void ScenesInitOnceAndEnterOnEverySwitch()
        {
            var mgr = new SceneMgr();
            var factory = new CountingFactory();
            mgr.Init(factory);

            mgr.SwitchToScene(EnumSceneID.START);
            mgr.SwitchToScene(EnumSceneID.PLAY);
            mgr.SwitchToScene(EnumSceneID.START);
            // Switching to the scene already showing still runs Exit and then Enter, which is why
            // START records three Enter calls.
            mgr.SwitchToScene(EnumSceneID.START);

            Assert.Equal(new[] { "Init", "Enter", "Exit", "Enter", "Exit", "Enter" }, factory.Made[EnumSceneID.START].Calls);
            Assert.Equal(new[] { "Init", "Enter", "Exit" }, factory.Made[EnumSceneID.PLAY].Calls);
        }
    }
}
