/*
 * Scrolls this object along world x at SpeedX units per second, moving it back by 2048 once it
 * passes x 2048.
 */
using UnityEngine;

public class CloudMove : MonoBehaviour
{
    public float SpeedX = 100f;

    private Vector3 _pos;

    void Start()
    {
        _pos = transform.position;
    }

    void Update()
    {
        _pos.x += Time.deltaTime * SpeedX;
        if (_pos.x > 2048)
        {
            _pos.x -= 2048f;
        }
        transform.position = _pos;
    }
}
