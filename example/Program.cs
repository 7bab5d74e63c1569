// The start: a console host doing the Unity editor's and the phone's part: it builds each scene the
// scripts load, wired as the editor would, and feeds the input (see README).
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using static UnityEngine.Engine;

public static class Program
{
    /// <summary>
    /// Set by Build for level 2 and read by the tests; they point at the current game scene's
    /// objects and are replaced on each build.
    /// </summary>
    public static GameObject ball, mainCamera, keyboardCamera, obstaclePrefab;
    /// <summary>
    /// The 100 anchors in x order; cleared and refilled each time level 2 is built.
    /// </summary>
    public static List<GameObject> anchors = new();

    public static void Main()
    {
        // Load calls Build through this hook every time a level starts, so it must be set before
        // the first Load.
        buildScene = Build;
        Load(0);
        // Reads one input line at a time and prints the state after it; it stops once a script
        // quits or the input ends.
        for (string line; !quit && (line = Console.ReadLine()) != null;) Console.WriteLine(Run(line));
    }

    public static void Build(int level)
    {
        // Levels 0 and 1 each hold a single object whose script does the work; any level other
        // than 0, 1 or 2 gets an empty scene.
        if (level == 0) new GameObject("splash").AddComponent<splashscreen>();
        if (level == 1) new GameObject("menu").AddComponent<startbutton>();
        if (level != 2) return;
        // The ball sits 1.5 below the anchors' line; layer 8 is the layer the anchors' floorMask
        // selects.
        ball = Place("ball", 0, -1.5f, 0);
        (ball.tag, ball.layer) = ("Player", 8);
        ball.AddComponent<Collider>().radius = 0.3f;
        ball.AddComponent<rayball>();
        // Acts as the first anchor's previous; it sits at the origin and has no components.
        var previous = new GameObject("start marker");
        anchors.Clear();
        for (int i = 0; i < 100; i++)
        {
            var anchor = Place("anchor " + i, 3 * i, 0, 0);
            anchor.AddComponent<LineRenderer>();
            anchor.AddComponent<AudioSource>();
            // Even anchors get rotating and odd ones get rotating2; dynamic lets both share the
            // assignments below, which are bound by name at run time, so a field missing from
            // either type throws there.
            dynamic turn = i % 2 == 0 ? anchor.AddComponent<rotating>() : anchor.AddComponent<rotating2>();
            turn.rayball = ball;
            turn.previous = previous;
            // 1 << 8 = 256, a mask holding layer 8 alone.
            turn.floorMask = (LayerMask)(1 << ball.layer);
            turn.raylong = 2f;
            turn.push = 0.5f;
            turn.updownspeed = 1f;
            // Each anchor becomes the next one's previous, linking the 100 into a chain from x = 0
            // to x = 297.
            anchors.Add(previous = anchor);
        }
        mainCamera = Place("camera", 0, 1, -10);
        var follow = mainCamera.AddComponent<camera>();
        (follow.player, follow.transition) = (ball.transform, 0.1f);
        keyboardCamera = Place("keyboard camera", 0, 1, -10);
        keyboardCamera.AddComponent<CameraFollow>();
        // Made as a prefab, so it stays out of the scene and its Awake is not called; the spawners
        // copy it.
        obstaclePrefab = new GameObject("obstacle", true);
        obstaclePrefab.AddComponent<Collider>();
        obstaclePrefab.AddComponent<obstacle>().rayball = ball;
        // Both spawners and the wall are children of the main camera, so they keep their offset
        // from it as it moves.
        var spawner = Place("spawner", 15, 1, 0, mainCamera).AddComponent<Instantiator>();
        (spawner.obstacle, spawner.min, spawner.max) = (obstaclePrefab, 0.5f, 1.5f);
        var otherSpawner = Place("other spawner", 15, 1, 0, mainCamera).AddComponent<otherinstantiator>();
        (otherSpawner.obstacle, otherSpawner.starttime, otherSpawner.timeinbetween) = (obstaclePrefab, 2, 3);
        // A radius of 100 around x = -120 puts the wall's right edge 20 left of the camera, and it
        // moves with the camera.
        Place("wall where obstacles go", -120, 1, 0, mainCamera).AddComponent<Collider>().radius = 100;
        var progress = new GameObject("progress");
        progress.AddComponent<Text>();
        progress.AddComponent<ScoreManager>().rayball = ball;
        var top = new GameObject("top score");
        top.AddComponent<Text>();
        top.AddComponent<highScore>();
        var gameOver = new GameObject("game over");
        gameOver.AddComponent<Animator>();
        gameOver.AddComponent<gameoveranim>().rayball = ball;
    }

    static GameObject Place(string name, float x, float y, float z, GameObject parent = null)
    {
        var g = new GameObject(name);
        // The position is set before the parent, so the given coordinates are world ones;
        // attaching afterwards does not move the object.
        g.transform.position = new Vector3(x, y, z);
        g.transform.parent = parent?.transform;
        return g;
    }

    public static string Run(string line)
    {
        int frames = 1;
        var touches = new List<Touch>();
        foreach (var word in line.Split(' ', StringSplitOptions.RemoveEmptyEntries))
        {
            // A number sets the frame count, and the last one wins; left and right become a touch
            // at 25% or 75% of the screen width (200 or 600 of 800); a key name is held; any other
            // word counts as a menu button, and only on level 1.
            if (int.TryParse(word, out var n)) frames = n;
            else if (word == "left" || word == "right") touches.Add(new Touch { position = new Vector3(Screen.width * (word == "left" ? 0.25f : 0.75f), 0, 0) });
            else if (Enum.TryParse(word, out KeyCode key)) Input.keys.Add(key);
            else if (level == 1) Press(scene[0].GetComponent<startbutton>(), word);
        }
        Input.touches = touches.ToArray();
        // Touches and keys are held for every frame of the line, and stepping stops early if a
        // script quits.
        for (int i = 0; i < frames && !quit; i++) Step();
        // The keys are released after the line, so a key held on this line reads as up in the
        // first frame of the next one.
        Input.touches = new Touch[0];
        Input.keys.Clear();
        var texts = scene.Select(g => g.GetComponent<Text>()?.text).Where(t => t != null);
        var places = scene.Where(g => g.name == "ball" || g.name.EndsWith("camera")).Select(g => g.name + " " + g.transform.position);
        // The reply starts with the time and level, then every UI text, then the ball's and both
        // cameras' positions, all joined by " | ".
        return string.Join(" | ", texts.Prepend($"t={Time.time:f2} scene {level}").Concat(places));
    }

    static void Press(startbutton menu, string button)
    {
        if (button == "start") menu.LoadScene(2);
        if (button == "like") menu.OnLikeButtonClick();
        // Any other word does nothing.
        if (button == "exit") menu.OnExitButtonClick();
    }
}
