// Stand-in of the host's API (AutoCAD .NET, Autodesk.AutoCAD.EditorInput.Editor): the command line of a
// drawing. Each prompt writes its text to standard output and reads its answer from one line of standard
// input (Console.In at the time of the prompt):
//   point      x,y[,z]                         (invariant culture, e.g. 10.5,20,0)
//   entity     its handle in hex, optionally followed by the picked point: "2A" or "2A 10,20"
//   selection  handles separated by spaces, or ALL for everything the filter allows
//   angle      a number in degrees (returned in radians), or two points "x1,y1 x2,y2"
//   keyword, number or string: typed as it is (a keyword may be shortened while it stays unambiguous)
//   an empty line is Enter: the default when the options have one, else None (a selection: Error)
//   ESC or the end of the input cancels (Cancel).
// A wrong answer (not a number, a point, a keyword, an entity of an allowed class...) is reported and the
// prompt asks again, as in the host.
// Stand-in hooks: SetImpliedSelection (the host's own API) sets the pre-selection that SelectImplied returns;
// CurrentViewportObjectId is settable.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;

namespace Autodesk.AutoCAD.EditorInput
{
    /// <summary>The command line of a document.</summary>
    public sealed partial class Editor
    {
        private ObjectId[] impliedSelection = new ObjectId[0];

        // The current view of the drawing window.
        private Point2d viewCenter = new Point2d(0, 0);
        private double viewHeight = 10, viewWidth = 10, viewTwist;
        private Point3d viewTarget = new Point3d(0, 0, 0);
        private Vector3d viewDirection = new Vector3d(0, 0, 1);

        internal Editor(Document document) { Document = document; }

        internal Document Document { get; }

        /// <summary>The current paper-space viewport (Null in model space, the stand-in's default; settable).</summary>
        public ObjectId CurrentViewportObjectId { get; set; }

        // ------------------------------------------------------------------ messages and display

        /// <summary>Writes a message to the command line (standard output); with arguments it is a format string.</summary>
        public void WriteMessage(string message, params object[] parameter)
        {
            if (message == null) return;
            Console.Out.Write(parameter != null && parameter.Length > 0 ? string.Format(message, parameter) : message);
            Console.Out.Flush();
        }

        /// <summary>Regenerates the drawing (nothing is drawn in the stand-in).</summary>
        public void Regen() { }

        /// <summary>Updates the screen (nothing is drawn in the stand-in).</summary>
        public void UpdateScreen() { }

        /// <summary>The current view of the drawing window (a copy).</summary>
        public ViewTableRecord GetCurrentView()
        {
            return new ViewTableRecord
            {
                CenterPoint = viewCenter,
                Height = viewHeight,
                Width = viewWidth,
                Target = viewTarget,
                ViewDirection = viewDirection,
                ViewTwist = viewTwist,
            };
        }

        /// <summary>Makes the view the current view of the drawing window.</summary>
        public void SetCurrentView(ViewTableRecord value)
        {
            if (value == null) throw new ArgumentNullException(nameof(value));
            viewCenter = value.CenterPoint;
            viewHeight = value.Height;
            viewWidth = value.Width;
            viewTarget = value.Target;
            viewDirection = value.ViewDirection;
            viewTwist = value.ViewTwist;
        }

        // ------------------------------------------------------------------ keywords, numbers, strings

        public PromptResult GetKeywords(PromptKeywordOptions options)
        {
            if (options == null) throw new ArgumentNullException(nameof(options));
            while (true)
            {
                string line = Read(options.PromptText(options.Keywords.HasDefault ? options.Keywords.Default : null));
                if (line == null) return new PromptResult(PromptStatus.Cancel, "");
                if (line.Length == 0)
                {
                    if (options.Keywords.HasDefault)
                        return new PromptResult(PromptStatus.OK, options.Keywords.Default);
                    return new PromptResult(PromptStatus.None, "");
                }
                string k = options.Keywords.Find(line);
                if (k != null) return new PromptResult(PromptStatus.OK, k);
                WriteMessage("\nInvalid option keyword.");
            }
        }

        public PromptIntegerResult GetInteger(PromptIntegerOptions options)
        {
            if (options == null) throw new ArgumentNullException(nameof(options));
            while (true)
            {
                string line = Read(options.PromptText(options.HasDefault ? options.DefaultValue.ToString(CultureInfo.InvariantCulture) : null));
                if (line == null) return new PromptIntegerResult(PromptStatus.Cancel, 0);
                if (line.Length == 0)
                    return options.HasDefault
                        ? new PromptIntegerResult(PromptStatus.OK, options.DefaultValue)
                        : new PromptIntegerResult(PromptStatus.None, 0);
                if (int.TryParse(line, NumberStyles.Integer, CultureInfo.InvariantCulture, out int value))
                {
                    if (CheckNumber(value, options)) return new PromptIntegerResult(PromptStatus.OK, value);
                    continue;
                }
                string k = options.Keywords.Find(line);
                if (k != null) return new PromptIntegerResult(PromptStatus.Keyword, 0, k);
                WriteMessage("\nRequires an integer value.");
            }
        }

