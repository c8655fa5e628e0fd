using UnityEngine;
using UnityEngine.SceneManagement;

public class GameOverController : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    public void PlayAgain()
    {
        // Reloads the main scene for a fresh run.
        SceneManager.LoadScene("Main");
    }
}
