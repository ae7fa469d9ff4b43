/*
 * Loads the boss table from the Resources text asset Config/boss into ConfigDataList when Init
 * runs. Each row is split on commas into id, name, hp and type. Calling Init again appends the
 * rows a second time, because the list is not cleared first.
 */
using System.Collections.Generic;
using UnityEngine;
using ZALRIZA;

public class BossDataManager : Singleton<BossDataManager>
{
    public List<BossConfigData> ConfigDataList { get; } = new List<BossConfigData>();

    public void Init()
    {
        var asset = Resources.Load<TextAsset>("Config/boss");
        var text = asset.text;
        if (string.IsNullOrEmpty(text))
        {
            Debug.LogError("BOSS数据为空");
            return;
        }

        var arr = text.Split('\n');
        for (int i = 0, len = arr.Length; i < len; i++)
        {
            var line = arr[i];
            // Lines that start with "--" and blank lines are skipped. Short lines throw on
            // indexing.
            if (line.StartsWith("--") || string.IsNullOrWhiteSpace(line))
                continue;
            // Removing \r first keeps the last field parseable when the file has CRLF line
            // endings. int.Parse throws on a non-numeric id, hp or type.
            var lineArr = line.Replace("\r", string.Empty).Trim().Split(',');
            var data = new BossConfigData()
            {
                Id = int.Parse(lineArr[0]),
                Name = lineArr[1],
                Hp = int.Parse(lineArr[2]),
                Type = int.Parse(lineArr[3])
            };
            ConfigDataList.Add(data);
        }
    }
}