        public PromptDoubleResult GetDouble(PromptDoubleOptions options)
        {
            if (options == null) throw new ArgumentNullException(nameof(options));
            while (true)
            {
                string line = Read(options.PromptText(options.HasDefault ? options.DefaultValue.ToString(CultureInfo.InvariantCulture) : null));
                if (line == null) return new PromptDoubleResult(PromptStatus.Cancel, 0);
                if (line.Length == 0)
                    return options.HasDefault
                        ? new PromptDoubleResult(PromptStatus.OK, options.DefaultValue)
                        : new PromptDoubleResult(PromptStatus.None, 0);
                if (TryNumber(line, out double value))
                {
                    if (CheckNumber(value, options)) return new PromptDoubleResult(PromptStatus.OK, value);
                    continue;
                }
                string k = options.Keywords.Find(line);
                if (k != null) return new PromptDoubleResult(PromptStatus.Keyword, 0, k);
                WriteMessage("\nRequires numeric value.");
            }
        }

        public PromptResult GetString(PromptStringOptions options)
        {
            if (options == null) throw new ArgumentNullException(nameof(options));
            string line = ReadRaw(options.PromptText(options.HasDefault ? options.DefaultValue : null));
            if (line == null) return new PromptResult(PromptStatus.Cancel, "");
            if (!options.AllowSpaces)
            {
                line = line.Trim();
                int space = line.IndexOf(' ');
                if (space >= 0) line = line.Substring(0, space);
            }
            if (line.Trim().Length == 0)
                return options.HasDefault
                    ? new PromptResult(PromptStatus.OK, options.DefaultValue)
                    : new PromptResult(PromptStatus.None, "");
            return new PromptResult(PromptStatus.OK, line);
        }

        // ------------------------------------------------------------------ points and angles

        public PromptPointResult GetPoint(string message) => GetPoint(new PromptPointOptions(message));

        public PromptPointResult GetPoint(PromptPointOptions options)
        {
            if (options == null) throw new ArgumentNullException(nameof(options));
            while (true)
            {
                string line = Read(options.PromptText(null));
                if (line == null) return new PromptPointResult(PromptStatus.Cancel, new Point3d(0, 0, 0));
                if (line.Length == 0) return new PromptPointResult(PromptStatus.None, new Point3d(0, 0, 0));
                if (TryPoint(line, out Point3d point)) return new PromptPointResult(PromptStatus.OK, point);
                string k = options.Keywords.Find(line);
                if (k != null) return new PromptPointResult(PromptStatus.Keyword, new Point3d(0, 0, 0), k);
                WriteMessage("\nInvalid point.");
            }
        }

        public PromptDoubleResult GetAngle(string message) => GetAngle(new PromptAngleOptions(message));

        /// <summary>An angle in radians: typed in degrees (counter-clockwise from the X axis) or given by two points.</summary>
        public PromptDoubleResult GetAngle(PromptAngleOptions options)
        {
            if (options == null) throw new ArgumentNullException(nameof(options));
            while (true)
            {
                string line = Read(options.PromptText(null));
                if (line == null) return new PromptDoubleResult(PromptStatus.Cancel, 0);
                if (line.Length == 0) return new PromptDoubleResult(PromptStatus.None, 0);
                if (TryNumber(line, out double degrees)) return new PromptDoubleResult(PromptStatus.OK, degrees * Math.PI / 180.0);
                string[] parts = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                if (parts.Length == 2 && TryPoint(parts[0], out Point3d p1) && TryPoint(parts[1], out Point3d p2)
                    && (p1.X != p2.X || p1.Y != p2.Y))
                {
                    double a = Math.Atan2(p2.Y - p1.Y, p2.X - p1.X);
                    if (a < 0) a += 2 * Math.PI;
                    return new PromptDoubleResult(PromptStatus.OK, a);
                }
                string k = options.Keywords.Find(line);
                if (k != null) return new PromptDoubleResult(PromptStatus.Keyword, 0, k);
                WriteMessage("\nRequires valid numeric angle or two points.");
            }
        }

        // ------------------------------------------------------------------ entities

