/*
 * Once at Start, adds half of AdjustScreenControl's OffsetWidthHalf to this object's local x,
 * keeping y.
 */
using UnityEngine;
using UnityEngine.UI;

public class AdjustLeftMountain : MonoBehaviour
{
    void Start()
    {
        var pos = transform.localPosition;
        transform.localPosition = new Vector3(pos.x + AdjustScreenControl.Instance.OffsetWidthHalf / 2,
            pos.y);
    }
}
