// Plain stand-in for the Unity engine's player loop and scene, not the engine itself: the
// running scene's objects, the Unity messages (found by name, private and inherited ones too),
// Destroy, Instantiate's hierarchy clone, and the frame that Host steps.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static class Engine
    {
        internal const float FrameTime = 1f / 60f;
        const double FrameSeconds = 1.0 / 60.0;
        const BindingFlags InstanceFlags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        // The running scene, each in creation order. Prefabs are never in these lists.
        internal static readonly List<GameObject> s_Objects = new List<GameObject>();
        internal static readonly List<GameObject> s_Roots = new List<GameObject>();
        internal static readonly List<Component> s_Components = new List<Component>();
        internal static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
        // Objects made out of the scene (prefabs, Resources): destroyed by Reset.
        static readonly List<GameObject> s_Detached = new List<GameObject>();
        static readonly List<GameObject> s_DestroyedObjects = new List<GameObject>();
        static readonly List<Component> s_DestroyedComponents = new List<Component>();
        static double s_FixedAccumulator;
        static readonly Assembly s_StubAssembly = typeof(Engine).Assembly;

        // ---------- objects and components ----------

        internal static void InitObject(GameObject go, string name, bool inScene, bool rect)
        {
            go.m_Name = name ?? "";
            go.m_InScene = inScene;
            Transform t = rect ? new RectTransform() : new Transform();
            t.m_GameObject = go;
            go.m_Transform = t;
            go.m_Components.Add(t);
            if (inScene)
            {
                s_Objects.Add(go);
                s_Roots.Add(go);
                s_Components.Add(t);
            }
            else s_Detached.Add(go);
        }

        /// <summary>Moves a hierarchy into or out of the running scene (parented under a scene object or a prefab).</summary>
        internal static void SetInScene(GameObject go, bool inScene)
        {
            if (go.m_InScene == inScene) return;
            go.m_InScene = inScene;
            if (inScene)
            {
                s_Detached.Remove(go);
                s_Objects.Add(go);
                foreach (var c in go.m_Components)
                {
                    s_Components.Add(c);
                    if (c is MonoBehaviour mb) s_Behaviours.Add(mb);
                }
            }
            else
            {
                s_Detached.Add(go);
                s_Objects.Remove(go);
                foreach (var c in go.m_Components)
                {
                    s_Components.Remove(c);
                    if (c is MonoBehaviour mb) s_Behaviours.Remove(mb);
                }
            }
            foreach (var child in go.m_Transform.m_Children) SetInScene(child.m_GameObject, inScene);
        }

        static bool NeedsRect(Type t) => typeof(UI.Graphic).IsAssignableFrom(t) || typeof(UI.ScrollRect).IsAssignableFrom(t);

        internal static Component AddComponent(GameObject go, Type type, bool lifecycle)
        {
            if (type == null) throw new ArgumentNullException(nameof(type));
            if (go.m_Destroyed) { Debug.LogError("AddComponent on a destroyed GameObject"); return null; }
            if (type == typeof(Transform)) return go.m_Transform;
            if (type == typeof(RectTransform)) { EnsureRect(go); return go.m_Transform; }
            if (!typeof(Component).IsAssignableFrom(type) || type.IsAbstract || type.IsSubclassOf(typeof(Transform)))
            {
                Debug.LogError("AddComponent: " + type + " is not a component that can be added");
                return null;
            }
            if (NeedsRect(type)) EnsureRect(go);
            var c = (Component)Activator.CreateInstance(type, nonPublic: true);
            Attach(go, c);
            if (lifecycle && c is MonoBehaviour mb && go.m_InScene && go.activeInHierarchy) Awaken(mb);
            return c;
        }

        static void Attach(GameObject go, Component c)
        {
            c.m_GameObject = go;
            go.m_Components.Add(c);
            if (go.m_InScene)
            {
                s_Components.Add(c);
                if (c is MonoBehaviour mb) s_Behaviours.Add(mb);
            }
        }

        /// <summary>Turns a plain Transform into a RectTransform in place (as UI components do in Unity).</summary>
        static void EnsureRect(GameObject go)
        {
            var old = go.m_Transform;
            if (old is RectTransform) return;
            var r = new RectTransform
            {
                m_GameObject = go,
                m_LocalPosition = old.m_LocalPosition,
                m_LocalRotation = old.m_LocalRotation,
                m_LocalScale = old.m_LocalScale,
                m_Parent = old.m_Parent,
            };
            if (old.m_Parent != null) old.m_Parent.m_Children[old.m_Parent.m_Children.IndexOf(old)] = r;
            foreach (var child in old.m_Children) child.m_Parent = r;
            r.m_Children.AddRange(old.m_Children);
            old.m_Children.Clear();
            go.m_Components[go.m_Components.IndexOf(old)] = r;
            int i = s_Components.IndexOf(old);
            if (i >= 0) s_Components[i] = r;
            go.m_Transform = r;
            old.m_Destroyed = true;
        }

        internal static void Reparent(Transform t, Transform p)
        {
            var go = t.m_GameObject;
            if (t.m_Parent != null) t.m_Parent.m_Children.Remove(t);
            else s_Roots.Remove(go);
            t.m_Parent = p;
            if (p != null) p.m_Children.Add(t);
            else if (go.m_InScene) s_Roots.Add(go);
        }

        internal static IEnumerable<Object> FindAll(Type type)
        {
            if (type == typeof(GameObject) || type == typeof(Object))
            {
                foreach (var go in s_Objects.ToArray())
                    if (!go.m_Destroyed && go.activeInHierarchy) yield return go;
                if (type == typeof(GameObject)) yield break;
            }
            foreach (var c in s_Components.ToArray())
                if (!c.m_Destroyed && type.IsInstanceOfType(c) && c.m_GameObject.activeInHierarchy) yield return c;
        }

        // ---------- lifecycle ----------

        sealed class Messages
        {
            public MethodInfo Awake, OnEnable, OnDisable, OnDestroy, Start, FixedUpdate, Update, LateUpdate, OnGUI;
        }

        static readonly Dictionary<Type, Messages> s_Messages = new Dictionary<Type, Messages>();

        static MethodInfo FindMethod(Type type, string name)
        {
            for (var t = type; t != null && t != typeof(Component); t = t.BaseType)
            {
                var m = t.GetMethod(name, InstanceFlags, null, Type.EmptyTypes, null);
                if (m != null) return m;
            }
            return null;
        }

        static Messages MessagesOf(Type type)
        {
            if (!s_Messages.TryGetValue(type, out var m))
            {
                m = new Messages
                {
                    Awake = FindMethod(type, "Awake"),
                    OnEnable = FindMethod(type, "OnEnable"),
                    OnDisable = FindMethod(type, "OnDisable"),
                    OnDestroy = FindMethod(type, "OnDestroy"),
                    Start = FindMethod(type, "Start"),
                    FixedUpdate = FindMethod(type, "FixedUpdate"),
                    Update = FindMethod(type, "Update"),
                    LateUpdate = FindMethod(type, "LateUpdate"),
                    OnGUI = FindMethod(type, "OnGUI"),
                };
                s_Messages[type] = m;
            }
            return m;
        }

        /// <summary>
        /// DoNotWrapExceptions lets an exception thrown by a message propagate as is, out of Frame.
        /// That skips the remaining behaviours and phases of that frame, although Flush still runs.
        /// Unity instead logs such an exception and goes on calling the other scripts.
        /// </summary>
        static object Invoke(MethodInfo m, object target, object[] args = null)
            => m.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);

        /// <summary>Awake once, then OnEnable if enabled (the object is active in the scene).</summary>
        static void Awaken(MonoBehaviour mb)
        {
            var msg = MessagesOf(mb.GetType());
            if (!mb.m_Awoken)
            {
                mb.m_Awoken = true;
                if (msg.Awake != null) Invoke(msg.Awake, mb);
            }
            if (mb.m_Enabled && !mb.m_EnabledState && !mb.m_Destroying && !mb.m_Destroyed && mb.m_GameObject.activeInHierarchy)
            {
                mb.m_EnabledState = true;
                if (msg.OnEnable != null) Invoke(msg.OnEnable, mb);
            }
        }

        static void Disable(MonoBehaviour mb)
        {
            if (!mb.m_EnabledState) return;
            mb.m_EnabledState = false;
            var m = MessagesOf(mb.GetType()).OnDisable;
            if (m != null) Invoke(m, mb);
        }

        /// <summary>The object has just become active in the hierarchy: parent's components first, then children.</summary>
        internal static void Activate(GameObject go)
        {
            foreach (var c in go.m_Components.ToArray())
            {
                if (!go.activeInHierarchy || go.m_Destroying) return;
                if (c is MonoBehaviour mb && !mb.m_Destroyed && !mb.m_Destroying) Awaken(mb);
            }
            foreach (var child in go.m_Transform.m_Children.ToArray())
            {
                if (!go.activeInHierarchy) return;
                var cg = child.m_GameObject;
                if (cg.m_ActiveSelf && !cg.m_Destroyed && !cg.m_Destroying) Activate(cg);
            }
        }

        /// <summary>The object has just become inactive: OnDisable down the hierarchy; its coroutines stop.</summary>
        internal static void Deactivate(GameObject go)
        {
            foreach (var c in go.m_Components.ToArray())
                if (c is MonoBehaviour mb && !mb.m_Destroyed)
                {
                    mb.StopAllCoroutines();
                    Disable(mb);
                }
            foreach (var child in go.m_Transform.m_Children.ToArray())
                if (child.m_GameObject.m_ActiveSelf && !child.m_GameObject.m_Destroyed) Deactivate(child.m_GameObject);
        }

        internal static void EnabledChanged(MonoBehaviour mb)
        {
            var go = mb.m_GameObject;
            if (go == null || !go.m_InScene || mb.m_Destroyed || mb.m_Destroying || !go.activeInHierarchy) return;
            if (mb.m_Enabled) Awaken(mb);
            else Disable(mb);
        }

        static void StartBehaviour(MonoBehaviour mb)
        {
            mb.m_Started = true;
            var m = MessagesOf(mb.GetType()).Start;
            if (m == null) return;
            if (Invoke(m, mb) is IEnumerator routine && !mb.m_Destroyed && mb.m_GameObject.activeInHierarchy)
                mb.StartCoroutine(routine);
        }

        static bool Runs(MonoBehaviour mb)
            => !mb.m_Destroyed && !mb.m_Destroying && mb.m_Enabled && mb.m_Awoken && mb.m_GameObject.m_InScene && mb.m_GameObject.activeInHierarchy;

        // ---------- destroy ----------

        internal static void Destroy(Object obj)
        {
            // Unity delays destruction, OnDisable and OnDestroy until after the current update
            // loop. This stub runs OnDisable and OnDestroy and marks the objects destroyed at
            // once. Only their removal from the parent and the scene lists waits for Flush at the
            // end of Frame.
            if (obj is null || obj.m_Destroyed || obj.m_Destroying) return;
            switch (obj)
            {
                case GameObject go: DestroyObject(go); break;
                case Transform: Debug.LogError("Destroying the transform component is not allowed; destroy the GameObject"); break;
                case Component c: DestroyComponent(c); break;
                default: obj.m_Destroyed = true; break;
            }
        }

        static void Collect(GameObject go, List<GameObject> list)
        {
            list.Add(go);
            foreach (var child in go.m_Transform.m_Children)
                if (!child.m_GameObject.m_Destroyed) Collect(child.m_GameObject, list);
        }

        static void DestroyObject(GameObject go)
        {
            var all = new List<GameObject>();
            Collect(go, all);
            bool wasActive = go.m_InScene && go.activeInHierarchy;
            foreach (var g in all) g.m_Destroying = true;
            foreach (var g in all)
                foreach (var c in g.m_Components.ToArray())
                    if (c is MonoBehaviour mb && !mb.m_Destroyed)
                    {
                        mb.StopAllCoroutines();
                        if (wasActive) Disable(mb);
                    }
            if (go.m_InScene)
                foreach (var g in all)
                    foreach (var c in g.m_Components.ToArray())
                        if (c is MonoBehaviour mb && mb.m_Awoken && !mb.m_Destroyed)
                        {
                            var m = MessagesOf(mb.GetType()).OnDestroy;
                            if (m != null) Invoke(m, mb);
                        }
            foreach (var g in all)
            {
                g.m_Destroyed = true;
                foreach (var c in g.m_Components) c.m_Destroyed = true;
            }
            s_DestroyedObjects.Add(go);
        }

        static void DestroyComponent(Component c)
        {
            c.m_Destroying = true;
            if (c is MonoBehaviour mb)
            {
                mb.StopAllCoroutines();
                var go = mb.m_GameObject;
                if (go.m_InScene)
                {
                    if (go.activeInHierarchy) Disable(mb);
                    var m = MessagesOf(mb.GetType()).OnDestroy;
                    if (mb.m_Awoken && m != null) Invoke(m, mb);
                }
            }
            c.m_Destroyed = true;
            s_DestroyedComponents.Add(c);
        }

        /// <summary>End of frame: destroyed objects leave their parent and the scene.</summary>
        static void Flush()
        {
            if (s_DestroyedObjects.Count == 0 && s_DestroyedComponents.Count == 0) return;
            foreach (var go in s_DestroyedObjects)
            {
                var t = go.m_Transform;
                if (t.m_Parent != null) t.m_Parent.m_Children.Remove(t);
                t.m_Parent = null;
            }
            foreach (var c in s_DestroyedComponents) c.m_GameObject.m_Components.Remove(c);
            s_DestroyedObjects.Clear();
            s_DestroyedComponents.Clear();
            s_Objects.RemoveAll(o => o.m_Destroyed);
            s_Roots.RemoveAll(o => o.m_Destroyed);
            s_Components.RemoveAll(c => c.m_Destroyed);
            s_Behaviours.RemoveAll(c => c.m_Destroyed);
        }

        // ---------- SendMessage ----------

        static readonly Dictionary<(Type, string, bool), MethodInfo> s_Receivers = new Dictionary<(Type, string, bool), MethodInfo>();

        static MethodInfo FindReceiver(Type type, string name, bool hasValue)
        {
            var key = (type, name, hasValue);
            if (s_Receivers.TryGetValue(key, out var found)) return found;
            MethodInfo zero = null, one = null;
            for (var t = type; t != null && t != typeof(Component); t = t.BaseType)
                foreach (var m in t.GetMethods(InstanceFlags))
                {
                    if (m.Name != name || m.IsGenericMethodDefinition) continue;
                    int n = m.GetParameters().Length;
                    if (n == 0 && zero == null) zero = m;
                    if (n == 1 && one == null) one = m;
                }
            found = hasValue ? one ?? zero : zero ?? one;
            s_Receivers[key] = found;
            return found;
        }

        internal static object ConvertArg(object value, Type type)
        {
            if (value == null) return type.IsValueType ? Activator.CreateInstance(type) : null;
            if (type.IsInstanceOfType(value)) return value;
            var inv = CultureInfo.InvariantCulture;
            if (value is string s)
            {
                if (type.IsEnum) return Enum.Parse(type, s, true);
                if (type == typeof(bool))
                {
                    if (bool.TryParse(s, out bool b)) return b;
                    return double.Parse(s, inv) != 0;
                }
            }
            if (type.IsEnum) return Enum.ToObject(type, value);
            return Convert.ChangeType(value, type, inv);
        }

        /// <summary>Calls the method on every MonoBehaviour of an active scene object (disabled ones too, as Unity).</summary>
        internal static void SendMessage(GameObject go, string name, object value, bool hasValue, SendMessageOptions options)
        {
            bool received = false;
            if (!go.m_Destroyed && go.m_InScene && go.activeInHierarchy)
                foreach (var c in go.m_Components.ToArray())
                {
                    if (c is not MonoBehaviour mb || mb.m_Destroyed) continue;
                    var m = FindReceiver(mb.GetType(), name, hasValue);
                    if (m == null) continue;
                    received = true;
                    var ps = m.GetParameters();
                    Invoke(m, mb, ps.Length == 0 ? null : new[] { ConvertArg(value, ps[0].ParameterType) });
                }
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + name + " has no receiver! (" + go.m_Name + ")");
        }

        // ---------- frames ----------

        static void Dispatch(Func<Messages, MethodInfo> pick)
        {
            foreach (var mb in s_Behaviours.ToArray())
            {
                if (!Runs(mb)) continue;
                var m = pick(MessagesOf(mb.GetType()));
                if (m == null) continue;
                if (!mb.m_Started)
                {
                    StartBehaviour(mb);
                    if (!Runs(mb)) continue;
                }
                Invoke(m, mb);
            }
        }

        static void RunStarts()
        {
            foreach (var mb in s_Behaviours.ToArray())
                if (!mb.m_Started && Runs(mb)) StartBehaviour(mb);
        }

        static void RunCoroutines()
        {
            foreach (var co in s_Coroutines.ToArray())
            {
                if (co.m_Done) continue;
                var owner = co.m_Owner;
                if (owner.m_Destroyed || owner.m_Destroying || !owner.m_GameObject.activeInHierarchy) { co.Stop(); continue; }
                if (co.Ready()) co.Step();
            }
            s_Coroutines.RemoveAll(c => c.m_Done);
        }

        internal static void Frame()
        {
            // Every Host frame advances game time and realtime by exactly 1/60 s, whatever wall
            // time has passed. In Unity, deltaTime and realtimeSinceStartup follow the measured
            // clock.
            Time.frameCount++;
            Time.s_Time += FrameSeconds;
            Time.s_Realtime += FrameSeconds;
            Time.deltaTime = FrameTime;
            try
            {
                RunStarts();
                s_FixedAccumulator += FrameSeconds;
                double step = Time.fixedDeltaTime;
                while (step > 0 && s_FixedAccumulator >= step - 1e-9)
                {
                    s_FixedAccumulator -= step;
                    Time.deltaTime = Time.fixedDeltaTime;
                    try { Dispatch(m => m.FixedUpdate); }
                    finally { Time.deltaTime = FrameTime; }
                }
                Dispatch(m => m.Update);
                RunCoroutines();
                Dispatch(m => m.LateUpdate);
                // OnGUI is called once per frame here. Unity calls it once for each GUI event, at
                // least layout and repaint, so several times a frame.
                Dispatch(m => m.OnGUI);
            }
            finally
            {
                Flush();
                Input.s_PrevPressed = Input.s_Pressed;
            }
        }

        internal static void Reset()
        {
            foreach (var go in s_Objects.Concat(s_Detached))
            {
                go.m_Destroyed = true;
                foreach (var c in go.m_Components) c.m_Destroyed = true;
            }
            foreach (var co in s_Coroutines) co.m_Done = true;
            s_Objects.Clear();
            s_Detached.Clear();
            s_Roots.Clear();
            s_Components.Clear();
            s_Behaviours.Clear();
            s_Coroutines.Clear();
            s_DestroyedObjects.Clear();
            s_DestroyedComponents.Clear();
            s_FixedAccumulator = 0;
        }

        // ---------- Instantiate ----------

        internal static Object Instantiate(Object original, Transform parent, bool worldSpace, Vector3? position, Quaternion? rotation)
        {
            if (original is null || original.m_Destroyed)
                throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject src = original as GameObject ?? (original as Component)?.m_GameObject;
            if (src == null)
            {
                // An Object that is neither a GameObject nor a component, such as a
                // ScriptableObject, is created fresh here with its type's defaults. None of its
                // fields are copied, while Unity's Instantiate copies its serialized data.
                var copy = (Object)Activator.CreateInstance(original.GetType(), nonPublic: true);
                copy.m_Name = original.m_Name + "(Clone)";
                return copy;
            }
            bool inScene = parent is null || parent.m_GameObject.m_InScene;
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            var pairs = new List<(Component, Component)>();
            var root = CloneTree(src, inScene, map, pairs);
            root.m_Name = src.m_Name + "(Clone)";
            foreach (var (from, to) in pairs) CopySerialized(from, to, map);

            var rt = root.m_Transform;
            if (parent is not null) Reparent(rt, parent);
            if (position.HasValue)
            {
                rt.position = position.Value;
                rt.rotation = rotation ?? Quaternion.identity;
            }
            else if (parent is null || worldSpace)
            {
                rt.position = src.m_Transform.position;
                rt.rotation = src.m_Transform.rotation;
            }
            if (inScene && root.activeInHierarchy) Activate(root);
            return original is GameObject ? root : map[original];
        }

        static GameObject CloneTree(GameObject src, bool inScene, Dictionary<Object, Object> map, List<(Component, Component)> pairs)
        {
            var st = src.m_Transform;
            var go = new GameObject(src.m_Name, inScene, st is RectTransform);
            go.m_ActiveSelf = src.m_ActiveSelf;
            go.tag = src.tag;
            var t = go.m_Transform;
            t.m_LocalPosition = st.m_LocalPosition;
            t.m_LocalRotation = st.m_LocalRotation;
            t.m_LocalScale = st.m_LocalScale;
            if (st is RectTransform sr && t is RectTransform tr)
            {
                tr.m_SizeDelta = sr.m_SizeDelta;
                tr.m_Pivot = sr.m_Pivot;
            }
            map[src] = go;
            map[st] = t;
            foreach (var c in src.m_Components)
            {
                if (c is Transform || c.m_Destroyed) continue;
                var copy = (Component)Activator.CreateInstance(c.GetType(), nonPublic: true);
                Attach(go, copy);
                map[c] = copy;
                pairs.Add((c, copy));
            }
            foreach (var child in st.m_Children)
            {
                if (child.m_GameObject.m_Destroyed) continue;
                var cc = CloneTree(child.m_GameObject, inScene, map, pairs);
                Reparent(cc.m_Transform, t);
            }
            return go;
        }

        // ---------- serialized fields ----------

        static readonly Dictionary<Type, FieldInfo[]> s_Serialized = new Dictionary<Type, FieldInfo[]>();

        /// <summary>Fields Unity would serialize: public or [SerializeField], not static/readonly/[NonSerialized], of a serializable type; base classes included.</summary>
        internal static FieldInfo[] SerializedFields(Type type)
        {
            if (s_Serialized.TryGetValue(type, out var fields)) return fields;
            var list = new List<FieldInfo>();
            for (var t = type; t != null && t != typeof(Object) && t != typeof(object) && t != typeof(ValueType); t = t.BaseType)
                foreach (var f in t.GetFields(InstanceFlags))
                {
                    if (f.IsInitOnly || f.IsLiteral || ((int)f.Attributes & 0x80) != 0 /* [NonSerialized] */) continue;
                    if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), false)) continue;
                    if (!IsSerializable(f.FieldType)) continue;
                    list.Add(f);
                }
            fields = list.ToArray();
            s_Serialized[type] = fields;
            return fields;
        }

        static bool IsPlainSerializable(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string)) return true;
            if (typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsValueType && t.Assembly == s_StubAssembly) return true;
            if (typeof(Delegate).IsAssignableFrom(t) || t.IsAbstract || t.IsInterface || t.IsPointer) return false;
            if (t.Namespace != null && t.Namespace.StartsWith("System", StringComparison.Ordinal)) return false;
            return t.IsDefined(typeof(SerializableAttribute), false);
        }

        static bool IsSerializable(Type t)
        {
            if (t.IsArray) return t.GetArrayRank() == 1 && IsPlainSerializable(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return IsPlainSerializable(t.GetGenericArguments()[0]);
            return IsPlainSerializable(t);
        }

        static void CopySerialized(object from, object to, Dictionary<Object, Object> map)
        {
            foreach (var f in SerializedFields(from.GetType()))
                f.SetValue(to, CopyValue(f.GetValue(from), f.FieldType, map, 0));
        }

        static object CopyValue(object v, Type declared, Dictionary<Object, Object> map, int depth)
        {
            // A null field stays null in the clone. Unity's serializer has no null for a field of
            // a Serializable class, an array or a List, and gives the clone a new empty one
            // instead.
            if (v == null) return null;
            if (v is Object o) return map.TryGetValue(o, out var mapped) ? mapped : o;
            var t = v.GetType();
            if (t.IsPrimitive || t.IsEnum || v is string || (t.IsValueType && t.Assembly == s_StubAssembly)) return v;
            if (v is Array arr)
            {
                var et = t.GetElementType();
                var copy = Array.CreateInstance(et, arr.Length);
                for (int i = 0; i < arr.Length; i++) copy.SetValue(CopyValue(arr.GetValue(i), et, map, depth), i);
                return copy;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var et = t.GetGenericArguments()[0];
                var src = (IList)v;
                var copy = (IList)Activator.CreateInstance(t);
                foreach (var item in src) copy.Add(CopyValue(item, et, map, depth));
                return copy;
            }
            if (depth >= 10) return t.IsValueType ? Activator.CreateInstance(t) : null;
            // A [Serializable] class or struct of the game's: a new value with its serialized fields copied.
            object result = t.IsValueType || t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) == null
                ? (t.IsValueType ? Activator.CreateInstance(t) : RuntimeHelpers.GetUninitializedObject(t))
                : Activator.CreateInstance(t, nonPublic: true);
            foreach (var f in SerializedFields(t))
                f.SetValue(result, CopyValue(f.GetValue(v), f.FieldType, map, depth + 1));
            return result;
        }

        // ---------- Host.Build ----------

        static bool IsGameBehaviour(Type t) => typeof(MonoBehaviour).IsAssignableFrom(t) && t.Assembly != s_StubAssembly;

        static bool AutoFilled(Type t)
            => t == typeof(GameObject) || t == typeof(Transform) || t == typeof(RectTransform)
               || t == typeof(UI.Text) || t == typeof(UI.Image) || (IsGameBehaviour(t) && !t.IsAbstract);

        internal static GameObject Build(string name, Transform parent, bool inScene, Type[] components)
        {
            if (parent is not null) inScene = parent.m_GameObject.m_InScene;
            var go = new GameObject(name, inScene, true);
            if (inScene) go.m_ActiveSelf = false;
            if (parent is not null) Reparent(go.m_Transform, parent);
            var path = new HashSet<Type>();
            foreach (var t in components ?? Array.Empty<Type>())
            {
                AddComponent(go, t, false);
                if (IsGameBehaviour(t)) path.Add(t);
            }
            foreach (var c in go.m_Components.ToArray())
                if (IsGameBehaviour(c.GetType())) Fill(go, c, path, 0, inScene);
            if (inScene) go.SetActive(true);
            return go;
        }

        /// <summary>Each unset serialized GameObject/Transform/RectTransform/Text/Image/game-component field gets a child named after it.</summary>
        static void Fill(GameObject go, Component c, HashSet<Type> path, int depth, bool inScene)
        {
            if (depth >= 4) return;
            foreach (var f in SerializedFields(c.GetType()))
            {
                var ft = f.FieldType;
                // Unity leaves an unassigned reference field null. This Host step instead gives
                // each such field a new child object or component named after the field, so game
                // code finds a non-null reference where a Unity scene built the same way would
                // give null.
                if (!AutoFilled(ft) || path.Contains(ft) || f.GetValue(c) is not null) continue;
                var child = new GameObject(f.Name, inScene, true);
                Reparent(child.m_Transform, go.m_Transform);
                object value;
                if (ft == typeof(GameObject)) value = child;
                else if (ft == typeof(Transform) || ft == typeof(RectTransform)) value = child.m_Transform;
                else value = AddComponent(child, ft, false);
                f.SetValue(c, value);
                if (value is MonoBehaviour mb && IsGameBehaviour(ft))
                {
                    path.Add(ft);
                    Fill(child, mb, path, depth + 1, inScene);
                    path.Remove(ft);
                }
            }
        }
    }
}