        public PromptEntityResult GetEntity(PromptEntityOptions options)
        {
            if (options == null) throw new ArgumentNullException(nameof(options));
            while (true)
            {
                string line = Read(options.PromptText(null));
                if (line == null) return new PromptEntityResult(PromptStatus.Cancel, ObjectId.Null, new Point3d(0, 0, 0));
                if (line.Length == 0) return new PromptEntityResult(PromptStatus.None, ObjectId.Null, new Point3d(0, 0, 0));
                if (TryPick(line, out Entity ent, out Point3d picked, nested: false))
                {
                    if (options.Allows(ent)) return new PromptEntityResult(PromptStatus.OK, ent.ObjectId, picked);
                    WriteMessage(options.rejectMessage ?? "\nObject of the wrong type.");
                    continue;
                }
                string k = options.Keywords.Find(line);
                if (k != null) return new PromptEntityResult(PromptStatus.Keyword, ObjectId.Null, new Point3d(0, 0, 0), k);
                WriteMessage("\n*Invalid selection*");
            }
        }

        /// <summary>An entity, also one inside a block (by its handle).</summary>
        public PromptNestedEntityResult GetNestedEntity(PromptNestedEntityOptions options)
        {
            if (options == null) throw new ArgumentNullException(nameof(options));
            while (true)
            {
                string line = Read(options.PromptText(null));
                if (line == null) return new PromptNestedEntityResult(PromptStatus.Cancel, ObjectId.Null, new Point3d(0, 0, 0));
                if (line.Length == 0) return new PromptNestedEntityResult(PromptStatus.None, ObjectId.Null, new Point3d(0, 0, 0));
                if (TryPick(line, out Entity ent, out Point3d picked, nested: true))
                    return new PromptNestedEntityResult(PromptStatus.OK, ent.ObjectId, picked);
                string k = options.Keywords.Find(line);
                if (k != null) return new PromptNestedEntityResult(PromptStatus.Keyword, ObjectId.Null, new Point3d(0, 0, 0), k);
                WriteMessage("\n*Invalid selection*");
            }
        }

        // ------------------------------------------------------------------ selections

        public PromptSelectionResult GetSelection(PromptSelectionOptions options) => GetSelection(options, null);

        public PromptSelectionResult GetSelection(SelectionFilter filter) => GetSelection(new PromptSelectionOptions(), filter);

        /// <summary>Objects chosen by their handles (or ALL), kept when the filter allows them.</summary>
        public PromptSelectionResult GetSelection(PromptSelectionOptions options, SelectionFilter filter)
        {
            if (options == null) throw new ArgumentNullException(nameof(options));
            string message = string.IsNullOrEmpty(options.MessageForAdding) ? "\nSelect objects: " : options.MessageForAdding;
            string trimmed = message.TrimEnd();
            string line = Read(trimmed.EndsWith(":") ? message : message + ": ");
            if (line == null) return new PromptSelectionResult(PromptStatus.Cancel, null);
            var chosen = new List<ObjectId>();
            if (line.Equals("ALL", StringComparison.OrdinalIgnoreCase))
            {
                chosen.AddRange(AllTopLevel(filter));
            }
            else
            {
                int filtered = 0;
                foreach (string token in line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    Entity ent = FindEntity(token, nested: false);
                    if (ent == null) { WriteMessage("\n*Invalid selection*: " + token); continue; }
                    if (filter != null && !filter.Matches(ent)) { filtered++; continue; }
                    if (!options.AllowDuplicates && chosen.Contains(ent.ObjectId)) continue;
                    chosen.Add(ent.ObjectId);
                }
                if (filtered > 0) WriteMessage("\n" + filtered + " were filtered out.");
            }
            WriteMessage("\n" + chosen.Count + " found");
            if (chosen.Count == 0) return new PromptSelectionResult(PromptStatus.Error, null);
            return new PromptSelectionResult(PromptStatus.OK, SelectionSet.FromObjectIds(chosen.ToArray()));
        }

        /// <summary>Every entity of the drawing's layouts that the filter allows (Error when there is none).</summary>
        public PromptSelectionResult SelectAll(SelectionFilter filter)
        {
            ObjectId[] ids = AllTopLevel(filter).ToArray();
            if (ids.Length == 0) return new PromptSelectionResult(PromptStatus.Error, null);
            return new PromptSelectionResult(PromptStatus.OK, SelectionSet.FromObjectIds(ids));
        }

        /// <summary>The objects selected before the command (the pick-first set); Error when there is none.</summary>
        public PromptSelectionResult SelectImplied()
        {
            ObjectId[] ids = impliedSelection.Where(id => IsLive(id)).ToArray();
            if (ids.Length == 0) return new PromptSelectionResult(PromptStatus.Error, null);
            return new PromptSelectionResult(PromptStatus.OK, SelectionSet.FromObjectIds(ids));
        }

