// Stand-in for the Unity player: sets the data folder, creates the first scene's boot object (GameManager),
// runs the player loop at 60 frames a second of game time and delivers input lines as a tap, a pointer or a
// trigger event would.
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
        GameObject go = FindActive(words[0]);
        if (go == null) { Console.WriteLine("cannot deliver: no active object " + words[0]); return; }
        MethodInfo method = go.GetComponents<MonoBehaviour>()
            .Select(c => c.GetType().GetMethod(words[1], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            .FirstOrDefault(m => m != null && m.GetParameters().Length <= 1);
        if (method == null) { Console.WriteLine("cannot deliver: " + words[0] + " has no " + words[1]); return; }
        ParameterInfo[] ps = method.GetParameters();
        if (ps.Length == 0) { go.SendMessage(words[1]); return; }
        object arg = Convert(ps[0].ParameterType, words.Length > 2 ? words[2] : "");
        if (arg == null && ps[0].ParameterType == typeof(Collider2D)) { Console.WriteLine("cannot deliver: no active object " + words[2]); return; }
        go.SendMessage(words[1], arg);
    }

    static object Convert(Type type, string text)
    {
        if (type == typeof(PointerEventData)) return new PointerEventData(null);
        if (type == typeof(Collider2D)) return FindActive(text)?.GetComponent<Collider2D>();
        if (type.IsEnum) return Enum.Parse(type, text);
        if (type == typeof(string)) return text;
        return System.Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
    }

    static void Show()
    {
        foreach (Transform t in Roots().SelectMany(Active))
        {
            Text text = t.GetComponents<Text>().FirstOrDefault();
            Console.WriteLine(PathOf(t) + (text != null && !string.IsNullOrEmpty(text.text) ? " \"" + text.text + "\"" : ""));
        }
    }
}
