// Stand-in of the host's API (AutoCAD .NET, Autodesk.AutoCAD.EditorInput): prompt options, prompt results,
// statuses and keywords used by the command-line editor. Only what VelveLor calls.
using System;
using System.Collections.Generic;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;

namespace Autodesk.AutoCAD.EditorInput
{
    /// <summary>How a prompt ended.</summary>
    public enum PromptStatus
    {
        None = 5000,
        Modeless = 5027,
        Other = 5028,
        OK = 5100,
        Keyword = -5005,
        Cancel = -5002,
        Error = -5001,
    }

    // ------------------------------------------------------------------ keywords

    /// <summary>The keywords of a prompt, and the one Enter gives (Default).</summary>
    public sealed partial class KeywordCollection
    {
        private readonly List<string> keywords = new List<string>();
        private string defaultKeyword;

        public void Add(string globalName)
        {
            if (string.IsNullOrEmpty(globalName)) throw new ArgumentException("eInvalidInput", nameof(globalName));
            keywords.Add(globalName);
        }

        /// <summary>The keyword an empty input (Enter) gives; must be one of the keywords.</summary>
        public string Default
        {
            get => defaultKeyword ?? "";
            set
            {
                if (!string.IsNullOrEmpty(value) && Find(value, exactOnly: true) == null)
                    throw new ArgumentException("eInvalidInput: the default is not a keyword", nameof(value));
                defaultKeyword = string.IsNullOrEmpty(value) ? null : Find(value, exactOnly: true);
            }
        }

        internal bool HasDefault => defaultKeyword != null;

        /// <summary>The keyword typed: its name (any case) or an unambiguous beginning of it; null when none.</summary>
        internal string Find(string input, bool exactOnly = false)
        {
            if (string.IsNullOrEmpty(input)) return null;
            foreach (string k in keywords)
                if (string.Equals(k, input, StringComparison.OrdinalIgnoreCase)) return k;
            if (exactOnly) return null;
            string found = null;
            foreach (string k in keywords)
            {
                if (!k.StartsWith(input, StringComparison.OrdinalIgnoreCase)) continue;
                if (found != null) return null;   // ambiguous
                found = k;
            }
            return found;
        }

        /// <summary>" [A/B/C]" as the host appends it to a prompt message.</summary>
        internal string Display() => keywords.Count == 0 ? "" : " [" + string.Join("/", keywords) + "]";
    }

    // ------------------------------------------------------------------ options

    /// <summary>Base of all prompt options: the message and the keywords.</summary>
    public abstract partial class PromptOptions
    {
        protected PromptOptions(string message) { Message = message ?? ""; }

        public string Message { get; set; }
        public KeywordCollection Keywords { get; } = new KeywordCollection();
        public bool AppendKeywordsToMessage { get; set; } = true;

        /// <summary>The text of the prompt: message, keywords, default, and a colon.</summary>
        internal string PromptText(string defaultText)
        {
            string text = Message ?? "";
            string tail = "";
            if (AppendKeywordsToMessage) tail += Keywords.Display();
            if (!string.IsNullOrEmpty(defaultText)) tail += " <" + defaultText + ">";
            string trimmed = text.TrimEnd();
            if (trimmed.EndsWith(":"))
            {
                // The message has its own colon: the keywords and the default go before it.
                if (tail.Length == 0) return text;
                return trimmed.Substring(0, trimmed.Length - 1) + tail + ": ";
            }
            return text + tail + ": ";
        }
    }

    public sealed partial class PromptKeywordOptions : PromptOptions
    {
        public PromptKeywordOptions(string message) : base(message) { }
    }

    /// <summary>Options of the numeric prompts.</summary>
    public abstract partial class PromptNumericalOptions : PromptOptions
    {
        protected PromptNumericalOptions(string message) : base(message) { }
        public bool AllowNone { get; set; }
        public bool AllowNegative { get; set; } = true;
        public bool AllowZero { get; set; } = true;
    }

    public sealed partial class PromptIntegerOptions : PromptNumericalOptions
    {
        private int defaultValue;

        public PromptIntegerOptions(string message) : base(message) { }

        /// <summary>The value Enter gives (setting it makes Enter give it).</summary>
        public int DefaultValue
        {
            get => defaultValue;
            set { defaultValue = value; HasDefault = true; }
        }

        internal bool HasDefault { get; private set; }
    }

    public sealed partial class PromptDoubleOptions : PromptNumericalOptions
    {
        private double defaultValue;

        public PromptDoubleOptions(string message) : base(message) { }

        /// <summary>The value Enter gives (setting it makes Enter give it).</summary>
        public double DefaultValue
        {
            get => defaultValue;
            set { defaultValue = value; HasDefault = true; }
        }

