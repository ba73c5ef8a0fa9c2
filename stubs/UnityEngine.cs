// Stand-in for the Unity engine (not rebuilt): only the members the scripts call, plus the host's side
// (keys, frame time, prefabs, drawn gizmo lines and one frame of the player loop).
using System.Reflection;

namespace UnityEngine;

public class Object
{
    internal bool ended;
    public virtual string name { get; set; }

    // As in Unity, a destroyed object compares equal to null.
    public static bool operator ==(Object a, Object b) => a is null || a.ended ? b is null || b.ended : ReferenceEquals(a, b);
    public static bool operator !=(Object a, Object b) => !(a == b);
    public static implicit operator bool(Object o) => o != null;
    public override bool Equals(object o) => this == o as Object;
    public override int GetHashCode() => base.GetHashCode();

    // The scripts ask only for GameObjects; the array is a GameObject[], as they cast it.
    public static Object[] FindObjectsOfType(Type type) => GameObject.scene.ToArray();

    /// <summary>
    /// Destroys at once, where Unity waits until the end of the current frame. A component passed
    /// in is ignored here, while Unity removes it.
    /// </summary>
    public static void Destroy(Object obj)
    {
        if (obj is not GameObject g || !g) return;
        g.ended = true;
        GameObject.scene.Remove(g);
        foreach (var c in g.components) c.ended = true;
        foreach (var child in GameObject.scene.Where(o => ReferenceEquals(o.transform.parent, g.transform)).ToArray()) Destroy(child);
    }

    public static void DontDestroyOnLoad(Object target) => ((target as Component)?.gameObject ?? (GameObject)target).kept = true;

    public static Object Instantiate(Object original)
    {
        var o = (GameObject)original;
        return new GameObject(o.name + "(Clone)", o.components.Select(c => c.Copy()).ToArray()) { tag = o.tag };
    }

    public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
    {
        var clone = (GameObject)Instantiate(original);
        clone.transform.position = position;
        return clone;
    }
}

public class GameObject : Object
{
    internal static readonly List<GameObject> scene = new();
    internal readonly List<Component> components = new();
    internal bool kept;
    public string tag;

    public GameObject(string name) : this(name, [new Transform()]) { }

    internal GameObject(string name, Component[] parts)
    {
        this.name = name;
        scene.Add(this);
        foreach (var c in parts) Attach(c);
    }

    public Transform transform => GetComponent<Transform>();
    public static GameObject Find(string name) => scene.Find(g => g.name == name);
    public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
    public T AddComponent<T>() where T : Component, new() => (T)Attach(new T());

    Component Attach(Component c)
    {
        c.gameObject = this;
        components.Add(c);
        return c;
    }

    // Calls the method by name, private ones too, on each script of the object, as Unity does.
    public void SendMessage(string methodName, object value = null)
    {
        foreach (var script in components.OfType<MonoBehaviour>().ToArray())
        {
            var m = script.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            m?.Invoke(script, BindingFlags.DoNotWrapExceptions, null, m.GetParameters().Length == 0 ? null : new[] { value }, null);
        }
    }
}

public class Component : Object
{
    public GameObject gameObject { get; internal set; }
    public Transform transform => gameObject.transform;
    public override string name { get => gameObject.name; set => gameObject.name = value; }
    public T GetComponent<T>() => gameObject.GetComponent<T>();
    internal virtual Component Copy() => (Component)MemberwiseClone();
}

public class MonoBehaviour : Component { }

public class Transform : Component
{
    public Vector3 position;
    public Vector3 localScale = new Vector3(1, 1, 1);
    public Transform parent;
    public Transform root => parent is null ? this : parent.root;
    public void SetParent(Transform p) => parent = p;
}

public class Rigidbody2D : Component
{
    public Vector2 velocity;
    public bool isKinematic, fixedAngle;
    public float gravityScale = 1;

    // Mass 1: the force changes the velocity over the frame; nothing else moves on its own.
    public void AddForce(Vector2 force) => velocity = new Vector2(velocity.x + force.x * Time.deltaTime, velocity.y + force.y * Time.deltaTime);
}

public class Collider2D : Component { }

