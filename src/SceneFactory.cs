/*
 * Maps a scene id to a new scene object: START gives a StartScene, PLAY a PlayScene, and any other
 * id throws an Exception that names the id.
 */
using System;
using UnityEngine;
using ZALRIZA;

/// <summary>
/// 场景工厂
/// </summary>
public class SceneFactory : ISceneFactory
{
    /// <summary>
    /// 创建
    /// </summary>
    /// <param name="sceneId"></param>
    public BaseScene Create(EnumSceneID sceneId)
    {
        BaseScene baseScene;
        switch (sceneId)
        {
            case EnumSceneID.START:
                baseScene = new StartScene();
                break;
            case EnumSceneID.PLAY:
                baseScene = new PlayScene();
                break;
            default:
                throw new Exception(sceneId + "不存在的场景");
        }
        return baseScene;
    }
}
