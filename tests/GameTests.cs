/*
 * Each test builds the Racing scene afresh on the stubbed engine, with a fixed seed and both
 * restart flags cleared, then steps one frame so Awake and Start have run. Tests steer bikes,
 * place obstacles and click buttons through small helpers, step the engine, and assert on texts,
 * poses, time scale, music and object counts. The helpers see live objects only, so inactive
 * screens and deactivated bikes are not found. Engine, time and GUI state are static, so the
 * constructor resets them; xUnit builds a new instance for each test.
 */
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static Program;

public class GameTests
{
    private const float Frame = 1f / 60f;

    public GameTests()
    {
        Engine.Reset();
        RestartCheker.IsRestart = RestartCheker.AudioIsDisable = false;
        Random.InitState(1);
        LoadRacing();
        Engine.Step(Frame);
    }

    private static void Run(float seconds)
    {
        // The loop sums float frames, so rounding can add one step; Run(1f) takes about 60 steps.
        for (float time = 0f; time < seconds; time += Frame)
        {
            Engine.Step(Frame);
        }
    }

    private static GameObject Ride(string name, float vertical, float horizontal = 0f)
    {
        var bike = Find<Health>(name).gameObject;
        bike.GetComponent<ArcadeBikeController>().SetInputs(vertical, horizontal);
        return bike;
    }

    private static void Hit(string name, string tag = "Untagged", int lives = 5)
    {
        // The obstacle's sphere (radius 0.5) sits on the bike's centre, within the 1.5 sum of
        // radii, and the bike has a Rigidbody, so the one step sends OnCollisionEnter to both.
        var bike = Find<Health>(name).Set("_health", lives);
        new GameObject("Obstacle") { tag = tag }.AddComponent<SphereCollider>().transform.position = bike.transform.position;
        Engine.Step(Frame);
    }

    private static void Click(string name) => Find<Button>(name).onClick.Invoke();
    private static string Text(string name) => Find<TMP_Text>(name).text;
    private static bool Music() => Find<AudioSource>("Music").isPlaying;
    /// <summary>
    /// After setup the menu button is the only live button, so zero means every screen is hidden.
    /// </summary>
    private static int Screens() => Object.FindObjectsOfType<Button>().Length;
    /// <summary>
    /// Only the player's trail pieces carry the Player tag, copied from its bike.
    /// </summary>
    private static int PlayerTrail() => Engine.Objects.Count(o => o.name == "Trail" && o.CompareTag("Player"));

    [Fact]
    public void MenuStartRunsTheGameHidesTheMenuAndPlaysMusic()
    {
        Time.timeScale = 0f;
        Click("Menu");

        Assert.True(Time.timeScale == 1f && Screens() == 0 && Music());
    }

    [Fact]
    public void BikeMovesAlongItsForwardAndTurnsRightScaledByDeltaTime()
    {
        var player = Ride("Player", 1f, 1f);
        Engine.Step(0.5f);
        Ride("Player", -1f);
        Engine.Step(0.5f);

        // Speed 30 and a 0.5 s step move the bike 15 along z before Rotate adds 45 degrees;
        // reversing then moves it 15 back along that heading, x -90 - 10.6 and z 15 - 10.6, giving
        // -100.6 and 4.4.
        Assert.Equal(-100.6f, player.transform.position.x, 1);
        Assert.Equal(4.4f, player.transform.position.z, 1);
    }