public class BoxCollider2D : Collider2D
{
    public Vector2 size, offset;
}

public class EdgeCollider2D : Collider2D
{
    public Vector2[] points;
}

public class Animator : Component
{
    Dictionary<string, int> parameters = new();
    public int GetInteger(string name) => parameters.GetValueOrDefault(name);
    public void SetInteger(string name, int value) => parameters[name] = value;
    public bool GetBool(string name) => GetInteger(name) != 0;
    public void SetBool(string name, bool value) => SetInteger(name, value ? 1 : 0);

    internal override Component Copy()
    {
        var copy = (Animator)base.Copy();
        copy.parameters = new(parameters);
        return copy;
    }
}

public struct Vector2(float x, float y)
{
    public float x = x, y = y;
    public static Vector2 operator *(Vector2 v, float d) => new Vector2(v.x * d, v.y * d);
    public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y);
}

public struct Vector3(float x, float y, float z)
{
    public float x = x, y = y, z = z;
    public Vector3(float x, float y) : this(x, y, 0) { }
}

public struct Quaternion
{
    public static readonly Quaternion identity;
}

public struct Color(float r, float g, float b, float a)
{
    public float r = r, g = g, b = b, a = a;
    public static Color blue => new Color(0, 0, 1, 1);
}

public static class Mathf
{
    public static float Clamp(float value, float min, float max) => Math.Clamp(value, min, max);
    public static float Lerp(float a, float b, float t) => a + (b - a) * Clamp(t, 0, 1);
}

public static class Time
{
    public static float deltaTime = 0.02f;
}

public static class Input
{
    // Set by the host: axis values, and the buttons pressed (down) or released (up) this frame.
    public static readonly Dictionary<string, float> axes = new();
    public static readonly HashSet<string> down = new(), up = new();
    /// <summary>
    /// An axis or button that is not set gives 0 or false here. Unity throws for a name missing
    /// from its input settings.
    /// </summary>
    public static float GetAxis(string axisName) => axes.GetValueOrDefault(axisName);
    public static bool GetButtonDown(string buttonName) => down.Contains(buttonName);
    public static bool GetButtonUp(string buttonName) => up.Contains(buttonName);
}

public static class Resources
{
    static readonly Dictionary<string, Object> assets = new();
    /// <summary>
    /// A missing path throws here, while Unity returns null.
    /// </summary>
    public static Object Load(string path) => assets[path];

    // Host: takes a laid-out object out of the scene and keeps it as the prefab of its name.
    public static void Add(GameObject prefab)
    {
        GameObject.scene.Remove(prefab);
        assets[prefab.name] = prefab;
    }
}

public static class Application
{
    public static string loadedLevelName;

    // Ends every object not kept by DontDestroyOnLoad; the host then lays out the level's objects.
    public static void LoadLevel(string name)
    {
        loadedLevelName = name;
        foreach (var g in GameObject.scene.ToArray()) if (!g.transform.root.gameObject.kept) Object.Destroy(g);
    }
}

public static class Debug
{
    // The scripts log every frame: to the error stream, so that the host's own lines stand out.
    public static void Log(object message) => Console.Error.WriteLine(message);
}

public static class Gizmos
{
    public static Color color;
    public static readonly List<(Vector3 from, Vector3 to, Color color)> lines = new();
    public static void DrawLine(Vector3 from, Vector3 to) => lines.Add((from, to, color));
}

// Host: one frame of the player loop: Start once on each new object's scripts, Update on the live ones,
// then the trigger messages of the overlaps the host scripts for `body`; the buttons pressed last one frame.
public static class Engine
{
    static readonly HashSet<GameObject> started = new();

    public static void Frame(GameObject body = null, Collider2D stay = null, Collider2D exit = null)
    {
        foreach (var g in GameObject.scene.ToArray()) if (g && started.Add(g)) g.SendMessage("Start");
        foreach (var g in GameObject.scene.ToArray()) if (g) g.SendMessage("Update");
        if (stay) body.SendMessage("OnTriggerStay2D", stay);
        if (exit) body.SendMessage("OnTriggerExit2D", exit);
        Input.down.Clear();
        Input.up.Clear();
    }
}
