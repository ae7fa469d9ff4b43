using System.Collections.Generic;

namespace ZALRIZA
{
    /// <summary>
    /// 场景类基类
    /// </summary>
    public abstract class BaseScene
    {
        /// <summary>
        /// 场景枚举
        /// </summary>
        public abstract EnumSceneID SceneType { get; }

        /// <summary>
        /// 只执行1次的初始化
        /// </summary>
        public abstract void Init();

        /// <summary>
        /// 进入场景界面
        /// </summary>
        public abstract void Enter();

        /// <summary>
        /// 离开场景界面
        /// </summary>
        public abstract void Exit();
    }

    /// <summary>
    /// 场景控制器
    /// </summary>
    public class SceneMgr : Singleton<SceneMgr>
    {
        /// <summary>
        /// 当前场景
        /// </summary>
        private BaseScene _currentScene;

        /// <summary>
        /// 上一个场景
        /// </summary>
        private BaseScene _lastScene;

        /// <summary>
        /// 场景工厂
        /// </summary>
        private ISceneFactory _sceneFactory;

        /// <summary>
        /// 存储场景的字典
        /// </summary>
        private readonly Dictionary<EnumSceneID, BaseScene> _scenesDic = new Dictionary<EnumSceneID, BaseScene>();

        /// <summary>
        /// 初始化
        /// </summary>
        public void Init(ISceneFactory sceneFactory)
        {
            _sceneFactory = sceneFactory;
        }

        /// <summary>
        /// 跳转到指定场景
        /// </summary>
        public void SwitchToScene(EnumSceneID sceneId)
        {
            // The old scene exits before the new one is looked up, then becomes the last scene.
            if (_currentScene != null)
            {
                _currentScene.Exit();
            }

            _lastScene = _currentScene;

            // Each scene is created and Init() is run once, then the scene is cached. Enter() runs
            // on every switch, even to the current scene. Init(sceneFactory) must run before the
            // first switch to an uncached scene.
            if (!_scenesDic.TryGetValue(sceneId, out _currentScene))
            {
                _currentScene = _sceneFactory.Create(sceneId);
                _currentScene.Init();
                _scenesDic.Add(sceneId, _currentScene);
            }

            _currentScene.Enter();
        }
    }

}
