// The start: builds the Racing scene in code, as a scene file would, and plays it on the stand-in engine.
using System.Linq;
using Cinemachine;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    public static void Main(string[] args)
    {
        // A seed from the first argument, or 0, makes every Random.Range result repeat from run to
        // run.
        Random.InitState(args.Length > 0 ? int.Parse(args[0]) : 0);
        LoadRacing();
        // The first step runs each enabled behaviour's Awake and Start before the menu button is
        // clicked.
        Engine.Step(1f / 60f);
        Find<Button>("Menu").onClick.Invoke();
        // Game time advances by deltaTime times timeScale, so the loop ends once something sets
        // timeScale to 0, or after 120 s of game time, which is 7200 steps at full speed.
        while (Time.timeScale > 0f && Time.time < 120f)
        {
            Engine.Step(1f / 60f);
        }

        // FindObjectsOfType sees only live objects, so hidden screens are skipped; a button prints
        // its name and nothing after the colon.
        foreach (var shown in Object.FindObjectsOfType<Component>().Where(c => c is TMP_Text { enabled: true } || c is Button))
        {
            System.Console.WriteLine($"{shown.gameObject.name}: {(shown as TMP_Text)?.text}");
        }

        GUI.Labels.ForEach(System.Console.WriteLine);
    }

    /// <summary>
    /// LoadScene flags every object not kept as destroyed before running this builder.
    /// </summary>
    public static void LoadRacing()
    {
        Engine.Scenes["Racing"] = BuildRacing;
        SceneManager.LoadScene("Racing");
    }

    /// <summary>
    /// First throws when no live object of that type has the name.
    /// </summary>
    public static T Find<T>(string name) where T : Component =>
        Object.FindObjectsOfType<T>().First(c => c.gameObject.name == name);

    private static T Add<T>(string name, bool active = true) where T : Component, new()
    {
        var component = new GameObject(name).AddComponent<T>();
        component.gameObject.SetActive(active);
        return component;
    }

    private static void BuildRacing()
    {
        var canvas = Add<Canvas>("Canvas", false);
        Add<CanvasOn>("CanvasOn").Set("_canvas", canvas);
        Add<FPSCounter>("FPSCounter");
        Add<SpawnPoints>("SpawnPoints");
        var music = new[] { Add<AudioSource>("Music") };
        var menu = Add<Button>("Menu");
        var win = Add<Button>("Win", false);
        var lose = Add<Button>("Lose", false);
        var explosion = Add<ParticleSystem>("Explosion", false);

        var camera = Add<Camera>("Main Camera");
        var view = camera.gameObject;
        var follow = view.AddComponent<FollowCameraToPlayer>().Set("_offset", new Vector3(0f, 5f, -10f));
        // A mask value of 1 selects layer 0, the layer every new GameObject has.
        view.AddComponent<CameraVisionControll>().Set("_layer", new LayerMask { value = 1 })
            .Set("_cinemachineCameraOffset", view.AddComponent<CinemachineCameraOffset>());
        var respawnCamera = Add<Camera>("Respawn Camera");
        respawnCamera.enabled = false;
        var timer = Add<TMP_Text>("Timer");
        timer.enabled = false;
        var respawner = Add<Respawner>("Respawner").Set("_timerText", timer).Set("_audios", music)
            .Set("_cameras", new[] { camera, respawnCamera });
        var checker = Add<GameOverChecker>("GameOverChecker");

        string[] names = { "Player", "Red", "Green", "Yellow" };
        for (int i = 0; i < names.Length; i++)
        {
            var bike = Add<Rigidbody>(names[i]).gameObject;
            bike.AddComponent<SphereCollider>().radius = 1f;
            // Bikes start 60 apart on x: -90, -30, 30 and 90.
            bike.transform.position = new Vector3(i * 60f - 90f, 0f, 0f);
            var trail = bike.AddComponent<TrailController>();
            // Integer division makes the colours blue (0, 0, 1) for Player, red (1, 0, 0) for Red,
            // green (0, 1, 0) for Green and yellow (1, 1, 0) for Yellow.
            trail.trailMaterial = new Material { color = new Color(i % 2, i / 2, i == 0 ? 1f : 0f) };
            var controller = bike.AddComponent<ArcadeBikeController>();

            var row = Add<PlayerUI>(names[i] + " UI");
            row.Set("_playerText", row.gameObject.AddComponent<TMP_Text>()).SetPlayer(names[i]);
            var life = Add<TMP_Text>(names[i] + " Life");
            // Parenting the life text to the row makes it stop being live whenever the row is
            // deactivated.
            life.transform.parent = row.transform;
            life.text = "- 5";
            bike.AddComponent<Health>().Set("_gameOverChecker", checker).Set("_respawner", respawner)
                .Set("_healthText", life).Set("_trailController", trail).Set("_explosion", explosion).Set("isPlayerHealth", i == 0);

            if (i == 0)
            {
                // Only this bike is tagged Player, and TrailController copies its bike's tag, so
                // only the player's trail pieces carry it.
                bike.tag = "Player";
                follow.SetPlayerTransform(bike.transform);
            }
            else
            {
                // Every other bike gets an AI driver steering its own ArcadeBikeController.
                bike.AddComponent<AIBikeController>().Set("_arcadeBikeController", controller).Set("_transformForCheckObstacle", bike.transform);
            }
        }

        // FindObjectsOfType runs after the loop, so the list holds all four Health components; the
        // rate arrays are left empty.
        checker.Set("_audios", music).Set("_allPlayers", Object.FindObjectsOfType<Health>().ToList()).Set("_winGO", win.gameObject).Set("_loseGO", lose.gameObject)
            .Set("_winText", win.gameObject.AddComponent<TMP_Text>()).Set("_menuGameObject", menu.gameObject)
            .Set("_menuStartGameButton", menu).Set("_finalStartGameButtons", new[] { win, lose }).Set("_rateButtons", new Button[0])
            .Set("_rateTexts", new TMP_Text[0]).Set("_audioToggle", Add<Toggle>("Audio Toggle"));
    }
}
