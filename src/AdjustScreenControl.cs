using UnityEngine;

/// <summary>
/// Canvas size for the current screen: the 1920x1080 reference, grown on one axis to match the
/// screen's aspect. Init must run before anything reads the sizes.
/// </summary>
public class AdjustScreenControl : MonoBehaviour
{
    public static AdjustScreenControl Instance { get; private set; }

    /// <summary>
    /// Canvas width and height in reference units; at least 1920x1080.
    /// </summary>
    public static float TrueWidth { get; private set; }
    public static float TrueHeight { get; private set; }

    /// <summary>
    /// Half of how far the canvas exceeds the reference on each axis.
    /// </summary>
    public float OffsetWidthHalf { get; private set; }
    public float OffsetHeightHalf { get; private set; }

    private const float _ReferenceWidth = 1920f;
    private const float _ReferenceHeight = 1080f;

    public void Init()
    {
        Instance = this;
        // The canvas scales by the smaller ratio, so the reference fits and the other axis grows.
        float scale = Mathf.Min(Screen.width / _ReferenceWidth, Screen.height / _ReferenceHeight);
        TrueWidth = Screen.width / scale;
        TrueHeight = Screen.height / scale;
        OffsetWidthHalf = (TrueWidth - _ReferenceWidth) / 2;
        OffsetHeightHalf = (TrueHeight - _ReferenceHeight) / 2;
    }
}
