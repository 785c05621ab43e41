// Stand-in for the Unity engine: the members that src/ calls and the host needs. Nothing is drawn:
// what a player would see is logged.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using N = System.Numerics;

namespace UnityEngine;

// The host's side: the scene's objects, the coroutines and the frame loop.
public static class Engine
{
    public static List<GameObject> Objects = new List<GameObject>();
    static List<(MonoBehaviour owner, IEnumerator routine, int at)> routines = new List<(MonoBehaviour, IEnumerator, int)>();
    static int frame;

    public static void Clear()
    {
        Objects.Clear();
        routines.Clear();
        Debug.Lines.Clear();
        Time.time = 0;
        frame = 0;
        Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
    }

    public static void Frame()
    {
        Time.time += Time.deltaTime;
        frame++;
        foreach (GameObject g in Objects.ToArray())
        {
            foreach (MonoBehaviour m in g.components.OfType<MonoBehaviour>().ToArray())
            {
                if (g.activeSelf && m.enabled && g.components.Contains(m))
                {
                    if (!m.started)
                    {
                        m.started = true;
                        Call(m, "Start", null);
                    }
                    Call(m, "Update", null);
                }
            }
        }
        foreach (var r in routines.ToArray())
        {
            if (r.at <= frame)
            {
                routines.Remove(r);
                if (r.owner.gameObject.components.Contains(r.owner))
                {
                    Resume(r.owner, r.routine);
                }
            }
        }
    }

    // A wait is counted in whole frames, so that float sums don't shift it.
    internal static void Resume(MonoBehaviour owner, IEnumerator routine)
    {
        if (routine.MoveNext())
        {
            routines.Add((owner, routine, frame + (int)System.Math.Round(((routine.Current as WaitForSeconds)?.seconds ?? 0) / Time.deltaTime)));
        }
    }

    internal static bool Call(MonoBehaviour m, string methodName, object value)
    {
        MethodInfo method = m.GetType().GetMethod(methodName, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
        method?.Invoke(m, method.GetParameters().Length == 0 ? null : new[] { value });
        return method != null;
    }
}

public class Object
{
    public string name;

    public static void Destroy(Object target)
    {
        // Unity's Destroy also takes GameObjects and removes the target after the current frame's
        // updates; this stub takes only components and removes them at once.
        Component component = (Component)target;
        component.gameObject.components.Remove(component);
        Debug.Log(target.name + ": " + target.GetType().Name + " destroyed");
    }

    public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
    {
        // The clone gets only name, tag, position and rotation, and is always active; Unity's
        // Instantiate also copies components and children, and keeps the original's active state.
        GameObject copy = new GameObject(original.name + "(Clone)");
        copy.tag = ((GameObject)original).tag;
        copy.transform.position = position;
        copy.transform.rotation = rotation;
        Debug.Log(copy.name + " instantiated at " + position);
        return copy;
    }

    public static T FindObjectOfType<T>() => Engine.Objects.Where(g => g.activeSelf).SelectMany(g => g.components).OfType<T>().FirstOrDefault();

    // Logs what a player would see change; a call that changes nothing logs nothing.
    internal void Change<T>(ref T field, T value, string seen)
    {
        if (!Equals(field, value))
        {
            Debug.Log(name + ": " + seen);
        }
        field = value;
    }
}

public class GameObject : Object
{
    public string tag;
    public Transform transform;
    public List<Component> components = new List<Component>();
    bool active = true;

    public GameObject(string name)
    {
        this.name = name;
        transform = AddComponent<Transform>();
        Engine.Objects.Add(this);
    }

    public bool activeSelf => active;

    /// <summary>
    /// Also finds hidden objects; Unity's GameObject.Find returns only active ones.
    /// </summary>
    public static GameObject Find(string name) => Engine.Objects.Find(g => g.name == name);

    public void SetActive(bool value) => Change(ref active, value, value ? "shown" : "hidden");

    public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

    public T AddComponent<T>() where T : Component, new()
    {
        T component = new T { gameObject = this, name = name };
        components.Add(component);
        if (component is MonoBehaviour m)
        {
            // Awake runs here even on a hidden object; Unity waits until the object is first
            // activated.
            Engine.Call(m, "Awake", null);
        }
        return component;
    }

