// The start: it does the engine's part for the game's scripts. It builds each scene's objects in code, loads the
// title scene, reads typed commands for keys, on-screen buttons and frames, and prints the screen as text.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// All state is static and shared with Engine, so Start must run before Run or Screen. Calling
/// Start again rebuilds the prefabs and returns to the Opening scene, which the tests use to reset.
/// </summary>
public static class Program
{
    // The methods that the scenes' buttons call.
    static readonly string[] buttons = { "StartButton", "creditButton", "BackToMain", "PlayAgain", "PushRightDown", "PushRightUp", "PushLeftDown", "PushLeftUp", "PushShootDown", "PushShootUp" };

    // Prefabs, out of the scene.
    public static GameObject bee, cloud, poop;

    /// <summary>
    /// Prints the title screen once, then hands each typed line to Run, which prints the screen
    /// again; the loop stops when ReadLine returns null at the end of input.
    /// </summary>
    public static void Main()
    {
        Start();
        Console.WriteLine(Screen());
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            Run(line);
        }
    }

    public static void Start()
    {
        // Prefabs are built first because BuildMain, which runs on each Main load, hands them to
        // the player and the generator.
        bee = Prefab("Bee", "Enemy", 0.4f);
        BeeController beeController = bee.AddComponent<BeeController>();
        beeController.speedMoveUp = 1.5f;
        beeController.beeDieSE = new AudioClip { name = "beeDieSE" };
        bee.AddComponent<Rigidbody2D>();
        bee.AddComponent<Animator>();
        bee.AddComponent<AudioSource>();

        cloud = Prefab("Cloud", "Enemy", 0.6f);
        CloudController cloudController = cloud.AddComponent<CloudController>();
        cloudController.speed = 1;
        cloudController.poppedSE = new AudioClip { name = "poppedSE" };
        cloud.AddComponent<Animator>();
        cloud.AddComponent<AudioSource>();

        poop = Prefab("Poop", "Poop", 0.2f);
        poop.AddComponent<Mover>().speed = 6;
        poop.AddComponent<PoopController>().speed = 1;
        poop.AddComponent<Rigidbody2D>();

        // Each builder runs inside EndFrame after Engine.objects has been cleared, so whatever it
        // makes forms the new scene.
        Engine.scenes["Opening"] = () => Make("OpeningController").AddComponent<OpeningController>();
        Engine.scenes["credit"] = () => Make("CreditController").AddComponent<CreditController>();
        Engine.scenes["GameOver"] = () => Make("GameOverController").AddComponent<GameOverController>();
        Engine.scenes["Clear"] = () => Make("ClearDirector").AddComponent<OpeningController>();
        Engine.scenes["Main"] = BuildMain;
        SceneManager.LoadScene("Opening");
        // LoadScene only marks Opening as pending; this EndFrame clears the old scene's objects,
        // if any, and runs the Opening builder.
        Engine.EndFrame();
    }

    static void BuildMain()
    {
        Make("KillNumber").AddComponent<Text>();
        Make("DisplayFPS").AddComponent<Text>();
        GameObject gauge = Make("BulletGauge");
        gauge.AddComponent<Image>().fillAmount = 1;

        GameDirector director = Make("GameDirector").AddComponent<GameDirector>();
        director.targetKill = 20;
        director.DefaultBulletsAmount = 40;
        director.bulletGauge = gauge;

        GameObject player = Make("Player", "Player", 0.5f);
        // At moveSpeed 0.1 per frame, two frames with RightArrow held put the player at (0.2,
        // 3.5), the screen the last test reads.
        player.transform.position = new Vector3(0, 3.5f, 0);
        PlayerController controller = player.AddComponent<PlayerController>();
        controller.moveSpeed = 0.1f;
        controller.fireRate = 0.3f;
        controller.poop = poop;
        controller.poopSpawn = player.transform;
        controller.screamSE = new AudioClip { name = "screamSE" };
        controller.bulletsLeft = director;
        player.AddComponent<Rigidbody2D>();
        player.AddComponent<Animator>();
        player.AddComponent<AudioSource>();

        EnemyGenerator generator = Make("EnemyGenerator").AddComponent<EnemyGenerator>();
        generator.bee = bee;
        generator.enemies = new[] { bee, cloud };
    }

    /// <summary>
    /// With a radius of 0 or less no CircleCollider2D is added, and Engine's contact step looks
    /// only at those, so such an object never meets another.
    /// </summary>
    static GameObject Make(string name, string tag = "Untagged", float radius = 0)
    {
        GameObject made = new GameObject(name) { tag = tag };
        if (radius > 0)
        {
            made.AddComponent<CircleCollider2D>().radius = radius;
        }
        return made;
    }

    /// <summary>
    /// Taken out of Engine.objects, a prefab gets no frame messages, no contacts and no place on
    /// the screen; only its Instantiate copies join the scene.
    /// </summary>
    static GameObject Prefab(string name, string tag, float radius)
    {
        GameObject prefab = Make(name, tag, radius);
        Engine.objects.Remove(prefab);
        return prefab;
    }

    // "N [KEY ...]" runs N frames with those keys held; a button's method name presses that button.
    public static void Run(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // Only words that name a defined KeyCode count, matched case-sensitively; any other word
        // makes the counts differ, and the line is refused below.
        KeyCode[] keys = words.Skip(1).Where(w => Enum.TryParse(w, out KeyCode key) && Enum.IsDefined(key)).Select(Enum.Parse<KeyCode>).ToArray();
        // A lone button name picks the first script on a live object that has a public method of
        // that name; if none has it, target stays null.
        MonoBehaviour target = words.Length == 1 && buttons.Contains(words[0])
            ? Engine.objects.Where(g => g).SelectMany(g => g.GetComponents<MonoBehaviour>()).FirstOrDefault(s => s.GetType().GetMethod(words[0]) != null)
            : null;
        // For example, "3" runs three frames with nothing held and "0" runs none but still prints
        // the screen, while "-1" or "2 Enter" comes out as not known.
        if (words.Length > 0 && int.TryParse(words[0], out int frames) && frames >= 0 && keys.Length == words.Length - 1)
        {
            for (int i = 0; i < frames; i++)
            {
                Engine.Frame(keys);
            }
        }
        else if (target != null)
        {
            // The method is called with no arguments. EndFrame then applies any scene load or
            // destruction it asked for without running a frame, so Time.time does not advance.
            target.GetType().GetMethod(words[0]).Invoke(target, null);
            Engine.EndFrame();
        }
        else
        {
            Console.WriteLine("not known here: " + line);
        }
        Console.WriteLine(Screen());
    }

    static string Screen()
    {
        // On the title this gives "Opening | OpeningController (0.0, 0.0)". Positions show one
        // decimal and the fill three, in invariant culture, and destroyed objects still in the
        // list are skipped.
        return string.Join(" | ", Engine.objects.Where(g => g).Select(g =>
        {
            Text text = g.GetComponent<Text>();
            Image image = g.GetComponent<Image>();
            return FormattableString.Invariant($"{g.name} ({g.transform.position.x:F1}, {g.transform.position.y:F1})")
                + (text != null ? " \"" + text.text + "\"" : "")
                + (image != null ? FormattableString.Invariant($" fill {image.fillAmount:F3}") : "");
        }).Prepend(Engine.scene));
    }
}
