/*
 * Drives a 2D car through its Rigidbody2D. A timed countdown sets start, and only then does Update
 * move the car. Each frame the car gets a default upward velocity, which arrow keys or the
 * steering flags set by rightyes/leftyes/no can override. Releasing a turn key eases the tilt back
 * to upright. Touching an object whose name contains "win" schedules the next scene. Any other hit
 * before a win stops control, spins the car and reloads the scene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class carmv : MonoBehaviour {
    public Vector2 off = new Vector2(0f, 35f);
    public Rigidbody2D rb;
    /// <summary>
    /// ryes and lyes keep steering active every frame after a public steering method runs, until no
    /// clears them.
    /// </summary>
    private bool up, ryes, lyes, noyes;
    public Transform cam;
    private Vector3 carrot;
    public GameObject carset;
    public AudioClip ac,carcrash;
    /// <summary>
    /// adj and adj1 request easing the tilt back after a right or left turn ends; wongame blocks
    /// crash handling once the goal is hit.
    /// </summary>
    private bool adj, wongame;
    private bool adj1;
    private bool accident, start;
    private float dis;
    private float speed;
    private bool crashsh=false;
    private float sp;
    private AudioSource asc;
    public Transform one, two, three, win;
	// Use this for initialization
	void Start () {
        carrot = rb.transform.eulerAngles;
        ryes = lyes = noyes= false;
        asc = GetComponent<AudioSource>();
        wongame = false;

        win.GetComponent<BoxCollider2D>().enabled = true;

        // Markers appear at 0, 2 and 4 seconds with a tick sound, and control begins at 6 seconds.
        Invoke("onesh", 0f);
        Invoke("twosh", 2f);
        Invoke("threesh", 4f);
        Invoke("go", 6f); //go
    }
    void Update()
    {

        // The camera keeps fixed x and z and sits 12 units above the car.
        cam.position = new Vector3(0.27f, rb.position.y + 12f, -36f);
        if (!accident && start)
        {
            // Later assignments in this block overwrite this default, so the last branch that runs
            // decides the frame's velocity.
            rb.velocity = off;
            if (adj)
            {
                // LerpAngle takes the shortest way, so 360 and 0 are the same upright target; each
                // frame closes about deltaTime of the gap.
                float zrot = Mathf.LerpAngle(rb.transform.eulerAngles.z, 360f, Time.deltaTime);
                rb.transform.eulerAngles = new Vector3(rb.transform.eulerAngles.x, rb.transform.eulerAngles.y, zrot);

            }
            if (adj1)
            {
                float zrot = Mathf.LerpAngle(rb.transform.eulerAngles.z, 0f, Time.deltaTime);
                rb.transform.eulerAngles = new Vector3(rb.transform.eulerAngles.x, rb.transform.eulerAngles.y, zrot);
            }
            if (ryes)
            {
                rightyes();
            }
            else if (lyes)
            {
                leftyes();
            }

            // GetAxis gives -1 to 1, so this is at most 30 units per second upward.
            float vertical = Input.GetAxis("Vertical") * 30;
            if (Input.GetKey(KeyCode.UpArrow))
            {
                rb.velocity = Vector2.up * vertical;
            }
            if (Input.GetKey(KeyCode.Escape))
            {
                Application.Quit();
            }

            // Velocity drops to a quarter of the axis value, and velzero is scheduled for four
            // seconds later.
            if (Input.GetKeyUp(KeyCode.UpArrow))
            {
                rb.velocity = Vector2.up * vertical / 4f;
                Invoke("velzero", 4f);
            }

            if (Input.GetKey(KeyCode.RightArrow))
            {

                // Each held frame adds 1 degree of clockwise tilt; clearing adj stops the easing
                // from fighting it.
                rb.velocity = new Vector2(15f, rb.velocity.y);
                rb.transform.eulerAngles = new Vector3(rb.transform.eulerAngles.x, rb.transform.eulerAngles.y, rb.transform.eulerAngles.z - 1f);
                adj = false;

            }
            if (Input.GetKeyUp(KeyCode.RightArrow))
            {

                rb.velocity = new Vector2(0f, rb.velocity.y);
                adj = true;

            }
            if (Input.GetKeyUp(KeyCode.LeftArrow))
            {

                rb.velocity = new Vector2(0f, rb.velocity.y);
                adj1 = true;

            }
            if (Input.GetKey(KeyCode.LeftArrow))
            {
                rb.velocity = new Vector2(-15f, rb.velocity.y);
                rb.transform.eulerAngles = new Vector3(rb.transform.eulerAngles.x, rb.transform.eulerAngles.y, rb.transform.eulerAngles.z + 1f);
                adj1 = false;

            }

        }
        else if(start)
        {
            // crashsh limits the crash sound to once; the car then spins 10 degrees per frame
            // until reload.
            if (!crashsh)
            {
                transform.GetComponent<AudioSource>().PlayOneShot(carcrash,1.0f);
                crashsh = true;
            }
            rb.transform.Rotate(0,0,10);
        }
    }

    public void upyes()
    {
        up = true;
    }
    public void upno()
    {
        up = false;
    }
    public void velzero()
    {
        rb.velocity = Vector2.zero;
    }
    public void rightyes()
    {
        rb.velocity = new Vector2(15f, rb.velocity.y);
        rb.transform.eulerAngles = new Vector3(rb.transform.eulerAngles.x, rb.transform.eulerAngles.y, rb.transform.eulerAngles.z - 1f);
        // Clearing both easing flags keeps the upright correction from undoing the turn.
        adj = adj1 = false;
        ryes = true;
    }
    public void no()
    {
        rb.velocity = new Vector2(0f, rb.velocity.y);
        lyes = ryes = false;
        adj = true;
    }
    public void leftyes()
    {
        rb.velocity = new Vector2(-15f, rb.velocity.y);
        rb.transform.eulerAngles = new Vector3(rb.transform.eulerAngles.x, rb.transform.eulerAngles.y, rb.transform.eulerAngles.z + 1f);
        adj = adj1 = false;
        lyes = true;
    }
    public void reload()
    {
        // After a win, a later crash does not restart the level.
        if (!wongame)
            SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }

    public void nscene()
    {
        // The checks run in sequence against the active scene name: s1 to s2, s2 to s3, s3 to
        // homescreen.
        if (SceneManager.GetActiveScene().name == "s1")
        {
            SceneManager.LoadScene("s2");
        }
        if (SceneManager.GetActiveScene().name == "s2")
        {
            SceneManager.LoadScene("s3");
        }
        if (SceneManager.GetActiveScene().name == "s3")
        {
            SceneManager.LoadScene("homescreen");
        }
    }
    private void OnCollisionEnter2D(Collision2D other)
    {
        // Any object whose name contains "win" counts as the goal.
        if (other.transform.name.Contains("win"))
        {
            print("won");
            Invoke("nscene", 1f);
            wongame = true;
        }
        else if (!wongame)
        {
            print("collision");
            accident = true;
            Invoke("reload", 3f);
        }
    }
    public void onesh()
    {
        one.gameObject.SetActive(true);
        transform.GetComponent<AudioSource>().PlayOneShot(ac,0.3f);
    }
    public void twosh()
    {
        two.gameObject.SetActive(true);
        one.gameObject.SetActive(false);
        transform.GetComponent<AudioSource>().PlayOneShot(ac, 0.3f);
    }
    public void threesh()
    {
        two.gameObject.SetActive(false);
        three.gameObject.SetActive(true);
        transform.GetComponent<AudioSource>().PlayOneShot(ac, 0.3f);

    }
    public void go()
    {
        three.gameObject.SetActive(false);
        start = true;
        asc.Play();
        asc.loop = true;
    }

}
