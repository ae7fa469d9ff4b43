/*
 * Sets this MeshRenderer's sorting layer and order once in Awake, in edit mode too. An empty layer
 * name keeps the current layer, and field changes apply on the next Awake.
 */
using UnityEngine;

[ExecuteInEditMode]
[RequireComponent(typeof(MeshRenderer))]
public class MeshRendererSortingLayer : MonoBehaviour
{
    public string SortingLayer; //层级名
    public int OrderInLayer; //在层级中的顺序
    
    private MeshRenderer _mr;

    private void Awake()
    {
        _mr = GetComponent<MeshRenderer>();

        //如果有填写SortingLayer的值则对组件赋值
        if (!string.IsNullOrEmpty(SortingLayer))
        {
            _mr.sortingLayerName = SortingLayer;
        }

        //对排序序号赋值
        _mr.sortingOrder = OrderInLayer;
    }
}
