using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// One class, so that the tests, sharing the stand-in's state, never run in parallel.
public class jobs
{
    carmv car => scenes.car;
    Rigidbody2D rb => car.rb;
    float tilt => rb.transform.eulerAngles.z;
    static bool shown(Transform marker) => marker.gameObject.activeSelf;
    static Vector3 speed(carsetcol c) => c.GetComponent<Rigidbody>().velocity;
    /// <summary>
    /// Fifty frames make one simulated second.
    /// </summary>
    static void run(int frames) { for (int i = 0; i < frames; i++) Engine.Step(); }
    // Runs frames until done() holds, and asserts the seconds that took.
    static void after(float seconds, Func<bool> done)
    {
        float t = 0;
        // done is checked before each frame, so a condition already true gives 0 s; stepping stops
        // after 20 simulated seconds, which then fails the range check.
        for (; !done() && t < 20; t += Time.deltaTime) Engine.Step();
        Assert.InRange(t, seconds - 0.1f, seconds + 0.1f);
    }
    /// <summary>
    /// 305 frames, 6.1 s, just past the six-second countdown.
    /// </summary>
    static void drive() { scenes.open("s1"); run(305); }
    static StringWriter listen() { var w = new StringWriter(); Console.SetOut(w); return w; }
    static Transform rock => new GameObject("rock").transform;

    [Fact]
    public void countdown()
    {
        scenes.open("s1");
        Assert.True(car.win.GetComponent<BoxCollider2D>().enabled && shown(car.one));
        after(2, () => shown(car.two) && !shown(car.one));
        after(2, () => shown(car.three) && !shown(car.two));
        after(2, () => !shown(car.three));
        var sound = car.GetComponent<AudioSource>();
        // Three beeps at volume 0.3, then the engine clip at full volume.
        Assert.Equal(new[] { (car.ac, 0.3f), (car.ac, 0.3f), (car.ac, 0.3f), (sound.clip, 1f) }, sound.played);
        Assert.True(sound.loop);
    }

    [Fact]
    public void cruise_and_up_arrow_with_the_camera_following()
    {
        drive();
        Assert.Equal(car.off, rb.velocity);
        Assert.Equal(new Vector3(0.27f, rb.position.y + 12, -36), car.cam.position);
        Input.Press(KeyCode.UpArrow);
        run(50);
        // The axis rises 3 × 0.02 = 0.06 per frame, reaching 1 after 17 frames, so 50 frames give
        // the full 30.
        Assert.Equal(new Vector2(0, 30), rb.velocity);
        Input.Release(KeyCode.UpArrow);
        Engine.Step();
        // One frame after release the axis is 0.94, giving 0.94 × 30 / 4 = 7.05.
        Assert.Equal(new Vector2(0, Input.GetAxis("Vertical") * 30 / 4f), rb.velocity);
        after(4, () => rb.velocity.y == 0);
    }

    [Theory]
    [InlineData(KeyCode.RightArrow, 15, 350, 360)]
    [InlineData(KeyCode.LeftArrow, -15, 10, 0)]
    public void steering_by_keys_eases_back_upright(KeyCode key, float x, float tilted, float upright)
    {
        drive();
        Input.Press(key);
        run(10);
        Assert.Equal((x, tilted), (rb.velocity.x, MathF.Round(tilt)));
        Input.Release(key);
        run(250);
        // eulerAngles wraps into 0–360, so easing back from 350 ends near 360 and from 10 near 0;
        // precision 0 compares whole degrees.
        Assert.Equal(upright, tilt, 0);
    }

    [Fact]
    public void steering_by_buttons()
    {
        drive();
        car.rightyes();
        run(9);
        Assert.Equal((15, 350), (rb.velocity.x, MathF.Round(tilt)));
        car.no();
        run(250);
        Assert.Equal((0, 360), (rb.velocity.x, MathF.Round(tilt)));
        car.leftyes();
        Assert.Equal(-15, rb.velocity.x);
    }

    [Fact]
    public void keys_unread_before_the_countdown_ends_then_escape_quits()
    {
        scenes.open("s1");
        Input.Press(KeyCode.Escape);
        Input.Press(KeyCode.RightArrow);
        // 295 frames stop 0.1 s short of the countdown's end; the held keys have had no effect
        // yet.
        run(295);
        Assert.False(Application.quit || rb.velocity.x != 0);
        run(10);
        Assert.True(Application.quit);
    }

    [Fact]
    public void crash_ignores_keys_sounds_once_spins_and_reloads()
    {
        drive();
        var (old, output) = (car, listen());
        scenes.hit(rock);
        Input.Press(KeyCode.Escape);
        run(10);
        Assert.Equal(("collision", false, 100f), (output.ToString().Trim(), Application.quit, MathF.Round(tilt)));
        Assert.Single(old.GetComponent<AudioSource>().played, p => p.clip == old.carcrash);
        // The reload builds a new car script, so the old reference differs once it happens.
        after(2.8f, () => car != old);
        Assert.Equal("s1", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void finish_loads_one_level_after_another_and_a_crash_after_it_is_ignored()
    {
        drive();
        foreach (var next in new[] { "s2", "s3", "homescreen" })
        {
            var output = listen();
            scenes.hit(car.win);
            // The rock hits after the finish; the output check shows it prints nothing.
            scenes.hit(rock);
            run(10);
            Assert.Equal(("won", 0f), (output.ToString().Trim(), tilt));
            after(0.8f, () => SceneManager.GetActiveScene().name == next);
        }
    }

    [Fact]
    public void traffic_car_falls_on_its_own_or_the_players_crash_but_not_on_a_cube()
    {
        scenes.open("traffic");
        var (a, b, player) = (scenes.cars[0], scenes.cars[1], scenes.player.gameObject);
        scenes.crash(a.gameObject, new GameObject("Cube"));
        scenes.crash(player, new GameObject("Cube"));
        run(5);
        Assert.Equal(new Vector3(0, 0, 7), speed(a));
        scenes.crash(a.gameObject, rock.gameObject);
        run(5);
        Assert.True(speed(a).z == 0 && a.GetComponent<Rigidbody>().useGravity && a.transform.position.y < 0);
        Assert.Equal(new Vector3(0, 0, 7), speed(b));
        scenes.crash(player, rock.gameObject);
        Engine.Step();
        Assert.Equal(0, speed(b).z);
    }
}
