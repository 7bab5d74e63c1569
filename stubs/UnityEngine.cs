// Stand-in for the Unity engine, which cannot run here: what src/ calls, run for real, plus Engine, the
// host's side. Nothing is drawn or played: sounds, triggers, adverts, pages, loads and the quit print.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public struct Vector3
{
    public float x, y, z;
    public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
    public static Vector3 up => new(0, 1, 0);
    public float magnitude => MathF.Sqrt(Dot(this, this));
    public static Vector3 operator +(Vector3 a, Vector3 b) => new(a.x + b.x, a.y + b.y, a.z + b.z);
    public static Vector3 operator -(Vector3 a, Vector3 b) => a + b * -1;
    public static Vector3 operator *(Vector3 a, float k) => new(a.x * k, a.y * k, a.z * k);
    public static float Dot(Vector3 a, Vector3 b) => a.x * b.x + a.y * b.y + a.z * b.z;
    public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => a + (b - a) * Mathf.Clamp(t, 0, 1);
    public override string ToString() => $"({x:f1}, {y:f1}, {z:f1})";
}

// The game turns things about z only: a rotation is that angle, in degrees.
public struct Quaternion { public float angle; public static Quaternion identity => default; }

public struct LayerMask
{
    public int value;
    public static implicit operator int(LayerMask mask) => mask.value;
    public static implicit operator LayerMask(int value) => new() { value = value };
}

public enum KeyCode { LeftArrow, RightArrow }
public struct Touch { public Vector3 position; }
public struct RaycastHit { public float distance; public Collider collider; }
public class WaitForSeconds { public float seconds; public WaitForSeconds(float seconds) { this.seconds = seconds; } }
/// <summary>
/// deltaTime is a fixed 0.02 s per Step here and time only adds up those steps, unlike Unity, where
/// both follow the real clock.
/// </summary>
public static class Time { public static float deltaTime = 0.02f, time; }
public static class Screen { public static int width = 800; }

public static class Mathf { public static float Clamp(float v, float min, float max) => v < min ? min : v > max ? max : v; }

public static class Random
{
    static readonly System.Random random = new();
    public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);
}

// The host sets the touches and held keys.
public static class Input
{
    public static Touch[] touches = new Touch[0];
    public static HashSet<KeyCode> keys = new();
    internal static HashSet<KeyCode> lastKeys = new();
    public static int touchCount => touches.Length;
    public static Touch GetTouch(int index) => touches[index];
    public static bool GetKey(KeyCode key) => keys.Contains(key);
    public static bool GetKeyDown(KeyCode key) => keys.Contains(key) && !lastKeys.Contains(key);
    public static bool GetKeyUp(KeyCode key) => !keys.Contains(key) && lastKeys.Contains(key);
}

// Children keep their pose relative to their parent: they follow its moves and turns.
public class Transform
{
    public Quaternion rotation;
    Vector3 place;
    Transform holder;
    readonly List<Transform> children = new();

    public Vector3 position { get => place; set { var move = value - place; place = value; children.ForEach(c => c.position += move); } }
    public Transform parent { get => holder; set { holder?.children.Remove(this); holder = value; value?.children.Add(this); } }

    public void Translate(float x, float y, float z) => position += Turned(new Vector3(x, y, z), rotation.angle);
    /// <summary>
    /// Only the z angle is used, and the turn is about the object's own position, carrying its
    /// children; Unity's Rotate also turns about x and y.
    /// </summary>
    public void Rotate(float x, float y, float z) => Turn(place, z);

    void Turn(Vector3 pivot, float degrees)
    {
        place = pivot + Turned(place - pivot, degrees);
        rotation.angle += degrees;
        children.ForEach(c => c.Turn(pivot, degrees));
    }

    static Vector3 Turned(Vector3 v, float degrees)
    {
        float r = degrees * MathF.PI / 180, cos = MathF.Cos(r), sin = MathF.Sin(r);
        return new(v.x * cos - v.y * sin, v.x * sin + v.y * cos, v.z);
    }
}

public class Object
{
    public string name;

