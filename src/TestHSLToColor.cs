/*
 * Holds three inspector sliders from 0 to 1 and caches the sprite renderer; it also runs in edit
 * mode.
 */
using UnityEngine;

[RequireComponent(typeof(SpriteRenderer))]
[ExecuteInEditMode]
public class TestHSLToColor : MonoBehaviour
{
    [Range(0.0f, 1.0f)] public float H = 1.0f;
    [Range(0.0f, 1.0f)] public float S = 0f;
    [Range(0.0f, 1.0f)] public float V = 1.0f;

    private SpriteRenderer _sr;

    private void Awake()
    {
        _sr = GetComponent<SpriteRenderer>();
    }
}
