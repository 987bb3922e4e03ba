// Stand-in for the engine's prefab assets: reads this stand-in's own prefab text format into a template
// GameObject (not awake, not in the scene; Object.Instantiate makes the live copy).
//
// Format of <name>.prefab files under Resources/ (Resources.Load<GameObject>("<path>/<name>")):
// - Blank lines and lines starting with '#' are ignored. Every other line is one object.
// - Indentation (2 spaces a level) puts an object under the nearest less-indented object line above it.
//   The first line is the root. Sibling order is line order.
// - Object line: NAME [attr=value ...] [| Component [field=value ...]] [| Component ...]
//   attrs: tag=T, active=0 (default active), pos=x,y[,z] (local position), rot=z or rot=x,y,z (local euler
//   degrees), scale=x,y[,z]. Every object has a RectTransform; it need not be listed. Component is a type's
//   simple name (engine stand-in or game script). [RequireComponent] types missing from a line are added after
//   the listed components.
// - Values set public fields or settable properties, converted by the member's type. A value is a token without
//   spaces or a "quoted string" (escapes \" \\ \n). int, float, bool (1/0/true/false), string, enum name;
//   Color r,g,b,a; Vector3 x,y,z; Vector2 x,y; @path (@ is the root, @a/b is child a, then its child b) for a
//   GameObject, Transform or a component of the field's type on that object; a resource path (no @) for Sprite,
//   AudioClip, TextAsset or GameObject assets; arrays and List<T>: items separated by ','; events (UnityEvent
//   fields): @path:Method[,@path:Method...] calls the public method Method of the first component on that
//   object that has it, with the event's arguments if the method takes them.
using System.Collections;
using System.Globalization;
using System.Reflection;
using System.Text;
using UnityEngine.Events;

namespace UnityEngine
{
    public static class PrefabLoader
    {
        static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();

        public static GameObject Parse(string text, string source)
        {
            GameObject root = null;
            var open = new List<(int indent, GameObject go)>();
            var assignments = new List<Action>();
            string[] lines = text.Split('\n');
            for (int n = 0; n < lines.Length; n++)
            {
                string line = lines[n].TrimEnd('\r'), body = line.TrimStart();
                if (body.Length == 0 || body[0] == '#') continue;
                string at = source + ":" + (n + 1);
                int indent = line.Length - body.Length;
                List<List<(string text, bool quoted)>> parts = Tokens(body, at);
                var go = new GameObject(parts[0][0].text, false);
                while (open.Count > 0 && open[^1].indent >= indent) open.RemoveAt(open.Count - 1);
                if (root == null) root = go;
                else if (open.Count == 0) throw Fail(at, "a second root object");
                else go.transform.Attach(open[^1].go.transform);
                open.Add((indent, go));
                foreach (var (attr, _) in parts[0].Skip(1)) Attribute(go, attr, at);
                foreach (var part in parts.Skip(1))
                {
                    Type type = FindType(part[0].text) ?? throw Fail(at, "no component type " + part[0].text);
                    Component c = go.Make(type);
                    foreach (var (token, quoted) in part.Skip(1))
                    {
                        int eq = token.IndexOf('=');
                        if (eq <= 0) throw Fail(at, "expected field=value: " + token);
                        string field = token.Substring(0, eq), value = token.Substring(eq + 1);
                        GameObject r = root;
                        assignments.Add(() => Assign(c, field, value, quoted, r, at));
                    }
                }
                foreach (Component c in go.components.ToArray())
                    foreach (RequireComponent req in c.GetType().GetCustomAttributes(typeof(RequireComponent), true))
                        if (req.m_Type0 != null && go.GetComponent(req.m_Type0) == null) go.Make(req.m_Type0);
            }
            if (root == null) throw Fail(source, "no objects");
            foreach (Action assign in assignments) assign();
            return root;
        }

        static Exception Fail(string at, string message) => new FormatException("Prefab " + at + ": " + message);

        // Splits a line into '|'-separated parts of space-separated tokens; quotes group text and are removed.
        static List<List<(string, bool)>> Tokens(string line, string at)
        {
            var parts = new List<List<(string, bool)>> { new List<(string, bool)>() };
            var sb = new StringBuilder();
            bool inQuote = false, quoted = false;
            void End()
            {
                if (sb.Length > 0 || quoted) parts[^1].Add((sb.ToString(), quoted));
                sb.Clear();
                quoted = false;
            }
            for (int i = 0; i < line.Length; i++)
            {
                char ch = line[i];
                if (inQuote)
                {
                    if (ch == '"') inQuote = false;
                    else if (ch == '\\' && i + 1 < line.Length) { ch = line[++i]; sb.Append(ch == 'n' ? '\n' : ch); }
                    else sb.Append(ch);
                }
                else if (ch == '"') inQuote = quoted = true;
                else if (ch == ' ' || ch == '\t') End();
                else if (ch == '|') { End(); parts.Add(new List<(string, bool)>()); }
                else sb.Append(ch);
            }
            if (inQuote) throw Fail(at, "unclosed quote");
            End();
            if (parts.Any(p => p.Count == 0)) throw Fail(at, "empty name or component");
            return parts;
        }