    public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
    {
        // The copy keeps the original's name and gets no copies of its children, unlike Unity,
        // which adds (Clone) to the name and copies the whole hierarchy.
        var copy = new GameObject(original.name) { tag = original.tag, layer = original.layer };
        copy.transform.position = position;
        copy.transform.rotation = rotation;
        foreach (var component in original.components) copy.Add((Component)component.MemberwiseClone());
        return copy;
    }

    // The object goes at the end of the frame.
    public static void Destroy(GameObject obj) => obj.destroyed = true;
}

public class GameObject : Object
{
    public string tag = "Untagged";
    public int layer;
    public readonly Transform transform = new();
    public readonly List<Component> components = new();
    public bool activeSelf { get; private set; } = true;
    internal bool destroyed;
    readonly bool prefab;

    // A prefab stays out of the scene and only serves Instantiate.
    public GameObject(string name, bool prefab = false)
    {
        (this.name, this.prefab) = (name, prefab);
        if (!prefab) Engine.scene.Add(this);
    }

    /// <summary>
    /// Only this object stops: its children stay live and keep running, unlike Unity, where
    /// deactivating a parent also deactivates them.
    /// </summary>
    public void SetActive(bool value) => activeSelf = value;
    public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
    public T AddComponent<T>() where T : Component, new() => (T)Add(new T());

    internal Component Add(Component component)
    {
        component.gameObject = this;
        components.Add(component);
        if (!prefab) Engine.Call(component, "Awake");
        return component;
    }
}

public class Component : Object
{
    public GameObject gameObject;
    public Transform transform => gameObject.transform;
    public T GetComponent<T>() => gameObject.GetComponent<T>();
}

public class MonoBehaviour : Component
{
    internal bool started;

    public void StartCoroutine(IEnumerator routine) => Engine.Resume(new Engine.Routine { owner = this, steps = routine });
    public void InvokeRepeating(string methodName, float time, float repeatRate) => StartCoroutine(Repeat(methodName, time, repeatRate));

    IEnumerator Repeat(string methodName, float time, float repeatRate)
    {
        yield return new WaitForSeconds(time);
        while (true) { Engine.Call(this, methodName); yield return new WaitForSeconds(repeatRate); }
    }
}

public class Collider : Component { public float radius = 0.5f; }

public class LineRenderer : Component
{
    public Vector3[] positions = new Vector3[2];
    public void SetPosition(int index, Vector3 position) => positions[index] = position;
}

public class AudioSource : Component
{
    public int plays;
    public void Play() { plays++; Console.WriteLine("sound from " + gameObject.name); }
}

public class Animator : Component
{
    public HashSet<string> triggers = new();
    /// <summary>
    /// A trigger name is kept for good and printed once, unlike Unity, where the animator clears a
    /// trigger once a transition uses it.
    /// </summary>
    public void SetTrigger(string name) { if (triggers.Add(name)) Console.WriteLine("animator trigger " + name); }
}

public static class Physics
{
    // The nearest collider on a layer in the mask whose surface the ray reaches.
    public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
    {
        hitInfo = new() { distance = maxDistance };
        direction = direction * (1 / direction.magnitude);
        foreach (var collider in Engine.Colliders().Where(c => (layerMask & 1 << c.gameObject.layer) != 0))
        {
            var toCentre = collider.transform.position - origin;
            float along = Vector3.Dot(toCentre, direction);
            float distance = along - MathF.Sqrt(collider.radius * collider.radius - Vector3.Dot(toCentre, toCentre) + along * along);
            if (distance >= 0 && distance <= hitInfo.distance) hitInfo = new() { distance = distance, collider = collider };
        }
        return hitInfo.collider != null;
    }
}

public static class Application
{
    public static string openedURL;
    public static void LoadLevel(int index) { Console.WriteLine("load level " + index); Engine.nextLevel = index; }
    public static void OpenURL(string url) { openedURL = url; Console.WriteLine("open page " + url); }
    public static void Quit() { Console.WriteLine("quit"); Engine.quit = true; }
}

