/*
 * Keeps the daily gift schedule. Init loads the rows from Config/dailygift, reads a claim flag for
 * each row from PlayerPrefs, and restores today's claim state only if the saved claim date is
 * today. Claiming takes the first unclaimed row, grants its reward, marks it claimed and saves it,
 * then records today's state and asks StartView to refresh. DailyGiftView is created from a prefab
 * on the first ShowView and reused after that. Init must run before the other members, since the
 * status list and the config list are indexed together.
 */
using System.Collections.Generic;
using UnityEngine;
using ZALRIZA;

public class DailyGiftManager : Singleton<DailyGiftManager>
{
    public List<DailyGiftData> ConfigList { get; } = new List<DailyGiftData>();
    /// <summary>
    /// Holds one entry per config row, in the same order: 0 means unclaimed and 1 means claimed.
    /// </summary>
    public List<int> TakeStatusList { get; } = new List<int>();
    /// <summary>
    /// 0 when nothing was claimed today, 1 after today's gift, and 2 after the next day's gift was
    /// taken early.
    /// </summary>
    public int TakeStatusToday { get; private set; }
    /// <summary>
    /// Caches loaded sprites by id. A resource that fails to load is cached as null as well.
    /// </summary>
    private Dictionary<int, Sprite> _iconSpriteDic = new Dictionary<int, Sprite>();

    private DailyGiftView _view;


    public bool IsAllGiftGot()
    {
        // Also returns true when the list is empty.
        for (int i = 0, len = TakeStatusList.Count; i < len; i++)
        {
            if (TakeStatusList[i] == 0)
                return false;
        }
        return true;
    }

    /// <summary>
    /// 明天可以领到的礼物
    /// </summary>
    public void TakeTomorrowGift()
    {
        // The claim date is not written here, so Init restores state 2 only while the date saved
        // by an earlier TakeTodayGift is still today.
        SelectNearestGift(1);

        TakeStatusToday = 2;
        PlayerPrefs.SetInt("DailyGiftTakeStatusToday", TakeStatusToday);

        StartView.Instance.RefreshDailyGiftActive();
    }

    public void TakeTodayGift(int rate)
    {
        SelectNearestGift(rate);

        TakeStatusToday = 1;
        PlayerPrefs.SetInt("DailyGiftTakeStatusToday", TakeStatusToday);

        var date = System.DateTime.Now;
        // Saved without zero padding as year, month and day joined by commas, which is the form
        // Init splits and compares.
        PlayerPrefs.SetString("DailyGiftTakeDate", date.Year + "," + date.Month + "," + date.Day);

        StartView.Instance.RefreshDailyGiftActive();
    }

    private void SelectNearestGift(int rate)
    {
        // Takes the first row still at 0. If every row is claimed, nothing is given.
        for (int i = 0, len = TakeStatusList.Count; i < len; i++)
        {
            if (TakeStatusList[i] != 0)
                continue;
            GiveGift(i, rate);
            TakeStatusList[i] = 1;
            // The key holds the row index, so the fifth day is saved as DailyGiftTakeStatus4.
            PlayerPrefs.SetInt("DailyGiftTakeStatus" + i, 1);
            break;
        }
    }

    private void GiveGift(int i, int rate)
    {
        var data = ConfigList[i];
        // rate multiplies the reward: a type 1 row with Count 50 and rate 2 adds 100 gold. Type 2
        // opens one weapon box, and types outside 1 to 5 give nothing.
        switch (data.Type)
        {
            case 1:
                DataManager.Instance.ChangeGold(data.Count * rate);
                break;
            case 2:
                var rewardIdList = EquipmentDataManager.Instance.GetWeaponOpenBox(1, rate);
                BoxRewardControl.Instance.Show(rewardIdList, false);
                break;
            case 3:
                EquipmentDataManager.Instance.WeaponAddCount(data.Count, rate);
                // With rate 2, the weapon effect is shown with the count passed twice.
                if (rate == 1)
                    GetEffectManager.Instance.ShowView(GetEffectShowType.Weapon, data.Count);
                else
                    GetEffectManager.Instance.ShowView(GetEffectShowType.Weapon, data.Count, GetEffectShowType.Weapon, data.Count);
                break;
            case 4:
                EquipmentDataManager.Instance.HelmetAddCount(data.Count, rate);
                GetEffectManager.Instance.ShowView(GetEffectShowType.Helmet, data.Count);
                break;
            case 5:
                EquipmentDataManager.Instance.ShieldAddCount(data.Count, rate);
                GetEffectManager.Instance.ShowView(GetEffectShowType.Shield, data.Count);
                break;
        }
    }

    public void Init()
    {
        LoadConfigData();

        for (int i = 0, len = ConfigList.Count; i < len; i++)
        {
            // Missing keys default to 0, so a fresh install starts with every day unclaimed.
            TakeStatusList.Add(PlayerPrefs.GetInt("DailyGiftTakeStatus" + i, 0));
        }

        var date = PlayerPrefs.GetString("DailyGiftTakeDate", string.Empty);
        if (!string.IsNullOrEmpty(date))
        {
            var curDate = System.DateTime.Now;
            var split = date.Split(',');
            // A saved date that does not parse as three integers throws here.
            if (curDate.Year == int.Parse(split[0])
                && curDate.Month == int.Parse(split[1])
                && curDate.Day == int.Parse(split[2]))
            {
                TakeStatusToday = PlayerPrefs.GetInt("DailyGiftTakeStatusToday", 0);
            }
            else
            {
                TakeStatusToday = 0;
            }
        }
        else
        {
            TakeStatusToday = 0;
        }
    }

    private void LoadConfigData()
    {
        var asset = Resources.Load<TextAsset>("Config/dailygift");
        var text = asset.text;
        if (string.IsNullOrEmpty(text))
        {
            Debug.LogError("每日奖励数据为空");
            return;
        }

        var arr = text.Split('\n');
        for (int i = 0, len = arr.Length; i < len; i++)
        {
            var line = arr[i];
            // Lines that start with "--" are comments; blank lines, for example a trailing
            // newline, are skipped.
            if (line.StartsWith("--") || string.IsNullOrWhiteSpace(line))
                continue;
            var lineArr = line.Replace("\r", string.Empty).Trim().Split(',');
            var data = new DailyGiftData()
            {
                Type = int.Parse(lineArr[0]),
                Count = int.Parse(lineArr[1]),
                Img = int.Parse(lineArr[2]),
            };
            ConfigList.Add(data);
        }
    }

    public Sprite GetSpriteById(int id)
    {
        if (!_iconSpriteDic.ContainsKey(id))
        {
            _iconSpriteDic.Add(id, Resources.Load<Sprite>("DailyGift/" + id));
        }
        return _iconSpriteDic[id];
    }

    public void ShowView()
    {
        if (!_view)
        {
            var viewObj = GameObject.Instantiate(Resources.Load<GameObject>("UI/DailyGiftView"), GameObject.Find("UICanvas").transform);
            // Places the view just before the canvas's last child, so that child keeps drawing on
            // top of it.
            viewObj.transform.SetSiblingIndex(viewObj.transform.parent.childCount - 2);
            _view = viewObj.GetComponent<DailyGiftView>();
        }
        _view.Show();
    }
}
