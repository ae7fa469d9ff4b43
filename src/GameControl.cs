/*
 * Scene-level game flow, reached through the static Instance that Init sets. Init must run first:
 * it hooks the player, enemy, weapon and effect managers to the scene parents and hides both
 * guides. StartGame raises the start flags, clears weapons and runs the enemy manager's start
 * coroutine on this component. Success and Fail each end a running round once, report defeat and
 * headshot counts and log stats. ExitGame resets the managers and switches to the start scene
 * after a delay, and the first-level attack guide runs through GuideCircleControl.
 */
using UnityEngine;
using ZALRIZA;

/// <summary>
/// 游戏控制
/// </summary>
public class GameControl : MonoBehaviour
{
    /// <summary>
    /// 玩家放置的父节点
    /// </summary>
    public Transform PlayerParentTrans;
    /// <summary>
    /// 敌人放置的父节点
    /// </summary>
    public Transform EnemyParentTrans;
    /// <summary>
    /// 是否开始游戏
    /// </summary>
    public bool IsStart { get; private set; }
    public bool IsPause { get; set; }
    public bool IsSuccess { get; private set; }
    public BoxBossControl BoxBossContrl;
    /// <summary>
    /// 引导图
    /// </summary>
    public GameObject GuideObj;

    public GuideCircleControl GuideCircleContrl;

    /// <summary>
    /// 获取GameControl的实例对象
    /// </summary>
    public static GameControl Instance { get; private set; }
    /// <summary>
    /// 初始化
    /// </summary>
    public void Init()
    {
        // Instance is assigned here rather than in Awake, so it stays null until Init is called.
        Instance = this;

        PlayerMgr.Instance.Init(PlayerParentTrans);
        EnemyManager.Instance.Init(EnemyParentTrans);
        WeaponManager.Instance.Init(PlayerParentTrans);
        EffectManager.Instance.Init();

        ShowOrHideGuideObj(false);
        GuideCircleContrl.Hide();
    }

    /// <summary>
    /// 游戏成功
    /// </summary>
    public void Success()
    {
        // Only a running round can succeed; calls after IsStart is cleared do nothing.
        if (!IsStart)
        {
            return;
        }

        IsStart = false;
        IsSuccess = true;
        DataManager.Instance.ChangeLevel();
        PlayView.Instance.ShowSuccess();

        GameCenterManager.Instance.ReportScore(GameCenterManager.EnemyCountDefeat, DataManager.Instance.EnemyCountDefeat);
        GameCenterManager.Instance.ReportScore(GameCenterManager.EnemyCountHeadshot, DataManager.Instance.EnemyCountHeadshot);

        // The weapon id is padded to two digits; e.g. id 3 logs "WeaponUse03".
        StatsManager.Instance.LogEvent("WeaponUse" + DataManager.Instance.WeaponId.ToString("00"));
    }

    /// <summary>
    /// 游戏失败
    /// </summary>
    public void Fail()
    {
        // The death sound plays even when the round is already over; the rest runs once per round.
        AudioManager.Instance.PlayAudio(AudioPlayType.PlayerBeHitDead);
        if (!IsStart)
        {
            return;
        }

        IsStart = false;
        // Stops coroutines on this component, including the enemy coroutine started in StartGame.
        StopAllCoroutines();
        GameCenterManager.Instance.ReportScore(GameCenterManager.EnemyCountDefeat, DataManager.Instance.EnemyCountDefeat);
        GameCenterManager.Instance.ReportScore(GameCenterManager.EnemyCountHeadshot, DataManager.Instance.EnemyCountHeadshot);

        // The level is padded to three digits; e.g. level 7 logs "GameFailLevel007".
        StatsManager.Instance.LogEvent("GameFailLevel" + DataManager.Instance.Level.ToString("000"));
        StatsManager.Instance.LogEvent("WeaponUse" + DataManager.Instance.WeaponId.ToString("00"));

        // Slow motion at 0.7. Invoke runs on scaled time, so about 1.43 real seconds pass before
        // RestoreTimeScale sets 1 again and shows the fail view.
        Time.timeScale = 0.7f;
        Invoke("RestoreTimeScale", 1f);
    }
    private void RestoreTimeScale()
    {
        Time.timeScale = 1f;
        PlayView.Instance.ShowFail();
    }

    /// <summary>
    /// 开始游戏
    /// </summary>
    public void StartGame(bool isReset = true)
    {
        IsStart = true;
        IsPause = false;
        IsSuccess = false;

        // Coroutines from a previous round are stopped before the new enemy coroutine starts.
        StopAllCoroutines();
        WeaponManager.Instance.Reset();
        StartCoroutine(EnemyManager.Instance.StartGame(isReset));
        if (isReset)
        {
            StatsManager.Instance.LogEvent("GameRestart");
        }

        BoxBossContrl.Hide();
        // The circle gets ShowOrHideGuideObj as its callback, so the guide image appears when the
        // circle animation ends.
        if (IsShowGuideAttack())
        {
            GuideCircleContrl.Show(ShowOrHideGuideObj);
        }
        else
        {
            ShowOrHideGuideObj(false);
        }

        AdsManager.Instance.CheckInterstitialAdLoad();
    }
    /// <summary>
    /// 是否显示引导攻击
    /// </summary>
    /// <returns></returns>
    public bool IsShowGuideAttack()
    {
        // True only on level 1 while the "GuideAttack" preference is still 0, which is also its
        // value when unset.
        return PlayerPrefs.GetInt("GuideAttack", 0) == 0 && DataManager.Instance.Level == 1;
    }
    /// <summary>
    /// 是否显示或隐藏引导
    /// </summary>
    /// <param name="isShow"></param>
    public void ShowOrHideGuideObj(bool isShow)
    {
        GuideObj.SetActive(isShow);
    }
    /// <summary>
    /// 退出
    /// </summary>
    public void ExitGame()
    {
        IsStart = false;
        IsPause = false;
        IsSuccess = false;

        StopAllCoroutines();

        EnemyManager.Instance.Reset();
        WeaponManager.Instance.Reset();

        // The scene switch waits 0.6 s, while the boss box and guide are hidden at once below.
        Invoke("DoExitGame", 0.6f);

        BoxBossContrl.Hide();
        ShowOrHideGuideObj(false);
    }
    private void DoExitGame()
    {
        SceneMgr.Instance.SwitchToScene(EnumSceneID.START);
    }

    /// <summary>
    /// 通关，开箱子
    /// </summary>
    public void ShowBossBox(Vector3 pos)
    {
        // Marks success without clearing IsStart, so a later Success call still runs.
        IsSuccess = true;
        BoxBossContrl.Show(pos);
    }
}
