/*
 * Moves the object from pointA to reach pointB after time seconds along a ballistic arc, stepping
 * its own velocity and gravity in FixedUpdate instead of using physics.
 */
using UnityEngine;

public class TestSpeed : MonoBehaviour
{
    public Transform pointA;
    public Transform pointB;
    public float time = 3; 
    public float g = -10;
    private Vector3 speed;
    private Vector3 Gravity;
    private float dTime;
    void Start()
    {
        transform.position = pointA.position;
        // The vertical start speed is dy divided by time, minus g times time over 2, so y returns
        // to pointB's height at time; with dy 0, time 3 and g -10, that gives 15.
        speed = new Vector3(
            (pointB.position.x - pointA.position.x) / time,
            (pointB.position.y - pointA.position.y) / time - 0.5f * g * time,
            (pointB.position.z - pointA.position.z) / time);
        Gravity = Vector3.zero;
    }

    private void FixedUpdate()
    {
        // Gravity's accumulated downward velocity grows with elapsed fixed time and is added on
        // top of the constant launch velocity.
        Gravity.y = g * (dTime += Time.fixedDeltaTime);
        transform.Translate(speed * Time.fixedDeltaTime);
        transform.Translate(Gravity * Time.fixedDeltaTime);
    }
}
