/*
 * Plays the game through Program.Run with the same commands a player types, then reads the live
 * scene through Engine, GameObject lookups and the captured console output. xUnit builds a fresh
 * instance for each test, and its constructor resets the static pop flag and calls Program.Start,
 * so every test begins on the title with new prefabs. Spawn copies a prefab into the scene now
 * loaded, where the copy takes part from the next frame. MainWithoutWaves leaves only the enemies
 * a test adds itself.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// One class, so the tests run one at a time: the engine's state is static.
public class GameTests
{
    readonly StringWriter output = new StringWriter();

    public GameTests()
    {
        Console.SetOut(output);
        // The flag is static and outlives a scene load, so a value set by one test would carry
        // into the next.
        CloudController.cloudPopped = false;
        Program.Start();
    }

    static void Run(params string[] commands) => Array.ForEach(commands, Program.Run);

    static GameObject Spawn(GameObject prefab, float x, float y) => GameObject.Instantiate(prefab, new Vector3(x, y, 0), new Quaternion());

    static T Script<T>(string name) => GameObject.Find(name).GetComponent<T>();

    // Main without its enemy waves, so that only the objects a test puts there meet.
    static void MainWithoutWaves()
    {
        Run("StartButton");
        // Destroy only marks the generator: it gets no more messages and leaves Engine.objects at
        // the next EndFrame.
        GameObject.Destroy(GameObject.Find("EnemyGenerator"));
    }

    /// <summary>
    /// The argument is a regular expression, counted over all output since the constructor, screens
    /// included.
    /// </summary>
    int Said(string line) => Regex.Matches(output.ToString(), line).Count;

    [Fact]
    public void TitleStartsWithEnterOrStartAndOpensCredits()
    {
        Assert.Equal("Opening", Engine.scene);
        // One frame with Return held on the title is expected to load Main; Start then returns to
        // the title for the next button.
        Run("1 Return");
        Assert.Equal("Main", Engine.scene);
        Program.Start();
        Run("StartButton");
        Assert.Equal("Main", Engine.scene);
        Program.Start();
        Run("creditButton");
        Assert.Equal("credit", Engine.scene);
    }

    [Fact]
    public void CreditsRemoveTheClearDirectorAndGoBackToTitle()
    {
        Run("creditButton");
        GameObject clearDirector = new GameObject("ClearDirector");
        Run("BackToMain");
        Assert.False(clearDirector);
        Assert.Equal("Opening", Engine.scene);
    }

    [Fact]
    public void PlayAgainStartsMainAfresh()
    {
        // The button loads Main at its EndFrame, so PushShootDown then reaches Main's scripts, and
        // the one frame fires a single shot, taking bullets from 40 to 39.
        Run("StartButton", "PushShootDown", "1");
        GameDirector.GetInstance().GotAKill();
        Assert.Equal(39, GameDirector.GetInstance().bullets);
        SceneManager.LoadScene("GameOver");
        Engine.EndFrame();
        Run("PlayAgain", "1");
        Assert.Equal("Main", Engine.scene);
        Assert.Equal(0, GameDirector.GetInstance().totalKills);
        Assert.Equal(40, GameDirector.GetInstance().bullets);
        Assert.Equal(1, Script<Image>("BulletGauge").fillAmount);
    }

    [Fact]
    public void KeysAndButtonsAddUpAndTheEdgeClampsNextFrame()
    {
        // Worked steps at 0.1 per frame: right gives 0.1, the button and A together give -0.1, and
        // D with LeftArrow cancel out. Then 25 frames with the button and D both held end at 2.2,
        // one 0.2 step past the edge of 2, and a frame with nothing held pulls the player back to
        // 2.
        Run("StartButton", "1 RightArrow");
        Transform player = GameObject.Find("Player").transform;
        Assert.Equal(0.1f, player.position.x, 3);
        Run("PushLeftDown", "1 A");
        Assert.Equal(-0.1f, player.position.x, 3);
        Run("1 D LeftArrow");
        Assert.Equal(-0.1f, player.position.x, 3);
        Run("PushLeftUp", "PushRightDown", "25 D");
        Assert.Equal(2.2f, player.position.x, 3);
        Run("PushRightUp", "1");
        Assert.Equal(2f, player.position.x, 3);
    }

    [Fact]
    public void ShotsTakeABulletAndAGaugeShareEveryFireRateUntilTheBulletsRunOut()
    {
        Run("StartButton", "PushShootDown", "1");
        Assert.NotNull(GameObject.FindGameObjectWithTag("Poop"));
        Assert.Equal(39, GameDirector.GetInstance().bullets);
        // One bullet of 40 gone leaves the gauge at 1 - 1/40 = 0.975.
        Assert.Equal(1 - 1f / 40, Script<Image>("BulletGauge").fillAmount, 5);
        // A fireRate of 0.3 over Time.deltaTime 0.02 is 15 frames, so 14 more frames show no
        // second shot and the next 2 do.
        Run("14");
        Assert.Equal(39, GameDirector.GetInstance().bullets);
        Run("2");
        Assert.Equal(38, GameDirector.GetInstance().bullets);
        // With no bullets, 20 held frames add no dropping, and the gauge stays at two shots'
        // worth.
        GameDirector.GetInstance().bullets = 0;
        Run("20");
        Assert.Equal(2, Engine.objects.Count(g => g.name == "Poop"));
        Assert.Equal(1 - 2f / 40, Script<Image>("BulletGauge").fillAmount, 5);
    }

    [Fact]
    public void DroppingsFallThroughThePlayerAndEndOnContactBelowOrFastAfterAPop()
    {
        MainWithoutWaves();
        // Holding shoot for one frame, then releasing, makes one dropping, found 0.1 below the
        // player's 3.5 after that frame.
        Run("PushShootDown", "1", "PushShootUp", "1");
        GameObject dropping = GameObject.Find("Poop");
        Assert.Equal(3.4f, dropping.transform.position.y, 3);
        Run("100");
        Assert.True(dropping);
        Run("10");
        Assert.False(dropping);

        // Set by hand, the flag is expected to make the next dropping fall fast and to be cleared
        // once that dropping ends.
        CloudController.cloudPopped = true;
        GameObject fast = Spawn(Program.poop, 1.5f, 3.5f);
        Run("3");
        Assert.Equal(-8.8f, fast.transform.position.y, 3);
        Assert.True(CloudController.cloudPopped);
        Run("1");
        Assert.False(fast);
        Assert.False(CloudController.cloudPopped);

        GameObject hitting = Spawn(Program.poop, 0, 0);
        Spawn(Program.bee, 0, 0);
        Run("1");
        Assert.False(hitting);
    }

    [Theory]
    [InlineData(0, 35, "Bee")]
    [InlineData(10, 25, "Bee")]
    [InlineData(20, 20, "Bee Cloud")]
    [InlineData(30, 15, "Bee Cloud")]
    public void EnemiesComeEverySpanByKillsAndAnyKindAfterFifteen(int kills, int frames, string kinds)
    {
        Run("StartButton");
        GameDirector director = Script<GameDirector>("GameDirector");
        // A target of 100 keeps the raised kill counts from clearing the stage while the test
        // waits.
        director.targetKill = 100;
        director.totalKills = kills;
        int waited = 0;
        GameObject enemy;
        while ((enemy = GameObject.FindGameObjectWithTag("Enemy")) == null && waited < 100)
        {
            Run("1");
            waited++;
        }
        Assert.InRange(waited, frames, frames + 1);
        Assert.Contains(enemy.name, kinds.Split(' '));
        Assert.Equal(-5, enemy.transform.position.y);
        Assert.Contains(enemy.transform.position.x, new float[] { -2, -1, 0, 1 });
    }

    [Fact]
    public void BeesRiseJitterAndLeaveOrFallOnceHit()
    {
        MainWithoutWaves();
        // A bee near the top is expected to be gone within five frames, while the one at 0 rises
        // to 0.03 in two frames and jitters within ±1.9.
        GameObject leaving = Spawn(Program.bee, 0, 6.9f);
        GameObject bee = Spawn(Program.bee, 0, 0);
        Run("2");
        Assert.Equal(0.03f, bee.transform.position.y, 3);
        Assert.InRange(bee.transform.position.x, -1.9f, 1.9f);
        Run("3");
        Assert.False(leaving);

        // Two droppings on the same bee make one kill and one death sound, so a hit bee counts
        // only once.
        Spawn(Program.poop, bee.transform.position.x, bee.transform.position.y);
        Run("1");
        Spawn(Program.poop, bee.transform.position.x, bee.transform.position.y);
        Run("1");
        Assert.Equal(1, GameDirector.GetInstance().totalKills);
        Assert.Equal(1, Said("Bee plays beeDieSE"));
        Run("70");
        Assert.False(bee);
    }

    [Fact]
    public void CloudsPopOnAnEnemyAndTheNextTriggerOnAPoppedOneClearsTheFlagUntilThePlayerIsHit()
    {
        MainWithoutWaves();
        GameObject cloud = Spawn(Program.cloud, 0, 0);
        Spawn(Program.bee, 0, 0);
        Run("1");
        Assert.True(CloudController.cloudPopped);
        Assert.Equal("Explosion", cloud.GetComponent<Animator>().trigger);

        GameObject next = Spawn(Program.cloud, 1.5f, -3);
        Spawn(Program.bee, 1.5f, -3);
        Run("1");
        Assert.True(CloudController.cloudPopped);
        Assert.Equal("Explosion", next.GetComponent<Animator>().trigger);

        // A bee on the already popped cloud clears the flag without a third sound.
        Spawn(Program.bee, cloud.transform.position.x, cloud.transform.position.y);
        Run("1");
        Assert.False(CloudController.cloudPopped);
        Assert.Equal(2, Said("Cloud plays poppedSE"));

        // Once the player has been touched, a fresh cloud meeting a bee neither sets the flag nor
        // plays its sound.
        Script<PlayerController>("Player").playerTouchedEnemy = true;
        Spawn(Program.cloud, -1.5f, -3);
        Spawn(Program.bee, -1.5f, -3);
        Run("1");
        Assert.False(CloudController.cloudPopped);
        Assert.Equal(2, Said("Cloud plays poppedSE"));
    }

    [Fact]
    public void EnemyTouchingThePlayerScreamsOnceSinksItAndLoadsGameOver()
    {
        MainWithoutWaves();
        GameObject player = GameObject.Find("Player");
        Spawn(Program.bee, 0, 3.5f);
        Run("1");
        // A second touch must not scream again; the player sinks below -6 before it is removed and
        // GameOver loads.
        Spawn(Program.bee, 0, 3.5f);
        Run("100");
        Assert.True(player);
        Assert.True(player.transform.position.y < -6);
        Run("10");
        Assert.False(player);
        Assert.Equal("GameOver", Engine.scene);
        Assert.Equal(1, Said("Player plays screamSE"));
    }

    [Fact]
    public void KillCountReadsDownEachFrameAndTheTargetClears()
    {
        Run("StartButton", "1");
        Assert.Equal("20 kills to go!", Script<Text>("KillNumber").text);
        // The kill shows in the text after a frame, and 20 kills against the target of 20 load
        // Clear.
        GameDirector.GetInstance().GotAKill();
        Run("1");
        Assert.Equal("19 kills to go!", Script<Text>("KillNumber").text);
        GameDirector.GetInstance().totalKills = 20;
        Run("1");
        Assert.Equal("Clear", Engine.scene);
    }

    [Fact]
    public void StartShowsTheTitleAndAnswersEachTypedCommandWithTheScreen()
    {
        // An unknown word answers with a not-known line and then the screen, StartButton's screen
        // already shows Main, and two RightArrow frames move the player 0.2. Input then ends and
        // Main returns.
        Console.SetIn(new StringReader("jump\nStartButton\n2 RightArrow\n"));
        Program.Main();
        string[] lines = output.ToString().Split('\n');
        Assert.StartsWith("Opening", lines[0]);
        Assert.StartsWith("not known", lines[1]);
        Assert.StartsWith("Opening", lines[2]);
        Assert.StartsWith("Main", lines[3]);
        Assert.Contains("\"20 kills to go!\"", lines[4]);
        Assert.Contains("Player (0.2, 3.5)", lines[4]);
    }
}
