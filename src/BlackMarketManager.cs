/*
 * Keeps the black market's config table, its five-item offer list and the time of the last
 * refresh. Init loads the config from a Resources text file and restores the refresh time and
 * offer list from PlayerPrefs. ShowView rerolls the offers when the 30-minute window has passed or
 * the list is empty, then creates the view on first use and passes it the list and refresh time.
 * Offers are drawn by weight without repeats, and each change is written back to PlayerPrefs as
 * JSON.
 */
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using UnityEngine;
using ZALRIZA;

public class BlackMarketManager : Singleton<BlackMarketManager>
{
    /// <summary>
    /// Refresh window in seconds; 1800 is 30 minutes.
    /// </summary>
    public const int IntervalRefreshTime = 1800;

    public Dictionary<int, BlackMarketData> ConfigDic { get; } = new();

    public BlackMarketShowSaveData ShowSaveData { get; private set; }

    /// <summary>
    /// Stored as DateTime ticks, 10,000,000 per second; it stays 0 until a time has been saved.
    /// </summary>
    private long _lastRefreshTime;

    private BlackMarketView _view;

    private Dictionary<int, Sprite> _iconSpriteDic = new();

    public void Init()
    {
        LoadConfigData();

        var refreshTimeStr = PlayerPrefs.GetString("BlackMarketRefreshTime", string.Empty);
        if (!string.IsNullOrEmpty(refreshTimeStr))
        {
            _lastRefreshTime = long.Parse(refreshTimeStr);
        }

        var showDataStr = PlayerPrefs.GetString("BlackMarketShowData", string.Empty);
        if (!string.IsNullOrEmpty(showDataStr))
        {
            ShowSaveData = JsonUtility.FromJson<BlackMarketShowSaveData>(showDataStr);
        }
        else
        {
            ShowSaveData = new BlackMarketShowSaveData
            {
                DataList = new List<BlackMarketShowData>()
            };
        }
    }

    private void LoadConfigData()
    {
        var textAsset = Resources.Load<TextAsset>("Config/blackmarket");
        var text = textAsset.text;
        if (string.IsNullOrEmpty(text))
        {
            Debug.LogError("黑市商店数据为空");
            return;
        }

        // Each line reads: id, type, count, weight, gold, rate, money. Lines starting with "--"
        // are comments; blank lines, such as a trailing newline, are skipped.
        var lines = text.Split('\n');
        for (int i = 0, imax = lines.Length; i < imax; i++)
        {
            if (lines[i].StartsWith("--") || string.IsNullOrWhiteSpace(lines[i]))
            {
                continue;
            }

            // A duplicate id throws on Add.
            var values = lines[i].Replace("\r", string.Empty).Trim().Split(',');
            var data = new BlackMarketData
            {
                Id = int.Parse(values[0]),
                Type = int.Parse(values[1]),
                Count = int.Parse(values[2]),
                Weight = int.Parse(values[3]),
                Gold = int.Parse(values[4]),
                Rate = int.Parse(values[5]),
                Money = float.Parse(values[6], CultureInfo.InvariantCulture),
            };
            ConfigDic.Add(data.Id, data);
        }
    }

    public void ShowView()
    {
        var curTime = System.DateTime.Now.Ticks;
        var intervalTime = (curTime - _lastRefreshTime) / System.TimeSpan.TicksPerSecond;
        if (intervalTime > IntervalRefreshTime || ShowSaveData.DataList.Count == 0)
        {
            RefreshShowData();
        }

        DoShowView();
    }

