// A plain stand-in for Unity, the host, which is not here: the members that the scripts and the start call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine;

public class Object
{
    public virtual string name { get; set; }
    public static T FindObjectOfType<T>() => GameObject.Live.OfType<T>().FirstOrDefault();
    /// <summary>
    /// This stub only works with a GameObject and throws an InvalidCastException for a component,
    /// unlike Unity, which removes just that component.
    /// </summary>
    public static void Destroy(Object obj) => ((GameObject)obj).destroyed = true;
    public static void DestroyObject(Object obj) => Destroy(obj);
    public static void DontDestroyOnLoad(GameObject target) => target.kept = true;

    public static GameObject Instantiate(GameObject original)
    {
        // The clone is always active and gets no child objects, unlike Unity, which copies the
        // original's active state and hierarchy.
        var clone = new GameObject(original.name + "(Clone)") { tag = original.tag, layer = original.layer };
        clone.transform.position = original.transform.position;
        original.components.ForEach(c => clone.Add((Component)c.MemberwiseClone()));
        return clone;
    }
}

public class GameObject : Object
{
    public static readonly List<GameObject> all = new();
    internal static IEnumerable<Component> Live => all.Where(g => g.activeInHierarchy).SelectMany(g => g.components).ToArray();
    internal readonly List<Component> components = new();
    internal bool destroyed, kept;
    public readonly Transform transform;
    public string tag = "Untagged";
    public int layer;

    public GameObject(string name)
    {
        this.name = name;
        transform = new Transform { gameObject = this };
        all.Add(this);
    }

    public bool activeSelf { get; private set; } = true;
    public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
    /// <summary>
    /// Unlike Unity, this stub sends no OnEnable or OnDisable.
    /// </summary>
    public void SetActive(bool value) => activeSelf = value;
    public T AddComponent<T>() where T : Component, new() => (T)Add(new T());
    public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

    internal Component Add(Component component)
    {
        component.gameObject = this;
        components.Add(component);
        return component;
    }
}

public class Component : Object
{
    public GameObject gameObject;
    public Transform transform => gameObject.transform;
    public override string name { get => gameObject.name; set => gameObject.name = value; }
    public bool CompareTag(string tag) => gameObject.tag == tag;
    public T GetComponent<T>() => gameObject.GetComponent<T>();
    /// <summary>
    /// Unlike Unity, this stub searches only direct children, not deeper ones, and it includes
    /// inactive children.
    /// </summary>
    public T GetComponentInChildren<T>() => transform.Cast<Transform>().Select(t => t.gameObject).Prepend(gameObject).SelectMany(g => g.components).OfType<T>().FirstOrDefault();
}

public class MonoBehaviour : Component
{
    public bool enabled = true;
    internal int stage;
    public void StartCoroutine(IEnumerator routine) => Engine.Resume(this, routine);
}

public class Transform : Component, IEnumerable
{
    readonly List<Transform> children = new();
    Transform parentTransform;
    public Vector3 localPosition, localScale = new(1f, 1f, 1f);
    /// <summary>
    /// Unlike Unity, this stub keeps localPosition, so the world position shifts to the new parent.
    /// Setting the parent to null throws here.
    /// </summary>
    public Transform parent { get => parentTransform; set => (parentTransform = value).children.Add(this); }
    public IEnumerator GetEnumerator() => children.GetEnumerator();

    public Vector3 position
    {
        get => parent == null ? localPosition : parent.position + Vector3.Scale(parent.localScale, localPosition);
        set => localPosition = parent == null ? value : Vector3.Scale(parent.localScale, value - parent.position);
    }
}

// What the host runs: frames of 0.02 s of real time, from scene 0 on, which the host builds by its index.
public static class Engine
{
    static readonly List<(MonoBehaviour owner, IEnumerator routine)> coroutines = new();
    static bool stepped;

    public static void Start(Action<int> buildScene)
    {
        GameObject.all.Clear();
        AudioSource.played.Clear();
        Time.timeScale = 1f;
        Application.hasQuit = false;
        SceneManager.build = buildScene;
        SceneManager.LoadScene(0);
        SceneManager.LoadPending();
    }

