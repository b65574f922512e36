// Stand-in for the Unity player: sets the data folder, creates the first scene's boot object (GameManager),
// runs the player loop at 60 frames a second of game time and delivers input lines as a tap, a pointer or a
// trigger event would, and as the scenes (not in the project) hold their objects: a method or a field of an
// object's parts, a static method of the game's class, a part added to an object.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using Takeout2;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Program
{
    /// <summary>
    /// Every frame is a fixed 1/60 s of game time, unlike the Unity player, whose frame time
    /// follows the real clock.
    /// </summary>
    const float Frame = 1f / 60f;

    public static int Main(string[] args)
    {
        Application.persistentDataPath = args.Length > 0 ? args[0] : Path.Combine(Directory.GetCurrentDirectory(), "Takeout2Data");
        PlayerLoop.Reset();
        new GameObject("GameManager").AddComponent<GameManager>();
        PlayerLoop.RunFrame(Frame);
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            string[] words = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0 || words[0].StartsWith("#")) continue;
            Console.WriteLine("> " + line.Trim());
            switch (words[0])
            {
                case "quit": return 0;
                case "wait": PlayerLoop.Run(float.Parse(words[1], CultureInfo.InvariantCulture)); break;
                case "show": Show(); break;
                default:
                    try { Deliver(words); }
                    catch (Exception e) { Console.WriteLine("cannot deliver: " + line.Trim() + ": " + (e.InnerException ?? e).Message); }
                    PlayerLoop.RunFrame(Frame);
                    break;
            }
        }
        return 0;
    }

    static IEnumerable<Transform> Roots()
    {
        // Only objects under GameManager and a parentless UIRoot can be found, unlike
        // GameObject.Find, which searches every scene root.
        yield return GameManager.Instance.transform;
        if (UIRoot.Instance != null && UIRoot.Instance.transform.parent == null) yield return UIRoot.Instance.transform;
    }

    static IEnumerable<Transform> Active(Transform t)
    {
        if (!t.gameObject.activeInHierarchy) yield break;
        yield return t;
        for (int i = 0; i < t.childCount; i++)
            foreach (Transform c in Active(t.GetChild(i))) yield return c;
    }

    static string PathOf(Transform t) => t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name;

    // An object by its name, or by the end of its path ("Mission8/Door").
    static GameObject FindActive(string name) =>
        Roots().SelectMany(Active).Where(t => t.name == name || PathOf(t).EndsWith("/" + name)).Select(t => t.gameObject).LastOrDefault();

    static void Deliver(string[] words)
    {
        if (words.Length < 2) { Console.WriteLine("cannot deliver: " + words[0] + " (no method)"); return; }
        if (words[0] == "add") { Add(words); return; }
        string rest = words.Length > 2 ? words[2] : null;
        GameObject go = FindActive(words[0]);
        if (go == null)
        {
            Type game = GameType(words[0]);
            if (game == null) { Console.WriteLine("cannot deliver: no active object " + words[0]); return; }
            MethodInfo[] statics = game.GetMethods(BindingFlags.Static | BindingFlags.Public).Where(m => m.Name == words[1]).ToArray();
            if (statics.Length == 0) { Console.WriteLine("cannot deliver: " + words[0] + " has no " + words[1]); return; }
            Call(null, statics, rest, words);
            return;
        }
        // The transform first, then the other components, then the GameObject itself.
        object[] targets = go.GetComponents<Component>().Cast<object>().Append(go).ToArray();
        foreach (object target in targets)
        {
            MethodInfo[] methods = target.GetType().GetMethods(MembersOf(target)).Where(m => m.Name == words[1] && !m.IsGenericMethodDefinition).ToArray();
            if (methods.Length > 0) { Call(target, methods, rest, words); return; }
        }
        foreach (object target in targets)
        {
            FieldInfo field = target.GetType().GetField(words[1], MembersOf(target));
            if (field != null && !field.IsInitOnly && (field.IsPublic || field.IsDefined(typeof(SerializeField), true)))
            {
                field.SetValue(target, Value(field.FieldType, rest ?? ""));
                return;
            }
            PropertyInfo property = target.GetType().GetProperty(words[1], BindingFlags.Instance | BindingFlags.Public);
            if (property != null && property.CanWrite && property.GetSetMethod() != null)
            {
                property.SetValue(target, Value(property.PropertyType, rest ?? ""));
                return;
            }
        }
        Console.WriteLine("cannot deliver: " + words[0] + " has no " + words[1]);
    }

    // Non-public members only on the game's own classes, as Unity's messages reach them.
    static BindingFlags MembersOf(object target) => BindingFlags.Instance | BindingFlags.Public |
        (target.GetType().Assembly == typeof(GameObject).Assembly ? 0 : BindingFlags.NonPublic);

    static Type GameType(string name) => typeof(GameManager).Assembly.GetType("Takeout2." + name);

    // A scene object holding the game's part: added as the scene would hold it.
    static void Add(string[] words)
    {
        GameObject go = FindActive(words[1]);
        Type type = words.Length > 2 ? GameType(words[2]) : null;
        if (go == null || type == null || !typeof(Component).IsAssignableFrom(type))
        {
            Console.WriteLine("cannot deliver: " + string.Join(" ", words) + " (no active object or game component)");
            return;
        }
        go.AddComponent(type);
    }

    // Calls the first of the methods whose parameters take the rest of the line: one parameter takes it whole,
    // more split it at spaces; parameters after the given ones that are optional take their defaults.
    static void Call(object target, MethodInfo[] methods, string rest, string[] words)
    {
        string why = "no " + words[1] + " takes that";
        foreach (MethodInfo method in methods)
        {
            ParameterInfo[] ps = method.GetParameters();
            string[] given = rest == null ? new string[0]
                : ps.Length == 1 ? new[] { rest } : rest.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (given.Length > ps.Length) continue;
            var args = new object[ps.Length];
            bool bound = true;
            for (int i = 0; i < ps.Length && bound; i++)
            {
                if (i < given.Length) bound = TryValue(ps[i].ParameterType, given[i], out args[i], ref why);
                else if (ps[i].ParameterType == typeof(PointerEventData)) args[i] = new PointerEventData(null);
                else if (ps[i].IsOptional) args[i] = ps[i].DefaultValue;
                else bound = false;
            }
            if (!bound) continue;
            try { method.Invoke(target, args); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
            return;
        }
        Console.WriteLine("cannot deliver: " + string.Join(" ", words) + ": " + why);
    }

    static bool TryValue(Type type, string text, out object value, ref string why)
    {
        try { value = Value(type, text); return true; }
        catch (Exception e) when (e is FormatException || e is InvalidCastException || e is ArgumentException || e is OverflowException)
        {
            why = e.Message;
            value = null;
            return false;
        }
    }

    // A value as the scene holds it: bool, number, enum, string, string[] (comma-separated), or a reference
    // (the active object of that name, or its component of the type).
    static object Value(Type type, string text)
    {
        // Pointer events here carry no event system and a default position, unlike those Unity's
        // input module fills in.
        if (type == typeof(PointerEventData)) return new PointerEventData(null);
        if (type == typeof(string)) return text;
        if (type == typeof(string[])) return text.Split(',', StringSplitOptions.RemoveEmptyEntries);
        if (type.IsEnum) return Enum.Parse(type, text);
        if (type == typeof(bool)) return bool.Parse(text);
        if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
        {
            GameObject found = FindActive(text);
            if (found == null) throw new ArgumentException("no active object " + text);
            object value = type == typeof(GameObject) ? found : (object)found.GetComponent(type);
            return value ?? throw new ArgumentException(text + " has no " + type.Name);
        }
        return System.Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
    }

    static void Show()
    {
        foreach (Transform t in Roots().SelectMany(Active))
        {
            Text text = t.GetComponents<Text>().FirstOrDefault();
            Sprite sprite = t.GetComponents<Image>().FirstOrDefault()?.sprite;
            Console.WriteLine(PathOf(t) + (text != null && !string.IsNullOrEmpty(text.text) ? " \"" + text.text + "\"" : "") +
                (sprite != null && !string.IsNullOrEmpty(sprite.name) ? " [" + sprite.name + "]" : ""));
        }
        foreach (string label in PlayerLoop.GUILabels) Console.WriteLine("GUI \"" + label + "\"");
    }
}
