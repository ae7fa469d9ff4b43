/*
 * Sort gives the renderers consecutive orders from startOrder, for example 10, 11 and 12 for
 * three, so later entries draw on top.
 */
using UnityEngine;

public class RendererListOrderInLayer : MonoBehaviour
{
    public Renderer[] RendererArray; // 排序数组

    public void Sort(int startOrder)
    {
        int loopCount = RendererArray.Length;
        for (int i = 0; i < loopCount; i++)
        {
            RendererArray[i].sortingOrder = startOrder + i;
        }
    }
}
