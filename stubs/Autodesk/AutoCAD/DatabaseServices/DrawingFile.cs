// Stand-in of the host's API (AutoCAD): reading and writing a drawing (Database.ReadDwgFile / SaveAs).
//
// The stand-in's drawing file is plain UTF-8 text, one object a line:
//     TypeName <TAB> handle (hex) <TAB> key=value <TAB> key=value ...
// Blank lines and lines starting with '#' are skipped. The first object line may be the drawing's settings:
//     Database <TAB> 0 <TAB> Clayer=... <TAB> Textstyle=... <TAB> Tablestyle=... <TAB> Cannoscale=1:50 <TAB> CannoscaleUnits=1;50;
// TypeName is the class's simple name (its full name when two classes share it), e.g. Line, DBText, CogoPoint.
// The fields are the public read/write properties of simple types (see Core.cs point 3) and what SaveExtra adds.
// Values: text as it is; numbers in invariant culture ("R" for doubles); bool True/False; enums by name;
// Point3d/Vector3d/Scale3d "x,y,z", Point2d "x,y"; ObjectId as the hex handle (0 for none); Color as its ACI number
// (256 ByLayer, 0 ByBlock) or "r,g,b"; lists as items each followed by ';'. In a line, \ TAB LF CR are written \\ \t
// \n \r; in a list item, \ and ; are written \\ and \;. So any string round-trips.
// On reading, what the file lacks is made as in a new drawing (tables, model space, layer 0, ...); an entity without
// owner goes to model space, a symbol table record without owner to its table; a Layer=NAME of a missing layer makes
// that layer. So a hand-written drawing may be as short as:   Line<TAB>1A<TAB>StartPoint=0,0,0<TAB>EndPoint=10,0,0
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using Autodesk.AutoCAD.Colors;
using Autodesk.AutoCAD.Geometry;

namespace Autodesk.AutoCAD.DatabaseServices
{
    /// <summary>
    /// Reads and writes a drawing as tab-separated text rather than AutoCAD's binary DWG.
    /// DrawingTypes maps type names to classes and chooses the simple read/write properties that
    /// get saved. DwgFields turns those property values to and from text. ReadDwgFile loads the
    /// file in several passes, and SaveAs writes it back out. DwgVersion has only the single member
    /// Current, whereas AutoCAD's enum names many DWG file versions.
    /// </summary>
    public enum DwgVersion { Current = 0 }

    /// <summary>The fields of one object's line in the drawing file, with typed access (Core.cs point 3).</summary>
    public sealed partial class DwgFields
    {
        private readonly List<KeyValuePair<string, string>> items = new List<KeyValuePair<string, string>>();

        internal DwgFields(Database database) { Database = database; }

        /// <summary>The drawing being read or written (ObjectIds are resolved in it).</summary>
        public Database Database { get; }

        public IEnumerable<string> Keys => items.Select(i => i.Key);

        internal IEnumerable<KeyValuePair<string, string>> Items => items;

        public bool Has(string key) => items.Any(i => i.Key == key);

        /// <summary>The raw text of a field (null when missing); setting replaces or adds it.</summary>
        public string this[string key]
        {
            get
            {
                foreach (var i in items) if (i.Key == key) return i.Value;
                return null;
            }
            set
            {
                if (string.IsNullOrEmpty(key) || key.IndexOf('=') >= 0 || key.IndexOf('\t') >= 0)
                    throw new ArgumentException("invalid field name: " + key);
                int at = items.FindIndex(i => i.Key == key);
                var kv = new KeyValuePair<string, string>(key, value ?? "");
                if (at >= 0) items[at] = kv; else items.Add(kv);
            }
        }

        public void Set<T>(string key, T value) => this[key] = Format(value);

        /// <summary>The field as a T (simple types as for properties); <paramref name="defaultValue"/> when missing.</summary>
        public T Get<T>(string key, T defaultValue = default)
        {
            string raw = this[key];
            return raw == null ? defaultValue : Parse<T>(raw, Database);
        }

