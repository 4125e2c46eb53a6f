// Stand-in of the host's API (AutoCAD): single-line text, attributes, multiline text and multileaders.
// Text has no font here: a character is taken as 0.6 of the text height wide (used for justification and extents).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.Runtime;

namespace Autodesk.AutoCAD.DatabaseServices
{
    public enum TextHorizontalMode { TextLeft = 0, TextCenter = 1, TextRight = 2, TextAlign = 3, TextMid = 4, TextFit = 5 }

    public enum TextVerticalMode { TextBase = 0, TextBottom = 1, TextVerticalMid = 2, TextTop = 3 }

    public enum AttachmentPoint
    {
        TopLeft = 1, TopCenter = 2, TopRight = 3,
        MiddleLeft = 4, MiddleCenter = 5, MiddleRight = 6,
        BottomLeft = 7, BottomCenter = 8, BottomRight = 9,
        BaseLeft = 10, BaseCenter = 11, BaseRight = 12,
    }

    /// <summary>Sizes of text without a font.</summary>
    internal static class TextMetrics
    {
        public const double CharWidth = 0.6;
        public const double Descent = 0.25;
        public const double LineSpacing = 5.0 / 3.0;

        public static double Width(string s, double height) => (s ?? "").Length * height * CharWidth;

        /// <summary>The box of a text in its own axes (x along the text, y up), rotated and moved to <paramref name="origin"/>.</summary>
        public static Extents3d Box(Point3d origin, double rotation, double x0, double y0, double x1, double y1)
        {
            double c = Math.Cos(rotation), s = Math.Sin(rotation);
            var ext = new Extents3d();
            foreach (double x in new[] { x0, x1 })
                foreach (double y in new[] { y0, y1 })
                    ext.AddPoint(new Point3d(origin.X + x * c - y * s, origin.Y + x * s + y * c, origin.Z));
            return ext;
        }

        public static double NormalizeAngle(double a)
        {
            a %= 2 * Math.PI;
            if (a < 0) a += 2 * Math.PI;
            if (Math.Abs(a - 2 * Math.PI) < 1e-12) a = 0;
            return a;
        }

        /// <summary>New rotation and scale of something turned by <paramref name="rotation"/> after the transform.</summary>
        public static void Transform(Matrix3d m, double rotation, out double newRotation, out double xScale, out double yScale)
        {
            Vector3d x = new Vector3d(Math.Cos(rotation), Math.Sin(rotation), 0).TransformBy(m);
            Vector3d y = new Vector3d(-Math.Sin(rotation), Math.Cos(rotation), 0).TransformBy(m);
            newRotation = NormalizeAngle(Math.Atan2(x.Y, x.X));
            xScale = x.Length;
            yScale = y.Length;
        }
    }

    /// <summary>Single-line text.</summary>
    [DxfName("TEXT", "AcDbText")]
    public partial class DBText : Entity
    {
        private string textString = "";
        private Point3d position = Point3d.Origin;
        private Point3d alignmentPoint = Point3d.Origin;
        private bool alignmentSet;
        private double height = 0.2;
        private double rotation;
        private TextHorizontalMode horizontalMode = TextHorizontalMode.TextLeft;
        private TextVerticalMode verticalMode = TextVerticalMode.TextBase;
        private ObjectId textStyleId;
        private Vector3d normal = Vector3d.ZAxis;

        public DBText() { }

        public string TextString
        {
            get => textString;
            set { AssertWriteEnabled(); textString = value ?? ""; Adjust(); }
        }

        /// <summary>Start of the baseline (for justified text with an alignment point it is computed from that point).</summary>
        public Point3d Position
        {
            get => position;
            set
            {
                AssertWriteEnabled();
                position = value;
                Adjust();
            }
        }

        /// <summary>The point the text is justified about; (0,0,0) for left/baseline text.</summary>
        public Point3d AlignmentPoint
        {
            get => IsDefaultAlignment ? Point3d.Origin : alignmentPoint;
            set { AssertWriteEnabled(); alignmentPoint = value; alignmentSet = true; Adjust(); }
        }

