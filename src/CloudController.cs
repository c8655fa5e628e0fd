using UnityEngine;

public class CloudController : MonoBehaviour
{
    public float speed;

    private Animator animator;
    public static bool cloudPopped;
    private bool popped;
    public AudioClip poppedSE;
    private AudioSource aud;
    private PlayerController playerControllerComponentScript;

    // Start is called before the first frame update
    void Start()
    {
        animator = this.GetComponent<Animator>();
        aud = GetComponent<AudioSource>();

        GameObject playerObject = GameObject.FindGameObjectWithTag("Player");

        if (playerObject)
        {
            playerControllerComponentScript = playerObject.GetComponent<PlayerController>();
        }
        else
        {
            print("fucking error!!!! where the fuck is the player?!!!");
        }
    }

    // Update is called once per frame
    void Update()
    {
        this.transform.Translate(0, Time.deltaTime * speed, 0);
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        // After the player has been hit, clouds no longer react.
        if (playerControllerComponentScript.playerTouchedEnemy)
        {
            return;
        }

        // After a cloud pops, its own next trigger only resets its flag and the shared one that
        // droppings read.
        if (popped)
        {
            popped = cloudPopped = false;
            return;
        }

        if (other.gameObject.tag == "Enemy")
        {
            cloudPopped = popped = true;

            aud.PlayOneShot(poppedSE);
            animator.SetTrigger("Explosion");
            animator.speed = 0.5f;
        }
    }
}