        public void SetList<T>(string key, IEnumerable<T> values) => this[key] = JoinList(values.Select(v => Format(v)));

        /// <summary>The field as a list (empty when missing).</summary>
        public List<T> GetList<T>(string key)
        {
            string raw = this[key];
            if (raw == null) return new List<T>();
            return SplitList(raw).Select(s => Parse<T>(s, Database)).ToList();
        }

        // ------------------------------------------------ values ------------------------------------------------

        /// <summary>Items each followed by ';' (\ and ; inside an item escaped).</summary>
        public static string JoinList(IEnumerable<string> values)
        {
            var sb = new StringBuilder();
            foreach (string v in values)
            {
                foreach (char ch in v ?? "")
                {
                    if (ch == '\\' || ch == ';') sb.Append('\\');
                    sb.Append(ch);
                }
                sb.Append(';');
            }
            return sb.ToString();
        }

        /// <summary>The items of a list written by JoinList (a last ';' may be left out).</summary>
        public static List<string> SplitList(string text)
        {
            var result = new List<string>();
            if (string.IsNullOrEmpty(text)) return result;
            var sb = new StringBuilder();
            for (int i = 0; i < text.Length; i++)
            {
                char ch = text[i];
                if (ch == '\\' && i + 1 < text.Length) { sb.Append(text[++i]); continue; }
                if (ch == ';') { result.Add(sb.ToString()); sb.Clear(); continue; }
                sb.Append(ch);
            }
            if (sb.Length > 0 || !text.EndsWith(";", StringComparison.Ordinal) || EndsWithEscapedSemicolon(text)) result.Add(sb.ToString());
            return result;
        }

        private static bool EndsWithEscapedSemicolon(string text)
        {
            int backslashes = 0;
            for (int i = text.Length - 2; i >= 0 && text[i] == '\\'; i--) backslashes++;
            return backslashes % 2 == 1;
        }

        /// <summary>Whether values of the type are written as one field.</summary>
        public static bool IsSimple(Type t)
        {
            Type u = Nullable.GetUnderlyingType(t) ?? t;
            return u == typeof(string) || u == typeof(bool) || u.IsEnum || u == typeof(decimal)
                || (u.IsPrimitive && u != typeof(IntPtr) && u != typeof(UIntPtr))
                || u == typeof(Point3d) || u == typeof(Point2d) || u == typeof(Vector3d) || u == typeof(Scale3d)
                || u == typeof(ObjectId) || u == typeof(Color);
        }

        private static string F(double d) => d.ToString("R", CultureInfo.InvariantCulture);

        private static double D(string s) => double.Parse(s.Trim(), NumberStyles.Float, CultureInfo.InvariantCulture);

        public static string Format(object value)
        {
            switch (value)
            {
                case null: return "";
                case string s: return s;
                case bool b: return b ? "True" : "False";
                case double d: return F(d);
                case float f: return f.ToString("R", CultureInfo.InvariantCulture);
                case Enum e: return e.ToString();
                case Point3d p: return F(p.X) + "," + F(p.Y) + "," + F(p.Z);
                case Point2d p: return F(p.X) + "," + F(p.Y);
                case Vector3d v: return F(v.X) + "," + F(v.Y) + "," + F(v.Z);
                case Scale3d s: return F(s.X) + "," + F(s.Y) + "," + F(s.Z);
                case ObjectId id: return id.IsNull ? "0" : id.handle.ToString("X");
                case Color c: return FormatColor(c);
                case IFormattable x: return x.ToString(null, CultureInfo.InvariantCulture);
                default: return value.ToString();
            }
        }

        public static T Parse<T>(string text, Database db) => (T)Parse(typeof(T), text, db);

