// Stand-in only, not a Unity API: the frame loop that the Unity player runs. The host calls
// Engine.Frame() once a frame; it loads a pending scene, then runs Start, Update, the coroutines
// and LateUpdate of the components whose object is active in the hierarchy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        internal class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public int frame;
            public float until;
        }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Routine> routines = new List<Routine>();
        internal static readonly List<(Object obj, float time)> doomed = new List<(Object, float)>();
        internal static bool building;
        static int frameCount;
        static readonly Dictionary<(Type, string), MethodInfo> magic = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>Runs one frame.</summary>
        public static void Frame()
        {
            frameCount++;
            SceneManager.LoadPending();
            Input.NextFrame();
            foreach (MonoBehaviour b in Behaviours())
            {
                if (!b.started && b.gameObject.activeInHierarchy)
                {
                    b.started = true;
                    // A Start declared as IEnumerator is invoked and its result dropped, so its
                    // body never runs, unlike Unity, which runs it as a coroutine.
                    Call(b, Magic(b.GetType(), "Start"));
                }
            }
            Run("Update");
            foreach (Routine r in routines.ToList())
            {
                // Any yielded value other than WWW and WaitForSeconds, a yielded IEnumerator
                // included, just waits one frame, unlike Unity, which runs a yielded IEnumerator
                // as a nested coroutine and waits for it.
                if (routines.Contains(r) && r.frame < frameCount && (r.body.Current is WWW www ? www.isDone : Time.time >= r.until))
                {
                    Step(r);
                }
            }
            Run("LateUpdate");
            foreach (var d in doomed.Where(d => d.time <= Time.time).ToList())
            {
                doomed.Remove(d);
                Kill(d.obj);
            }
            Time.time += Time.deltaTime;
        }

        static List<MonoBehaviour> Behaviours() => objects.SelectMany(g => g.components).OfType<MonoBehaviour>().ToList();

        static void Run(string method)
        {
            foreach (MonoBehaviour b in Behaviours())
            {
                if (b.started && !b.destroyed && b.gameObject.activeInHierarchy) Call(b, Magic(b.GetType(), method));
            }
        }

        /// <summary>Finds a magic method by name, whatever its access, in the class or its bases.</summary>
        static MethodInfo Magic(Type type, string name)
        {
            if (magic.TryGetValue((type, name), out MethodInfo method)) return method;
            for (Type t = type; method == null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                method = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
            }
            return magic[(type, name)] = method;
        }

        /// <summary>Like Unity, logs a script's exception and goes on.</summary>
        internal static void Call(object target, MethodInfo method, object[] args = null)
        {
            try
            {
                method?.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError(e.InnerException);
            }
        }

        internal static void Awake(MonoBehaviour b)
        {
            if (b.awoken) return;
            b.awoken = true;
            // Engine looks up only Awake, Start, Update and LateUpdate; it sends no OnEnable,
            // OnDisable or OnDestroy, which Unity does.
            Call(b, Magic(b.GetType(), "Awake"));
        }

        internal static void Activate(GameObject g)
        {
            if (building || !g.activeInHierarchy) return;
            foreach (MonoBehaviour b in g.components.OfType<MonoBehaviour>().ToList()) Awake(b);
            foreach (Transform child in g.transform) Activate(child.gameObject);
        }

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator body)
        {
            var routine = new Routine { owner = owner, body = body };
            routines.Add(routine);
            Step(routine);
        }

        /// <summary>Runs a coroutine to its next yield, and ends it when it is done.</summary>
        static void Step(Routine r)
        {
            bool more;
            try
            {
                more = r.body.MoveNext();
            }
            catch (Exception e)
            {
                Debug.LogError(e);
                more = false;
            }
            r.frame = frameCount;
            r.until = Time.time + (r.body.Current is WaitForSeconds wait ? wait.seconds : 0f);
            if (!more || r.owner.destroyed || !r.owner.gameObject.activeInHierarchy) routines.Remove(r);
        }

        internal static GameObject Clone(GameObject source, Transform parent, Dictionary<Object, Object> clones)
        {
            var copy = new GameObject(source.name);
            copy.SetActive(false);
            clones[source] = copy;
            clones[source.transform] = copy.transform;
            copy.transform.Attach(parent);
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localRotation = source.transform.localRotation;
            copy.transform.localScale = source.transform.localScale;
            foreach (Component c in source.components.Where(c => !(c is Transform)))
            {
                clones[c] = copy.AddComponent(c.GetType());
            }
            foreach (Transform child in source.transform)
            {
                Clone(child.gameObject, copy.transform, clones).SetActive(child.gameObject.activeSelf);
            }
            return copy;
        }

        internal static void Kill(Object obj)
        {
            MarkDestroyed(obj);
            routines.RemoveAll(r => r.owner.destroyed);
        }

        static void MarkDestroyed(Object obj)
        {
            if (obj.destroyed) return;
            obj.destroyed = true;
            if (obj is GameObject g)
            {
                foreach (Transform child in g.transform) MarkDestroyed(child.gameObject);
                foreach (Component c in g.components) c.destroyed = true;
                g.transform.Attach(null);
                objects.Remove(g);
            }
            else if (obj is Component c)
            {
                c.gameObject.components.Remove(c);
            }
        }

        /// <summary>Makes a scene's objects; Awake runs once all of them are made, as after a scene load.</summary>
        internal static void Build(Action build)
        {
            foreach (GameObject g in objects.ToList()) Kill(g);
            doomed.Clear();
            building = true;
            try
            {
                build();
            }
            finally
            {
                building = false;
            }
            foreach (GameObject g in objects.ToList()) Activate(g);
        }
    }
}
