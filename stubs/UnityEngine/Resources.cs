// Stand-in for Unity's UnityEngine.Resources and TextAsset: views (.prefab text files) become GameObject templates,
// .txt/.json/.bytes become TextAssets, art is a blank placeholder of the asked type.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        readonly byte[] data;
        internal TextAsset(string name, byte[] data) { this.name = name; this.data = data; }
        public string text { get { return Encoding.UTF8.GetString(data).TrimStart('\uFEFF'); } }
        public byte[] bytes { get { return data; } }
        public override string ToString() { return text; }
    }

    public static class Resources
    {
        static readonly Dictionary<string, GameObject> templates = new Dictionary<string, GameObject>();
        /// <summary>
        /// Assets are read at run time from loose files in a Resources folder beside the program,
        /// not from data that Unity packs into the build.
        /// </summary>
        static string Root { get { return Path.Combine(AppContext.BaseDirectory, "Resources"); } }

        internal static void ClearCache() { templates.Clear(); }

        public static Object Load(string path) { return Load(path, typeof(Object)); }
        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
        public static Object Load(string path, Type type)
        {
            string file = Path.Combine(Root, path);
            bool view = type == typeof(Object) || type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type);
            if (view && File.Exists(file + ".prefab"))
            {
                // Views are read from a plain text line format rather than Unity's serialized
                // prefabs, and the parsed object is kept per path, so later loads of that path
                // return the same template.
                if (!templates.TryGetValue(path, out GameObject go)) templates[path] = go = ViewParser.Parse(file + ".prefab", path + ".prefab");
                return typeof(Component).IsAssignableFrom(type) ? go.GetComponent(type) : go;
            }
            // Only .txt, .json and .bytes files become text assets, and each call makes a new
            // TextAsset, whereas Unity also imports other text extensions such as .xml and .csv
            // and returns the same loaded asset on repeated loads.
            if (type == typeof(Object) || type == typeof(TextAsset))
                foreach (string ext in new[] { ".txt", ".json", ".bytes" })
                    if (File.Exists(file + ext)) return new TextAsset(Path.GetFileName(path), File.ReadAllBytes(file + ext));
            if (!view && type != typeof(TextAsset))
            {
                // Any other type gets a blank new object named after the path even when no file
                // exists, unlike Unity, which returns null when nothing is found.
                var art = (Object)Activator.CreateInstance(type, true);
                art.name = Path.GetFileName(path);
                return art;
            }
            // A miss logs a warning here, while Unity's Resources.Load returns null without
            // logging.
            Debug.LogWarning("Resources.Load: nothing found at '" + path + "'");
            return null;
        }
    }

    // Reads the view format: one object per line, two spaces per level, "Name: Component key=value ...".
    static class ViewParser
    {
        static readonly Dictionary<string, Type> typeCache = new Dictionary<string, Type>();
        const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        public static GameObject Parse(string file, string where)
        {
            string[] lines = File.ReadAllLines(file);
            var stack = new List<GameObject>();
            var refs = new List<Action>();
            for (int i = 0; i < lines.Length; i++)
            {
                string line = lines[i].TrimEnd();
                if (line.Trim().Length == 0) continue;
                string at = where + ":" + (i + 1);
                int indent = line.Length - line.TrimStart(' ').Length, depth = indent / 2;
                if (indent % 2 != 0 || depth > stack.Count || (depth == 0 && stack.Count > 0)) throw new FormatException(at + ": bad indentation");
                string body = line.Trim();
                int colon = body.IndexOf(':');
                var go = new GameObject(colon < 0 ? body : body.Substring(0, colon).Trim(), false);
                if (depth > 0) go.transform.SetParentRaw(stack[depth - 1].transform);
                stack.RemoveRange(depth, stack.Count - depth);
                stack.Add(go);
                object current = null;
                foreach (string token in Tokens(colon < 0 ? "" : body.Substring(colon + 1), at))
                {
                    int eq = token.IndexOf('=');
                    if (eq <= 0) { current = AddComponent(go, token, at); continue; }
                    string key = token.Substring(0, eq), value = token.Substring(eq + 1);
                    if (current == null) SetObjectKey(go, key, value, at);
                    else SetMember(current, key, value, go, stack[0], at, refs);
                }
            }
            if (stack.Count == 0) throw new FormatException(where + ": empty view");
            foreach (Action resolve in refs) resolve();
            return stack[0];
        }

        static Component AddComponent(GameObject go, string typeName, string at)
        {
            if (!typeCache.TryGetValue(typeName, out Type type))
            {
                foreach (Assembly asm in AppDomain.CurrentDomain.GetAssemblies())
                {
                    Type[] types;
                    try { types = asm.GetTypes(); } catch (ReflectionTypeLoadException e) { types = e.Types; }
                    foreach (Type t in types)
                        if (t != null && t.Name == typeName && typeof(Component).IsAssignableFrom(t) && !t.IsAbstract) { type = t; break; }
                    if (type != null) break;
                }
                typeCache[typeName] = type;
            }
            if (type == null) throw new FormatException(at + ": unknown component '" + typeName + "'");
            return type == typeof(Transform) ? go.transform : go.AddComponentRaw(type);
        }

        static void SetObjectKey(GameObject go, string key, string value, string at)
        {
            switch (key)
            {
                case "active": go.SetActiveFlag(bool.Parse(value)); break;
                case "tag": go.tag = Unquote(value); break;
                case "layer":
                    int layer = int.TryParse(value, out int n) ? n : LayerMask.NameToLayer(Unquote(value));
                    if (layer < 0) throw new FormatException(at + ": unknown layer '" + value + "'");
                    go.layer = layer;
                    break;
                case "pos": go.transform.localPosition = (Vector3)Convert(value, typeof(Vector3), at); break;
                case "rot": go.transform.localEulerAngles = (Vector3)Convert(value, typeof(Vector3), at); break;
                case "scale": go.transform.localScale = (Vector3)Convert(value, typeof(Vector3), at); break;
                default: throw new FormatException(at + ": unknown object key '" + key + "'");
            }
        }

        static void SetMember(object target, string key, string value, GameObject go, GameObject root, string at, List<Action> refs)
        {
            FieldInfo field = null;
            PropertyInfo prop = null;
            for (Type t = target.GetType(); t != null && field == null && prop == null; t = t.BaseType)
            {
                field = t.GetField(key, Members);
                if (field == null) { prop = t.GetProperty(key, Members); if (prop != null && !prop.CanWrite) prop = null; }
            }
            if (field == null && prop == null) throw new FormatException(at + ": " + target.GetType().Name + " has no field '" + key + "'");
            Type type = field != null ? field.FieldType : prop.PropertyType;
            Action<object> set = v => { if (field != null) field.SetValue(target, v); else prop.SetValue(target, v); };
            if (IsReference(type) && !value.StartsWith("@") && value != "null") refs.Add(() => set(Convert(value, type, at, go, root)));
            else set(Convert(value, type, at));
        }

        static bool IsReference(Type t)
        {
            Type e = ElementType(t) ?? t;
            return e == typeof(GameObject) || typeof(Component).IsAssignableFrom(e);
        }

        static Type ElementType(Type t)
        {
            if (t.IsArray) return t.GetElementType();
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return t.GetGenericArguments()[0];
            return null;
        }

        static object Convert(string v, Type t, string at, GameObject go = null, GameObject root = null)
        {
            try
            {
                Type element = ElementType(t);
                if (element != null)
                {
                    List<string> items = Items(v, at);
                    IList list = t.IsArray ? Array.CreateInstance(element, items.Count) : (IList)Activator.CreateInstance(t);
                    for (int i = 0; i < items.Count; i++)
                    {
                        object item = Convert(items[i], element, at, go, root);
                        if (t.IsArray) list[i] = item; else list.Add(item);
                    }
                    return list;
                }
                if (v == "null" && !t.IsValueType) return null;
                if (t == typeof(string)) return Unquote(v);
                if (t == typeof(bool)) return bool.Parse(v);
                if (t.IsEnum) return Enum.Parse(t, v);
                if (t.IsPrimitive) return System.Convert.ChangeType(double.Parse(v, CultureInfo.InvariantCulture), t, CultureInfo.InvariantCulture);
                if (t == typeof(Vector2)) { float[] f = Numbers(v, 2); return new Vector2(f[0], f[1]); }
                if (t == typeof(Vector3)) { float[] f = Numbers(v, 2); return new Vector3(f[0], f[1], f.Length > 2 ? f[2] : 0f); }
                if (t == typeof(Quaternion)) { float[] f = Numbers(v, 3); return Quaternion.Euler(f[0], f[1], f[2]); }
                if (t == typeof(Color) || t == typeof(Color32))
                {
                    float[] f = Numbers(v, 3);
                    var c = new Color(f[0], f[1], f[2], f.Length > 3 ? f[3] : 1f);
                    return t == typeof(Color) ? (object)c : (Color32)c;
                }
                if (typeof(Object).IsAssignableFrom(t) && v.StartsWith("@"))
                {
                    Object res = Resources.Load(v.Substring(1), t);
                    return res != null ? res : throw new FormatException("resource '" + v.Substring(1) + "' not found");
                }
                if (go != null && IsReference(t)) return Reference(v, t, go, root);
            }
            catch (FormatException e) when (!e.Message.StartsWith(at)) { throw new FormatException(at + ": " + e.Message); }
            catch (Exception e) when (!(e is FormatException)) { throw new FormatException(at + ": bad value '" + v + "' for " + t.Name + ": " + e.Message); }
            throw new FormatException(at + ": cannot set a value of type " + t.Name);
        }

        static object Reference(string path, Type t, GameObject go, GameObject root)
        {
            Transform target = path == "." ? go.transform : path == "/" ? root.transform
                : path.StartsWith("/") ? root.transform.Find(path.Substring(1)) : go.transform.Find(path);
            if (target == null) throw new FormatException("no object at path '" + path + "'");
            if (t == typeof(GameObject)) return target.gameObject;
            Component c = target.gameObject.GetComponent(t);
            return c != null ? c : throw new FormatException("object '" + path + "' has no " + t.Name);
        }

        static float[] Numbers(string v, int min)
        {
            if (!v.StartsWith("(") || !v.EndsWith(")")) throw new FormatException("expected (x,y,...) but got '" + v + "'");
            string[] parts = v.Substring(1, v.Length - 2).Split(',');
            if (parts.Length < min) throw new FormatException("expected " + min + " numbers in '" + v + "'");
            return Array.ConvertAll(parts, p => float.Parse(p.Trim(), CultureInfo.InvariantCulture));
        }

        static string Unquote(string v)
        {
            if (v.Length < 2 || v[0] != '"' || v[v.Length - 1] != '"') return v;
            var sb = new StringBuilder();
            for (int i = 1; i < v.Length - 1; i++)
            {
                if (v[i] == '\\' && i + 1 < v.Length - 1) { i++; sb.Append(v[i] == 'n' ? '\n' : v[i]); }
                else sb.Append(v[i]);
            }
            return sb.ToString();
        }

        // Splits on spaces outside quotes.
        static List<string> Tokens(string s, string at)
        {
            var tokens = new List<string>();
            var sb = new StringBuilder();
            bool quoted = false;
            for (int i = 0; i < s.Length; i++)
            {
                char c = s[i];
                if (c == '\\' && quoted && i + 1 < s.Length) { sb.Append(c).Append(s[++i]); continue; }
                if (c == '"') quoted = !quoted;
                if (char.IsWhiteSpace(c) && !quoted) { if (sb.Length > 0) tokens.Add(sb.ToString()); sb.Clear(); }
                else sb.Append(c);
            }
            if (quoted) throw new FormatException(at + ": unclosed quote");
            if (sb.Length > 0) tokens.Add(sb.ToString());
            return tokens;
        }

        // "[a,(1,2),"b,c"]" -> items, splitting on commas outside quotes and parentheses.
        static List<string> Items(string v, string at)
        {
            if (!v.StartsWith("[") || !v.EndsWith("]")) throw new FormatException(at + ": expected a list [a,b] but got '" + v + "'");
            var items = new List<string>();
            string inner = v.Substring(1, v.Length - 2);
            if (inner.Trim().Length == 0) return items;
            var sb = new StringBuilder();
            bool quoted = false;
            int depth = 0;
            for (int i = 0; i < inner.Length; i++)
            {
                char c = inner[i];
                if (c == '\\' && quoted && i + 1 < inner.Length) { sb.Append(c).Append(inner[++i]); continue; }
                if (c == '"') quoted = !quoted;
                else if (!quoted && c == '(') depth++;
                else if (!quoted && c == ')') depth--;
                if (c == ',' && !quoted && depth == 0) { items.Add(sb.ToString().Trim()); sb.Clear(); }
                else sb.Append(c);
            }
            items.Add(sb.ToString().Trim());
            return items;
        }
    }
}
