// Stand-in of the host's API (AutoCAD .NET, Autodesk.AutoCAD.EditorInput): selection sets and selection
// filters. A filter matches objects by their DXF name (group code 0: a comma list of names with the host's
// wildcards). Only what VelveLor calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using Autodesk.AutoCAD.DatabaseServices;

namespace Autodesk.AutoCAD.EditorInput
{
    /// <summary>One object of a selection set.</summary>
    public sealed partial class SelectedObject
    {
        internal SelectedObject(ObjectId objectId) { ObjectId = objectId; }

        public ObjectId ObjectId { get; }
    }

    /// <summary>The objects a selection gave, in the order they were chosen.</summary>
    public sealed partial class SelectionSet : IEnumerable
    {
        private readonly List<SelectedObject> items = new List<SelectedObject>();

        private SelectionSet(IEnumerable<ObjectId> ids)
        {
            foreach (ObjectId id in ids) items.Add(new SelectedObject(id));
        }

        /// <summary>A selection set of the given objects.</summary>
        internal static SelectionSet FromObjectIds(ObjectId[] ids) => new SelectionSet(ids ?? new ObjectId[0]);

        public int Count => items.Count;

        public SelectedObject this[int index] => items[index];

        public ObjectId[] GetObjectIds()
        {
            var ids = new ObjectId[items.Count];
            for (int i = 0; i < ids.Length; i++) ids[i] = items[i].ObjectId;
            return ids;
        }

        public IEnumerator GetEnumerator() => items.GetEnumerator();
    }

    /// <summary>A selection filter: a list of (group code, value) conditions that all must hold.</summary>
    public sealed partial class SelectionFilter
    {
        private readonly TypedValue[] values;

        public SelectionFilter(TypedValue[] value)
        {
            values = value ?? throw new ArgumentNullException(nameof(value));
        }

        /// <summary>Whether the object passes every condition of the filter.</summary>
        internal bool Matches(DBObject obj)
        {
            foreach (TypedValue tv in values)
            {
                switch ((int)tv.TypeCode)
                {
                    case 0: // DxfCode.Start: the object's DXF name
                        if (!WildcardMatch(obj.ObjectId.ObjectClass.DxfName, Convert.ToString(tv.Value))) return false;
                        break;
                    default:
                        throw new NotSupportedException("Selection filter group code " + tv.TypeCode + " is not supported by the stand-in.");
                }
            }
            return true;
        }

        /// <summary>
        /// The host's wildcard match, case-insensitive: a comma list of patterns; in a pattern * is any text,
        /// ? any character, # a digit, @ a letter, . a character that is not a letter or digit, [..] a set
        /// ([~..] a set excluded), ` escapes the next character; a pattern starting with ~ matches what it does not.
        /// </summary>
        internal static bool WildcardMatch(string text, string patterns)
        {
            text = text ?? "";
            if (patterns == null) return false;
            foreach (string pattern in SplitPatterns(patterns))
            {
                bool negate = pattern.StartsWith("~");
                string p = negate ? pattern.Substring(1) : pattern;
                bool hit = Regex.IsMatch(text, ToRegex(p), RegexOptions.IgnoreCase | RegexOptions.CultureInvariant);
                if (hit != negate) return true;
            }
            return false;
        }

        private static IEnumerable<string> SplitPatterns(string patterns)
        {
            var current = new StringBuilder();
            for (int i = 0; i < patterns.Length; i++)
            {
                char c = patterns[i];
                if (c == '`' && i + 1 < patterns.Length) { current.Append(c).Append(patterns[++i]); continue; }
                if (c == ',') { yield return current.ToString(); current.Clear(); continue; }
                current.Append(c);
            }
            yield return current.ToString();
        }

        private static string ToRegex(string p)
        {
            var sb = new StringBuilder("^");
            for (int i = 0; i < p.Length; i++)
            {
                char c = p[i];
                switch (c)
                {
                    case '`':
                        if (i + 1 < p.Length) sb.Append(Regex.Escape(p[++i].ToString()));
                        break;
                    case '*': sb.Append(".*"); break;
                    case '?': sb.Append('.'); break;
                    case '#': sb.Append("[0-9]"); break;
                    case '@': sb.Append("[A-Za-z]"); break;
                    case '.': sb.Append("[^A-Za-z0-9]"); break;
                    case '[':
                        int end = p.IndexOf(']', i + 1);
                        if (end < 0) { sb.Append(Regex.Escape("[")); break; }
                        string set = p.Substring(i + 1, end - i - 1);
                        bool not = set.StartsWith("~");
                        if (not) set = set.Substring(1);
                        sb.Append('[').Append(not ? "^" : "");
                        foreach (char s in set) sb.Append(s == '-' ? "-" : Regex.Escape(s.ToString()).Replace("]", "\\]"));
                        sb.Append(']');
                        i = end;
                        break;
                    default: sb.Append(Regex.Escape(c.ToString())); break;
                }
            }
            return sb.Append('$').ToString();
        }
    }
}
