/*
 * Spawns short-lived popups from prefabs cached once by Init, which must run before any Create
 * call. Gold and score prompts run their own animation and are destroyed after 1.1 seconds. The
 * puzzle prompt pops to 1.3 scale and back before being destroyed after 1.5 seconds.
 */
using UnityEngine;
using DG.Tweening;

public class PromptManager : ZALRIZA.Singleton<PromptManager>
{
    private GameObject _prefabAddGold;//添加金币预设
    private GameObject _prefabAddScore;//添加分数预设
    private GameObject _prefabAddGold2;//添加金币预设2
    private GameObject _prefabPuzzle;//碎片预设

    /// <summary>
    /// 初始化
    /// </summary>
    public void Init()
    {
        _prefabAddGold = Resources.Load<GameObject>("Prompt/AddGold");
        _prefabAddScore = Resources.Load<GameObject>("Prompt/AddScore");
        _prefabAddGold2 = Resources.Load<GameObject>("Prompt/AddGold2");
        _prefabPuzzle = Resources.Load<GameObject>("Prompt/Puzzle");
    }

    /// <summary>
    /// 金币提示
    /// </summary>
    public void CreateAddGold(Transform trans, int gold)
    {
        // Parented under trans, so the local position that AddGoldPrompt.Init sets is relative to
        // that transform.
        var obj = Object.Instantiate(_prefabAddGold, trans);
        obj.GetComponent<AddGoldPrompt>().Init(gold);
        Object.Destroy(obj, 1f + 0.1f);
    }

    /// <summary>
    /// 金币提示(BOSS引导关卡点击时)
    /// </summary>
    public void CreateAddGold2(int gold, Vector3 pos)
    {
        // No parent is given, and the world position is set before Init, so AddGoldPrompt2 rises
        // 30 units from pos.
        var obj = Object.Instantiate(_prefabAddGold2);
        obj.transform.position = pos;
        obj.GetComponent<AddGoldPrompt2>().Init(gold);
        Object.Destroy(obj, 1f + 0.1f);
    }

    /// <summary>
    /// 分数提示
    /// </summary>
    public void CreateAddScore(Vector3 pos, int score, bool isShowTag)
    {
        var obj = Object.Instantiate(_prefabAddScore);
        obj.transform.position = pos;
        obj.GetComponent<AddScorePrompt>().Init(score, isShowTag);
        Object.Destroy(obj, 1f + 0.1f);
    }

    /// <summary>
    /// 碎片提示
    /// </summary>
    public void CreatePuzzle(Transform trans)
    {
        var obj = Object.Instantiate(_prefabPuzzle, trans);
        obj.transform.localPosition = new Vector3(0, 270);
        // Scales up to 1.3 over 0.17 seconds, then back to 1 over another 0.17 seconds, well
        // before the 1.5-second destroy.
        obj.transform.DOScale(1.3f, 0.17f).onComplete = delegate
        {
            obj.transform.DOScale(1f, 0.17f);
        };
        Object.Destroy(obj, 1.5f);
    }
}