        public double Height
        {
            get => height;
            set { AssertWriteEnabled(); height = value; Adjust(); }
        }

        public double Rotation
        {
            get => rotation;
            set { AssertWriteEnabled(); rotation = value; Adjust(); }
        }

        public TextHorizontalMode HorizontalMode
        {
            get => horizontalMode;
            set { AssertWriteEnabled(); horizontalMode = value; Adjust(); }
        }

        public TextVerticalMode VerticalMode
        {
            get => verticalMode;
            set { AssertWriteEnabled(); verticalMode = value; Adjust(); }
        }

        public AttachmentPoint Justify
        {
            get
            {
                int h = horizontalMode == TextHorizontalMode.TextRight ? 2 : horizontalMode == TextHorizontalMode.TextCenter || horizontalMode == TextHorizontalMode.TextMid ? 1 : 0;
                switch (verticalMode)
                {
                    case TextVerticalMode.TextTop: return (AttachmentPoint)(1 + h);
                    case TextVerticalMode.TextVerticalMid: return (AttachmentPoint)(4 + h);
                    case TextVerticalMode.TextBottom: return (AttachmentPoint)(7 + h);
                    default: return (AttachmentPoint)(10 + h);
                }
            }
            set
            {
                int v = (int)value;
                if (v < 1 || v > 12) throw new ArgumentException("eInvalidInput: " + value);
                int h = (v - 1) % 3;
                AssertWriteEnabled();
                horizontalMode = h == 0 ? TextHorizontalMode.TextLeft : h == 1 ? TextHorizontalMode.TextCenter : TextHorizontalMode.TextRight;
                verticalMode = v <= 3 ? TextVerticalMode.TextTop : v <= 6 ? TextVerticalMode.TextVerticalMid : v <= 9 ? TextVerticalMode.TextBottom : TextVerticalMode.TextBase;
                Adjust();
            }
        }

        public ObjectId TextStyleId
        {
            get => textStyleId;
            set { AssertWriteEnabled(); textStyleId = value; }
        }

        public Vector3d Normal
        {
            get => normal;
            set { AssertWriteEnabled(); normal = value; }
        }

        /// <summary>Left and baseline: placed by Position.</summary>
        public bool IsDefaultAlignment => horizontalMode == TextHorizontalMode.TextLeft && verticalMode == TextVerticalMode.TextBase;

        /// <summary>Places the text by its alignment point (justified text).</summary>
        public void AdjustAlignment(Database alternateDatabaseToUse)
        {
            if (IsDefaultAlignment) return;
            AssertWriteEnabled();
            alignmentSet = true;
            Adjust();
        }

        /// <summary>Justified text with an alignment point: Position from the alignment point.</summary>
        private void Adjust()
        {
            if (IsDefaultAlignment || !alignmentSet) return;
            double w = TextMetrics.Width(textString, height);
            // Align and Fit modes get no offset here, so Position lands on the alignment point,
            // whereas AutoCAD fits such text between Position and the alignment point.
            double dx = horizontalMode == TextHorizontalMode.TextRight ? -w
                : horizontalMode == TextHorizontalMode.TextCenter || horizontalMode == TextHorizontalMode.TextMid ? -w / 2 : 0;
            double dy = verticalMode == TextVerticalMode.TextTop ? -height
                : verticalMode == TextVerticalMode.TextVerticalMid || horizontalMode == TextHorizontalMode.TextMid ? -height / 2
                : verticalMode == TextVerticalMode.TextBottom ? TextMetrics.Descent * height : 0;
            double c = Math.Cos(rotation), s = Math.Sin(rotation);
            position = new Point3d(alignmentPoint.X + dx * c - dy * s, alignmentPoint.Y + dx * s + dy * c, alignmentPoint.Z);
        }

        public override void TransformBy(Matrix3d transform)
        {
            AssertWriteEnabled();
            TextMetrics.Transform(transform, rotation, out double newRotation, out double xs, out double ys);
            position = position.TransformBy(transform);
            alignmentPoint = alignmentPoint.TransformBy(transform);
            normal = normal.TransformBy(transform);
            if (normal.Length > 0) normal = normal.GetNormal();
            rotation = newRotation;
            height *= ys;
        }

