/*
 * Once at Start, adds the full OffsetWidthHalf to local x, twice the shift AdjustLeftMountain
 * applies.
 */
using UnityEngine;
using UnityEngine.UI;

public class AdjustRightMountain : MonoBehaviour
{
    void Start()
    {
        var pos = transform.localPosition;
        transform.localPosition = new Vector3(pos.x + AdjustScreenControl.Instance.OffsetWidthHalf,
            pos.y);
    }
}