    public void SendMessage(string methodName, object value)
    {
        bool received = false;
        foreach (MonoBehaviour m in components.OfType<MonoBehaviour>().ToArray())
        {
            received |= Engine.Call(m, methodName, value);
        }
        if (!received)
        {
            Debug.Log("SendMessage " + methodName + " has no receiver!");
        }
    }
}

public class Component : Object
{
    public GameObject gameObject;

    public Transform transform => gameObject.transform;

    public T GetComponent<T>() => gameObject.GetComponent<T>();

    public T GetComponentInChildren<T>() => GetComponentsInChildren<T>().FirstOrDefault();

    /// <summary>
    /// Hidden children count too; Unity's parameterless GetComponentsInChildren skips inactive
    /// objects.
    /// </summary>
    public T[] GetComponentsInChildren<T>() => gameObject.components.OfType<T>().Concat(transform.children.SelectMany(c => c.GetComponentsInChildren<T>())).ToArray();

    public void SendMessage(string methodName, object value) => gameObject.SendMessage(methodName, value);
}

public class Behaviour : Component
{
    public bool enabled = true;
}

public class MonoBehaviour : Behaviour
{
    internal bool started;

    public void StartCoroutine(IEnumerator routine) => Engine.Resume(this, routine);
}

public class WaitForSeconds
{
    public float seconds;

    public WaitForSeconds(float seconds)
    {
        this.seconds = seconds;
    }
}

// Positions are world positions: children do not follow their parent.
public class Transform : Component
{
    public Vector3 position;
    public Quaternion rotation = Quaternion.identity;
    public Vector3 localScale = new Vector3(1, 1, 1);
    public Transform parent;

    public List<Transform> children => Engine.Objects.Select(g => g.transform).Where(t => t.parent == this).ToList();

    public Vector3 up => rotation * Vector3.up;

    public Transform FindChild(string name) => children.Find(c => c.name == name);

    public Transform GetChild(int index) => children[index];

    public void LookAt(Transform target) => rotation = Quaternion.LookRotation(target.position - position);
}

public struct Vector3
{
    public float x, y, z;

    public Vector3(float x, float y, float z)
    {
        this.x = x;
        this.y = y;
        this.z = z;
    }

    public static Vector3 zero => new Vector3(0, 0, 0);
    public static Vector3 up => new Vector3(0, 1, 0);
    public static Vector3 forward => new Vector3(0, 0, 1);
    public float sqrMagnitude => x * x + y * y + z * z;
    public float magnitude => (float)System.Math.Sqrt(sqrMagnitude);
    internal N.Vector3 numerics => new N.Vector3(x, y, z);

    public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;
    public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
    public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
    public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
    public override string ToString() => $"({x:F1}, {y:F1}, {z:F1})";
}

// Unity's axes: y up, z forward, left-handed; System.Numerics does the arithmetic.
public struct Quaternion
{
    N.Quaternion q;

    public static Quaternion identity => new Quaternion { q = N.Quaternion.Identity };

    public static Quaternion LookRotation(Vector3 forward) => LookRotation(forward, Vector3.up);

    public static Quaternion LookRotation(Vector3 forward, Vector3 upwards)
    {
        if (forward.sqrMagnitude == 0)
        {
            return identity;
        }
        N.Vector3 f = N.Vector3.Normalize(forward.numerics);
        N.Vector3 r = N.Vector3.Normalize(N.Vector3.Cross(upwards.numerics, f));
        N.Vector3 u = N.Vector3.Cross(f, r);
        return new Quaternion { q = N.Quaternion.CreateFromRotationMatrix(new N.Matrix4x4(r.X, r.Y, r.Z, 0, u.X, u.Y, u.Z, 0, f.X, f.Y, f.Z, 0, 0, 0, 0, 1)) };
    }

    public static Quaternion Slerp(Quaternion a, Quaternion b, float t) => new Quaternion { q = N.Quaternion.Slerp(a.q, b.q, System.Math.Clamp(t, 0, 1)) };