        /// <summary>Sets the pick-first selection (null or empty clears it).</summary>
        public void SetImpliedSelection(ObjectId[] selectedObjects)
        {
            impliedSelection = selectedObjects == null ? new ObjectId[0] : (ObjectId[])selectedObjects.Clone();
        }

        // ------------------------------------------------------------------ input helpers

        /// <summary>Writes the prompt and reads one answer; null when cancelled (ESC or end of input). Trimmed.</summary>
        private string Read(string prompt)
        {
            string line = ReadRaw(prompt);
            return line?.Trim();
        }

        private string ReadRaw(string prompt)
        {
            WriteMessage(prompt);
            string line = Console.In.ReadLine();
            if (line == null || line.Trim().Equals("ESC", StringComparison.OrdinalIgnoreCase))
            {
                WriteMessage("*Cancel*");
                return null;
            }
            return line;
        }

        private bool CheckNumber(double value, PromptNumericalOptions options)
        {
            if (!options.AllowZero && value == 0)
            {
                WriteMessage(options.AllowNegative ? "\nValue must be nonzero." : "\nValue must be positive and nonzero.");
                return false;
            }
            if (!options.AllowNegative && value < 0)
            {
                WriteMessage(options.AllowZero ? "\nValue must not be negative." : "\nValue must be positive and nonzero.");
                return false;
            }
            return true;
        }

        private static bool TryNumber(string text, out double value) =>
            double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out value)
            && !double.IsNaN(value) && !double.IsInfinity(value);

        /// <summary>Parses "x,y" or "x,y,z".</summary>
        private static bool TryPoint(string text, out Point3d point)
        {
            point = new Point3d(0, 0, 0);
            string[] parts = text.Split(',');
            if (parts.Length < 2 || parts.Length > 3) return false;
            var c = new double[3];
            for (int i = 0; i < parts.Length; i++)
                if (!TryNumber(parts[i].Trim(), out c[i])) return false;
            point = new Point3d(c[0], c[1], c[2]);
            return true;
        }

        /// <summary>Parses "HANDLE" or "HANDLE x,y[,z]" into a live entity and its picked point.</summary>
        private bool TryPick(string line, out Entity ent, out Point3d picked, bool nested)
        {
            picked = new Point3d(0, 0, 0);
            string[] parts = line.Split(new[] { ' ', '\t' }, 2, StringSplitOptions.RemoveEmptyEntries);
            ent = FindEntity(parts[0], nested);
            if (ent == null) return false;
            if (parts.Length > 1 && !TryPoint(parts[1].Trim(), out picked)) { ent = null; return false; }
            return true;
        }

        /// <summary>The live entity with this hex handle; unless nested, only one of a layout (not inside a block).</summary>
        private Entity FindEntity(string handleText, bool nested)
        {
            if (!long.TryParse(handleText, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out long handle) || handle <= 0)
                return null;
            Database db = Document.Database;
            if (!(db.Lookup(handle) is Entity ent) || ent.IsErased) return null;
            if (!nested && !IsTopLevel(ent)) return null;
            return ent;
        }

        private static bool IsLive(ObjectId id) => !id.IsNull && id.Target is DBObject o && !o.IsErased;

        /// <summary>An entity of a layout (model or paper space) or one stored without an owner.</summary>
        private static bool IsTopLevel(Entity ent)
        {
            if (ent.OwnerId.IsNull) return true;
            DBObject owner = ent.OwnerId.Target;
            return owner is BlockTableRecord btr && btr.IsLayout;
        }

        private IEnumerable<ObjectId> AllTopLevel(SelectionFilter filter)
        {
            Database db = Document.Database;
            foreach (long handle in db.objects.Keys.OrderBy(h => h).ToList())
            {
                if (db.Lookup(handle) is Entity ent && !ent.IsErased && IsTopLevel(ent) && (filter == null || filter.Matches(ent)))
                    yield return ent.ObjectId;
            }
        }
    }

    /// <summary>A user interaction started from a modal dialog (the dialog waits while the user picks).</summary>
    public sealed partial class EditorUserInteraction : IDisposable
    {
        internal EditorUserInteraction() { }

        /// <summary>Ends the interaction.</summary>
        public void Dispose() { }
    }

    /// <summary>Editor methods for WinForms dialogs.</summary>
    public static partial class EditorExtension
    {
        /// <summary>Starts a user interaction (picks and prompts) from a modal WinForms dialog.</summary>
        public static EditorUserInteraction StartUserInteraction(this Editor editor, System.Windows.Forms.Control modalForm)
        {
            if (editor == null) throw new ArgumentNullException(nameof(editor));
            return new EditorUserInteraction();
        }
    }
}
