/*
 * Once at Start, lowers this object's local y by AdjustScreenControl's OffsetHeightHalf, keeping x
 * unchanged.
 */
using UnityEngine;
using UnityEngine.UI;

public class AdjustBgDown : MonoBehaviour
{
    void Start()
    {
        var pos = transform.localPosition;
        transform.localPosition = new Vector3(pos.x,
            pos.y - AdjustScreenControl.Instance.OffsetHeightHalf);
    }
}