        internal static object Parse(Type t, string text, Database db)
        {
            Type u = Nullable.GetUnderlyingType(t);
            if (u != null) return text.Length == 0 ? null : Parse(u, text, db);
            if (t == typeof(string)) return text;
            if (t == typeof(bool)) return bool.Parse(text.Trim());
            if (t.IsEnum) return Enum.Parse(t, text.Trim());
            if (t == typeof(double)) return D(text);
            if (t == typeof(Point3d)) { double[] v = Numbers(text, 3); return new Point3d(v[0], v[1], v[2]); }
            if (t == typeof(Point2d)) { double[] v = Numbers(text, 2); return new Point2d(v[0], v[1]); }
            if (t == typeof(Vector3d)) { double[] v = Numbers(text, 3); return new Vector3d(v[0], v[1], v[2]); }
            if (t == typeof(Scale3d)) { double[] v = Numbers(text, 3); return new Scale3d(v[0], v[1], v[2]); }
            if (t == typeof(ObjectId))
            {
                string h = text.Trim();
                long handle = h.Length == 0 ? 0 : Convert.ToInt64(h, 16);
                return handle == 0 ? ObjectId.Null : new ObjectId(db, handle);
            }
            if (t == typeof(Color)) return ParseColor(text.Trim());
            if (t.IsPrimitive || t == typeof(decimal)) return Convert.ChangeType(text.Trim(), t, CultureInfo.InvariantCulture);
            throw new FormatException("no text form for " + t.Name);
        }

        private static double[] Numbers(string text, int count)
        {
            string[] parts = text.Split(',');
            if (parts.Length < count - 1 || parts.Length > count) throw new FormatException("expected " + count + " numbers: " + text);
            var v = new double[count];
            for (int i = 0; i < parts.Length; i++) v[i] = D(parts[i]);
            return v;
        }

        /// <summary>ACI number, or r,g,b for a true colour.</summary>
        private static string FormatColor(Color c)
            => c.ColorMethod == ColorMethod.ByColor ? c.Red + "," + c.Green + "," + c.Blue : c.ColorIndex.ToString(CultureInfo.InvariantCulture);

        private static Color ParseColor(string s)
        {
            if (s.IndexOf(',') >= 0)
            {
                byte[] rgb = s.Split(',').Select(x => byte.Parse(x.Trim(), CultureInfo.InvariantCulture)).ToArray();
                if (rgb.Length != 3) throw new FormatException("colour " + s);
                return Color.FromRgb(rgb[0], rgb[1], rgb[2]);
            }
            short n = short.Parse(s, CultureInfo.InvariantCulture);
            return Color.FromColorIndex(n == 256 ? ColorMethod.ByLayer : n == 0 ? ColorMethod.ByBlock : ColorMethod.ByAci, n);
        }

        // ------------------------------------------------ lines ------------------------------------------------

        internal static string Escape(string s)
        {
            var sb = new StringBuilder(s.Length);
            foreach (char ch in s)
            {
                switch (ch)
                {
                    case '\\': sb.Append("\\\\"); break;
                    case '\t': sb.Append("\\t"); break;
                    case '\n': sb.Append("\\n"); break;
                    case '\r': sb.Append("\\r"); break;
                    default: sb.Append(ch); break;
                }
            }
            return sb.ToString();
        }

        internal static string Unescape(string s)
        {
            if (s.IndexOf('\\') < 0) return s;
            var sb = new StringBuilder(s.Length);
            for (int i = 0; i < s.Length; i++)
            {
                char ch = s[i];
                if (ch != '\\' || i + 1 >= s.Length) { sb.Append(ch); continue; }
                char next = s[++i];
                sb.Append(next == 't' ? '\t' : next == 'n' ? '\n' : next == 'r' ? '\r' : next);
            }
            return sb.ToString();
        }
    }

    public partial class Database
    {
        private const string HeaderType = "Database";

