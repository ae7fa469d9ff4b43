/*
 * Boots the game from one scene object. Awake sets 60 fps, then initialises screen, tweens, data,
 * equipment, audio, game control, prompts, scenes and the weapon level-up view in that order.
 * Start then shows the start scene and starts stats. Session time lives in _startTime, which
 * Start, pause and quit share: pausing or quitting logs the elapsed seconds and resets it to -1,
 * and resuming restarts it. Update passes every frame to the stats manager.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using ZALRIZA;

public class GameManager : MonoBehaviour
{
    public AdjustScreenControl AdjustScreenContrl;
    public GameControl GameContrl;
    public AudioManager AudioMgr;
    public WeaponLevelUpView WeaponLevelUpView;
    /// <summary>
    /// Tick count when the current session began; -1 marks no running session, so pause and quit do
    /// not log the same session twice.
    /// </summary>
    private long _startTime = -1;
    public static GameManager Instance { get; private set; }

    void Awake()
    {
        Instance = this;

        Application.targetFrameRate = 60;

        AdjustScreenContrl.Init();

        DG.Tweening.DOTween.Init();

        Singleton<DataManager>.Instance.Init();

        Singleton<EquipmentResManager>.Instance.Init();

        AudioMgr.Init();
        GameContrl.Init();
        Singleton<PromptManager>.Instance.Init();

        Singleton<SceneMgr>.Instance.Init(new SceneFactory());
        WeaponLevelUpView.Init();

        //第一关日志数据统计
        if (Singleton<DataManager>.Instance.Level == 1 && PlayerPrefs.GetInt("IsRecordLevelOne",0) == 0)
        {
            StartCoroutine(DelayLogLevel());
        }
    }

    IEnumerator DelayLogLevel()
    {
        yield return new WaitForSeconds(5);
        Singleton<StatsManager>.Instance.LogEvent("Level001");
        // Set only after the delayed log, so the Level001 event is not sent again on later
        // launches.
        PlayerPrefs.SetInt("IsRecordLevelOne", 1);
    }

    // Start is called before the first frame update
    IEnumerator Start()
    {
        _startTime = DateTime.Now.Ticks;
        Singleton<SceneMgr>.Instance.SwitchToScene(EnumSceneID.START);
        Singleton<StatsManager>.Instance.Init();
        // The game-start event is sent five seconds after start and carries the saved level.
        yield return new WaitForSeconds(5);
        Singleton<StatsManager>.Instance.LogEvent2("game_gamestart", new Dictionary<string, string>() { { "gamestart", Singleton<DataManager>.Instance.Level.ToString() } });
    }

    private void OnApplicationPause(bool pauseStatus)
    {
        if (pauseStatus)
        {
            Singleton<StatsManager>.Instance.LogEvent2("game_endlevel",new Dictionary<string, string>() { { "endlevel", Singleton<DataManager>.Instance.Level.ToString() } });
            if (_startTime > 0)
            {
                // Whole seconds, truncated: 90.7 s is 907,000,000 ticks, and dividing by
                // 10,000,000 gives 90.
                long time = (DateTime.Now.Ticks - _startTime) / TimeSpan.TicksPerSecond;
                Singleton<StatsManager>.Instance.LogEvent2("playtime_session", new Dictionary<string, string>() { { "time", time.ToString() } });
                _startTime = -1;
                Debug.Log("在线时长：" + time);
            }
        }
        else
        {
            _startTime = DateTime.Now.Ticks;
        }

        Debug.Log("游戏暂停:" + pauseStatus);
    }

    private void OnApplicationQuit()
    {
        if (_startTime > 0)
        {
            long time = (DateTime.Now.Ticks - _startTime) / TimeSpan.TicksPerSecond;
            Singleton<StatsManager>.Instance.LogEvent2("playtime_session", new Dictionary<string, string>() { { "time", time.ToString() } });
            _startTime = -1;
            Debug.Log("在线时长：" + time);
        }
        Debug.Log("游戏退出");
    }

    private void Update()
    {
        Singleton<StatsManager>.Instance.FrameUpdate();
    }
}
