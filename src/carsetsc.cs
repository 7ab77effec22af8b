using UnityEngine;

public class carsetsc : MonoBehaviour {

    Vector3 speed;

    public float speedval=7f;
	void Start () {
        // speedval is read only once here, so later changes to it are not applied.
        speed = new Vector3(0, 0, speedval);
    }
	
	// Update is called once per frame
	void Update()
    {
        for (int i = 0; i < transform.childCount; i++)
        {
        }
    }
}
