/*
 * Animates marker points along a path. SetPosition supplies the path and restarts the timer when
 * the point count changes. Update slides marker i from point i to point i+1, repeating every half
 * second, and hides markers past the last segment.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 线条控制
/// </summary>
public class LineControl : MonoBehaviour
{
    /// <summary>
    /// 点
    /// </summary>
    public Transform[] PointTransArray;
    private List<Vector3> _posList;
    /// <summary>
    /// 当前改变的时刻
    /// </summary>
    private float _changeTime;
    /// <summary>
    /// 总数
    /// </summary>
    private int _count = -1;

    /// <summary>
    /// 设置箭头点
    /// </summary>
    /// <param name="posList"></param>
    public void SetPosition(List<Vector3> posList)
    {
        if (_count != posList.Count)
        {
            _changeTime = Time.time;
            _count = posList.Count;
        }
        _posList = posList;
    }

    void Update()
    {
        // _count starts at -1, so nothing runs before SetPosition; an empty list also stops here.
        if (_count <= 0)
        {
            return;
        }

        int len = _posList.Count - 1;
        // Time since the last count change, times 2, with the whole part dropped, gives a 0..1
        // fraction; e.g. 0.8 s gives 1.6, so 0.6.
        float percent = (Time.time - _changeTime) * 2.0f;
        percent -= (int)percent;
        // A path of n points has n-1 segments, so markers from index n-1 on are hidden; a
        // one-point path hides them all.
        for (int i = 0, len2 = PointTransArray.Length; i < len2; i++)
        {
            if (i < len)
            {
                PointTransArray[i].position = Vector3.Lerp(_posList[i], _posList[i + 1], percent);
                PointTransArray[i].gameObject.SetActive(true);
            }
            else
            {
                PointTransArray[i].gameObject.SetActive(false);
            }
        }
    }
}
