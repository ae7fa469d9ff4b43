/*
 * Counts frames and, once at least 0.01 s of unscaled real time has passed, divides the count by
 * the elapsed time. At 60 fps each frame lasts about 0.0167 s, so the rate is recomputed every
 * frame as about 1 / 0.0167 = 60. OnGUI draws the value in red at (50, 10).
 */
using UnityEngine;

/// <summary>
/// 显示帧率UI
/// </summary>
public class ShowFrame : MonoBehaviour
{
    private float m_LastUpdateShowTime;
    private float m_UpdateShowDeltaTime = 0.01f;
    private int m_FrameUpdate = 0;
    private float m_FPS = 0;

    private void Awake()
    {
    }

    private void Start()
    {
        m_LastUpdateShowTime = Time.realtimeSinceStartup;
    }

    private void Update()
    {
        m_FrameUpdate++;

        if (Time.realtimeSinceStartup - m_LastUpdateShowTime >= m_UpdateShowDeltaTime)
        {
            m_FPS = m_FrameUpdate / (Time.realtimeSinceStartup - m_LastUpdateShowTime);

            m_FrameUpdate = 0;
            m_LastUpdateShowTime = Time.realtimeSinceStartup;
        }
    }


    void OnGUI()
    {
        GUIStyle style = new GUIStyle();
        style.normal.background = null;
        style.normal.textColor = Color.red;
        style.fontSize = 40;
        GUI.Label(new Rect(50, 10, 100, 100), "FPS: " + m_FPS, style);
    }
}
