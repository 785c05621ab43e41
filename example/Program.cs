using UnityEngine;

// Plays the engine's part: builds the scene, then carries out a command a line and prints the status.
public static class Program
{
    /// <summary>
    /// AddEnemy sets this to the newest enemy's script, so a second call moves it; every enemy
    /// shares the same two player forms.
    /// </summary>
    public static EnemyScript Enemy;

    public static void Main()
    {
        Build();
        string line;
        while ((line = System.Console.ReadLine()) != null)
        {
            Command(line);
            System.Console.WriteLine(Status());
        }
    }

    public static void Build()
    {
        // Clear resets objects, coroutines, log, time and reachability, so Build can run again in
        // the same process.
        Engine.Clear();
        Application.platform = RuntimePlatform.Android;
        Application.productName = "Game";
        // GameManager's Awake runs inside AddComponent, so Instance is already set when
        // leaderboardID is assigned.
        new GameObject("GameManager").AddComponent<GameManager>().leaderboardID = "leaderboard_main";
        new GameObject("LevelManager").AddComponent<LevelManager>().Objectives = 1;
        Transform robo = Player("Robo", true);
        Transform car = Player("Car", false);
        AddEnemy(robo, car);

        GameObject terrorist = Make("Terrorist");
        terrorist.transform.position = new Vector3(100, 0, 0);
        GameObject soldier = Make("soldier", terrorist);
        soldier.AddComponent<Animator>();
        soldier.AddComponent<ParticleSystem>();
        TerroristAttack terroristAttack = terrorist.AddComponent<TerroristAttack>();
        terroristAttack.Robo = robo;
        terroristAttack.Car = car;
        terrorist.AddComponent<BoxCollider>();

        MainMenu menu = new GameObject("MainMenu").AddComponent<MainMenu>();
        menu.ExitDialog = Make("ExitDialog", shown: false);
        menu.RateUs = Make("RateUs", shown: false);
        menu.messageArray = new[] { "Your robot is waiting!", "The enemy is back!" };
        // Unity starts every script before any input.
        Engine.Frame();
    }

    /// <summary>
    /// z moves only the enemy, and children keep their own world positions, so bulletPos sits at
    /// (0, 2, 0) for every enemy whatever z is.
    /// </summary>
    public static void AddEnemy(Transform robo, Transform car, float z = 0)
    {
        GameObject enemyBase = new GameObject("EnemyBase");
        enemyBase.AddComponent<bl_MiniMapItem>();
        GameObject enemy = Make("Enemy", enemyBase);
        enemy.transform.position = new Vector3(0, 0, z);
        GameObject bars = Make("enemyhealth", enemy);
        Make("bar", bars);
        Make("bar", bars);
        GameObject turret = Make("Turret", enemy);
        RotateTurret rotateTurret = turret.AddComponent<RotateTurret>();
        rotateTurret.player = robo;
        rotateTurret.carplayer = car;
        Make("bulletPos", turret).transform.position = new Vector3(0, 2, 0);
        GameObject robot = Make("robot", enemy);
        robot.AddComponent<Animation>();
        Enemy = enemy.AddComponent<EnemyScript>();
        Enemy.maxRange = 2500;
        Enemy.player = robo;
        Enemy.carplayer = car;
        Enemy.robot = robot;
        // A hidden prototype tagged bullet; Instantiate copies only its name and tag, so its
        // clones are named bullet(Clone).
        Enemy.bullet = Make("bullet", shown: false);
        Enemy.bullet.tag = "bullet";
        Enemy.GpBg = Make("GpBg", shown: false);
        Enemy.Ambiance = Make("Ambiance", shown: false);
        Enemy.War = Make("War");
        enemy.AddComponent<NavMeshAgent>();
        enemy.AddComponent<AudioSource>();
        enemy.AddComponent<Rigidbody>();
        enemy.AddComponent<BoxCollider>();
    }

