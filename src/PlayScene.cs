/*
 * Play-scene state: entering shows the start view in its in-game mode and the play view, then
 * starts the game through GameControl; exit and init do nothing.
 */
using UnityEngine;
using ZALRIZA;

/// <summary>
/// 玩法场景
/// </summary>
public class PlayScene : BaseScene
{
    public override EnumSceneID SceneType
    {
        get { return EnumSceneID.PLAY; }
    }

    public override void Enter()
    {
        StartView.Instance.Show();
        StartView.Instance.InOrLeavingGame(true);
        PlayView.Instance.Show();

        GameControl.Instance.StartGame(true);
    }

    public override void Exit()
    {

    }

    public override void Init()
    {

    }
}
