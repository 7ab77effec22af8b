// The start: does the engine's part (scenes, frames, keys, collisions) and prints what a player sees.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

// Runs seconds × 50 frames at the 0.02 s step and prints on every 25th, twice a second; frames(3)
// steps 150 frames and prints at i = 0, 25, …, 125.
void frames(float seconds)
{
    for (int i = 0; i < seconds * 50; i++)
    {
        Engine.Step();
        if (i % 25 > 0) continue;
        // The traffic scene builds no car, so the positions and speeds of its traffic cars are
        // shown instead.
        if (SceneManager.GetActiveScene().name == "traffic")
        {
            Console.WriteLine(string.Join("; ", scenes.cars.Select(c => $"{c.name} at {c.transform.position}, speed {c.GetComponent<Rigidbody>().velocity}")));
            continue;
        }
        var car = scenes.car;
        // The first marker still shown, or null once the countdown has hidden all three, which
        // prints as an empty name.
        var marker = new[] { car.one, car.two, car.three }.FirstOrDefault(m => m.gameObject.activeSelf);
        // The newest entry of the car's played list; Last throws if nothing has been played yet.
        var sound = car.GetComponent<AudioSource>().played.Last();
        Console.WriteLine($"{Time.time:0.0}s marker {marker?.name}, speed {car.rb.velocity}, tilt {car.rb.transform.eulerAngles.z:0}, y {car.rb.position.y:0}, camera y {car.cam.position.y:0}, sound {sound.clip.name} {sound.volume}");
    }
}

scenes.open("s1");
// 6.1 s runs past the countdown's three two-second markers, so the key pressed next is read.
frames(6.1f);
Input.Press(KeyCode.RightArrow);
frames(0.5f);
Input.Release(KeyCode.RightArrow);
frames(3);
while (scenes.car.rb.position.y < scenes.car.win.position.y) Engine.Step();
scenes.hit(scenes.car.win);
frames(1.1f);
Console.WriteLine($"scene {SceneManager.GetActiveScene().name} loads");
scenes.open("traffic");
frames(1);
scenes.crash(scenes.player.gameObject, scenes.cars[1].gameObject);
frames(1);

public static class scenes
{
    public static carmv car;
    public static playercol player;
    public static carsetcol[] cars;

    // Starts the engine afresh on a level (s1, s2, s3) or "traffic".
    public static void open(string name)
    {
        // Held keys, the axis and the quit flag are cleared here; the old objects and pending
        // Invokes go at the next step's load, and Time.time keeps running.
        Engine.Reset();
        SceneManager.builder = build;
        SceneManager.LoadScene(name);
        // This step performs the load: it clears the objects, runs build, and calls Start on the
        // new scripts in the same frame.
        Engine.Step();
    }

    static void build(string name)
    {
        if (name == "traffic")
        {
            var p = new GameObject("player");
            player = p.AddComponent<playercol>();
            p.AddComponent<Rigidbody>();
            var set = new GameObject("carset").AddComponent<carsetsc>().transform;
            cars = new[] { "car1", "car2" }.Select(n => new GameObject(n).AddComponent<carsetcol>()).ToArray();
            foreach (var c in cars)
            {
                c.gameObject.AddComponent<Rigidbody>();
                c.transform.parent = set;
                c.player = p.transform;
            }
            return;
        }
        // Any other name not starting with s, such as homescreen, loads an empty scene.
        if (!name.StartsWith("s")) return;
        var g = new GameObject("car");
        car = g.AddComponent<carmv>();
        car.rb = g.AddComponent<Rigidbody2D>();
        g.AddComponent<AudioSource>().clip = new AudioClip("engine");
        car.cam = new GameObject("camera").transform;
        car.ac = new AudioClip("beep");
        car.carcrash = new AudioClip("carcrash");
        car.one = new GameObject("one").transform;
        car.two = new GameObject("two").transform;
        car.three = new GameObject("three").transform;
        foreach (var m in new[] { car.one, car.two, car.three }) m.gameObject.SetActive(false);
        car.win = new GameObject("win").transform;
        car.win.gameObject.AddComponent<BoxCollider2D>();
        car.win.position = new Vector3(0, 250, 0);
    }

    // Hits, as the engine's physics delivers them: on the car (2D), between two objects (3D).
    public static void hit(Transform other) => car.gameObject.SendMessage("OnCollisionEnter2D", new Collision2D(other));
    public static void crash(GameObject a, GameObject b)
    {
        // Each side gets the other's transform, as 3D physics reports a hit to both bodies.
        a.SendMessage("OnCollisionEnter", new Collision(b.transform));
        b.SendMessage("OnCollisionEnter", new Collision(a.transform));
    }
}
