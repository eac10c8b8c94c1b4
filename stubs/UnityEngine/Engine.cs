// A stand-in for the Unity engine's player loop and its host: frames, scenes, prefabs, destroys and messages.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public static class Engine
    {
        public static Dictionary<string, System.Action> scenes = new Dictionary<string, System.Action>();
        public static string scene;
        public static bool quit;
        public static float frameRate = 60;
        internal static int frame;
        internal static float time;
        internal static string load;
        internal static List<(MonoBehaviour owner, IEnumerator routine, int frame)> coroutines = new List<(MonoBehaviour, IEnumerator, int)>();
        internal static List<(GameObject target, float time)> destroys = new List<(GameObject, float)>();
        static Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        public static void Reset()
        {
            foreach (GameObject o in GameObject.all.ToList()) Kill(o);
            PlayerPrefs.values.Clear();
            Random.generator = new System.Random(0);
            Time.timeScale = 1;
            frameRate = 60;
            Input.Release();
            EventSystem.current.pointer = null;
            coroutines.Clear();
            destroys.Clear();
            scene = load = null;
            quit = false;
            frame = 0;
            time = 0;
        }

        public static void Load(string name)
        {
            foreach (GameObject o in GameObject.all.Where(o => !o.transform.parent && !o.kept).ToList()) Kill(o);
            scene = name;
            scenes[name]();
        }

        public static GameObject Prefab(GameObject o)
        {
            o.prefab = true;
            foreach (Transform child in o.transform.children) Prefab(child.gameObject);
            return o;
        }

        public static void Frame()
        {
            // Time.deltaTime here is always timeScale divided by frameRate, a fixed step per
            // frame, whereas Unity measures the real time of each frame and then scales it.
            Time.deltaTime = Time.timeScale / frameRate;
            time += Time.deltaTime;
            IEnumerable<MonoBehaviour> behaviours = Live<MonoBehaviour>();
            foreach (MonoBehaviour b in behaviours.Where(b => !b.started))
            {
                if (Runs(b))
                {
                    b.started = true;
                    Call(b, "Start");
                }
            }
            foreach (MonoBehaviour b in behaviours.Where(b => b.started))
            {
                if (Runs(b)) Call(b, "Update");
            }
            foreach (var c in coroutines.Where(c => c.frame < frame).ToList())
            {
                if (!c.owner.gameObject.live || !c.routine.MoveNext()) coroutines.Remove(c);
            }
            // Physics advances once per frame by the same deltaTime, whereas Unity steps physics
            // on its own fixed timestep, which can run zero or several times in one frame.
            Physics2D.Step(Time.deltaTime);
            foreach (var d in destroys.Where(d => d.time <= time).ToList())
            {
                destroys.Remove(d);
                Kill(d.target);
            }
            if (load != null)
            {
                string name = load;
                load = null;
                Load(name);
            }
            Input.Release();
            frame++;
        }

        public static void Send(GameObject target, string name, object argument = null)
        {
            foreach (MonoBehaviour b in target.components.OfType<MonoBehaviour>().ToList())
            {
                MethodInfo m = Method(b.GetType(), name);
                if (m != null) Invoke(b, m, m.GetParameters().Length == 1 ? new[] { argument } : null);
            }
        }

        public static IEnumerable<T> Live<T>()
        {
            return GameObject.all.Where(o => o.live).SelectMany(o => o.components.OfType<T>()).ToList();
        }

        internal static void Kill(GameObject o)
        {
            if (o.destroyed) return;
            foreach (Transform child in o.transform.children.ToList()) Kill(child.gameObject);
            o.destroyed = true;
            o.components.ForEach(c => c.destroyed = true);
            if (o.transform.parentTransform) o.transform.parentTransform.children.Remove(o.transform);
            GameObject.all.Remove(o);
        }

        internal static GameObject Copy(GameObject original, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject { name = original.name, tag = original.tag, layer = original.layer };
            copy.SetActive(original.activeSelf);
            Transform from = original.transform, to = copy.transform;
            to.localPosition = from.localPosition;
            to.localRotation = from.localRotation;
            to.localScale = from.localScale;
            to.parentTransform = parent;
            if (parent) parent.children.Add(to);
            map[original] = copy;
            map[from] = to;
            foreach (Component c in original.components.Where(c => c != from))
            {
                Component k = (Component)c.Clone();
                k.gameObject = copy;
                if (k is MonoBehaviour b) b.started = false;
                copy.components.Add(k);
                map[c] = k;
            }
            foreach (Transform child in from.children.ToList()) Copy(child.gameObject, to, map);
            if (parent) return copy;
            Object Map(Object o) => o is object && map.TryGetValue(o, out Object mapped) ? mapped : o;
            foreach (Component k in map.Values.OfType<Component>().Where(k => !(k is Transform)))
            {
                for (Type t = k.GetType(); t != typeof(Component); t = t.BaseType)
                {
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        object value = f.GetValue(k);
                        if (value is Object o) f.SetValue(k, Map(o));
                        if (value is Object[] list)
                        {
                            Object[] copied = (Object[])list.Clone();
                            for (int i = 0; i < list.Length; i++) copied[i] = Map(list[i]);
                            f.SetValue(k, copied);
                        }
                    }
                }
            }
            return copy;
        }

        static bool Runs(MonoBehaviour b) => b.enabled && b.gameObject.live;

        static void Call(MonoBehaviour b, string name)
        {
            MethodInfo m = Method(b.GetType(), name);
            if (m != null) Invoke(b, m, null);
        }

        static MethodInfo Method(Type type, string name)
        {
            if (!methods.TryGetValue((type, name), out MethodInfo m))
            {
                m = type.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                methods[(type, name)] = m;
            }
            return m;
        }

        static void Invoke(MonoBehaviour b, MethodInfo m, object[] arguments)
        {
            try
            {
                m.Invoke(b, arguments);
            }
            catch (TargetInvocationException e)
            {
                Console.WriteLine($"{e.InnerException.GetType().Name}: {e.InnerException.Message} ({b.GetType().Name}.{m.Name})");
            }
        }
    }
}
