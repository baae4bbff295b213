// The example's scene-building helpers: objects, components, blank placeholder art and silent clips.
using System;
using System.Linq;
using TMPro;
using UnityEditor.Events;
using UnityEditor.U2D;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.U2D;

public static class Build
{
    /// <summary>
    /// SetParent with worldPositionStays false makes x and y offsets from the parent, and z is
    /// always 0. Deactivation comes last, after tag and layer are set, so with active false the
    /// object is returned already inactive.
    /// </summary>
    public static GameObject Obj(string name, float x = 0, float y = 0, Transform parent = null, string tag = null, string layer = null, bool active = true)
    {
        var g = new GameObject(name);
        if (parent != null) g.transform.SetParent(parent, false);
        g.transform.localPosition = new Vector3(x, y, 0);
        if (tag != null) g.tag = tag;
        if (layer != null) g.layer = LayerMask.NameToLayer(layer);
        if (!active) g.SetActive(false);
        return g;
    }

    /// <summary>
    /// The set callback runs on the new component before it is returned. Callers can configure it
    /// inline and still keep the reference, as Maps does with push and bounce before wiring hand
    /// hits to them.
    /// </summary>
    public static T Add<T>(this GameObject g, Action<T> set = null) where T : Component
    {
        T c = g.AddComponent<T>();
        set?.Invoke(c);
        return c;
    }

    /// <summary>
    /// Fills a size-by-size texture with white, centres the pivot and uses 16 pixels per unit. Size
    /// 1 therefore gives a sprite 1/16 of a unit across, and size 4 gives one a quarter unit
    /// across.
    /// </summary>
    public static Sprite Blank(string name, int size = 1)
    {
        var tex = new Texture2D(size, size);
        for (int x = 0; x < size; x++)
            for (int y = 0; y < size; y++) tex.SetPixel(x, y, Color.white);
        tex.Apply();
        Sprite s = Sprite.Create(tex, new Rect(0, 0, size, size), new Vector2(0.5f, 0.5f), 16f);
        s.name = name;
        return s;
    }

    /// <summary>
    /// Each name becomes a 1-pixel blank sprite carrying that name. The cast to Object is needed
    /// because the editor's Add extension takes an Object array.
    /// </summary>
    public static SpriteAtlas Atlas(string name, params string[] sprites)
    {
        var atlas = new SpriteAtlas { name = name };
        atlas.Add(sprites.Select(s => (UnityEngine.Object)Blank(s)).ToArray());
        return atlas;
    }

    /// <summary>
    /// Mono, 44100 samples per second, not streamed. The length is truncated to whole samples, so
    /// 0.25 seconds gives 11025 samples and 60 seconds gives 2646000.
    /// </summary>
    public static AudioClip Clip(string name, float seconds) => AudioClip.Create(name, (int)(seconds * 44100), 1, 44100, false);

    /// <summary>
    /// Each key gets its own quarter-second clip named after the key. A repeated key adds a second
    /// entry rather than replacing the first.
    /// </summary>
    public static SoundBank Bank(params string[] keys)
    {
        SoundBank bank = ScriptableObject.CreateInstance<SoundBank>();
        foreach (string key in keys)
            bank.keyClips.Add(new StringKeyAudioClip { accessTag = key, audioClip = Clip(key, 0.25f) });
        return bank;
    }

    public static T Text<T>(string name, Transform parent, string text = "", float y = 0) where T : TMP_Text
    {
        T t = Obj(name, 0, y, parent).Add<T>();
        t.text = text;
        return t;
    }

    /// <summary>
    /// Persistent listeners are stored in the event's serialized call list and run in the order
    /// they were added. The string overload fixes its argument when wiring, as the gong's TurnOn
    /// with "a" does in Stage.
    /// </summary>
    public static void Wire(UnityEvent e, UnityAction call) => UnityEventTools.AddPersistentListener(e, call);

    public static void Wire(UnityEvent e, UnityAction<string> call, string argument) => UnityEventTools.AddStringPersistentListener(e, call, argument);

    /// <summary>A LocalBook on g whose pages show by boolean A (the others off).</summary>
    public static LocalBook Book(GameObject g, params (GameObject page, bool a)[] pages)
    {
        LocalBook book = g.Add<LocalBook>();
        foreach ((GameObject page, bool a) in pages)
            book.topDownOrderList.Add(new SinglePage { connectGameObject = page, simpleSwitchBoard = new BookLogical { boolean_A = a } });
        return book;
    }

    /// <summary>
    /// Hosts the book on a fresh child at the parent's origin; with no pages it gives an empty book
    /// that callers only drive through methods such as SwitchOnA or IncrementInteger_1.
    /// </summary>
    public static LocalBook Book(string name, Transform parent, params (GameObject page, bool a)[] pages) => Book(Obj(name, 0, 0, parent), pages);

    public static GameObject Source(string name, Transform parent, params Action<GameObject>[] comps)
    {
        GameObject g = Obj(name, 0, 0, parent);
        // Actions run in argument order, so components land on the object in the order they were
        // listed.
        foreach (Action<GameObject> c in comps) c(g);
        return g;
    }

    /// <summary>
    /// Returns an action instead of a component, so it can be passed to Source or Interactable. The
    /// empty default for who leaves displayName empty.
    /// </summary>
    public static Action<GameObject> Say(string message, string who = "", MessagePkg.TextAlignment align = MessagePkg.TextAlignment.Left) =>
        g => g.Add<TextBoxComp>(t => { t.msgPk.message = message; t.msgPk.displayName = who; t.msgPk.nameAlignment = align; });

    public static Action<GameObject> Call(UnityAction call) =>
        g => g.Add<CallEvent>(c => Wire(c.onEventCall, call));

    /// <summary>Something the player presses Z at: its OnInteracted runs the chain that comps put on it.</summary>
    public static GameObject Interactable(string name, float x, float y, Transform parent = null, params Action<GameObject>[] comps)
    {
        // The sprite is named after the object and the collider is a trigger. OnInteracted is
        // added before the comps, so every chain component sits after it on the object.
        GameObject g = Obj(name, x, y, parent, layer: "interactable");
        g.Add<SpriteRenderer>(r => r.sprite = Blank(name));
        g.Add<BoxCollider2D>(b => b.isTrigger = true);
        g.Add<OnInteracted>();
        foreach (Action<GameObject> c in comps) c(g);
        return g;
    }
}