    static GameObject Make(string name, GameObject parent = null, bool shown = true)
    {
        GameObject made = new GameObject(name);
        made.transform.parent = parent?.transform;
        made.SetActive(shown);
        return made;
    }

    static Transform Player(string name, bool shown)
    {
        GameObject player = Make(name, shown: shown);
        player.transform.position = new Vector3(0, 0, -100);
        player.AddComponent<PlayerHealthManager>();
        player.AddComponent<DamageControl>();
        return player.transform;
    }

    public static void Command(string line)
    {
        // Words are split on single spaces; a missing word or a non-number throws.
        string[] words = line.Split(' ');
        if (words[0] == "robot" || words[0] == "car")
        {
            // The other form is hidden first, then this one is shown and moved to x = word 1, z =
            // word 2, e.g. robot 0 -40 gives (0, 0, -40).
            Transform shown = words[0] == "robot" ? Enemy.player : Enemy.carplayer;
            (shown == Enemy.player ? Enemy.carplayer : Enemy.player).gameObject.SetActive(false);
            shown.gameObject.SetActive(true);
            shown.position = new Vector3(float.Parse(words[1]), 0, float.Parse(words[2]));
        }
        else if (words[0] == "run")
        {
            // Each frame adds 1/60 s, so run 60 advances Time.time by one second.
            for (int i = 0; i < int.Parse(words[1]); i++)
            {
                Engine.Frame();
            }
        }
        else if (words[0] == "hit" || words[0] == "enter")
        {
            // The other party is a new object named bullet, tagged with word 2; hit wraps its
            // collider in a Collision, and enter passes the collider itself. The object stays in
            // the scene.
            GameObject bullet = new GameObject("bullet");
            bullet.tag = words[2];
            Collider collider = bullet.AddComponent<BoxCollider>();
            object hit = words[0] == "hit" ? new Collision { gameObject = bullet, collider = collider } : collider;
            GameObject.Find(words[1]).SendMessage(words[0] == "hit" ? "OnCollisionEnter" : "OnTriggerEnter", hit);
        }
        else if (words[0] == "back")
        {
            // Escape is held for exactly one frame and then released, so later frames don't see
            // Back again.
            Input.held = KeyCode.Escape;
            Engine.Frame();
            Input.held = KeyCode.None;
        }
        else if (words[0] == "offline" || words[0] == "online")
        {
            Application.internetReachability = words[0] == "online" ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable;
        }
        else
        {
            // Otherwise the words are object, message and an optional integer: Enemy ApplyDamage
            // 30 calls ApplyDamage(30) on each script of Enemy; with no number, null is passed.
            GameObject.Find(words[0]).SendMessage(words[1], words.Length > 2 ? int.Parse(words[2]) : null);
        }
    }

    // Whole degrees about the vertical axis: 0 faces +z, 90 faces +x.
    public static double Yaw(Transform turned)
    {
        Vector3 facing = turned.rotation * Vector3.forward;
        // Atan2(x, z) gives -180 to 180 degrees; adding 360 before % 360 keeps the result in 0 to
        // 359, e.g. facing -x gives -90 + 360 = 270.
        return (System.Math.Round(System.Math.Atan2(facing.x, facing.z) * 180 / System.Math.PI) + 360) % 360;
    }

    public static string Status()
    {
        // The turret read is the first object named Turret, so a turret from a later AddEnemy call
        // is not reported.
        return "t=" + Time.time.ToString("F2") + " status=" + GameManager.Instance.GameStatus
            + " objectives=" + Object.FindObjectOfType<LevelManager>().Objectives
            + " robot=" + Enemy.player.GetComponent<PlayerHealthManager>().health
            + " car=" + Enemy.carplayer.GetComponent<PlayerHealthManager>().health
            + " enemy=" + Enemy.health
            + " turret=" + Yaw(GameObject.Find("Turret").transform);
    }
}
