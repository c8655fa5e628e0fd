/*
 * Spawns an enemy at the bottom of the screen each time a timer passes a span that shortens as the
 * GameDirector's kill count rises. Up to 15 kills, each spawn is a bee; after that, a random
 * prefab from enemies is spawned. The director is looked up once by name in Start and read every
 * frame.
 */
using UnityEngine;

public class EnemyGenerator : MonoBehaviour
{

    public GameObject[] enemies;
    public GameObject bee;
    public float delta = 0;
    private float span = 1f; 

    GameDirector gameDirectorComponentScript;

    private GameObject enemy;


    // Start is called before the first frame update
    void Start()
    {
        GameObject directorObject = GameObject.Find("GameDirector");
        if(directorObject)
        {
            gameDirectorComponentScript = directorObject.GetComponent<GameDirector>();
        }
        else
        {
            print("where is the fucking GameDirecrtor!?!!?");
        }
    }

    // Update is called once per frame
    void Update()
    {

        // Span by kills: 0-9 gives 0.7 s, 10-19 gives 0.5, 20-29 gives 0.4 and 30-39 gives 0.3.
        // From 40 up, the last value is kept, and the initial 1 s is replaced on the first frame.
        if (gameDirectorComponentScript.totalKills < 10)
        {
            span = 0.7f;
        }
        else if (gameDirectorComponentScript.totalKills >= 10 && gameDirectorComponentScript.totalKills < 20)
        {
            span = 0.5f;
        }
        else if (gameDirectorComponentScript.totalKills >= 20 && gameDirectorComponentScript.totalKills < 30)
        {
            span = 0.4f;
        }
        else if (gameDirectorComponentScript.totalKills >= 30 && gameDirectorComponentScript.totalKills < 40)
        {
            span = 0.3f;
        }


        // Picked every frame but used only when the second spawn branch runs.
        enemy = enemies[Random.Range(0, enemies.Length)];
        delta += Time.deltaTime;

        // The two branches split at 15 kills, so at most one spawns per frame, and each resets
        // delta. Example: at 12 kills the span is 0.5, so about two bees appear per second.
        if (delta > span && gameDirectorComponentScript.totalKills <= 15)
        {
            delta = 0;
            GameObject cloneEnemyBee = Instantiate(bee);
            // The integer Random.Range excludes its maximum, so x is -2, -1, 0 or 1; a bee's clamp
            // then lifts y -5 to -4.3.
            cloneEnemyBee.transform.position = new Vector3(Random.Range(-2, 2), -5, 0);
        }

        if (delta > span && gameDirectorComponentScript.totalKills > 15)
        {
            delta = 0;
            GameObject cloneEnemy = Instantiate(enemy);
            cloneEnemy.transform.position = new Vector3(Random.Range(-2, 2), -5, 0);
        }
    }
}