        /// <summary>Reads a drawing written by SaveAs (or by hand) into this database, replacing what it held.</summary>
        public void ReadDwgFile(string fileName, FileShare shareOption, bool allowCPConversion, string password)
        {
            if (transactions.Count > 0) throw new InvalidOperationException("eInProcessOfCommitting: a transaction is open");
            // The shareOption, allowCPConversion and password arguments are never used here, while
            // AutoCAD uses them for file sharing, code page conversion and password-protected
            // drawings; the file is read as UTF-8 text lines instead of binary DWG.
            string[] lines = File.ReadAllLines(fileName, Encoding.UTF8);
            objects.Clear();
            nextHandle = 1;
            blockTableId = layerTableId = textStyleTableId = linetypeTableId = namedObjectsDictionaryId = ObjectId.Null;
            clayer = textstyle = tablestyle = ObjectId.Null;
            cannoscale = null;

            var read = new List<(DBObject obj, DwgFields fields, int line)>();
            DwgFields header = null;
            long maxHandle = 0;

            // 1. every object, with its handle and owner
            for (int n = 0; n < lines.Length; n++)
            {
                string line = lines[n];
                if (line.Trim().Length == 0 || line.TrimStart().StartsWith("#", StringComparison.Ordinal)) continue;
                string[] parts = line.Split('\t');
                string where = fileName + ":" + (n + 1) + ": ";
                if (parts.Length < 2) throw new InvalidDataException(where + "expected a type name and a handle");
                var fields = new DwgFields(this);
                for (int i = 2; i < parts.Length; i++)
                {
                    if (parts[i].Length == 0) continue;
                    int eq = parts[i].IndexOf('=');
                    if (eq <= 0) throw new InvalidDataException(where + "expected key=value: " + parts[i]);
                    fields[parts[i].Substring(0, eq)] = DwgFields.Unescape(parts[i].Substring(eq + 1));
                }
                string typeName = parts[0].Trim();
                if (typeName == HeaderType) { header = fields; continue; }
                Type type = DrawingTypes.Find(typeName) ?? throw new InvalidDataException(where + "unknown object type " + typeName);
                long handle;
                try { handle = Convert.ToInt64(parts[1].Trim(), 16); }
                catch (FormatException) { throw new InvalidDataException(where + "bad handle " + parts[1]); }
                if (handle <= 0 || objects.ContainsKey(handle)) throw new InvalidDataException(where + "handle " + parts[1] + " is 0 or used twice");
                DBObject obj = DrawingTypes.Create(type);
                obj.ObjectId = new ObjectId(this, handle);
                objects[handle] = obj;
                maxHandle = Math.Max(maxHandle, handle);
                try
                {
                    // The structure first: owners, and the names tables and dictionaries look records up by.
                    if (fields.Has("OwnerId")) obj.OwnerId = fields.Get<ObjectId>("OwnerId");
                    if (fields.Has("Name") && obj is SymbolTableRecord str) str.Name = fields["Name"];
                    if (fields.Has("Name") && obj is TableStyle tst) tst.Name = fields["Name"];
                }
                catch (Exception e) { throw new InvalidDataException(where + e.Message, e); }
                read.Add((obj, fields, n + 1));
            }
            nextHandle = maxHandle + 1;

            // 2. what the subclasses keep beyond their properties
            foreach (var r in read)
            {
                try { r.obj.LoadExtra(r.fields); }
                catch (Exception e) { throw new InvalidDataException(fileName + ":" + r.line + ": " + e.Message, e); }
            }

            // 3. what the file lacks
            EnsureDefaults();

            // 4. the properties, in file order
            foreach (var r in read)
            {
                Dictionary<string, PropertyInfo> props = DrawingTypes.Properties(r.obj.GetType()).ToDictionary(p => p.Name);
                foreach (var kv in r.fields.Items)
                {
                    if (kv.Key == "OwnerId" || !props.TryGetValue(kv.Key, out PropertyInfo p)) continue;
                    try
                    {
                        if (r.obj is Entity && kv.Key == "Layer" && FindLayer(kv.Value).IsNull)
                            ((LayerTable)layerTableId.Target).Add(new LayerTableRecord { Name = kv.Value });
                        p.SetValue(r.obj, DwgFields.Parse(p.PropertyType, kv.Value, this));
                    }
                    catch (Exception e)
                    {
                        Exception inner = e is TargetInvocationException t && t.InnerException != null ? t.InnerException : e;
                        throw new InvalidDataException(fileName + ":" + r.line + ": " + kv.Key + ": " + inner.Message, inner);
                    }
                }
            }

            // 5. the drawing's settings
            if (header != null)
            {
                if (header.Has("Clayer")) clayer = header.Get<ObjectId>("Clayer");
                if (header.Has("Textstyle")) textstyle = header.Get<ObjectId>("Textstyle");
                if (header.Has("Tablestyle")) tablestyle = header.Get<ObjectId>("Tablestyle");
                if (header.Has("Cannoscale"))
                {
                    string name = header.Get<string>("Cannoscale");
                    var scale = ObjectContextManager.Scales.GetContext(name) as AnnotationScale;
                    List<double> units = header.GetList<double>("CannoscaleUnits");
                    if (scale == null && units.Count == 2)
                    {
                        scale = new AnnotationScale(name, units[0], units[1]);
                        ObjectContextManager.Scales.Add(scale);
                    }
                    if (scale != null) cannoscale = scale;
                }
            }
            EnsureDefaults();

            // 6. objects without owner
            foreach (var r in read)
            {
                DBObject obj = r.obj;
                if (!obj.OwnerId.IsNull) continue;
                if (obj is Entity ent && ModelSpaceId.Target is BlockTableRecord ms) ms.Adopt(ent);
                else if (obj is BlockTableRecord btr) ((SymbolTable)blockTableId.Target).Adopt(btr);
                else if (obj is LayerTableRecord ltr) ((SymbolTable)layerTableId.Target).Adopt(ltr);
                else if (obj is TextStyleTableRecord tsr) ((SymbolTable)textStyleTableId.Target).Adopt(tsr);
                else if (obj is LinetypeTableRecord lr) ((SymbolTable)linetypeTableId.Target).Adopt(lr);
                else if (obj is TableStyle ts && TableStyleDictionaryId.Target is DBDictionary tsd && !tsd.Contains(ts.Name))
                    tsd.Adopt(ts.Name, ts);
            }
            Filename = fileName;
        }

