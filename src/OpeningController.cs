/*
 * Title screen: the start button or holding Return loads Main, and the credit button loads the
 * credit scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class OpeningController : MonoBehaviour
{
    public void StartButton()
    {
        SceneManager.LoadScene("Main");
    }

    public void creditButton()
    {
        SceneManager.LoadScene("credit");
    }

    private void FixedUpdate()
    {
        if (Input.GetKey(KeyCode.Return))
        {
            SceneManager.LoadScene("Main");
        }
    }

}