    public static Vector3 operator *(Quaternion rotation, Vector3 v)
    {
        N.Vector3 turned = N.Vector3.Transform(v.numerics, rotation.q);
        return new Vector3(turned.X, turned.Y, turned.Z);
    }
}

public static class Time
{
    /// <summary>
    /// deltaTime is fixed at 1/60 and ignores timeScale; in Unity it is measured each frame and
    /// scaled by timeScale.
    /// </summary>
    public static float time, deltaTime = 1f / 60, timeScale = 1;
}

public static class Random
{
    static System.Random generator = new System.Random();

    public static int Range(int min, int max) => generator.Next(min, max);

    public static Vector3 insideUnitSphere
    {
        get
        {
            Vector3 v;
            do
            {
                v = new Vector3(Unit(), Unit(), Unit());
            }
            while (v.sqrMagnitude > 1);
            return v;
        }
    }

    static float Unit() => (float)generator.NextDouble() * 2 - 1;
}

public static class Debug
{
    public static List<string> Lines = new List<string>();

    public static void Log(object message)
    {
        Lines.Add(message.ToString());
        System.Console.WriteLine(message);
    }
}

public class Collision
{
    public GameObject gameObject;
    public Collider collider;
}

public class Collider : Component
{
    public bool enabled = true;
}

public class BoxCollider : Collider
{
}

public class Rigidbody : Component
{
}

public class Animation : Behaviour
{
    string clip;

    /// <summary>
    /// Stays true for the last clip played; Unity's IsPlaying turns false once a non-looping clip
    /// ends.
    /// </summary>
    public bool IsPlaying(string name) => clip == name;

    public void Play(string name) => Change(ref clip, name, "plays " + name);
}

public class Animator : Behaviour
{
    Dictionary<string, bool> bools = new Dictionary<string, bool>();

    public bool GetBool(string name) => bools.GetValueOrDefault(name);

    public void SetBool(string name, bool value)
    {
        bool old = GetBool(name);
        Change(ref old, value, name + " = " + value);
        bools[name] = value;
    }
}

public class ParticleSystem : Component
{
    bool playing;

    public bool isPlaying => playing;

    public void Play() => Change(ref playing, true, "particles start");

    public void Stop() => Change(ref playing, false, "particles stop");
}

public class AudioSource : Behaviour
{
    public void Play() => Debug.Log(name + ": audio plays");
}

// Records where it is sent and whether it is stopped; it does not move the object.
public class NavMeshAgent : Behaviour
{
    public float speed;
    public Vector3 destination;
    public bool isStopped;

    public void Resume() => Change(ref isStopped, false, "nav agent resumed");

    public void Stop() => Change(ref isStopped, true, "nav agent stopped");

    public void SetDestination(Vector3 target) => Change(ref destination, target, "nav agent sent to " + target);
}

public enum RuntimePlatform
{
    LinuxEditor,
    Android
}

public enum NetworkReachability
{
    NotReachable,
    ReachableViaLocalAreaNetwork
}

public enum KeyCode
{
    None,
    Escape
}

public static class Application
{
    public static string productName;
    public static int targetFrameRate;
    public static RuntimePlatform platform;
    /// <summary>
    /// A settable field; Unity's internetReachability is read-only and reports the device's
    /// network.
    /// </summary>
    public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;

    /// <summary>
    /// Nothing is loaded; Unity's LoadLevel replaces the scene with the level of that index.
    /// </summary>
    public static void LoadLevel(int index) => Debug.Log("Application.LoadLevel " + index);

    public static void Quit() => Debug.Log("Application.Quit");

    public static void OpenURL(string url) => Debug.Log("Application.OpenURL " + url);
}

public static class Input
{
    // The key that the host holds down.
    public static KeyCode held;

    public static bool GetKey(KeyCode key) => key == held;
}

public static class AudioListener
{
    public static bool pause;
}

public struct Color32
{
    /// <summary>
    /// The colour is discarded; Unity's Color32 keeps r, g, b and a.
    /// </summary>
    public Color32(byte r, byte g, byte b, byte a)
    {
    }
}

public class HeaderAttribute : System.Attribute
{
    public HeaderAttribute(string header)
    {
    }
}

public static class Social
{
    public static SocialPlatforms.ISocialPlatform Active;
}