    /// <summary>
    /// With isUseCurTime false, the next window stays on the old 30-minute grid: a saved time T and
    /// now at T+4000 s give intervalTime 4000, and 4000 % 1800 = 400, so _lastRefreshTime becomes
    /// now minus 400 s, which is T+3600 s. An empty list, or isUseCurTime true, restarts the window
    /// at now.
    /// </summary>
    public void RefreshShowData(bool isUseCurTime = false)
    {
        if (!isUseCurTime)
        {
            var curTime = System.DateTime.Now.Ticks;
            var intervalTime = (curTime - _lastRefreshTime) / System.TimeSpan.TicksPerSecond;
            if (ShowSaveData.DataList.Count > 0)
            {
                _lastRefreshTime = curTime - intervalTime % IntervalRefreshTime * System.TimeSpan.TicksPerSecond;
            }
            else
            {
                _lastRefreshTime = curTime;
            }
        }
        else
        {
            _lastRefreshTime = System.DateTime.Now.Ticks;
        }

        PlayerPrefs.SetString("BlackMarketRefreshTime", _lastRefreshTime.ToString());

        ShowSaveData.DataList.Clear();
        var idList = new List<int>();
        // Draws five distinct ids, because idList excludes the ones already chosen, so ConfigDic
        // needs at least five eligible entries.
        for (int i = 0; i < 5; i++)
        {
            var id = GetShowDataId(idList);
            idList.Add(id);
            // Rate is a percent chance of BuyType 0: with Rate 30, rolls 0 to 29 out of 0 to 99
            // give 0, which BlackMarketCell shows as a gold price, and the rest give 1, an ad.
            ShowSaveData.DataList.Add(new BlackMarketShowData
            {
                Id = id,
                BuyStatus = 0,
                BuyType = UnityEngine.Random.Range(0, 100) < ConfigDic[id].Rate ? 0 : 1,
            });
        }

        SaveShowData();
    }

    private int GetShowDataId(ICollection<int> idList)
    {
        var list = new List<BlackMarketData>();
        int weightNum = 0;
        foreach (var data in ConfigDic.Values)
        {
            // Skips ids already chosen and, once ads are removed, every Type 5 item.
            if (idList.Contains(data.Id) || (data.Type == 5 && ShopDataManager.Instance.IsRemovedAds))
            {
                continue;
            }

            weightNum += data.Weight;
            list.Add(data);
        }

        // Weighted pick: weights 10, 30 and 60 give a roll from 0 to 99, and a roll of 35 falls in
        // [10, 40), choosing the second entry.
        var randomNum = Random.Range(0, weightNum);
        var weightStart = 0;
        for (int i = 0, imax = list.Count; i < imax; i++)
        {
            var weightEnd = weightStart + list[i].Weight;
            if (randomNum >= weightStart && randomNum < weightEnd)
            {
                return list[i].Id;
            }

            weightStart = weightEnd;
        }

        // Reached only when no range matched, such as when all weights are 0 and Random.Range(0,
        // 0) returns 0.
        return list[0].Id;
    }

    public void SaveShowData()
    {
        PlayerPrefs.SetString("BlackMarketShowData", JsonUtility.ToJson(ShowSaveData));
    }

    public Sprite GetSpriteById(int id)
    {
        // Each sprite is loaded once and then served from the cache.
        if (!_iconSpriteDic.ContainsKey(id))
        {
            _iconSpriteDic.Add(id, Resources.Load<Sprite>("BlackMarket/" + id));
        }

        return _iconSpriteDic[id];
    }

    private void DoShowView()
    {
        if (!_view)
        {
            var viewRes = Resources.Load<GameObject>("UI/BlackMarketView");
            var viewObj = GameObject.Instantiate(viewRes, GameObject.Find("UICanvas").transform);
            // Places the new view second from the end among UICanvas's children, so the last child
            // stays drawn above it.
            viewObj.transform.SetSiblingIndex(viewObj.transform.parent.childCount - 2);
            _view = viewObj.GetComponent<BlackMarketView>();
        }

        _view.Show(ShowSaveData.DataList, _lastRefreshTime);
    }
}

public class BlackMarketData
{
    public int Id;
    public int Type;
    public int Count;
    public int Weight;
    public int Gold;
    public int Rate;
    public float Money;

    /// <summary>
    /// Copies every field, so BlackMarketCell can keep a snapshot separate from the shared config
    /// entry.
    /// </summary>
    public void CloneData(BlackMarketData data)
    {
        Id = data.Id;
        Type = data.Type;
        Count = data.Count;
        Weight = data.Weight;
        Gold = data.Gold;
        Rate = data.Rate;
        Money = data.Money;
    }
}

/// <summary>
/// Serializable so JsonUtility can save and restore it in PlayerPrefs.
/// </summary>
[System.Serializable]
public class BlackMarketShowData
{
    public int Id;
    public int BuyStatus;
    public int BuyType;
}

[System.Serializable]
public class BlackMarketShowSaveData
{
    public List<BlackMarketShowData> DataList;
}