        public override Extents3d GeometricExtents
            => TextMetrics.Box(position, rotation, 0, 0, Math.Max(TextMetrics.Width(textString, height), 0), height);

        internal override void ApplyDatabaseDefaults(Database db, bool all)
        {
            base.ApplyDatabaseDefaults(db, all);
            if (all || textStyleId.IsNull) textStyleId = db.Textstyle;
            if (all) height = 0.2;
        }

        /// <summary>Copies the text's own properties (attributes made from definitions).</summary>
        internal void CopyTextFrom(DBText src)
        {
            textString = src.textString;
            position = src.position;
            alignmentPoint = src.alignmentPoint;
            alignmentSet = src.alignmentSet;
            height = src.height;
            rotation = src.rotation;
            horizontalMode = src.horizontalMode;
            verticalMode = src.verticalMode;
            textStyleId = src.textStyleId;
            normal = src.normal;
        }

        protected internal override bool IsSavedProperty(string name)
        {
            if (name == "Justify") return false;
            if (name == "AlignmentPoint" && IsDefaultAlignment) return false;
            return base.IsSavedProperty(name);
        }
    }

    /// <summary>An attribute definition in a block: a tag and a default text.</summary>
    [DxfName("ATTDEF", "AcDbAttributeDefinition")]
    public partial class AttributeDefinition : DBText
    {
        private string tag = "";
        private string prompt = "";
        private bool invisible;

        public AttributeDefinition() { }

        public AttributeDefinition(Point3d position, string text, string tag, string prompt, ObjectId style)
        {
            Position = position;
            TextString = text;
            Tag = tag;
            Prompt = prompt;
            TextStyleId = style;
        }

        public string Tag
        {
            get => tag;
            set { AssertWriteEnabled(); tag = (value ?? "").ToUpperInvariant(); }
        }

        public string Prompt
        {
            get => prompt;
            set { AssertWriteEnabled(); prompt = value ?? ""; }
        }

        public bool Invisible
        {
            get => invisible;
            set { AssertWriteEnabled(); invisible = value; }
        }
    }

    /// <summary>An attribute of a block reference.</summary>
    [DxfName("ATTRIB", "AcDbAttribute")]
    public partial class AttributeReference : DBText
    {
        private string tag = "";
        private bool invisible;

        public AttributeReference() { }

        public string Tag
        {
            get => tag;
            set { AssertWriteEnabled(); tag = (value ?? "").ToUpperInvariant(); }
        }

        public bool Invisible
        {
            get => invisible;
            set { AssertWriteEnabled(); invisible = value; }
        }

        /// <summary>Takes the definition's tag, text and look, placed by the block reference's transform.</summary>
        public void SetAttributeFromBlock(AttributeDefinition attributeDefinition, Matrix3d blockTransform)
        {
            if (attributeDefinition == null) throw new ArgumentNullException(nameof(attributeDefinition));
            AssertWriteEnabled();
            CopyTextFrom(attributeDefinition);
            tag = attributeDefinition.Tag;
            invisible = attributeDefinition.Invisible;
            LayerId = attributeDefinition.LayerId;
            Color = attributeDefinition.Color;
            TransformBy(blockTransform);
        }
    }

    /// <summary>Multiline text. Contents may hold formatting codes; Text is the plain text.</summary>
    [DxfName("MTEXT", "AcDbMText")]
    public partial class MText : Entity
    {
        private string contents = "";
        private Point3d location = Point3d.Origin;
        private double textHeight = 0.2;
        private double width;
        private double rotation;
        private AttachmentPoint attachment = AttachmentPoint.TopLeft;
        private ObjectId textStyleId;

        public MText() { }

        public string Contents
        {
            get => contents;
            set { AssertWriteEnabled(); contents = value ?? ""; }
        }

        /// <summary>Sets the contents from rich text (plain text is taken as it is).</summary>
        public void SetContentsRtf(string rtfString) => Contents = FromRtf(rtfString ?? "");

