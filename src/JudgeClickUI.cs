/*
 * Reports whether the first touch, in the frame it began, landed on UI. It checks the event
 * system's pointer test for that finger, then falls back to a raycast through every registered
 * raycaster at the touch position. Any hit returns true. No touch, a later touch phase or no hit
 * returns false, and mouse input is not considered.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using ZALRIZA;

/// <summary>
/// 判定是否点击到UI
/// </summary>
public class JudgeClickUI : Singleton<JudgeClickUI>
{
    // 判定是否单机
    public bool IsClickUI()
    {
        // touchCount 大于0才是单击。或者touches中有会有数组;
        if (Input.touchCount > 0)
        {
            // 判断第一次触碰的状态
            if (Input.GetTouch(0).phase == TouchPhase.Began)
            {
                // 对于EventSystem.current.IsPointerOverGameObject(i),
                // 如果i是手指按下的ID，在单指点击屏幕时，需要判断是否点击到了ui，这样就可以完美判断单击ui还是场景
                if (EventSystem.current.IsPointerOverGameObject(Input.GetTouch(0).fingerId))
                {
                    return true;
                }
                else // 单指有效点击时，使用射线检测
                {
                    Vector2 pos = Input.GetTouch(0).position;
                    //设置并创建点击事件
                    PointerEventData pointerEvent = new PointerEventData(EventSystem.current);

                    //初始化点击事件的位置
                    pointerEvent.position = pos;

                    //创建一个点击投射的返回值（因为在EvnetSystem中，所有的Raycast射线检测的返回值都是RaycastResult）
                    List<RaycastResult> result = new List<RaycastResult>();

                    //开始射线检测
                    EventSystem.current.RaycastAll(pointerEvent, result);

                    //判断射线检测返回值
                    if (result.Count > 0)
                    {
                        // Any result from the registered raycasters counts, whatever the object
                        // hit.
                        return true;
                    }
                }
            }
        }

        return false;
    }
}
