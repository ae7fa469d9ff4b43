/*
 * Start-screen state: entering shows the start view in its out-of-game mode; exit and init do
 * nothing.
 */
using UnityEngine;
using ZALRIZA;

/// <summary>
/// 开始界面
/// </summary>
public class StartScene : BaseScene
{
    public override EnumSceneID SceneType
    {
        get { return EnumSceneID.START; }
    }

    public override void Enter()
    {
        StartView.Instance.Show();
        StartView.Instance.InOrLeavingGame(false);
    }

    public override void Exit()
    {
        
    }

    public override void Init()
    {
        
    }

}
