/*
 * Moves the player sideways from keys or held on-screen buttons and fires droppings at a limited
 * rate while the GameDirector has bullets. Once an enemy touches the player, it plays a falling
 * death. The Push*Down/Up methods only set flags, and FixedUpdate reads them on each physics step.
 * The fall ends by loading the GameOver scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class PlayerController : MonoBehaviour
{
    private Rigidbody2D rb2d;
    private Animator animator;
    public float moveSpeed;
    public float fireRate;
    /// <summary>
    /// A Time.time value; shots are allowed only after it, and ShootButtonDown sets it.
    /// </summary>
    public float nextFire;
    public GameObject poop;
    public Transform poopSpawn;
    public AudioClip screamSE;
    private AudioSource aud;
    public bool playerTouchedEnemy;
    bool pushRight, pushLeft, pushShoot;
    /// <summary>
    /// Assigned outside this script; FixedUpdate uses it only while the shoot flag is set.
    /// </summary>
    public GameDirector bulletsLeft; //control the amount of bullets

    // Start is called before the first frame update
    void Start()
    {
        rb2d = GetComponent<Rigidbody2D>();
        animator = this.GetComponent<Animator>();
        aud = GetComponent<AudioSource>();

    }

    public void PushRightDown()
    {
        pushRight = true;
    }

    public void PushRightUp()
    {
        pushRight = false;
    }

    public void PushLeftDown()
    {
        pushLeft = true;
    }

    public void PushLeftUp()
    {
        pushLeft = false;
    }

    public void PushShootDown()
    {
        pushShoot = true;
    }

    public void PushShootUp()
    {
        pushShoot = false;
    }

    public void moveRight()
    {
        this.transform.Translate(moveSpeed, 0, 0);
        animator.SetTrigger("SlideTrigger");
        animator.speed = 1;
    }

    public void moveLeft()
    {
        this.transform.Translate(-moveSpeed, 0, 0);
        animator.SetTrigger("SlideTrigger");
        animator.speed = 1;
    }

    public void ShootButtonDown()
    {
        // Sets the cooldown before spawning, so the fireRate gap counts from this shot. It checks
        // no bullets itself; FixedUpdate does that before calling it.
        nextFire = Time.time + fireRate;
        Instantiate(poop, poopSpawn.position, poopSpawn.rotation);

        animator.SetTrigger("PoopTrigger");
        animator.speed = 1;
    }

 
    private void OnTriggerEnter2D(Collider2D other)
    {
        if (playerTouchedEnemy)
        {
            return;
        }

        if (other.gameObject.tag == "Enemy")
        {
            playerTouchedEnemy = true;

            aud.PlayOneShot(screamSE);
        }
    }

    private void FixedUpdate()
    {
        // Freezes the animation on every step by default, and any movement branch below sets the
        // speed back to 1.
        animator.SetTrigger("SlideTrigger");
        animator.speed = 0;

        // Clamps x to -2..2 before this step's moves, so those moves are pulled back on the next
        // step.
        transform.position = new Vector2(Mathf.Clamp(transform.position.x, -2f, 2f), transform.position.y);

        // Right keys win over left keys. The button flags below add to the key moves, so a key and
        // a button held together move twice per step.
        if (Input.GetKey(KeyCode.RightArrow) || Input.GetKey(KeyCode.D))
        {
            this.transform.Translate(moveSpeed, 0, 0);

            animator.SetTrigger("SlideTrigger");
            animator.speed = 1;
        }
        else
        if (Input.GetKey(KeyCode.LeftArrow) || Input.GetKey(KeyCode.A))
        {
            this.transform.Translate(-moveSpeed, 0, 0);

            animator.SetTrigger("SlideTrigger");
            animator.speed = 1;
        }

        if(pushRight == true)
        {
            this.transform.Translate(moveSpeed, 0, 0);

            animator.SetTrigger("SlideTrigger");
            animator.speed = 1;
        }
        if(pushLeft == true)
        {
            this.transform.Translate(-moveSpeed, 0, 0);

            animator.SetTrigger("SlideTrigger");
            animator.speed = 1;
        }

        if(pushShoot == true)
        {
            // A shot needs the button held, the cooldown passed and at least one bullet; the count
            // and the gauge then drop by one.
            if (Time.time > nextFire)
            {
                if (bulletsLeft.GetBulletsAmount() >= 1)
                {
                    this.ShootButtonDown();
                    bulletsLeft.UseBullets();
                    bulletsLeft.DecreaseBulletGauge();
                }
            }
        }

        // Movement input still applies during the fall of 0.1 units per step.
        if(playerTouchedEnemy)
        {
            animator.SetTrigger("DieTrigger");
            animator.speed = 1;
            this.transform.Translate(0, -0.1f, 0);

            if (this.transform.position.y < -7)
            {
                Destroy(this.gameObject);
                SceneManager.LoadScene("GameOver");
            }
        }
    }
}
