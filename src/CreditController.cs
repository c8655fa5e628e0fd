/*
 * Destroys the object named ClearDirector, then returns to the Opening scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class CreditController : MonoBehaviour
{
    public void BackToMain()
    {
        GameObject.Destroy(GameObject.Find("ClearDirector"));
        SceneManager.LoadScene("Opening"); //title
    }
}