    public static void Frame(IEnumerable<KeyCode> held)
    {
        Input.Next(held);
        Time.unscaledTime += Time.fixedDeltaTime;
        Time.time += Time.deltaTime;
        var waiting = coroutines.ToArray();
        Stage(0, "Awake", false);
        Stage(1, "Start", true);
        // Every frame runs exactly one fixed step here, while Unity varies the number of
        // FixedUpdate calls per frame.
        stepped = Time.timeScale > 0f;
        if (stepped)
        {
            Call("FixedUpdate");
            Physics2D.Step();
        }
        Call("Update");
        foreach (var coroutine in waiting)
        {
            bool alive = GameObject.all.Contains(coroutine.owner.gameObject) && coroutine.owner.gameObject.activeInHierarchy;
            if (alive && Waiting(coroutine.routine.Current)) continue;
            coroutines.Remove(coroutine);
            if (alive) Resume(coroutine.owner, coroutine.routine);
        }
        SceneManager.LoadPending();
        GameObject.all.RemoveAll(g => g.destroyed);
    }

    static MonoBehaviour[] Behaviours(bool enabled) => GameObject.Live.OfType<MonoBehaviour>().Where(b => b.enabled || !enabled).ToArray();

    // Behaviours wake in the frame after they are added, once their inspector values are set; then they start.
    static void Stage(int stage, string message, bool enabled)
    {
        foreach (MonoBehaviour behaviour in Behaviours(enabled).Where(b => b.stage == stage))
        {
            behaviour.stage++;
            Send(behaviour, message);
        }
    }

    static void Call(string message) => Array.ForEach(Behaviours(true), b => Send(b, message));

    internal static void Send(MonoBehaviour behaviour, string message, params object[] args)
    {
        behaviour.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(behaviour, args);
    }

    static bool Waiting(object wait) => wait switch
    {
        WaitForSeconds seconds => Time.time < seconds.until,
        WaitForSecondsRealtime realtime => Time.unscaledTime < realtime.until,
        WaitForFixedUpdate => !stepped,
        _ => false,
    };

    internal static void Resume(MonoBehaviour owner, IEnumerator routine)
    {
        if (routine.MoveNext()) coroutines.Add((owner, routine));
    }
}

public class WaitForSeconds(float seconds)
{
    internal readonly float until = Time.time + seconds - 0.0001f;
}

public class WaitForSecondsRealtime(float time)
{
    internal readonly float until = Time.unscaledTime + time - 0.0001f;
}

public class WaitForFixedUpdate { }

public static class Time
{
    public static float time, unscaledTime, timeScale = 1f;
    public static readonly float fixedDeltaTime = 0.02f;
    public static float deltaTime => fixedDeltaTime * timeScale;
}

public enum KeyCode { A, D, S, Space, Escape, LeftArrow, RightArrow, DownArrow, Mouse0 }

public static class Input
{
    static HashSet<KeyCode> held = new(), last = new();
    internal static void Next(IEnumerable<KeyCode> keys) => (last, held) = (held, new HashSet<KeyCode>(keys));
    public static bool GetKey(KeyCode key) => held.Contains(key);
    public static bool GetKeyDown(KeyCode key) => held.Contains(key) && !last.Contains(key);
    public static bool GetKeyUp(KeyCode key) => !held.Contains(key) && last.Contains(key);
    public static bool GetMouseButtonDown(int button) => GetKeyDown(KeyCode.Mouse0 + button);
    /// <summary>
    /// Any name other than Jump maps to S and DownArrow, unlike Unity, which throws for an
    /// undefined button.
    /// </summary>
    static KeyCode[] Button(string name) => name == "Jump" ? [KeyCode.Space] : [KeyCode.S, KeyCode.DownArrow];
    public static bool GetButton(string buttonName) => Button(buttonName).Any(GetKey);
    public static bool GetButtonDown(string buttonName) => Button(buttonName).Any(GetKeyDown);
    public static bool GetButtonUp(string buttonName) => Button(buttonName).Any(GetKeyUp);
    /// <summary>
    /// The axis name is ignored, so every axis reads as horizontal; Unity throws for an undefined
    /// axis.
    /// </summary>
    public static float GetAxisRaw(string axisName) => (GetKey(KeyCode.D) || GetKey(KeyCode.RightArrow) ? 1f : 0f) - (GetKey(KeyCode.A) || GetKey(KeyCode.LeftArrow) ? 1f : 0f);
}