        /// <summary>The contents without formatting codes (\P is a line break).</summary>
        public string Text => StripFormatting(contents);

        public Point3d Location
        {
            get => location;
            set { AssertWriteEnabled(); location = value; }
        }

        public double TextHeight
        {
            get => textHeight;
            set { AssertWriteEnabled(); textHeight = value; }
        }

        /// <summary>Wrapping width; 0 for none.</summary>
        public double Width
        {
            get => width;
            set { AssertWriteEnabled(); width = value; }
        }

        public double Rotation
        {
            get => rotation;
            set { AssertWriteEnabled(); rotation = value; }
        }

        public AttachmentPoint Attachment
        {
            get => attachment;
            set { AssertWriteEnabled(); attachment = value; }
        }

        public ObjectId TextStyleId
        {
            get => textStyleId;
            set { AssertWriteEnabled(); textStyleId = value; }
        }

        public override void TransformBy(Matrix3d transform)
        {
            AssertWriteEnabled();
            TextMetrics.Transform(transform, rotation, out double newRotation, out double xs, out double ys);
            location = location.TransformBy(transform);
            rotation = newRotation;
            textHeight *= ys;
            width *= xs;
        }

        public override Extents3d GeometricExtents
        {
            get
            {
                string[] lines = Text.Split('\n');
                // Lines are never wrapped at Width in this stub, whereas AutoCAD wraps them, so
                // long unbroken lines only widen the box here instead of adding rows.
                double w = Math.Max(width, lines.Max(l => TextMetrics.Width(l, textHeight)));
                double h = textHeight + (lines.Length - 1) * textHeight * TextMetrics.LineSpacing;
                int a = (int)attachment;
                int col = a >= 10 ? (a - 10) : (a - 1) % 3;
                double x0 = col == 0 ? 0 : col == 1 ? -w / 2 : -w;
                double yTop = a <= 3 ? 0 : a <= 6 ? h / 2 : h;
                return TextMetrics.Box(location, rotation, x0, yTop - h, x0 + w, yTop);
            }
        }

        internal override void ApplyDatabaseDefaults(Database db, bool all)
        {
            base.ApplyDatabaseDefaults(db, all);
            if (all || textStyleId.IsNull) textStyleId = db.Textstyle;
            if (all) textHeight = 0.2;
        }

        /// <summary>Plain text of MText contents: \P and \n are line breaks, \~ a space, other codes dropped.</summary>
        internal static string StripFormatting(string s)
        {
            var sb = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                char ch = s[i];
                if (ch == '{' || ch == '}') continue;
                if (ch != '\\' || i + 1 >= s.Length) { sb.Append(ch); continue; }
                char code = s[++i];
                switch (code)
                {
                    case 'P': case 'n': sb.Append('\n'); break;
                    case '~': sb.Append(' '); break;
                    case '\\': case '{': case '}': sb.Append(code); break;
                    case 'L': case 'l': case 'O': case 'o': case 'K': case 'k': break;
                    case 'S':
                        {
                            int end = s.IndexOf(';', i + 1);
                            string frac = end < 0 ? s.Substring(i + 1) : s.Substring(i + 1, end - i - 1);
                            sb.Append(frac.Replace('^', '/').Replace('#', '/'));
                            i = end < 0 ? s.Length : end;
                            break;
                        }
                    default:
                        {
                            // \f..; \H..; \C..; \W..; \Q..; \T..; \A..; \p..; and the like
                            int end = s.IndexOf(';', i + 1);
                            i = end < 0 ? s.Length : end;
                            break;
                        }
                }
            }
            return sb.ToString();
        }