// Kept in a small file in the working folder, which Save writes.
public static class PlayerPrefs
{
    const string file = "PlayerPrefs.txt";
    static readonly Dictionary<string, float> unsaved = new();

    static Dictionary<string, float> Saved() => !File.Exists(file) ? new()
        : File.ReadAllLines(file).Select(l => l.Split('=')).ToDictionary(p => p[0], p => float.Parse(p[1], CultureInfo.InvariantCulture));

    public static float GetFloat(string key, float defaultValue) =>
        unsaved.TryGetValue(key, out var value) || Saved().TryGetValue(key, out value) ? value : defaultValue;

    public static void SetFloat(string key, float value) => unsaved[key] = value;

    public static void Save()
    {
        var all = Saved();
        foreach (var pair in unsaved) all[pair.Key] = pair.Value;
        File.WriteAllLines(file, all.Select(p => p.Key + "=" + p.Value.ToString(CultureInfo.InvariantCulture)));
        unsaved.Clear();
    }
}

// The host's side: it builds each scene when asked and steps the frames.
public static class Engine
{
    public static Action<int> buildScene;
    public static List<GameObject> scene = new();
    public static int level = -1, nextLevel = -1;
    public static bool quit;
    static List<Routine> routines = new();
    static HashSet<(Collider, Collider)> touching = new();

    public class Routine { public MonoBehaviour owner; public IEnumerator steps; public float resumeAt; }

    public static void Load(int index)
    {
        scene.Clear();
        routines.Clear();
        touching.Clear();
        (level, nextLevel) = (index, -1);
        buildScene(index);
    }

    public static void Step()
    {
        Time.time += Time.deltaTime;
        var behaviours = scene.Where(Live).SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();
        foreach (var b in behaviours.Where(b => !b.started))
        {
            b.started = true;
            if (Call(b, "Start") is IEnumerator routine) b.StartCoroutine(routine);
        }
        foreach (var b in behaviours) if (Live(b.gameObject)) Call(b, "Update");
        foreach (var r in routines.ToList()) if (r.resumeAt <= Time.time) Resume(r);
        Triggers();
        Input.lastKeys = new HashSet<KeyCode>(Input.keys);
        scene.RemoveAll(g => g.destroyed);
        if (nextLevel >= 0) Load(nextLevel);
    }

    // Runs a coroutine on to its next yield.
    internal static void Resume(Routine r)
    {
        routines.Remove(r);
        // A routine stops only when its owner is destroyed, so it keeps running while the object
        // is inactive, unlike Unity, which stops coroutines when the object is deactivated.
        if (r.owner.gameObject.destroyed || !r.steps.MoveNext()) return;
        r.resumeAt = Time.time + (r.steps.Current is WaitForSeconds wait ? wait.seconds : 0);
        routines.Add(r);
    }

    // Each pair of colliders that starts to overlap tells every behaviour on both objects.
    static void Triggers()
    {
        var colliders = Colliders().ToList();
        var now = new HashSet<(Collider, Collider)>();
        foreach (var a in colliders)
            foreach (var b in colliders.SkipWhile(c => c != a).Skip(1))
                if ((a.transform.position - b.transform.position).magnitude < a.radius + b.radius) now.Add((a, b));
        // Every new overlap fires here, with no trigger flag or Rigidbody needed, unlike Unity,
        // which requires a trigger collider and a Rigidbody on one side.
        foreach (var (a, b) in now.Except(touching).ToList()) { Enter(a, b); Enter(b, a); }
        touching = now;
    }

    static void Enter(Collider self, Collider other)
    {
        foreach (var b in self.gameObject.components.OfType<MonoBehaviour>())
            if (Live(self.gameObject)) Call(b, "OnTriggerEnter", other);
    }

    static bool Live(GameObject g) => g.activeSelf && !g.destroyed;
    internal static IEnumerable<Collider> Colliders() => scene.Where(Live).SelectMany(g => g.components.OfType<Collider>());

    // The scripts' message methods are private, so they are found by name.
    internal static object Call(Component c, string method, params object[] args) =>
        c.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(c, args);
}