public struct Vector3(float x, float y, float z = 0f)
{
    public float x = x, y = y, z = z;
    /// <summary>
    /// A zero vector gives NaN here, while Unity returns zero.
    /// </summary>
    public Vector3 normalized => this * (1f / MathF.Sqrt(x * x + y * y + z * z));
    public static Vector3 Scale(Vector3 a, Vector3 b) => new(a.x * b.x, a.y * b.y, a.z * b.z);
    public static Vector3 operator +(Vector3 a, Vector3 b) => new(a.x + b.x, a.y + b.y, a.z + b.z);
    public static Vector3 operator -(Vector3 a, Vector3 b) => a + b * -1f;
    public static Vector3 operator *(Vector3 a, float d) => new(a.x * d, a.y * d, a.z * d);
    public static implicit operator Vector2(Vector3 v) => new(v.x, v.y);
    public static implicit operator Vector3(Vector2 v) => new(v.x, v.y);
}

public struct Vector2(float x, float y)
{
    public float x = x, y = y;
    public static Vector2 operator -(Vector2 v) => new(-v.x, -v.y);
    public static Vector2 operator *(Vector2 v, float d) => new(v.x * d, v.y * d);
}

public struct Bounds(Vector3 center, Vector3 size)
{
    public Vector3 center = center, size = size;
    public Vector3 min => center - size * 0.5f;
    public Vector3 max => center + size * 0.5f;
}

public struct Color { }

public static class Mathf
{
    public static float Abs(float f) => Math.Abs(f);
    public static float Log10(float f) => MathF.Log10(f);
    /// <summary>
    /// Unlike Unity, t is not clamped to the range 0 to 1.
    /// </summary>
    public static float Lerp(float a, float b, float t) => a + (b - a) * t;
}

public static class Random
{
    static readonly System.Random random = new();
    public static int Range(int minInclusive, int maxExclusive) => random.Next(minInclusive, maxExclusive);
    public static float Range(float minInclusive, float maxInclusive) => minInclusive + random.NextSingle() * (maxInclusive - minInclusive);
}

public static class Debug
{
    public static void Log(object message) => Console.WriteLine(message);
}

public static class Application
{
    public static bool hasQuit;
    public static void Quit() => hasQuit = true;
}

public static class Gizmos
{
    public static void DrawWireSphere(Vector3 center, float radius) { }
}

public class SerializeField : Attribute { }

public class HideInInspector : Attribute { }

public class RangeAttribute(float min, float max) : Attribute { }

public class Collider2D : Component
{
    public bool isTrigger;
    public Vector2 offset, size;
    public Bounds bounds => new(transform.position + offset, size);
    public bool IsTouchingLayers(int layerMask) => Physics2D.Overlapping(bounds, layerMask).Any(c => c.gameObject != gameObject);
}

public class BoxCollider2D : Collider2D { }

public class CapsuleCollider2D : Collider2D { }

public class CircleCollider2D : Collider2D { }

public class PlatformEffector2D : Component
{
    public float rotationalOffset;
}

public class Rigidbody2D : Component
{
    public Vector2 velocity;
    public float gravityScale = 1f;
    Vector2 force;

    public void AddForce(Vector2 added) => force = new(force.x + added.x, force.y + added.y);

    internal void Step(Collider2D[] colliders)
    {
        float dt = Time.fixedDeltaTime;
        velocity = new(velocity.x + force.x * dt, velocity.y + (force.y - 9.81f * gravityScale) * dt);
        force = new();
        Collider2D body = GetComponent<Collider2D>();
        float lastBottom = body.bounds.min.y;
        transform.position += new Vector3(velocity.x * dt, velocity.y * dt);
        foreach (Collider2D solid in colliders.Where(c => !c.isTrigger && c.GetComponent<Rigidbody2D>() == null && c.GetComponent<PlatformEffector2D>()?.rotationalOffset != 180f))
        {
            Bounds b = solid.bounds, own = body.bounds;
            // This stub resolves only landing on top of a static solid; unlike Unity, sides and
            // ceilings are passed through.
            if (velocity.y <= 0f && lastBottom >= b.max.y - 0.01f && own.min.y < b.max.y && own.min.x < b.max.x && b.min.x < own.max.x)
            {
                transform.position += new Vector3(0f, b.max.y - own.min.y);
                velocity.y = 0f;
            }
        }
    }
}

