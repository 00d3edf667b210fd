// The host's commands: what the engine does on a player's input, one typed line at a time.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Commands
{
    /// <summary>An object by name or path ("UI/ItemPanel/Slot0"); a path part may be a child index.
    /// The first part names any object of the scene, active ones first.</summary>
    public static GameObject Find(string path) { return Find(path, typeof(Transform)); }

    /// <summary>The first such object that has a component of the given type.</summary>
    public static GameObject Find(string path, Type with) { return Find(path, t => t.GetComponent(with) != null); }

    static GameObject Find(string path, Func<Transform, bool> fits)
    {
        string[] parts = path.Split('/');
        GameObject[] all = Engine.Objects();
        foreach (GameObject start in all.Where(o => o.name == parts[0]).OrderBy(o => o.activeInHierarchy ? 0 : 1))
        {
            Transform t = start.transform;
            for (int i = 1; i < parts.Length && t != null; i++)
                t = int.TryParse(parts[i], out int index) ? (index < t.childCount ? t.GetChild(index) : null) : t.Find(parts[i]);
            if (t != null && fits(t)) return t.gameObject;
        }
        return null;
    }

    static GameObject Need(string path, Type with = null)
    {
        GameObject go = Find(path, with ?? typeof(Transform));
        if (go == null) throw new ArgumentException("no object " + path);
        return go;
    }

    static MethodInfo Method(object target, string method)
    {
        return target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public).FirstOrDefault(x => x.Name == method && x.GetParameters().Length <= 1);
    }

    static object[] Targets(GameObject go) { return new object[] { go }.Concat(go.GetComponents<Component>()).ToArray(); }

    /// <summary>What a UI button's click does: calls the public method of that object (or of one of its
    /// components), with the argument given or with the pointer's event data. Of the objects with that
    /// name, the first that has the method is meant.</summary>
    public static void Click(string path, string method, string arg = null)
    {
        GameObject go = Find(path, t => Targets(t.gameObject).Any(c => Method(c, method) != null)) ?? Need(path);
        foreach (object target in Targets(go))
        {
            MethodInfo m = Method(target, method);
            if (m == null) continue;
            ParameterInfo[] ps = m.GetParameters();
            object[] args = new object[ps.Length];
            if (ps.Length == 1)
                args[0] = typeof(BaseEventData).IsAssignableFrom(ps[0].ParameterType)
                    ? new PointerEventData { position = go.transform.position }
                    : Convert.ChangeType(arg, ps[0].ParameterType, CultureInfo.InvariantCulture);
            try { m.Invoke(target, args); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
            return;
        }
        throw new ArgumentException(path + " has no method " + method);
    }

    /// <summary>A contact between two objects' colliders begins (touch) or ends (leave); the names
    /// are those of objects with a collider.</summary>
    public static void Touch(string a, string b, bool enter = true)
    {
        Physics.Contact(Need(a, typeof(Collider)).GetComponent<Collider>(), Need(b, typeof(Collider)).GetComponent<Collider>(), enter);
    }

    public static string Show(string path)
    {
        GameObject go = Need(path);
        Vector3 at = go.transform.position;
        string s = path + ": " + (go.activeInHierarchy ? "active" : "inactive") + string.Format(CultureInfo.InvariantCulture, " at ({0:F2}, {1:F2}, {2:F2})", at.x, at.y, at.z);
        foreach (Text t in go.GetComponentsInChildren<Text>()) s += " | " + t.name + " \"" + t.text + "\"";
        Image img = go.GetComponent<Image>();
        if (img != null) s += string.Format(CultureInfo.InvariantCulture, " | image {0} fill {1:0.00}{2}", img.sprite == null ? "none" : img.sprite.name, img.fillAmount, img.enabled ? "" : " hidden");
        return s;
    }

    public static string Pref(string key)
    {
        if (!PlayerPrefs.HasKey(key)) return key + ": (none)";
        string text = PlayerPrefs.GetString(key, "\0");
        if (text != "\0") return key + ": " + text;
        float f = PlayerPrefs.GetFloat(key, float.NaN);
        return key + ": " + (float.IsNaN(f) ? PlayerPrefs.GetInt(key).ToString(CultureInfo.InvariantCulture) : f.ToString(CultureInfo.InvariantCulture));
    }

    /// <summary>Runs one typed command; returns what it prints, or null.</summary>
    public static string Run(string line)
    {
        string[] w = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0) return null;
        switch (w[0])
        {
            case "click": Click(w[1], w[2], w.Length > 3 ? string.Join(" ", w.Skip(3)) : null); return null;
            case "touch": Touch(w[1], w[2]); return null;
            case "leave": Touch(w[1], w[2], false); return null;
            case "key": Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), w[1])); return null;
            case "axis": Input.SetAxis(string.Join(" ", w.Skip(1).Take(w.Length - 2)), float.Parse(w[w.Length - 1], CultureInfo.InvariantCulture)); return null;
            case "wait": Engine.Run(float.Parse(w[1], CultureInfo.InvariantCulture)); return null;
            case "show": return Show(w[1]);
            case "pref": return Pref(string.Join(" ", w.Skip(1)));
            case "quit": Application.Quit(); return null;
            default: throw new ArgumentException("unknown command " + w[0]);
        }
    }
}
