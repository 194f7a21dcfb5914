// Stand-in for the Unity engine's UnityEngine namespace, not the engine: the members that src/ calls,
// and AddComponent and SetParent for the host that builds the scenes. It renders nothing.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        internal bool dead;

        // A destroyed object compares equal to null and counts as false, as in Unity.
        public static implicit operator bool(Object o) => o != null;
        public static bool operator ==(Object a, Object b) => a is null || a.dead ? b is null || b.dead : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);

        /// <summary>
        /// The rotation is ignored in this stub; Unity applies it to the copy.
        /// </summary>
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            int n = Engine.objects.Count;
            var g = original.Clone(null);
            g.transform.position = position;
            Engine.Awake(Engine.objects.Skip(n).ToList());
            return g;
        }

        /// <summary>
        /// Only a GameObject is accepted here, while Unity's Destroy also takes a component.
        /// </summary>
        public static void Destroy(GameObject obj) => Engine.doomed.Add(obj);
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public int layer;
        public Transform transform;
        internal bool active = true;
        internal List<Component> components = new();

        public GameObject()
        {
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public bool activeInHierarchy => active && (transform.p == null || transform.p.gameObject.activeInHierarchy);

        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T { gameObject = this };
            components.Add(c);
            return c;
        }

        /// <summary>
        /// No OnEnable or OnDisable is sent here, unlike Unity, which calls them when the active
        /// state changes.
        /// </summary>
        public void SetActive(bool value) => active = value;

        public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();

        /// <summary>
        /// A tag that is not defined gives null in this stub, unlike Unity, which throws.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag) => Engine.objects.FirstOrDefault(g => g.tag == tag && g.activeInHierarchy);

        internal GameObject Clone(Transform parent)
        {
            var g = new GameObject { tag = tag, layer = layer, active = active };
            g.transform.localPosition = transform.localPosition;
            g.transform.localScale = transform.localScale;
            if (parent != null) g.transform.SetParent(parent);
            foreach (var c in components.Skip(1))
            {
                var k = c.Copy();
                k.gameObject = g;
                g.components.Add(k);
            }
            foreach (var t in transform.children) t.gameObject.Clone(g.transform);
            return g;
        }

        internal void Kill()
        {
            dead = true;
            Engine.objects.Remove(this);
            foreach (var c in components) c.dead = true;
            foreach (var t in transform.children) t.gameObject.Kill();
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;
        public bool CompareTag(string tag) => gameObject.tag == tag;
        public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
        /// <summary>
        /// Inactive children are searched too here, while Unity's GetComponentInChildren skips them
        /// by default.
        /// </summary>
        public T GetComponentInChildren<T>() where T : Component =>
            GetComponent<T>() ?? transform.children.Select(t => t.GetComponentInChildren<T>()).FirstOrDefault(c => c is not null);
        internal Component Copy() => (Component)MemberwiseClone();
    }

    public class MonoBehaviour : Component
    {
        internal bool started;
        public bool isActiveAndEnabled => gameObject.activeInHierarchy;
        public void StartCoroutine(IEnumerator routine) => Engine.Run(this, routine);
        public void StopAllCoroutines() => Engine.routines.RemoveAll(r => r.by == this);
    }

    public class Transform : Component
    {
        public Vector3 localPosition, localScale = new Vector3(1, 1, 1);
        internal Transform p;
        internal List<Transform> children = new();

        // A child follows its parent and flips with the parent's scale.
        public Vector3 position
        {
            get => p == null ? localPosition : new Vector3(p.position.x + localPosition.x * p.localScale.x, p.position.y + localPosition.y * p.localScale.y, p.position.z + localPosition.z);
            set => localPosition = p == null ? value : new Vector3((value.x - p.position.x) / p.localScale.x, (value.y - p.position.y) / p.localScale.y, value.z - p.position.z);
        }

        /// <summary>
        /// The local position is kept, so the world position changes, whereas Unity's SetParent
        /// keeps the world position by default; unlike Unity, the old parent is not told.
        /// </summary>
        public void SetParent(Transform parent)
        {
            p = parent;
            parent.children.Add(this);
        }
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
    }

    // An axis-aligned box of size, centred on its transform's position.
    public class Collider2D : Component
    {
        public Vector2 size = new Vector2(1, 1);
        public bool isTrigger;

        internal bool Overlaps(Collider2D o)
        {
            Vector3 a = transform.position, b = o.transform.position;
            return Math.Abs(a.x - b.x) < (size.x + o.size.x) / 2 && Math.Abs(a.y - b.y) < (size.y + o.size.y) / 2;
        }

        internal float Distance(Vector2 q)
        {
            var a = transform.position;
            float dx = Math.Max(Math.Abs(q.x - a.x) - size.x / 2, 0), dy = Math.Max(Math.Abs(q.y - a.y) - size.y / 2, 0);
            return MathF.Sqrt(dx * dx + dy * dy);
        }
    }

    public struct LayerMask
    {
        public int value;
        public static implicit operator int(LayerMask m) => m.value;
        public static implicit operator LayerMask(int v) => new LayerMask { value = v };
    }

    public static class Physics2D
    {
        static HashSet<(Rigidbody2D, Collider2D)> inside = new();

        public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask) =>
            Engine.All<Collider2D>().FirstOrDefault(c => c.gameObject.activeInHierarchy && (layerMask >> c.gameObject.layer & 1) == 1 && c.Distance(point) <= radius);

        // Moves each body with gravity, lands it on top of a solid box, and tells it of triggers it enters.
        internal static void Step()
        {
            var cols = Engine.All<Collider2D>().Where(c => c.gameObject.activeInHierarchy).ToList();
            foreach (var b in Engine.All<Rigidbody2D>().Where(b => b.gameObject.activeInHierarchy).ToList())
            {
                var t = b.transform;
                var p = t.position;
                b.velocity.y -= 9.81f * Time.deltaTime;
                t.position = new Vector3(p.x + b.velocity.x * Time.deltaTime, p.y + b.velocity.y * Time.deltaTime, p.z);
                var me = b.GetComponent<Collider2D>();
                if (me == null) continue;
                foreach (var c in cols)
                {
                    if (c == me || !me.Overlaps(c))
                    {
                        inside.Remove((b, c));
                    }
                    else if (c.isTrigger)
                    {
                        if (inside.Add((b, c)))
                            foreach (var s in b.gameObject.components.OfType<MonoBehaviour>().ToList()) Engine.Send(s, "OnTriggerEnter2D", c);
                    }
                    else if (c.GetComponent<Rigidbody2D>() == null && b.velocity.y <= 0)
                    {
                        t.position = new Vector3(t.position.x, c.transform.position.y + (c.size.y + me.size.y) / 2, p.z);
                        b.velocity.y = 0;
                    }
                }
            }
        }
    }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

        public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => new Vector3(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t);
    }

    public struct Quaternion
    {
        public static Quaternion identity => default;
    }

    public static class Time
    {
        /// <summary>
        /// Always 0.02 here; in Unity this is the fixed step only inside FixedUpdate, and Update
        /// sees the frame's real time.
        /// </summary>
        public static float deltaTime => 0.02f;
    }

    public enum KeyCode { Space }

    public static class Input
    {
        public static bool GetKey(string name) => Engine.keys.Contains(name);
        public static bool GetKeyDown(string name) => Engine.down.Contains(name);
        public static bool GetKeyDown(KeyCode key) => GetKeyDown(key.ToString().ToLower());
    }

    public static class Debug
    {
        public static void Log(object message) => Console.Error.WriteLine(message);
    }

    public class WaitForSeconds
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
}