        /// <summary>Writes the drawing (the objects that are not erased) to the stand-in's text format.</summary>
        public void SaveAs(string fileName, DwgVersion version)
        {
            // The version argument is ignored and the same text format is always written, whereas
            // AutoCAD's SaveAs writes a binary DWG in the version asked for.
            var sb = new StringBuilder();
            sb.Append("# VelveLor stand-in drawing: one object a line: type, handle, key=value fields (TAB separated)\n");

            var head = new DwgFields(this);
            head.Set("Clayer", Clayer);
            head.Set("Textstyle", Textstyle);
            head.Set("Tablestyle", Tablestyle);
            head.Set("Cannoscale", Cannoscale.Name);
            head.SetList("CannoscaleUnits", new[] { Cannoscale.PaperUnits, Cannoscale.DrawingUnits });
            AppendLine(sb, HeaderType, "0", head);

            foreach (DBObject obj in objects.Values.OrderBy(o => o.ObjectId.handle).ToList())
            {
                if (obj.IsEffectivelyErased()) continue;
                var fields = new DwgFields(this);
                foreach (PropertyInfo p in DrawingTypes.Properties(obj.GetType()))
                {
                    if (!obj.IsSavedProperty(p.Name)) continue;
                    object value;
                    try { value = p.GetValue(obj); }
                    catch (Exception) { continue; }
                    fields[p.Name] = DwgFields.Format(value);
                }
                obj.SaveExtra(fields);
                AppendLine(sb, DrawingTypes.NameOf(obj.GetType()), obj.ObjectId.handle.ToString("X"), fields);
            }
            File.WriteAllText(fileName, sb.ToString(), new UTF8Encoding(false));
            Filename = fileName;
        }

