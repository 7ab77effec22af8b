/*
 * Moves a 3D body along z at speedval each physics step, holding its starting rotation. Once it or
 * the player's playercol reports a collision, it stops, drops its spin and falls under gravity.
 */
using UnityEngine;

public class carsetcol : MonoBehaviour
{

    Vector3 speed;


    private bool col;

    public Transform player;
    private Vector3 rot;
    public float speedval = 7f;
    void Start()
    {
        // speedval is read only here, so changing it after Start has no effect.
        speed = new Vector3(0, 0, speedval);
        rot = transform.eulerAngles;
    }

    void FixedUpdate()
    {
        if (!player.GetComponent<playercol>().col && !col)
        {
            GetComponent<Rigidbody>().velocity = speed;
            transform.eulerAngles = rot;
        }
        else
        {
            GetComponent<Rigidbody>().velocity = Vector3.zero;
            GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
            GetComponent<Rigidbody>().useGravity = true;
        }
    }
    private void OnCollisionEnter(Collision other)
    {
        // Objects named with "Cube" are ignored; col is never cleared.
        if (!other.transform.name.Contains("Cube"))
        {
            col = true;
        }
    }
}
