/*
 * Singleton that owns the player character. Init stores the parent and shifts both positions by
 * AdjustScreenControl's half offsets, then calls CreatePlayer. CreatePlayer destroys any previous
 * player, loads the Caster prefab, places and scales it for the current mode, and equips the saved
 * weapon, helmet and shield ids. EnterOrExitGame switches between the small in-game pose and the
 * full-size menu pose with half-second DOTween moves.
 */
using DG.Tweening;
using UnityEngine;
using ZALRIZA;

/// <summary>
/// 玩家管理
/// </summary>
public class PlayerMgr : Singleton<PlayerMgr>
{
    /// <summary>
    /// 玩家人物控制
    /// </summary>
    public PlayerControl PlayerContrl { get; private set; }
    private Transform _parentTransform;
    private bool _isInGame;
    /// <summary>
    /// These defaults hold only until Init recomputes them with the screen offsets.
    /// </summary>
    private Vector3 _leaveGamePos = new Vector3(-529, -252);
    private Vector3 _inGamePos = new Vector3(-685, -282);

    /// <summary>
    /// 初始化
    /// </summary>
    /// <param name="parentTrans"></param>
    public void Init(Transform parentTrans)
    {
        _parentTransform = parentTrans;

        _isInGame = false;
        // E.g. with half offsets of 100 wide and 50 high, the out-of-game spot becomes (-629,
        // -302).
        _leaveGamePos = new Vector3(-529 - AdjustScreenControl.Instance.OffsetWidthHalf, -252 - AdjustScreenControl.Instance.OffsetHeightHalf);
        _inGamePos = new Vector3(-685 - AdjustScreenControl.Instance.OffsetWidthHalf, -282 - AdjustScreenControl.Instance.OffsetHeightHalf);
        CreatePlayer();
    }
    /// <summary>
    /// 创建玩家
    /// </summary>
    public void CreatePlayer()
    {
        Reset();
        GameObject player = Object.Instantiate(Resources.Load<GameObject>("Player/Caster"), _parentTransform);
        player.name = "Player";
        player.transform.localPosition = _isInGame ? _inGamePos : _leaveGamePos;
        float scale = _isInGame ? 0.35f : 1;
        player.transform.localScale = new Vector3(scale, scale, scale);
        PlayerContrl = player.GetComponent<PlayerControl>();
        PlayerContrl.SetEquipment(DataManager.Instance.WeaponId, DataManager.Instance.HelmetId, DataManager.Instance.ShieldId);
    }

    /// <summary>
    /// 重置
    /// </summary>
    private void Reset()
    {
        // Both the component and its GameObject are checked, because Unity objects compare as null
        // once destroyed.
        if (PlayerContrl && PlayerContrl.gameObject)
        {
            Object.Destroy(PlayerContrl.gameObject);
        }
        PlayerContrl = null;
    }

    /// <summary>
    /// 进入退出游戏切换状态
    /// </summary>
    /// <param name="isEnter"></param>
    public void EnterOrExitGame(bool isEnter)
    {
        if (!PlayerContrl)
        {
            return;
        }

        // _isInGame is kept so a player later built by CreatePlayer starts in the same mode.
        _isInGame = isEnter;
        ScalePlayer(_isInGame);
    }

    public void ScalePlayer(bool isEnter)
    {
        PlayerContrl.transform.DOScale(isEnter ? 0.35f : 1, 0.5f);
        PlayerContrl.transform.DOLocalMove(isEnter ? _inGamePos : _leaveGamePos, 0.5f);
    }
}
