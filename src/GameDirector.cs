/*
 * Holds the kill and bullet counts, shows the kills still needed on a Text and loads the Clear
 * scene once the target is reached. Awake publishes the object through a static instance. Bees
 * report kills through GotAKill, and the player checks, spends and displays bullets through the
 * same object.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameDirector : MonoBehaviour
{
    private static GameDirector instance;

    public GameObject kills;
    public GameObject DisplayFps;
    public int totalKills;
    public int targetKill;
    private int numbersToGo;
    public int DefaultBulletsAmount;
    public int bullets;
    public GameObject bulletGauge;

    private void Awake()
    {
        // The most recent Awake wins; GetInstance returns null until one has run.
        instance = this;

        kills = GameObject.Find("KillNumber");
        DisplayFps = GameObject.Find("DisplayFPS");
        numbersToGo = targetKill;
        bullets = DefaultBulletsAmount;

    }

    public static GameDirector GetInstance() // to visit outside this script
    {
        return instance;
    }

    public void GotAKill() // used by BeeController.cs
    {
        totalKills++;
    }

    public void UseBullets() // used by PlayerController.cs
    {
        if (bullets > 0)
        {
            bullets--; //-1
        }

    }

    public int GetBulletsAmount()
    {
        return bullets;
    }

    public void DecreaseBulletGauge()
    {
        // Each shot removes one DefaultBulletsAmount-th of the fill, so with 20 bullets a shot
        // takes 0.05.
        bulletGauge.GetComponent<Image>().fillAmount -= 1f / DefaultBulletsAmount;
    }

    private void Update()
    {
        // Recomputed every frame: for a target of 30 and 32 kills it is -2, which still leads to
        // the Clear load below.
        numbersToGo = targetKill - totalKills;

        kills.GetComponent<Text>().text = numbersToGo.ToString("D1") + " kills to go!";

        //-Clear Scene controller
        if (numbersToGo == 0 || numbersToGo < 0)
        {
            SceneManager.LoadScene("Clear");
        }
    }
}
