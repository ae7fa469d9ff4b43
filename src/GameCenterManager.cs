/*
 * Holds four leaderboard identifier strings as constants and publishes itself through a static
 * Instance in Awake, so other scripts can reach it afterwards. The two private handlers only write
 * the success or failure of a Game Center call to the Unity log.
 */
using UnityEngine;


public class GameCenterManager : MonoBehaviour
{
    public static GameCenterManager Instance { get; private set; }

    /// <summary>
    /// 击杀敌人数
    /// </summary>
    public const string EnemyCountDefeat = "com.galrivio.thewarrior.kills";

    /// <summary>
    /// 爆头击杀敌人数
    /// </summary>
    public const string EnemyCountHeadshot = "com.galrivio.thewarrior.headshotkills";

    /// <summary>
    /// 最高关数
    /// </summary>
    public const string Level = "com.galrivio.thewarrior.highlevel";

    /// <summary>
    /// 武器总等级
    /// </summary>
    public const string WeaponTotalLevel = "com.galrivio.thewarrior.totalweaponlevels";

    private void Awake()
    {
        // The last object to wake overwrites Instance, and before any Awake has run it is null.
        Instance = this;
    }

    void Start()
    {
    }

    private void HandleAuthenticated(bool success)
    {
        if (success)
        {
            Debug.Log("Game Center初始化成功");
        }
        else
        {
            Debug.Log("Game Center初始化失败");
        }
    }

    public void ReportScore(string id, int value)
    {
    }

    public void OpenRankList()
    {
    }

    private void HandleScoreReported(bool success)
    {
        Debug.Log("*** HandleScoreReported: success = " + success);
    }
}