        private static void AppendLine(StringBuilder sb, string type, string handle, DwgFields fields)
        {
            sb.Append(type).Append('\t').Append(handle);
            foreach (var kv in fields.Items) sb.Append('\t').Append(kv.Key).Append('=').Append(DwgFields.Escape(kv.Value));
            sb.Append('\n');
        }
    }

    public partial class DBDictionary
    {
        /// <summary>Takes an object that has no owner as the entry (drawing file).</summary>
        internal void Adopt(string key, DBObject value)
        {
            entries.Add(new KeyValuePair<string, ObjectId>(key, value.ObjectId));
            value.OwnerId = ObjectId;
        }
    }

    /// <summary>The drawing's object classes by name, and their saved properties.</summary>
    internal static class DrawingTypes
    {
        private static Dictionary<string, Type> byName;
        private static Dictionary<Type, string> names;
        private static readonly Dictionary<Type, List<PropertyInfo>> properties = new Dictionary<Type, List<PropertyInfo>>();

        private static void Build()
        {
            if (byName != null) return;
            Type[] all;
            try { all = typeof(DBObject).Assembly.GetTypes(); }
            catch (ReflectionTypeLoadException e) { all = e.Types.Where(t => t != null).ToArray(); }
            List<Type> types = all.Where(t => typeof(DBObject).IsAssignableFrom(t) && !t.IsAbstract && !t.IsGenericTypeDefinition).ToList();
            byName = new Dictionary<string, Type>(StringComparer.Ordinal);
            names = new Dictionary<Type, string>();
            foreach (var g in types.GroupBy(t => t.Name))
            {
                bool unique = g.Count() == 1;
                foreach (Type t in g)
                {
                    byName[t.FullName] = t;
                    if (unique) byName[t.Name] = t;
                    names[t] = unique ? t.Name : t.FullName;
                }
            }
        }

        public static Type Find(string name)
        {
            lock (properties)
            {
                Build();
                return byName.TryGetValue(name, out Type t) ? t : null;
            }
        }

        public static string NameOf(Type t)
        {
            lock (properties)
            {
                Build();
                return names.TryGetValue(t, out string n) ? n : t.FullName;
            }
        }

        public static DBObject Create(Type t)
        {
            ConstructorInfo ctor = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            if (ctor != null) return (DBObject)ctor.Invoke(null);
            return (DBObject)System.Runtime.Serialization.FormatterServices.GetUninitializedObject(t);
        }

        /// <summary>Public read/write instance properties of simple types; base class ones first.</summary>
        public static List<PropertyInfo> Properties(Type type)
        {
            lock (properties)
            {
                if (properties.TryGetValue(type, out List<PropertyInfo> list)) return list;
                var chosen = new Dictionary<string, PropertyInfo>();
                foreach (PropertyInfo p in type.GetProperties(BindingFlags.Instance | BindingFlags.Public))
                {
                    if (p.GetIndexParameters().Length > 0 || !p.CanRead || !p.CanWrite) continue;
                    if (p.GetGetMethod() == null || p.GetSetMethod() == null || !DwgFields.IsSimple(p.PropertyType)) continue;
                    if (chosen.TryGetValue(p.Name, out PropertyInfo other) && Depth(other.DeclaringType) >= Depth(p.DeclaringType)) continue;
                    chosen[p.Name] = p;
                }
                list = chosen.Values.OrderBy(p => Depth(p.DeclaringType)).ThenBy(p => p.MetadataToken).ToList();
                properties[type] = list;
                return list;
            }
        }

        private static int Depth(Type t)
        {
            int d = 0;
            for (; t != null; t = t.BaseType) d++;
            return d;
        }
    }
}
