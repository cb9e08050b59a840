// A plain stand-in for the Unity engine, which can't be had here: the frame loop, scenes, time,
// input, a plain physics of sphere colliders and falling rigidbodies, and the log.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

    // The host's side of the engine: what a start needs to load scenes and play frames.
    public static class Engine {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<(Object obj, float due)> destroys = new List<(Object, float)>();
        static readonly List<Routine> routines = new List<Routine>();
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        internal static string levelToLoad;
        static int frame;

        // The project's layer names, as its settings give them.
        public static readonly Dictionary<string, int> Layers = new Dictionary<string, int> { ["Default"] = 0 };

        public static bool HasQuit { get; internal set; }

        internal class Routine {
            public MonoBehaviour owner;
            public IEnumerator steps;
            public int frame;
            public float until;
        }

        public static void RegisterScene(string name, Action build) => scenes[name] = build;

        // Starts a run afresh on the named scene.
        public static void Start(string scene) {
            Time.time = 0;
            Time.timeScale = 1;
            HasQuit = false;
            Input.Clear();
            LoadScene(scene);
        }

        static void LoadScene(string name) {
            foreach (GameObject g in objects.ToList()) Remove(g);
            destroys.Clear();
            routines.Clear();
            touching.Clear();
            scenes[name]();
        }

        public static IEnumerable<GameObject> Find(string name) => objects.Where(g => g.name == name).ToList();

        // Takes an object and its children out of the scene, to be cloned as a prefab.
        public static GameObject Prefab(GameObject g) {
            objects.Remove(g);
            foreach (Transform child in g.transform.children) Prefab(child.gameObject);
            return g;
        }

        internal static IEnumerable<T> ActiveComponents<T>() {
            return objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<T>().ToList();
        }

        internal static GameObject Instantiate(GameObject original) {
            var clones = new Dictionary<Object, Object>();
            GameObject copy = Clone(original, null, clones);
            copy.name += "(Clone)";
            // References inside the original point into the copy.
            foreach (MonoBehaviour script in clones.Values.OfType<MonoBehaviour>()) {
                foreach (FieldInfo field in script.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)) {
                    if (field.GetValue(script) is Object o && clones.TryGetValue(o, out Object clone)) field.SetValue(script, clone);
                }
            }
            return copy;
        }

        static GameObject Clone(GameObject original, Transform parent, Dictionary<Object, Object> clones) {
            var copy = new GameObject(original.name) { tag = original.tag, layer = original.layer };
            copy.SetActive(original.activeSelf);
            copy.transform.parent = parent;
            copy.transform.localPosition = original.transform.localPosition;
            copy.transform.localRotation = original.transform.localRotation;
            copy.transform.localScale = original.transform.localScale;
            clones[original] = copy;
            clones[original.transform] = copy.transform;
            foreach (Component component in original.components.Skip(1)) {
                var clone = (Component)component.Copy();
                clone.gameObject = copy;
                if (clone is MonoBehaviour script) script.started = false;
                copy.components.Add(clone);
                clones[component] = clone;
            }
            foreach (Transform child in original.transform.children) Clone(child.gameObject, copy.transform, clones);
            return copy;
        }

        static void Send(Component target, string message, params object[] args) {
            Type type = target.GetType();
            if (!messages.TryGetValue((type, message), out MethodInfo method)) {
                messages[(type, message)] = method = type.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            }
            try {
                method?.Invoke(target, args);
            } catch (TargetInvocationException e) {
                // As Unity does, the error is logged and the frame goes on.
                Debug.Log(e.InnerException.GetType().Name + ": " + e.InnerException.Message);
            }
        }

        internal static void Resume(Routine routine) {
            if (!routine.owner || !routine.owner.gameObject.activeInHierarchy || !routine.steps.MoveNext()) return;
            routine.frame = frame;
            routine.until = routine.steps.Current is WaitForSeconds wait ? Time.time + wait.seconds : 0;
            routines.Add(routine);
        }

        public static void Step() {
            // Every frame lasts a fixed sixtieth of a second times timeScale, unlike Unity, where
            // deltaTime is the measured, scaled length of the last frame.
            Time.deltaTime = Time.timeScale / 60f;
            foreach (MonoBehaviour script in ActiveComponents<MonoBehaviour>().Where(s => !s.started)) {
                script.started = true;
                Send(script, "Start");
            }
            foreach (MonoBehaviour script in ActiveComponents<MonoBehaviour>().Where(s => s.started)) {
                if (script && script.gameObject.activeInHierarchy) Send(script, "Update");
            }
            foreach (Routine routine in routines.Where(r => r.frame < frame && Time.time >= r.until).ToList()) {
                routines.Remove(routine);
                Resume(routine);
            }
            // Bodies fall and move once per frame with that deltaTime, unlike Unity, which steps
            // physics on its own fixed timestep.
            foreach (Rigidbody body in ActiveComponents<Rigidbody>()) {
                body.velocity.y -= 9.81f * Time.deltaTime;
                body.transform.position += body.velocity * Time.deltaTime;
            }
            Touch();
            foreach (var due in destroys.Where(d => d.due <= Time.time).ToList()) {
                destroys.Remove(due);
                Remove(due.obj);
            }
            if (levelToLoad != null) {
                LoadScene(levelToLoad);
                levelToLoad = null;
            }
            Input.Clear(keysOnly: true);
            Time.time += Time.deltaTime;
            frame++;
        }

        // Trigger messages go to the scripts of both objects when two colliders start or stop overlapping.
        static void Touch() {
            var colliders = ActiveComponents<SphereCollider>().ToList();
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < colliders.Count; i++) {
                for (int j = i + 1; j < colliders.Count; j++) {
                    SphereCollider a = colliders[i], b = colliders[j];
                    if (Within(a.transform, b.transform) || Within(b.transform, a.transform)) continue;
                    // Any two active sphere colliders within reach of each other trigger here,
                    // unlike Unity, which sends trigger messages only when one of them is a
                    // trigger and one has a Rigidbody.
                    if (Vector3.Distance(a.transform.position, b.transform.position) <= a.radius + b.radius) now.Add((a, b));
                }
            }
            foreach (var pair in now.Except(touching)) Tell(pair, "OnTriggerEnter");
            foreach (var pair in touching.Except(now)) {
                if (colliders.Contains(pair.Item1) && colliders.Contains(pair.Item2)) Tell(pair, "OnTriggerExit");
            }
            touching = now;
        }

        static bool Within(Transform t, Transform root) {
            for (; t is not null; t = t.parent) if (ReferenceEquals(t, root)) return true;
            return false;
        }

        static void Tell((Collider, Collider) pair, string message) {
            foreach (MonoBehaviour script in pair.Item1.gameObject.GetComponents<MonoBehaviour>()) Send(script, message, pair.Item2);
            foreach (MonoBehaviour script in pair.Item2.gameObject.GetComponents<MonoBehaviour>()) Send(script, message, pair.Item1);
        }

        static void Remove(Object obj) {
            if (obj is Component component) {
                component.gameObject.components.Remove(component);
            } else if (obj is GameObject g) {
                foreach (Transform child in g.transform.children.ToList()) Remove(child.gameObject);
                g.transform.parent?.children.Remove(g.transform);
                objects.Remove(g);
                foreach (Component c in g.components) c.destroyed = true;
            }
            obj.destroyed = true;
        }
    }

    public static class Time {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static float timeScale = 1;
    }

    public enum KeyCode { A, J }

    // Reads what the host sets; a pressed key is down for one frame.
    public static class Input {
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        static readonly HashSet<string> buttons = new HashSet<string>();
        static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();

        /// <summary>
        /// The set value is returned as it is, unlike Unity's GetAxis, where the input settings can
        /// smooth an axis toward its target.
        /// </summary>
        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out float value) ? value : 0;
        public static bool GetButton(string buttonName) => buttons.Contains(buttonName);
        public static bool GetKeyDown(KeyCode key) => keys.Contains(key);

        public static void SetAxis(string axisName, float value) => axes[axisName] = value;

        public static void SetButton(string buttonName, bool held) {
            if (held) buttons.Add(buttonName); else buttons.Remove(buttonName);
        }

        public static void PressKey(KeyCode key) => keys.Add(key);

        internal static void Clear(bool keysOnly = false) {
            keys.Clear();
            if (keysOnly) return;
            axes.Clear();
            buttons.Clear();
        }
    }

    public class Collider : Component { }

    public class SphereCollider : Collider {
        public float radius = 0.5f;
    }

    public struct RaycastHit {
        public Collider collider;
    }

    public struct LayerMask {
        public static int NameToLayer(string layerName) => Engine.Layers.TryGetValue(layerName, out int layer) ? layer : -1;
    }

    public static class Physics {
        // The nearest collider on a layer in the mask that the ray meets within maxDistance.
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask) {
            hitInfo = new RaycastHit();
            direction = direction.normalized;
            foreach (SphereCollider sphere in Engine.ActiveComponents<SphereCollider>()) {
                if ((layerMask & 1 << sphere.gameObject.layer) == 0) continue;
                Vector3 fromCenter = origin - sphere.transform.position;
                float along = Vector3.Dot(fromCenter, direction);
                float square = along * along - Vector3.Dot(fromCenter, fromCenter) + sphere.radius * sphere.radius;
                if (square < 0 || -along + Math.Sqrt(square) < 0) continue;
                // A ray that starts inside a sphere hits it at distance 0, unlike Unity, whose
                // raycasts don't detect a collider that holds the ray's origin.
                float distance = Math.Max(0, -along - (float)Math.Sqrt(square));
                if (distance <= maxDistance) {
                    maxDistance = distance;
                    hitInfo.collider = sphere;
                }
            }
            return hitInfo.collider is not null;
        }
    }

    public enum ForceMode { VelocityChange }

    // Falls under gravity; nothing collides.
    public class Rigidbody : Component {
        public Vector3 velocity;

        public void AddForce(Vector3 force, ForceMode mode) => velocity += force;
    }

    public struct Color {
        public float r, g, b, a;

        public static Color green => new Color { g = 1, a = 1 };
        public static Color blue => new Color { b = 1, a = 1 };
    }

    public static class Debug {
        public static void Log(object message) => Console.WriteLine(message);

        // Nothing is drawn.
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
    }

    public static class Application {
        // At the end of the frame.
        public static void LoadLevel(string name) => Engine.levelToLoad = name;

        public static void Quit() => Engine.HasQuit = true;
    }

    public class WaitForSeconds {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public class SerializeField : Attribute { }
}
