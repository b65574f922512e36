// Stand-in for Unity's assets: AssetBundle, Resources, TextAsset, prefab placeholders and Instantiate.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
    public class AssetBundle : Object
    {
        /// <summary>
        /// Unlike Unity's AssetBundle.LoadFromFile, which reads the bundle from disk and gives null
        /// when it cannot, this stub never opens the file and always returns a new bundle named
        /// after the file name.
        /// </summary>
        public static AssetBundle LoadFromFile(string path) => new AssetBundle { name = Path.GetFileName(path) };
        public T LoadAsset<T>(string name) where T : Object => (T)LoadAsset(name, typeof(T));
        public Object LoadAsset(string name, Type type) => Assets.Load(name, type);
        /// <summary>
        /// Unity unloads the bundle here, and with true also destroys the objects loaded from it;
        /// in this stub the call does nothing and the argument is ignored.
        /// </summary>
        public void Unload(bool unloadAllLoadedObjects) { }
    }

    public class TextAsset : Object
    {
        public TextAsset(string text) { this.text = text ?? ""; }
        public string text { get; }
    }

    public static class Resources
    {
        public static T Load<T>(string path) where T : Object => (T)Load(path, typeof(T));
        public static Object Load(string path, Type type)
        {
            // Unity's Resources.Load looks only inside Resources folders, but here every type
            // except TextAsset ignores the folder part of the path and goes to the name-based
            // placeholders in Assets.Load.
            if (type != typeof(TextAsset)) return Assets.Load(Path.GetFileName(path), type);
            string dir = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path) ?? "");
            string file = Path.GetFileName(path);
            if (!Directory.Exists(dir)) return null;
            foreach (string found in Directory.GetFiles(dir, file + ".*"))
                if (Path.GetFileNameWithoutExtension(found) == file)
                    return new TextAsset(File.ReadAllText(found)) { name = file };
            return null;
        }
    }

    // Blank stand-ins for the assets the game loads by name (design: "Assets").
    internal static class Assets
    {
        const int ArrayCount = 30;
        const int MaxDepth = 4;
        static readonly Dictionary<string, GameObject> s_Prefabs = new Dictionary<string, GameObject>();
        static readonly Dictionary<string, Type> s_Types = new Dictionary<string, Type>();

        internal static void ClearCache() => s_Prefabs.Clear();

        /// <summary>
        /// Where Unity returns null for an asset it cannot find, this stub makes a named blank for
        /// any Sprite or AudioClip request, and makes a placeholder prefab whenever a game
        /// MonoBehaviour with that exact type name exists.
        /// </summary>
        internal static Object Load(string name, Type type)
        {
            if (type == typeof(Sprite)) return new Sprite { name = name };
            if (type == typeof(AudioClip)) return new AudioClip { name = name };
            if (type == typeof(GameObject)) return Prefab(name);
            if (typeof(Component).IsAssignableFrom(type)) return Prefab(name)?.GetComponent(type);
            return null;
        }

        static GameObject Prefab(string name)
        {
            if (s_Prefabs.TryGetValue(name, out GameObject prefab) && !prefab.m_Destroyed) return prefab;
            Type type = FindBehaviour(name);
            if (type == null) return null;
            return s_Prefabs[name] = Build(type, name);
        }

        static Type FindBehaviour(string name)
        {
            if (s_Types.TryGetValue(name, out Type found)) return found;
            foreach (Assembly asm in AppDomain.CurrentDomain.GetAssemblies())
            {
                if (asm.IsDynamic) continue;
                Type[] types;
                try { types = asm.GetTypes(); }
                catch (ReflectionTypeLoadException e) { types = e.Types; }
                foreach (Type t in types)
                {
                    if (t == null || t.Name != name || t.IsAbstract || t.ContainsGenericParameters) continue;
                    if (typeof(MonoBehaviour).IsAssignableFrom(t) && IsGameType(t)) return s_Types[name] = t;
                }
            }
            return null;
        }

        static bool IsGameType(Type t) => t.Assembly != typeof(Object).Assembly;

        static GameObject Build(Type type, string name)
        {
            GameObject go = Blank(name, null);
            go.m_PrefabType = type;
            Component root = go.AddRaw(type);
            Fill(root, root, 1);
            return go;
        }

        internal static GameObject Blank(string name, Transform parent)
        {
            var go = new GameObject(name, false) { m_Placeholder = true };
            if (parent == null) return go;
            go.transform.SetParent(parent, false);
            if (parent.gameObject.m_Live) PlayerLoop.MakeLive(go);
            return go;
        }

        internal static bool CanAdd(Type t) =>
            typeof(Component).IsAssignableFrom(t) && !t.IsAbstract && !t.ContainsGenericParameters &&
            t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour) && !typeof(Transform).IsAssignableFrom(t);

        // Fills a component added to a placeholder object.
        internal static void Fill(Component c, int depth)
        {
            if (!IsGameType(c.GetType())) return;
            Component root = null;
            for (Transform t = c.transform; t != null && root is null; t = t.m_Parent)
                if (t.gameObject.m_PrefabType != null)
                    root = t.gameObject.m_Components.Find(x => t.gameObject.m_PrefabType.IsInstanceOfType(x));
            Fill(c, root, depth);
        }

        static void Fill(object target, Component root, int depth)
        {
            Transform owner = (target as Component)?.transform;
            for (Type k = target.GetType(); k != null && k != typeof(object) && IsGameType(k); k = k.BaseType)
            {
                foreach (FieldInfo f in k.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false) || !(f.IsPublic || f.IsDefined(typeof(SerializeField), true))) continue;
                    if (!f.FieldType.IsValueType && f.GetValue(target) != null) continue;
                    object value = Value(f.FieldType, f.Name, owner, root, depth);
                    if (value != null) f.SetValue(target, value);
                }
            }
        }

        static object Value(Type ft, string name, Transform owner, Component root, int depth)
        {
            if (root != null && ft.IsInstanceOfType(root) && IsGameType(ft)) return root;
            if (ft == typeof(string)) return "";
            if (ft == typeof(Sprite)) return new Sprite { name = name };
            if (ft == typeof(AudioClip)) return new AudioClip { name = name };
            if (ft == typeof(GameObject) || typeof(Component).IsAssignableFrom(ft))
            {
                if (owner == null || depth > MaxDepth || ft.IsAbstract) return null;
                GameObject child = Blank(name, owner);
                if (ft == typeof(GameObject)) return child;
                if (typeof(Transform).IsAssignableFrom(ft)) return child.transform;
                if (!CanAdd(ft)) return null;
                Component c = child.AddRaw(ft);
                if (IsGameType(ft)) Fill(c, root, depth + 1);
                return c;
            }
            if (ft.IsArray)
            {
                Type e = ft.GetElementType();
                bool filled = e == typeof(GameObject) || e == typeof(Sprite) || e == typeof(AudioClip) || typeof(Component).IsAssignableFrom(e);
                Array array = Array.CreateInstance(e, filled ? ArrayCount : 0);
                for (int i = 0; i < array.Length; i++) array.SetValue(Value(e, name + i, owner, root, depth), i);
                return array;
            }
            if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) return Activator.CreateInstance(ft);
            if (ft.IsClass && !ft.IsAbstract && IsGameType(ft) && !typeof(Object).IsAssignableFrom(ft) &&
                ft.IsDefined(typeof(SerializableAttribute), false) && ft.GetConstructor(Type.EmptyTypes) != null && depth <= MaxDepth)
            {
                object plain = Activator.CreateInstance(ft);
                Fill(plain, root, depth + 1);
                return plain;
            }
            return null;
        }

        internal static GameObject Instantiate(GameObject source, Transform parent)
        {
            // Unity's Instantiate copies the source object, but here a prefab that has not been
            // made live is rebuilt from its MonoBehaviour type. Field values set on that prefab
            // object are therefore not carried into the copy, while live objects do go through
            // Clone.
            GameObject copy = source.m_PrefabType != null && !source.m_Live
                ? Build(source.m_PrefabType, source.name)
                : Clone(source);
            copy.name = source.name + "(Clone)";
            copy.m_ActiveSelf = source.m_ActiveSelf;
            if (parent != null) copy.transform.SetParent(parent, false);
            PlayerLoop.MakeLive(copy);
            PlayerLoop.Refresh(copy);
            return copy;
        }

        static GameObject Clone(GameObject source)
        {
            var map = new Dictionary<Object, Object>();
            GameObject copy = Clone(source, map);
            foreach (Object o in map.Values)
                if (o is Component c && IsGameType(c.GetType())) Remap(c, map);
            return copy;
        }

        static GameObject Clone(GameObject source, Dictionary<Object, Object> map)
        {
            var go = new GameObject(source.name, false)
            {
                m_ActiveSelf = source.m_ActiveSelf, m_Placeholder = source.m_Placeholder, m_PrefabType = source.m_PrefabType,
                tag = source.tag,
            };
            go.m_Components.Clear();
            map[source] = go;
            foreach (Component c in source.m_Components) go.m_Components.Add((Component)(map[c] = c.CloneFor(go)));
            foreach (Transform child in source.transform.m_Children)
            {
                Transform t = Clone(child.gameObject, map).transform;
                t.m_Parent = go.transform;
                go.transform.m_Children.Add(t);
            }
            return go;
        }

        static void Remap(Component c, Dictionary<Object, Object> map)
        {
            for (Type k = c.GetType(); k != null && IsGameType(k); k = k.BaseType)
            {
                foreach (FieldInfo f in k.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    object v = f.GetValue(c);
                    if (v is Object o && map.TryGetValue(o, out Object mapped)) f.SetValue(c, mapped);
                    else if (v is Array a && typeof(Object).IsAssignableFrom(f.FieldType.GetElementType()))
                    {
                        var copy = (Array)a.Clone();
                        for (int i = 0; i < copy.Length; i++)
                            if (copy.GetValue(i) is Object e && map.TryGetValue(e, out Object m)) copy.SetValue(m, i);
                        f.SetValue(c, copy);
                    }
                    else if (v is IList list && f.FieldType.IsGenericType && typeof(Object).IsAssignableFrom(f.FieldType.GetGenericArguments()[0]))
                    {
                        var copy = (IList)Activator.CreateInstance(f.FieldType);
                        foreach (object e in list) copy.Add(e is Object eo && map.TryGetValue(eo, out Object m) ? m : e);
                        f.SetValue(c, copy);
                    }
                }
            }
        }
    }
}