public static class Physics2D
{
    internal static HashSet<(Collider2D, Collider2D)> touching = new();

    static Collider2D[] Colliders() => GameObject.Live.OfType<Collider2D>().ToArray();
    static bool Overlap(Bounds a, Bounds b) => a.min.x <= b.max.x && b.min.x <= a.max.x && a.min.y <= b.max.y && b.min.y <= a.max.y;
    internal static IEnumerable<Collider2D> Overlapping(Bounds area, int layerMask) => Colliders().Where(c => (layerMask & 1 << c.gameObject.layer) != 0 && Overlap(c.bounds, area));
    /// <summary>
    /// This stub tests a square of side 2r, so corners outside the circle also match, unlike Unity.
    /// </summary>
    public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask) => Overlapping(new(point, new(2f * radius, 2f * radius)), layerMask).ToArray();

    internal static void Step()
    {
        Collider2D[] colliders = Colliders();
        colliders.Select(c => c.GetComponent<Rigidbody2D>()).Where(b => b != null).Distinct().ToList().ForEach(b => b.Step(colliders));
        // Unlike Unity, triggers fire here even when neither collider has a Rigidbody2D.
        var now = colliders.SelectMany(a => colliders.Where(b => a != b && (a.isTrigger || b.isTrigger) && Overlap(a.bounds, b.bounds)).Select(b => (a, b))).ToHashSet();
        foreach (var (a, b) in now.Except(touching).ToArray()) Tell(a, b, "OnTriggerEnter2D");
        foreach (var (a, b) in touching.Except(now).ToArray()) Tell(a, b, "OnTriggerExit2D");
        touching = now;
    }

    static void Tell(Collider2D a, Collider2D b, string message) => a.gameObject.components.OfType<MonoBehaviour>().ToList().ForEach(m => Engine.Send(m, message, b));
}

public struct LayerMask
{
    static readonly List<string> names = ["Default"];
    public int value;
    public static implicit operator int(LayerMask mask) => mask.value;
    public static implicit operator LayerMask(int value) => new() { value = value };
    public static int GetMask(params string[] layerNames) => layerNames.Sum(n => 1 << NameToLayer(n));

    /// <summary>
    /// This stub registers an unknown name as a new layer, where Unity returns -1.
    /// </summary>
    public static int NameToLayer(string layerName)
    {
        if (!names.Contains(layerName)) names.Add(layerName);
        return names.IndexOf(layerName);
    }
}

public class Sprite : Object
{
    public Bounds bounds;
}

public class SpriteRenderer : Component
{
    public Sprite sprite;
    public Color color;
    public Bounds bounds => new(transform.position, sprite.bounds.size);
}

public class Animator : Component
{
    Dictionary<string, object> values;
    string state = "";
    Dictionary<string, object> parameters => values ??= new();
    /// <summary>
    /// Unlike Unity, a trigger here stays set and nothing consumes it.
    /// </summary>
    public void SetTrigger(string name) => parameters[name] = true;
    public void SetBool(string name, bool value) => parameters[name] = value;
    public void SetFloat(string name, float value) => parameters[name] = value;
    public bool GetBool(string name) => parameters.TryGetValue(name, out object value) && (bool)value;
    public float GetFloat(string name) => parameters.TryGetValue(name, out object value) ? (float)value : 0f;
    public void Play(string stateName) => state = stateName;
    /// <summary>
    /// The animator itself is returned, so IsName compares against the last name passed to Play.
    /// </summary>
    public Animator GetCurrentAnimatorStateInfo(int layerIndex) => this;
    public bool IsName(string name) => state == name;
}

public class ParticleSystem : Component
{
    public void Play() { }
}

public class AudioClip : Object
{
    public float length;
}

public class AudioSource : Component
{
    public static readonly List<string> played = new();
    public AudioClip clip;
    public float volume = 1f, pitch = 1f;
    public bool loop;
    float endTime;
    public bool isPlaying => Time.unscaledTime < endTime;
    public void Stop() => endTime = 0f;

    public void Play()
    {
        endTime = loop ? float.MaxValue : Time.unscaledTime + clip.length;
        played.Add(clip.name);
    }
}
