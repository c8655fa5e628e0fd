using UnityEngine;

public class PoopController : MonoBehaviour
{
    public float speed;


    // Start is called before the first frame update
    void Start()
    {
        
    }

    private void FixedUpdate()
    {

        this.transform.Translate(0, Time.deltaTime * speed, 0);

        // While any cloud is popped, droppings fall 200 times faster in the opposite direction of
        // speed.
        if (CloudController.cloudPopped)
        {
            this.transform.Translate(0, Time.deltaTime * -speed * 200, 0);

            //leave a mess w bird droppings
            if(this.transform.position.y < -10)
            {
                Destroy(this.gameObject);
                // The first dropping to drop below y = -10 clears the shared popped flag for all.
                CloudController.cloudPopped = false;
            }
        }
    }
}