    [Fact]
    public void AiRidesToRandomTargetsReversingWhenCloseBehindAndTurningFromColliders()
    {
        var red = Find<AIBikeController>("Red").Set("_targetPosition", new Vector3(-30f, 0f, -100f));
        Run(0.05f);
        var start = red.transform.position;
        // With the target nine units straight behind, the bike is expected to back up, ending
        // below its start but above z 0.1.
        red.Set("_targetPosition", start + new Vector3(0f, 0f, -9f));
        Run(0.05f);
        Assert.InRange(red.transform.position.z, 0.1f, start.z - 0.1f);

        // A target the bike already sits on must be replaced within one frame by one more than 5
        // units away.
        red.Set("_targetPosition", red.transform.position);
        Engine.Step(Frame);
        var target = typeof(AIBikeController).GetField("_targetPosition", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(red);
        Assert.True(Vector3.Distance(red.transform.position, (Vector3)target) > 5f);

        red.Set("_targetPosition", new Vector3(-30f, 0f, 300f));
        // An obstacle 20 units ahead on the way to a far target; a positive forward x means the
        // bike turned right.
        new GameObject("Obstacle").AddComponent<SphereCollider>().transform.position = red.transform.position + new Vector3(0f, 0f, 20f);
        Run(0.2f);
        Assert.True(red.transform.forward.x > 0f);
    }

    [Fact]
    public void RidingBikeLeavesATrailBehindIt()
    {
        Ride("Player", 1f);
        Run(1f);

        // One second at speed 30 is about 30 units, so a 3-unit spacing gives about ten pieces;
        // the range allows for the first drop and rounding.
        Assert.InRange(PlayerTrail(), 8, 10);
    }

    [Fact]
    public void CrashCostsALifeExplodesInTheTrailColourAndRemovesTheTrail()
    {
        Ride("Player", 1f);
        Run(1f);
        Hit("Player");

        Assert.Equal("- 4", Text("Player Life"));
        var explosion = Engine.Objects.Single(o => o.name == "Explosion(Clone)").GetComponent<ParticleSystem>();
        // The explosion copy is expected to take the player's trail colour, blue (0, 0, 1) as set
        // in Program.
        Assert.Equal(new Color(0f, 0f, 1f), explosion.main.startColor);
        Assert.Equal(0, PlayerTrail());
    }

    [Fact]
    public void PlayerRespawnsOnItsStartingPoseAfterACountdown()
    {
        var player = Ride("Player", 1f, 1f).transform;
        Run(1f);
        Hit("Player");

        Assert.False(player.gameObject.activeSelf || Find<Camera>("Main Camera").enabled);
        // Right after the hit the bike is expected back on its built pose, x -90 and yaw 0, while
        // still inactive.
        Assert.Equal((new Vector3(-90f, 0f, 0f), Quaternion.identity), (player.position, player.rotation));
        foreach (var count in new[] { "5", "4", "3", "2", "1" })
        {
            Assert.Equal(count, Text("Timer"));
            Run(1.01f);
        }

        Assert.True(player.gameObject.activeSelf && Find<Camera>("Main Camera").enabled && Music() && PlayerTrail() == 0);
    }

    [Fact]
    public void LosingTheLastLifeAsThePlayerShowsTheLoseScreen()
    {
        Click("Menu");
        Hit("Player", lives: 1);

        Assert.Equal(3, Object.FindObjectsOfType<PlayerUI>().Length);
        Assert.True(Find<Button>("Lose").enabled && Time.timeScale == 0f && !Music());
    }

    [Fact]
    public void EnemiesOutOfLivesWinOnlyWhenOneRiderIsLeftCountingHitsOnThePlayersTrail()
    {
        Click("Menu");
        Hit("Green", "Ground", 1);
        Ride("Player", 1f);
        Run(1f);
        // Red, on one life, is put at z 15 on the player's path, where trail pieces dropped every
        // 3 units overlap it, so Red crashes into the player's trail during the next step.
        Find<Health>("Red").Set("_health", 1).transform.position = new Vector3(-90f, 0f, 15f);
        Hit("Green", lives: 1);
        Assert.Equal(0, Screens());

        Hit("Yellow", lives: 1);
        // Yellow's loss leaves one rider, and the win text must end with a count of 1 for Red's
        // crash into the player's trail.
        Assert.EndsWith("Уничтожено врагов - 1", Text("Win"));
        Assert.Equal(0f, Time.timeScale);
    }

    [Fact]
    public void MuteToggleMutesAndUnmutes()
    {
        var toggle = Find<Toggle>("Audio Toggle");
        toggle.isOn = true;
        Assert.Equal(0f, AudioListener.volume);
        toggle.isOn = false;
        Assert.Equal(1f, AudioListener.volume);
    }

    [Fact]
    public void RestartReloadsRacingSkippingTheMenuAndKeepingTheMuteChoice()
    {
        Find<Toggle>("Audio Toggle").isOn = true;
        Hit("Player", lives: 1);
        Click("Lose");
        Engine.Step(Frame);

        Assert.True(Object.FindObjectsOfType<Health>().Length == 4 && Screens() == 0 && Music());
        Assert.True(Find<Toggle>("Audio Toggle").isOn);
    }

    [Fact]
    public void SpawnPointsKeepsOneCopyAcrossSceneLoads()
    {
        var spawnPoints = Find<SpawnPoints>("SpawnPoints");
        SceneManager.LoadScene("Racing");
        Engine.Step(Frame);

        Assert.Same(spawnPoints, Assert.Single(Object.FindObjectsOfType<SpawnPoints>()));
    }

    [Fact]
    public void CanvasSavedInactiveIsShownAfterTheFirstFrame()
    {
        SceneManager.LoadScene("Racing");
        Assert.Empty(Object.FindObjectsOfType<Canvas>());
        Engine.Step(Frame);
        Assert.Single(Object.FindObjectsOfType<Canvas>());
    }

    [Fact]
    public void FpsCounterShowsTheFramesOfTheLastSecond()
    {
        // GUI labels are cleared each step, so only the last frame's label remains; the last
        // second holds the four 0.25 s frames.
        foreach (var step in new[] { 1f, 0.25f, 0.25f, 0.25f, 0.25f })
        {
            Engine.Step(step);
        }

        Assert.Equal("FPS: 4", Assert.Single(GUI.Labels));
    }

    [Fact]
    public void CameraFollowsThePlayerAtItsOffset()
    {
        Ride("Player", 1f, 1f);
        Run(0.5f);
        var player = Ride("Player", 0f).transform.position;
        Engine.Step(Frame);

        // The offset stays in world axes: the player has turned about 45 degrees, yet the camera
        // must sit exactly 5 up and 10 back along z.
        Assert.Equal(player + new Vector3(0f, 5f, -10f), Find<Camera>("Main Camera").transform.position);
    }

    [Fact]
    public void CameraVisionRunsEachFrameOnTheMainCamera()
    {
        Find<CameraVisionControll>("Main Camera").Set("_cinemachineCameraOffset", null);
        // With the offset component gone, the camera script throws during Update, and reflection
        // wraps that in TargetInvocationException, which shows the script runs each frame.
        Assert.ThrowsAny<TargetInvocationException>(() => Engine.Step(Frame));
    }

    [Fact]
    public void EachRowShowsItsRidersName()
    {
        Assert.Equal("Green", Find<PlayerUI>("Green UI").gameObject.GetComponent<TMP_Text>().text);
    }

    [Fact]
    public void NewMatchHoldsItsFirstPlayerAndEqualIdsGiveEqualGuids()
    {
        var match = new Match("room", null, true);

        Assert.True(match.PublicMatch && !match.InMatch && !match.MatchFull && match.Id == "room" && match.Players.Count == 1);
        Assert.True("room".ToGuid() == "room".ToGuid() && "room".ToGuid() != "hall".ToGuid());
    }
}
