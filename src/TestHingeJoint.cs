/*
 * Pushes the Rigidbody2D to the right once at Start and logs its velocity every frame, logging the
 * time as an error whenever the body moves downward.
 */
using UnityEngine;

public class TestHingeJoint : MonoBehaviour
{
    public float Force = 100;

    private void Start()
    {
        GetComponent<Rigidbody2D>().AddForce(Vector2.right * Force);

        Debug.Log(GetComponent<Rigidbody2D>().velocity);
    }

    private void Update()
    {
        Debug.Log(GetComponent<Rigidbody2D>().velocity);

        if (GetComponent<Rigidbody2D>().velocity.y < 0)
        {
            Debug.LogError(Time.time);
        }
    }
}
