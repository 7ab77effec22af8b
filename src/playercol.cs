using UnityEngine;

public class playercol : MonoBehaviour
{
    public bool col;

    private void OnCollisionEnter(Collision other)
    {
        // Hits on objects whose names contain Cube do not count.
        if (!other.transform.name.Contains("Cube"))
        {
            col = true;
        }
    }
}
