/*
 * Builds Unity objects in code. Go creates an object, and Add attaches a component, writes named
 * fields through reflection, then has Fill give each still-empty serialized field a new child
 * object or a bare asset. Set and Get search the runtime type and then each base type in turn, so
 * private fields declared on a base class are found; both throw MissingFieldException when no type
 * in the chain declares the name. Button, Label and OnPointer wire the UI, and Data and Stages
 * read text files from a Resources folder under the program's base directory into TextAssets.
 */
using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// What the missing scene and prefab files held: helpers that create objects, set the serialized
/// fields the inspector would, and wire buttons and pointer handlers.
/// </summary>
public static class Build {
    /// <summary>
    /// DeclaredOnly makes each GetField or GetFields call look at one type alone, so the loops
    /// climb BaseType themselves; without it, inherited public fields would come back again on
    /// every level and Fill would visit them more than once.
    /// </summary>
    const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

    /// <summary>
    /// With worldPositionStays false, the child keeps its local values as they are. An inactive
    /// object is switched off only after it has been parented.
    /// </summary>
    public static GameObject Go(string name, Transform parent = null, bool active = true) {
        GameObject go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent, false);
        if (!active) go.SetActive(false);
        return go;
    }

    /// <summary>
    /// Adds a component, sets the given ("field", value) pairs, then gives every serialized
    /// component or object field still unset a child object named after the field (prefab fields
    /// and arrays are left to the caller).
    /// </summary>
    public static T Add<T>(GameObject go, params object[] pairs) where T : Component {
        T c = go.AddComponent<T>();
        // Pairs are read two at a time, name then value, so an odd count throws on the last name.
        // Fill runs after them and skips every field set here, because those fields are no longer
        // null.
        for (int i = 0; i < pairs.Length; i += 2) Set(c, (string)pairs[i], pairs[i + 1]);
        Fill(c);
        return c;
    }

    public static T Add<T>(string name, Transform parent, params object[] pairs) where T : Component {
        return Add<T>(Go(name, parent), pairs);
    }

    public static void Set(object target, string field, object value) {
        for (Type t = target.GetType(); t != null; t = t.BaseType) {
            FieldInfo f = t.GetField(field, Fields);
            if (f == null) continue;
            // An array whose type differs from the field's array type is copied into a new array
            // of the field's exact element type, so SetValue accepts it. Array.Copy throws if an
            // element does not fit that type.
            if (value is Array a && f.FieldType.IsArray && a.GetType() != f.FieldType) {
                Array typed = Array.CreateInstance(f.FieldType.GetElementType(), a.Length);
                Array.Copy(a, typed, a.Length);
                value = typed;
            }
            f.SetValue(target, value);
            return;
        }
        // The exception names the runtime type, even when the field was looked for on its base
        // types as well.
        throw new MissingFieldException(target.GetType().Name, field);
    }

    public static T Get<T>(object target, string field) {
        for (Type t = target.GetType(); t != null; t = t.BaseType) {
            FieldInfo f = t.GetField(field, Fields);
            // The cast is checked only at run time, so a wrong T throws InvalidCastException.
            if (f != null) return (T)f.GetValue(target);
        }
        throw new MissingFieldException(target.GetType().Name, field);
    }

    static void Fill(Component c) {
        // The climb stops at the first type in a UnityEngine namespace, so only the game's own
        // classes are filled; fields of engine components such as Image or Text are left alone.
        for (Type t = c.GetType(); t != null && !Engine(t); t = t.BaseType) {
            foreach (FieldInfo f in t.GetFields(Fields)) {
                // Only public fields and fields marked SerializeField are filled; other private
                // fields are skipped.
                if (!f.IsPublic && !f.IsDefined(typeof(SerializeField))) continue;
                // A field the caller already set is kept. A field whose name contains "prefab" in
                // any letter case stays null for the caller to assign.
                if (f.GetValue(c) != null || f.Name.ToLower().Contains("prefab")) continue;
                object value = Make(f.FieldType, f.Name, c.transform);
                if (value != null) f.SetValue(c, value);
            }
        }
    }

    static bool Engine(Type t) {
        return t.Namespace != null && t.Namespace.StartsWith("UnityEngine");
    }

    /// <summary>
    /// Sprites, fonts, clips and curves are made bare under the field's name, and GameObject or
    /// Transform fields get a new child of the owner. Any other concrete Component type gets a
    /// child carrying that component; when that type is one of the game's own, Fill runs on it too,
    /// so nested fields are filled recursively. Arrays, strings, abstract types and everything else
    /// return null, and the field stays unset.
    /// </summary>
    static object Make(Type type, string name, Transform parent) {
        if (type == typeof(Sprite)) return Art(name);
        if (type == typeof(Font)) return new Font(name);
        if (type == typeof(AudioClip)) return new AudioClip(name);
        if (type == typeof(AnimationCurve)) return new AnimationCurve();
        if (type == typeof(GameObject)) return Go(name, parent);
        if (type == typeof(Transform) || type == typeof(RectTransform)) return Go(name, parent).transform;
        if (!typeof(Component).IsAssignableFrom(type) || type.IsAbstract) return null;
        GameObject go = Go(name, parent);
        Component c = go.AddComponent(type);
        if (!Engine(type)) Fill(c);
        return c;
    }

    /// <summary>Blank art: the images are not in the repository.</summary>
    public static Sprite Art(string name, float width = 100, float height = 100) {
        return new Sprite(name, width, height);
    }

    public static Sprite[] Arts(string name, int count) {
        Sprite[] arts = new Sprite[count];
        // The index is appended to the name, so Arts("stage", 3) gives stage0, stage1 and stage2;
        // a count of 0 gives an empty array.
        for (int i = 0; i < count; i++) arts[i] = Art(name + i);
        return arts;
    }

    public static Text Label(string name, Transform parent, string text = "") {
        Text t = Add<Text>(name, parent);
        t.text = text;
        return t;
    }

    /// <summary>A button with an Image, a "Title" text child when a title is given, and its click.</summary>
    public static Button Button(string name, Transform parent, UnityAction onClick, string title = null) {
        GameObject go = Go(name, parent);
        go.AddComponent<Image>();
        // A titled button gets ButtonWithText and a Title label child, which Title(button) looks
        // up later. An untitled button has no such child, so Title cannot be used on it.
        Button b = title == null ? go.AddComponent<Button>() : go.AddComponent<ButtonWithText>();
        if (title != null) Label("Title", go.transform, title);
        if (onClick != null) b.onClick.AddListener(onClick);
        return b;
    }

    public static Text Title(Button button) {
        return button.transform.FindChild("Title").GetComponent<Text>();
    }

    public static void OnPointer(Component target, EventTriggerType type, Action<BaseEventData> handler) {
        Host.OnPointer(target.gameObject, type, handler);
    }

    /// <summary>A text file of the build output's Resources folder, as the scene's TextAsset.</summary>
    public static TextAsset Data(string path) {
        // The path is joined under Resources in the program's base directory; File.ReadAllText
        // throws when the file is absent.
        return new TextAsset(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Resources", path)));
    }

    public static TextAsset[] Stages(string prefix) {
        string dir = Path.Combine(AppContext.BaseDirectory, "Resources", "StageData");
        // Counts prefix0.txt, prefix1.txt and so on up to the first gap, so a missing prefix2
        // hides prefix3 and any later file; with no prefix0.txt the result is empty.
        int count = 0;
        while (File.Exists(Path.Combine(dir, prefix + count + ".txt"))) count++;
        TextAsset[] stages = new TextAsset[count];
        for (int i = 0; i < count; i++) stages[i] = Data("StageData/" + prefix + i + ".txt");
        return stages;
    }
}