        internal bool HasDefault { get; private set; }
    }

    public sealed partial class PromptStringOptions : PromptOptions
    {
        private string defaultValue;

        public PromptStringOptions(string message) : base(message) { }

        /// <summary>Spaces are part of the string; when false, the string ends at the first space.</summary>
        public bool AllowSpaces { get; set; }

        /// <summary>The string Enter gives (setting it makes Enter give it).</summary>
        public string DefaultValue
        {
            get => defaultValue ?? "";
            set { defaultValue = value; }
        }

        internal bool HasDefault => defaultValue != null;
    }

    public sealed partial class PromptPointOptions : PromptOptions
    {
        public PromptPointOptions(string message) : base(message) { }
        public bool AllowNone { get; set; }
    }

    public sealed partial class PromptAngleOptions : PromptOptions
    {
        public PromptAngleOptions(string message) : base(message) { }
    }

    public sealed partial class PromptEntityOptions : PromptOptions
    {
        internal readonly List<KeyValuePair<Type, bool>> allowedClasses = new List<KeyValuePair<Type, bool>>();
        internal string rejectMessage;

        public PromptEntityOptions(string message) : base(message) { }

        public bool AllowNone { get; set; }

        /// <summary>The message shown when an object of a class not allowed is picked.</summary>
        public void SetRejectMessage(string message) { rejectMessage = message; }

        /// <summary>Allows objects of the type (and, unless exactMatch, of types derived from it).</summary>
        public void AddAllowedClass(Type type, bool exactMatch)
        {
            if (type == null) throw new ArgumentNullException(nameof(type));
            allowedClasses.Add(new KeyValuePair<Type, bool>(type, exactMatch));
        }

        internal bool Allows(DBObject obj)
        {
            if (allowedClasses.Count == 0) return true;
            Type t = obj.GetType();
            foreach (var c in allowedClasses)
            {
                // A COM interface type stands for the objects that implement it.
                if (c.Key.IsInterface ? c.Key.IsInstanceOfType(obj) : (c.Value ? t == c.Key : c.Key.IsAssignableFrom(t)))
                    return true;
            }
            return false;
        }
    }

    public sealed partial class PromptNestedEntityOptions : PromptOptions
    {
        public PromptNestedEntityOptions(string message) : base(message) { }
    }

    /// <summary>Options of a selection prompt.</summary>
    public sealed partial class PromptSelectionOptions
    {
        public string MessageForAdding { get; set; }
        /// <summary>One pick ends the selection.</summary>
        public bool SingleOnly { get; set; }
        public bool AllowDuplicates { get; set; }
    }

    // ------------------------------------------------------------------ results

    /// <summary>The result of a prompt: its status and the string typed (a keyword or a string answer).</summary>
    public partial class PromptResult
    {
        internal PromptResult(PromptStatus status, string stringResult)
        {
            Status = status;
            StringResult = stringResult ?? "";
        }

        public PromptStatus Status { get; }
        public string StringResult { get; }
    }

    public sealed partial class PromptIntegerResult : PromptResult
    {
        internal PromptIntegerResult(PromptStatus status, int value, string stringResult = null) : base(status, stringResult) { Value = value; }
        public int Value { get; }
    }

    public sealed partial class PromptDoubleResult : PromptResult
    {
        internal PromptDoubleResult(PromptStatus status, double value, string stringResult = null) : base(status, stringResult) { Value = value; }
        public double Value { get; }
    }

    public sealed partial class PromptPointResult : PromptResult
    {
        internal PromptPointResult(PromptStatus status, Point3d value, string stringResult = null) : base(status, stringResult) { Value = value; }
        public Point3d Value { get; }
    }

    public partial class PromptEntityResult : PromptResult
    {
        internal PromptEntityResult(PromptStatus status, ObjectId objectId, Point3d pickedPoint, string stringResult = null) : base(status, stringResult)
        {
            ObjectId = objectId;
            PickedPoint = pickedPoint;
        }

        public ObjectId ObjectId { get; }
        public Point3d PickedPoint { get; }
    }

    public sealed partial class PromptNestedEntityResult : PromptEntityResult
    {
        internal PromptNestedEntityResult(PromptStatus status, ObjectId objectId, Point3d pickedPoint, string stringResult = null)
            : base(status, objectId, pickedPoint, stringResult) { }
    }

    /// <summary>The result of a selection prompt: its status and the objects chosen (null unless OK).</summary>
    public sealed partial class PromptSelectionResult
    {
        internal PromptSelectionResult(PromptStatus status, SelectionSet value)
        {
            Status = status;
            Value = value;
        }

        public PromptStatus Status { get; }
        public SelectionSet Value { get; }
    }
}
