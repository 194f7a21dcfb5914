/*
 * Each test builds a scene with Play, which registers the scenes again and loads one, so the
 * previous test's objects are destroyed. It then feeds more steps with Run and checks the player,
 * the shots, the camera and the dialog. The expected numbers follow from the scene's settings and
 * the stub physics: frames are 0.02 s, so speed 5 gives 0.1 a frame, and the ground's top is at y
 * 0.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// One test a job, typed as the example's steps into its own scenes; then the rules they rest on.
// The scripts' statics outlive a scene, so each test lets every dialog end.
public class GameTests
{
    static GameObject Player => GameObject.FindGameObjectWithTag("Player");
    static Vector3 At => Player.transform.position;
    static float Scale => Player.transform.localScale.x;
    static Rigidbody2D Body => Player.GetComponent<Rigidbody2D>();
    static int Shots => Engine.All<Proyectil>().Count();

    static string Play(string scene, params string[] steps)
    {
        Game.Scenes();
        Engine.Load(scene);
        return Run(steps);
    }

    /// <summary>
    /// Aggregate keeps only the last step's screen line.
    /// </summary>
    static string Run(params string[] steps) => steps.Aggregate("", (_, step) => Game.Step(step));

    [Fact]
    public void Walk()
    {
        Play("RockLevel", "d 11");
        // Eleven frames end at 1.00, which is ten moves of 0.1, so one of those frames moves
        // nothing.
        Assert.Equal(1f, At.x, 2);
        Run("a 11");
        Assert.Equal(0.1f, At.x, 2);
        Assert.Equal(-1f, Scale);
        Run("1");
        Assert.Equal(0f, Body.velocity.x);
    }

    [Fact]
    public void Jump()
    {
        Play("RockLevel", "w");
        Assert.Equal(8f, Body.velocity.y);
        Run("10");
        Assert.True(At.y > 1);
        Run("100");
        // Back on the ground, the player's centre is at 0.5: the ground's top at 0 plus half of
        // its own height of 1.
        Assert.Equal(0.5f, At.y, 3);
    }

    [Fact]
    public void Fire()
    {
        Play("RockLevel", "space");
        var shot = Engine.All<Proyectil>().Single();
        Assert.Equal(0.8f, shot.transform.position.x, 2);
        Run("1");
        Assert.Equal(10f, shot.GetComponent<Rigidbody2D>().velocity.x);
        Assert.True(shot.GetComponent<Rigidbody2D>().velocity.y > 2);
        Run("140");
        // Counting from the press, the shot is still there after 142 frames and gone after 152.
        Assert.Equal(1, Shots);
        Run("10");
        Assert.Equal(0, Shots);
    }

    [Fact]
    public void Buttons()
    {
        Play("RockLevel", "right 11");
        Assert.Equal(1f, At.x, 2);
        Run("left");
        Assert.Equal(-1f, Scale);
        Run("jump");
        Assert.Equal(8f, Body.velocity.y);
        Run("fire 3", "5");
        Assert.Equal(3, Shots);
        Assert.Equal(0f, Body.velocity.x);
    }

    [Fact]
    public void Camera()
    {
        Play("RockLevel");
        var cam = Player.GetComponent<CharacterController1>().camara;
        Run("10");
        Assert.InRange(cam.position.x, 1f, 3.9f);
        Run("a 51", "200");
        Assert.Equal(At.x + 4, cam.position.x, 2);
        Assert.Equal(3f, cam.position.y, 2);
        Assert.Equal(-10f, cam.position.z);
    }

    [Fact]
    public void DialogZone()
    {
        Play("RockLevel");
        Assert.EndsWith("dialog=\"Rocks \"", Run("d 60"));
        // The zone's box spans x 4.5 to 5.5, so the player's 1-wide box first overlaps it past x
        // 4.0; the dialog then halts the walk at 4.1.
        Assert.Equal(4.1f, At.x, 2);
        // Once entered, the zone is no longer found by its tag, so the physics step, which only
        // sees active colliders, cannot open the dialog again.
        Assert.Null(GameObject.FindGameObjectWithTag("dialog"));
        Assert.EndsWith("dialog=\"Rocks ahea\"", Run("12"));
        Assert.EndsWith("dialog=\"Rocks ahead.\"", Run("100"));
        Assert.Contains("dialog=\"J", Run("space 5"));
        Assert.EndsWith("dialog=\"Jump the spikes!\"", Run("50"));
        Assert.EndsWith("dialog=hidden", Run("100"));
        Run("d 11");
        Assert.Equal(5.1f, At.x, 2);
    }

    [Fact]
    public void CheckpointAndSpikes()
    {
        Play("RockLevel", "d 60", "300");
        float x = 0;
        for (int i = 0; i < 300 && At.x >= x; i++)
        {
            x = At.x;
            Run("d");
        }
        // The loop stops when x drops. The last x before that is where the player's 1-wide box
        // meets the spikes' 1-wide box at 15, which it overlaps past 14. The player is then back
        // at the marker at 10.
        Assert.InRange(x, 13.8f, 14.1f);
        Assert.Equal(10f, At.x, 2);
    }

    [Fact]
    public void SceneChange()
    {
        Play("RockLevel");
        var old = Player;
        Run("a 20", "load RockLevel");
        // The old player compares equal to null because the stub's == treats a destroyed object
        // that way.
        Assert.True(old == null);
        Assert.Equal(0f, At.x);
    }

    [Fact]
    public void Intro()
    {
        Play("Intro");
        // Samples one frame at a time while the screen still names Intro, at most 600 frames.
        var seen = Enumerable.Range(0, 600).Select(_ => Run("1")).TakeWhile(s => s.StartsWith("Intro")).ToList();
        Assert.Contains(seen, s => s.EndsWith("dialog=\"Welcome to the rocks.\""));
        Assert.Contains(seen, s => s.EndsWith("dialog=\"Find the way through.\""));
        Assert.InRange(seen.Count(s => s.EndsWith("hidden")), 98, 101);
        Assert.Equal("RockLevel", Engine.scene);
        Assert.Contains("dialog=\"Rocks", Run("d 60"));
        // The extra frames let RockLevel's dialog end, since its statics would carry into the next
        // test.
        Run("300");
    }

    [Fact]
    public void JumpCounterAndShotFacing()
    {
        Play("RockLevel", "w", "10", "w", "5", "w");
        // A third press while still in the air does not give a fresh jump speed of 8; after
        // landing, a press does.
        Assert.NotEqual(8f, Body.velocity.y);
        Run("100", "w");
        Assert.Equal(8f, Body.velocity.y);
        Run("100", "a", "space", "1");
        var shot = Engine.All<Proyectil>().Single();
        Assert.Equal(-10f, shot.GetComponent<Rigidbody2D>().velocity.x);
        Assert.Equal(-1f, shot.transform.localScale.x);
    }

    [Fact]
    public void DialogFreezesPlayerAndEmptyOneHides()
    {
        Play("RockLevel", "d 60");
        var x = At.x;
        Run("a w space 20");
        Assert.Equal(x, At.x);
        Assert.Equal(1f, Scale);
        Assert.Equal(0, Shots);
        Run("300");
        // An empty list of lines hides the panel and leaves dialogState false.
        DialogController.mostrarTexto(new string[0]);
        Assert.EndsWith("dialog=hidden", Run("1"));
        Assert.False(DialogController.dialogState);
    }

    [Fact]
    public void UnknownSceneStays()
    {
        var log = new StringWriter();
        System.Console.SetError(log);
        Play("RockLevel", "a 20", "load Nowhere");
        Assert.Equal("RockLevel", Engine.scene);
        Assert.True(At.x < -1);
        Assert.Contains("Nowhere", log.ToString());
    }
}