        /// <summary>The text of a rich-text string: groups and control words are dropped, \par is a paragraph.</summary>
        private static string FromRtf(string rtf)
        {
            if (!rtf.TrimStart().StartsWith("{\\rtf", StringComparison.Ordinal)) return rtf;
            var sb = new StringBuilder();
            int depth = 0;
            for (int i = 0; i < rtf.Length; i++)
            {
                char ch = rtf[i];
                if (ch == '{') { depth++; continue; }
                if (ch == '}') { depth--; continue; }
                if (ch == '\\')
                {
                    int j = i + 1;
                    while (j < rtf.Length && char.IsLetter(rtf[j])) j++;
                    string word = rtf.Substring(i + 1, j - i - 1);
                    while (j < rtf.Length && (char.IsDigit(rtf[j]) || rtf[j] == '-')) j++;
                    if (j < rtf.Length && rtf[j] == ' ') j++;
                    if (word.Length == 0 && i + 1 < rtf.Length) { sb.Append(rtf[i + 1]); j = i + 2; }
                    if (word == "par") sb.Append("\\P");
                    i = j - 1;
                    continue;
                }
                if (ch == '\r' || ch == '\n') continue;
                if (depth <= 1) sb.Append(ch);
            }
            return sb.ToString().TrimEnd();
        }
    }

    public enum ContentType { NoneContent = 0, BlockContent = 1, MTextContent = 2, ToleranceContent = 3 }

    /// <summary>A multileader: leader lines from points to its content (here a multiline text).</summary>
    [DxfName("MULTILEADER", "AcDbMLeader")]
    public partial class MLeader : Entity
    {
        private ContentType contentType = ContentType.MTextContent;
        private MText mtext;
        private List<Point3d> leaderPoints = new List<Point3d>();

        public MLeader() { }

        public ContentType ContentType
        {
            get => contentType;
            set { AssertWriteEnabled(); contentType = value; }
        }

        /// <summary>A copy of the leader's text; setting it stores a copy.</summary>
        public MText MText
        {
            get => mtext == null ? null : (MText)mtext.Clone();
            set { AssertWriteEnabled(); mtext = value == null ? null : (MText)value.Clone(); }
        }

        /// <summary>Adds a leader line from the point to the content; returns its index.</summary>
        public int AddLeaderLine(Point3d point)
        {
            AssertWriteEnabled();
            leaderPoints.Add(point);
            return leaderPoints.Count - 1;
        }

        public override void TransformBy(Matrix3d transform)
        {
            AssertWriteEnabled();
            leaderPoints = leaderPoints.Select(p => p.TransformBy(transform)).ToList();
            if (mtext != null) mtext.TransformBy(transform);
        }

        public override Extents3d GeometricExtents
        {
            get
            {
                var ext = new Extents3d();
                foreach (Point3d p in leaderPoints) ext.AddPoint(p);
                if (mtext != null) ext.AddExtents(mtext.GeometricExtents);
                return ext;
            }
        }

        protected internal override void OnSnapshot()
        {
            base.OnSnapshot();
            leaderPoints = new List<Point3d>(leaderPoints);
            if (mtext != null) mtext = (MText)mtext.Clone();
        }

        protected internal override void SaveExtra(DwgFields fields)
        {
            base.SaveExtra(fields);
            fields.SetList("LeaderPoints", leaderPoints);
            if (mtext != null)
            {
                fields.Set("MTextContents", mtext.Contents);
                fields.Set("MTextLocation", mtext.Location);
                fields.Set("MTextHeight", mtext.TextHeight);
                fields.Set("MTextWidth", mtext.Width);
                fields.Set("MTextRotation", mtext.Rotation);
                fields.Set("MTextAttachment", mtext.Attachment);
                fields.Set("MTextStyleId", mtext.TextStyleId);
            }
        }

        protected internal override void LoadExtra(DwgFields fields)
        {
            base.LoadExtra(fields);
            leaderPoints = fields.GetList<Point3d>("LeaderPoints");
            mtext = null;
            if (fields.Has("MTextContents"))
            {
                mtext = new MText
                {
                    Contents = fields.Get<string>("MTextContents"),
                    Location = fields.Get<Point3d>("MTextLocation"),
                    TextHeight = fields.Get("MTextHeight", 0.2),
                    Width = fields.Get<double>("MTextWidth"),
                    Rotation = fields.Get<double>("MTextRotation"),
                    Attachment = fields.Get("MTextAttachment", AttachmentPoint.TopLeft),
                    TextStyleId = fields.Get<ObjectId>("MTextStyleId"),
                };
            }
        }
    }
}
