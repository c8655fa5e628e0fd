/*
 * A bee rises with a jittery sideways drift until a trigger with a "Poop"-tagged collider marks it
 * hit. When hit, it plays a sound, adds a kill through the GameDirector singleton and falls with
 * its death animation until it leaves the screen. Update moves the living bee through its
 * Rigidbody2D, and FixedUpdate moves the hit bee by translation. The beeGotPoop flag decides which
 * of the two acts.
 */
using UnityEngine;

public class BeeController : MonoBehaviour
{

    public float speedMoveUp;
    private float targetManeuver;
    private bool beeGotPoop;
    public int beeKill;
    public AudioClip beeDieSE;

    private AudioSource aud;
    private Animator animator;
    private Rigidbody2D rb2d;
    private PlayerController playerControllerComponentScript;
    private GameDirector gameDirectorComponentScript;

    // Start is called before the first frame update
    void Start()
    {
        animator = this.GetComponent<Animator>();
        rb2d = GetComponent<Rigidbody2D>();
        aud = GetComponent<AudioSource>(); //註冊點在這兒

        if (aud == null)
        {
            print("fukc");
        }

        GameObject playerObject = GameObject.FindGameObjectWithTag("Player");

        if (playerObject)
        {
            playerControllerComponentScript = playerObject.GetComponent<PlayerController>();
        }
        else
        {
            print("where is the fucking player!? by Quabedex");
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (!beeGotPoop)
        {
            // A random target in -10..10 is negated when x is positive; Mathf.Sign gives 1 at x =
            // 0.
            targetManeuver = UnityEngine.Random.Range(-10f, 10f) * -Mathf.Sign(transform.position.x);
            // Horizontal speed changes by at most 100 units per second toward the target, so each
            // frame's new random target only nudges it. Vertical speed stays at speedMoveUp.
            rb2d.velocity = new Vector3(Mathf.MoveTowards(rb2d.velocity.x, targetManeuver, Time.deltaTime * 100), speedMoveUp, 0);
            // Holds the living bee inside x -1.9..1.9 and y -4.3..8; the cap at 8 still lets the y
            // > 7 check below remove it.
            rb2d.position = new Vector3(Mathf.Clamp(rb2d.position.x, -1.9f, 1.9f), Mathf.Clamp(rb2d.position.y, -4.3f, 8.0f), 0);
        }

        // Runs for hit and living bees alike.
        if (this.transform.position.y > 7)
        {
            Destroy(this.gameObject);
            return;
        }
    }

    private void FixedUpdate()
    {
        // A hit bee drops 0.15 units per physics step by transform, and the death trigger is set
        // again on each step.
        if (beeGotPoop)
        {
            this.transform.Translate(0, -0.15f, 0);
            animator.SetTrigger("BeeDieTrigger");
            animator.speed = 1;

            if (this.transform.position.y < -7)
            {
                Destroy(this.gameObject);
            }
        }

    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        // Stops a hit bee from scoring again on later triggers.
        if (beeGotPoop)
        {
            return;
        }

        if (other.gameObject.tag == "Poop")
        {
            aud.PlayOneShot(beeDieSE);
            beeGotPoop = true;

            // score
            beeKill++;
            GameDirector.GetInstance().GotAKill();
        }
    }
}