        static void Attribute(GameObject go, string attr, string at)
        {
            int eq = attr.IndexOf('=');
            string key = eq < 0 ? attr : attr.Substring(0, eq), value = eq < 0 ? "" : attr.Substring(eq + 1);
            try
            {
                float[] f = key == "tag" || key == "active" ? null : Floats(value, at);
                switch (key)
                {
                    case "tag": go.tag = value; break;
                    case "active": go.activeSelfValue = Bool(value, at); break;
                    case "pos": go.transform.localPosition = new Vector3(f[0], f[1], f.Length > 2 ? f[2] : 0); break;
                    case "rot": go.transform.localEulerAngles = f.Length == 1 ? new Vector3(0, 0, f[0]) : new Vector3(f[0], f[1], f[2]); break;
                    case "scale": go.transform.localScale = new Vector3(f[0], f[1], f.Length > 2 ? f[2] : 1); break;
                    default: throw Fail(at, "unknown attribute " + key);
                }
            }
            catch (Exception e) when (!IsOurs(e))
            {
                throw Fail(at, "bad " + key + " value " + value);
            }
        }

        static bool IsOurs(Exception e) => e is FormatException && e.Message.StartsWith("Prefab ");

        static void Assign(Component c, string name, string value, bool quoted, GameObject root, string at)
        {
            Type type = c.GetType();
            FieldInfo field = type.GetField(name, BindingFlags.Instance | BindingFlags.Public);
            PropertyInfo prop = field == null ? type.GetProperty(name, BindingFlags.Instance | BindingFlags.Public) : null;
            if (field == null && (prop == null || !prop.CanWrite && !typeof(UnityEventBase).IsAssignableFrom(prop.PropertyType)))
                throw Fail(at, type.Name + " has no field " + name);
            Type memberType = field?.FieldType ?? prop.PropertyType;
            if (typeof(UnityEventBase).IsAssignableFrom(memberType))
            {
                var e = (UnityEventBase)(field != null ? field.GetValue(c) : prop.GetValue(c));
                if (e == null)
                {
                    e = (UnityEventBase)Activator.CreateInstance(memberType, true);
                    if (field != null) field.SetValue(c, e); else prop.SetValue(c, e);
                }
                foreach (string call in value.Split(',')) Wire(e, call, root, at);
                return;
            }
            object v = Convert(value, memberType, quoted, root, at);
            if (field != null) field.SetValue(c, v); else prop.SetValue(c, v);
        }

        static void Wire(UnityEventBase e, string call, GameObject root, string at)
        {
            int colon = call.LastIndexOf(':');
            if (!call.StartsWith("@") || colon < 0) throw Fail(at, "expected @path:Method, got " + call);
            GameObject target = Find(root, call.Substring(1, colon - 1), at);
            string method = call.Substring(colon + 1);
            foreach (Component c in target.components)
                foreach (MethodInfo m in c.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public))
                    if (m.Name == method && m.GetParameters().Length <= e.Arity) { e.AddCall(c, m); return; }
            throw Fail(at, "no component of " + target.name + " has a public method " + method);
        }

        static GameObject Find(GameObject root, string path, string at) =>
            path.Length == 0 ? root : root.transform.Find(path)?.gameObject ?? throw Fail(at, "no object @" + path);

        static object Convert(string value, Type type, bool quoted, GameObject root, string at)
        {
            try
            {
                if (type == typeof(string)) return value;
                if (type == typeof(int)) return int.Parse(value, CultureInfo.InvariantCulture);
                if (type == typeof(float)) return float.Parse(value, CultureInfo.InvariantCulture);
                if (type == typeof(double)) return double.Parse(value, CultureInfo.InvariantCulture);
                if (type == typeof(bool)) return Bool(value, at);
                if (type.IsEnum) return Enum.Parse(type, value);
                if (type == typeof(Color)) { float[] f = Floats(value, at); return new Color(f[0], f[1], f[2], f.Length > 3 ? f[3] : 1); }
                if (type == typeof(Vector3)) { float[] f = Floats(value, at); return new Vector3(f[0], f[1], f.Length > 2 ? f[2] : 0); }
                if (type == typeof(Vector2)) { float[] f = Floats(value, at); return new Vector2(f[0], f[1]); }
                bool isList = type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>);
                if (type.IsArray || isList)
                {
                    Type item = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
                    string[] items = value.Length == 0 ? new string[0] : item == typeof(string) && quoted ? new[] { value } : value.Split(',');
                    var list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(item));
                    foreach (string s in items) list.Add(Convert(s, item, quoted, root, at));
                    if (isList) return list;
                    Array array = Array.CreateInstance(item, list.Count);
                    list.CopyTo(array, 0);
                    return array;
                }
                if (typeof(Object).IsAssignableFrom(type))
                {
                    if (!value.StartsWith("@"))
                        return Resources.Load(value, type) ?? throw Fail(at, "no " + type.Name + " resource " + value);
                    GameObject go = Find(root, value.Substring(1), at);
                    if (type == typeof(GameObject)) return go;
                    return go.GetComponent(type) ?? throw Fail(at, "no " + type.Name + " on @" + value.Substring(1));
                }
            }
            catch (Exception e) when (!IsOurs(e))
            {
                throw Fail(at, "bad " + type.Name + " value " + value + " (" + e.Message + ")");
            }
            throw Fail(at, "cannot set a field of type " + type.Name);
        }

        static bool Bool(string value, string at) => value switch
        {
            "1" or "true" => true,
            "0" or "false" => false,
            _ => throw Fail(at, "bad bool " + value),
        };

        static float[] Floats(string value, string at) => value.Split(',').Select(s => float.Parse(s, CultureInfo.InvariantCulture)).ToArray();

        static Type FindType(string name)
        {
            if (types.TryGetValue(name, out Type t)) return t;
            foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type[] all;
                try { all = a.GetTypes(); } catch (ReflectionTypeLoadException e) { all = e.Types.Where(x => x != null).ToArray(); }
                foreach (Type x in all)
                    if (x.Name == name && typeof(Component).IsAssignableFrom(x)) return types[name] = x;
            }
            return null;
        }
    }
}
