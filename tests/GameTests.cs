/*
 * Checks the game scripts against the scene Program.Build makes. xUnit creates a new GameTests for
 * each test, so the constructor rebuilds the scene; each test then drives it with Program.Command
 * strings and reads components, Debug.Lines and static fields. Engine.Clear leaves statics such as
 * Preferences.Instance.RemoveAds, Time.timeScale and Input.held alone, so a test that changes
 * RemoveAds sets it back itself.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// The engine stand-in's state is static.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test plays the host's scene.
public class GameTests
{
    public GameTests()
    {
        Program.Build();
    }

    /// <summary>
    /// Commands run in order, with no frame between them unless one of them is run or back.
    /// </summary>
    static void Play(params string[] commands)
    {
        foreach (string command in commands)
        {
            Program.Command(command);
        }
    }

    static PlayerHealthManager Health(Transform player) => player.GetComponent<PlayerHealthManager>();

    static readonly string[] Ads = { "ConsoliAds: banner 0 shown", "ConsoliAds: interstitial 0 shown", "ConsoliAds: screen MainMenu logged" };

    [Fact]
    public void MenuOpensWithOneReminderAndAdsUnlessRemoved()
    {
        MainMenu menu = Object.FindObjectOfType<MainMenu>();
        // Intersect keeps Debug.Lines order and drops repeats, so this checks that all three were
        // logged, in this order.
        Assert.Equal(Ads, Debug.Lines.Intersect(Ads));
        // Set away from what the menu's Start is expected to restore: 60 frames a second, time
        // scale 1, sound on.
        Time.timeScale = 0;
        AudioListener.pause = true;
        Application.targetFrameRate = 30;
        Debug.Lines.Clear();
        Preferences.Instance.RemoveAds = 1;
        // SendMessage reaches Start through reflection, running it a second time on the same menu,
        // after the log is cleared.
        menu.SendMessage("Start", null);
        Preferences.Instance.RemoveAds = 0;
        Assert.Empty(Debug.Lines.Intersect(Ads));
        var reminder = Assert.Single(LocalNotification.Scheduled);
        Assert.Equal(1, reminder.id);
        Assert.Contains(reminder.message, menu.messageArray);
        Assert.Equal(60, Application.targetFrameRate);
        Assert.Equal(1, Time.timeScale);
        Assert.False(AudioListener.pause);
    }

    [Fact]
    public void AndroidBackKeyOpensExitDialog()
    {
        GameObject dialog = GameObject.Find("ExitDialog");
        Application.platform = RuntimePlatform.LinuxEditor;
        Play("back");
        Assert.False(dialog.activeSelf);
        Application.platform = RuntimePlatform.Android;
        Play("back");
        Assert.True(dialog.activeSelf);
    }

    [Fact]
    public void LeaderboardShownOnlyOnline()
    {
        // Engine.Clear leaves the network reachable, so only the first of the two requests shows
        // the board.
        Play("MainMenu OnShowLeaderBoard", "offline", "MainMenu OnShowLeaderBoard");
        Assert.Single(Debug.Lines, "PlayGames: leaderboard " + GameManager.Instance.leaderboardID + " shown");
    }

    [Theory]
    [InlineData("PlayBtn", "Application.LoadLevel 2")]
    [InlineData("Exit", "Application.Quit")]
    [InlineData("MoreFunBtn", "Application.OpenURL https://example.com/more-games")]
    [InlineData("RemoveAdsUp", "Store: remove_ads refused, unpaid", "ConsoliAds: event ButtonClick MainMenu RemoveAdsBtn 0 logged")]
    [InlineData("RestorePurchases", "Store: nothing bought, nothing restored")]
    public void MenuButtons(string button, params string[] logged)
    {
        Play("MainMenu " + button);
        Assert.Equal(logged, Debug.Lines.TakeLast(logged.Length));
        Assert.Equal(0, Preferences.Instance.RemoveAds);
    }

    [Fact]
    public void EnemyWalksToShownPlayerInRange()
    {
        NavMeshAgent nav = GameObject.Find("Enemy").GetComponent<NavMeshAgent>();
        Animation animation = GameObject.Find("robot").GetComponent<Animation>();
        // At 40 units from the enemy at the origin, the agent is sent to the robot and the robot
        // model walks.
        Play("robot 0 -40", "run 2");
        Assert.Equal(new Vector3(0, 0, -40), nav.destination);
        Assert.False(nav.isStopped);
        Assert.True(animation.IsPlaying("walk"));
        Play("robot 0 -60", "run 1");
        Assert.True(nav.isStopped);
        Assert.True(animation.IsPlaying("idle_2"));
        // Showing the car hides the robot, so the car, 40 units away, becomes the destination.
        Play("car 0 40", "run 1");
        Assert.Equal(new Vector3(0, 0, 40), nav.destination);
    }

    [Fact]
    public void EnemyStopsTurnsAndFiresBursts()
    {
        GameObject enemy = GameObject.Find("Enemy");
        // A second enemy at z = -60 makes Program.Enemy point to it; the robot at z = -20 is 20
        // from the first enemy and 40 from the second.
        Program.AddEnemy(Program.Enemy.player, Program.Enemy.carplayer, -60);
        Play("robot 0 -20", "run 60");
        Assert.Single(Bullets());
        Assert.True(enemy.GetComponent<NavMeshAgent>().isStopped);
        Assert.Equal(180, Program.Yaw(enemy.transform));
        // Still a single bullet 100 frames later, and three after 60 more; clones from both
        // enemies are counted together.
        Play("run 100");
        Assert.Single(Bullets());
        Play("run 60");
        Assert.Equal(3, Bullets().Count());
        // Each bulletPos sits at world (0, 2, 0), because AddEnemy places it there without regard
        // to z.
        Assert.All(Bullets(), b => Assert.Equal(new Vector3(0, 2, 0), b.transform.position));
    }

    static System.Collections.Generic.IEnumerable<GameObject> Bullets() => Engine.Objects.Where(o => o.name == "bullet(Clone)");

    [Fact]
    public void EnemyDiesOnceOnFourthHit()
    {
        GameObject enemy = GameObject.Find("Enemy");
        // One hit of 30 leaves health 70, and the second bar under enemyhealth shrinks to an x
        // scale of 0.7.
        Play("Enemy ApplyDamage 30");
        Assert.Equal(70, Program.Enemy.health);
        Assert.Equal(0.7, GameObject.Find("enemyhealth").transform.GetChild(1).localScale.x, 3);
        // The fourth hit overall kills; the extra hit after it must leave Objectives at 0, not -1.
        for (int i = 0; i < 4; i++)
        {
            Play("Enemy ApplyDamage 30");
        }
        Assert.Equal(0, Object.FindObjectOfType<LevelManager>().Objectives);
        Assert.Equal("Win", GameManager.Instance.GameStatus);
        Assert.Contains("Enemy: audio plays", Debug.Lines);
        Assert.True(GameObject.Find("GpBg").activeSelf && GameObject.Find("Ambiance").activeSelf);
        Assert.False(GameObject.Find("War").activeSelf || GameObject.Find("enemyhealth").activeSelf);
        // The stub's Destroy acts at once, so the minimap item and the Rigidbody are already gone.
        Assert.Null(GameObject.Find("EnemyBase").GetComponent<bl_MiniMapItem>());
        Assert.Null(enemy.GetComponent<Rigidbody>());
        Assert.False(enemy.GetComponent<BoxCollider>().enabled);
        Assert.Null(enemy.GetComponent<EnemyScript>());
    }

    [Fact]
    public void TurretTurnsToShownPlayerWithin80()
    {
        Transform turret = GameObject.Find("Turret").transform;
        // The turret at the origin turns to the car at x = 50, a yaw of 90.
        Play("car 50 0", "run 30");
        Assert.Equal(90, Program.Yaw(turret));
        // The robot, 100 units away, is out of reach, so the turret keeps its last yaw.
        Play("robot 0 -100", "run 30");
        Assert.Equal(90, Program.Yaw(turret));
        // With both forms hidden, a fresh turret sees no one and keeps the identity rotation.
        Program.Enemy.player.gameObject.SetActive(false);
        RotateTurret unseen = new GameObject("Turret 2").AddComponent<RotateTurret>();
        unseen.player = Program.Enemy.player;
        unseen.carplayer = Program.Enemy.carplayer;
        Play("run 1");
        Assert.Equal(Quaternion.identity, unseen.transform.rotation);
    }

    [Fact]
    public void TerroristShootsShownPlayerWithin40TwiceASecondUntilLostOrDead()
    {
        PlayerHealthManager robo = Health(Program.Enemy.player);
        // The robot is 20 units from the terrorist at x = 100; 40 lost over 120 frames (two
        // seconds) matches four bullets of 10.
        Play("robot 80 0", "run 120");
        Assert.Equal(960, robo.health);
        Assert.Equal(1000, Health(Program.Enemy.carplayer).health);
        Assert.Equal(270, Program.Yaw(GameObject.Find("Terrorist").transform));
        // At 50 units, beyond 40, no shot lands and shootStart is off.
        Play("robot 50 0", "run 60");
        Assert.Equal(960, robo.health);
        Assert.False(GameObject.Find("soldier").GetComponent<Animator>().GetBool("shootStart"));
        Play("Terrorist ApplyDamage 1", "robot 80 0", "run 60");
        Assert.Equal(960, robo.health);
        Program.Build();
        Play("Robo ApplyDamage 1000", "car 80 0", "run 120");
        // The wait that was running when the game was lost still ends in one shot.
        Assert.Equal(990, Health(Program.Enemy.carplayer).health);
    }

    [Fact]
    public void ShootStartEventDrivesMuzzleParticles()
    {
        ParticleSystem particles = GameObject.Find("soldier").GetComponent<ParticleSystem>();
        Play("Terrorist shootStart 1");
        Assert.True(particles.isPlaying);
        Play("Terrorist shootStart 2");
        Assert.False(particles.isPlaying);
    }

    [Theory]
    [InlineData("Terrorist ApplyDamage 1")]
    [InlineData("hit Terrorist Bullet")]
    public void TerroristDiesAndItsScriptGoesFiveFramesLater(string command)
    {
        GameObject terrorist = GameObject.Find("Terrorist");
        // Either command kills the terrorist, shown by isDie and a disabled collider; hit uses the
        // tag Bullet with a capital.
        Play(command);
        Assert.True(GameObject.Find("soldier").GetComponent<Animator>().GetBool("isDie"));
        Assert.False(terrorist.GetComponent<BoxCollider>().enabled);
        // After four frames the script is still there; it goes in the fifth.
        Play("run 4");
        Assert.NotNull(terrorist.GetComponent<TerroristAttack>());
        Play("run 1");
        Assert.Null(terrorist.GetComponent<TerroristAttack>());
    }

    [Fact]
    public void DamageControlPassesBulletsAndDamageToHealth()
    {
        PlayerHealthManager robo = Health(Program.Enemy.player);
        // A collision and a trigger, each by a bullet and by a stone, cost 400 in all.
        Play("hit Robo bullet", "enter Robo bullet", "hit Robo stone", "enter Robo stone");
        Assert.Equal(600, robo.health);
        Play("Robo ApplyDamage 600");
        Assert.Equal("Loose", GameManager.Instance.GameStatus);
    }
}
