// Stand-in of the host's API (AutoCAD): a table entity, a grid of cells that really keeps its texts and blocks.
// Position is the table's top-left corner; rows go down, columns go right. Unless the style suppresses it, row 0 is
// the title row, its cells merged across the table.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.Runtime;

namespace Autodesk.AutoCAD.DatabaseServices
{
    public enum CellAlignment
    {
        TopLeft = 1, TopCenter = 2, TopRight = 3,
        MiddleLeft = 4, MiddleCenter = 5, MiddleRight = 6,
        BottomLeft = 7, BottomCenter = 8, BottomRight = 9,
    }

    [DxfName("ACAD_TABLE", "AcDbTable")]
    public partial class Table : BlockReference
    {
        /// <summary>One cell's content.</summary>
        internal sealed class CellData
        {
            /// <summary>
            /// Cells keep only text, text height, alignment, block and auto-scale in this stub,
            /// while AutoCAD cells also carry borders, background color, data format, merge state
            /// and more than one content.
            /// </summary>
            public string Text = "";
            public double? TextHeight;
            public CellAlignment? Alignment;
            public ObjectId BlockId;
            public bool AutoScale = true;
            public CellData Copy() => (CellData)MemberwiseClone();
        }

        private ObjectId tableStyle;
        private bool titleSuppressed, headerSuppressed;
        private double textHeight = Autodesk.AutoCAD.DatabaseServices.TableStyle.DefaultTextHeight;
        private double margin = Autodesk.AutoCAD.DatabaseServices.TableStyle.DefaultMargin;
        private List<double> rowHeights = new List<double>();
        private List<double> columnWidths = new List<double>();
        private List<List<CellData>> cells = new List<List<CellData>>();

        private const double DefaultColumnWidth = 2.5;

        public Table() { }

        /// <summary>The table style; setting it takes the style's suppressed title and header.</summary>
        public ObjectId TableStyle
        {
            get => tableStyle;
            set
            {
                AssertWriteEnabled();
                tableStyle = value;
                if (value.Target is Autodesk.AutoCAD.DatabaseServices.TableStyle style)
                {
                    titleSuppressed = style.IsTitleSuppressed;
                    headerSuppressed = style.IsHeaderSuppressed;
                }
            }
        }

        public bool IsTitleSuppressed
        {
            get => titleSuppressed;
            set { AssertWriteEnabled(); titleSuppressed = value; }
        }

        public bool IsHeaderSuppressed
        {
            get => headerSuppressed;
            set { AssertWriteEnabled(); headerSuppressed = value; }
        }

        public RowsCollection Rows => new RowsCollection(this);

        public ColumnsCollection Columns => new ColumnsCollection(this);

        /// <summary>The cells, by [row, column].</summary>
        public CellRange Cells => new CellRange(this);

        internal int RowCount => rowHeights.Count;
        internal int ColumnCount => columnWidths.Count;

        private double DefaultRowHeight => textHeight + 2 * margin;

        /// <summary>Makes the table <paramref name="rows"/> by <paramref name="columns"/>, keeping the cells that stay.</summary>
        public void SetSize(int rows, int columns)
        {
            if (rows < 1 || columns < 1) throw new ArgumentException("eInvalidInput: a table needs a row and a column");
            AssertWriteEnabled();
            while (columnWidths.Count > columns) { columnWidths.RemoveAt(columnWidths.Count - 1); foreach (var r in cells) r.RemoveAt(r.Count - 1); }
            while (columnWidths.Count < columns) { columnWidths.Add(DefaultColumnWidth); foreach (var r in cells) r.Add(new CellData()); }
            while (rowHeights.Count > rows) { rowHeights.RemoveAt(rowHeights.Count - 1); cells.RemoveAt(cells.Count - 1); }
            while (rowHeights.Count < rows) { rowHeights.Add(DefaultRowHeight); cells.Add(NewRow()); }
        }

        /// <summary>Inserts <paramref name="rows"/> empty rows of the given height before row <paramref name="row"/>.</summary>
        public void InsertRows(int row, double height, int rows)
        {
            if (row < 0 || row > rowHeights.Count || rows < 1) throw new ArgumentOutOfRangeException(nameof(row), "eInvalidIndex");
            AssertWriteEnabled();
            for (int i = 0; i < rows; i++)
            {
                rowHeights.Insert(row, height > 0 ? height : DefaultRowHeight);
                cells.Insert(row, NewRow());
            }
        }

        /// <summary>Removes <paramref name="rows"/> rows from row <paramref name="row"/> on.</summary>
        public void DeleteRows(int row, int rows)
        {
            if (row < 0 || rows < 1 || row + rows > rowHeights.Count) throw new ArgumentOutOfRangeException(nameof(row), "eInvalidIndex");
            AssertWriteEnabled();
            rowHeights.RemoveRange(row, rows);
            cells.RemoveRange(row, rows);
        }

        /// <summary>Whether a block in the cell is scaled to fit it.</summary>
        public void SetAutoScale(int row, int column, bool autoFit)
        {
            AssertWriteEnabled();
            Data(row, column).AutoScale = autoFit;
        }

        /// <summary>Sizes the columns to their texts and blocks, and the rows to their text heights and blocks.</summary>
        public void GenerateLayout()
        {
            AssertWriteEnabled();
            for (int c = 0; c < ColumnCount; c++)
            {
                double w = 0;
                for (int r = 0; r < RowCount; r++)
                {
                    if (r == 0 && !titleSuppressed && ColumnCount > 1) continue;
                    w = Math.Max(w, ContentWidth(cells[r][c]));
                }
                columnWidths[c] = Math.Max(columnWidths[c], w + 2 * margin);
            }
            if (!titleSuppressed && RowCount > 0)
            {
                double total = columnWidths.Sum();
                double need = ContentWidth(cells[0][0]) + 2 * margin;
                if (need > total) columnWidths[ColumnCount - 1] += need - total;
            }
            for (int r = 0; r < RowCount; r++)
            {
                double h = 0;
                for (int c = 0; c < ColumnCount; c++) h = Math.Max(h, ContentHeight(cells[r][c]));
                rowHeights[r] = Math.Max(rowHeights[r], h + 2 * margin);
            }
        }

        private double CellTextHeight(CellData d) => d.TextHeight ?? textHeight;

        private double ContentWidth(CellData d)
        {
            double w = d.Text.Split('\n').Max(l => TextMetrics.Width(l, CellTextHeight(d)));
            Extents3d? b = BlockBox(d);
            if (b.HasValue) w = Math.Max(w, d.AutoScale ? CellTextHeight(d) : b.Value.MaxPoint.X - b.Value.MinPoint.X);
            return w;
        }

        private double ContentHeight(CellData d)
        {
            int lines = d.Text.Length == 0 ? 0 : d.Text.Split('\n').Length;
            double h = lines == 0 ? 0 : CellTextHeight(d) * (1 + (lines - 1) * TextMetrics.LineSpacing);
            Extents3d? b = BlockBox(d);
            if (b.HasValue) h = Math.Max(h, d.AutoScale ? CellTextHeight(d) : b.Value.MaxPoint.Y - b.Value.MinPoint.Y);
            return h;
        }

        /// <summary>The box of the block shown in the cell, in block units.</summary>
        private static Extents3d? BlockBox(CellData d)
        {
            if (!(d.BlockId.Target is BlockTableRecord btr)) return null;
            var ext = new Extents3d();
            bool any = false;
            foreach (ObjectId id in btr)
            {
                if (!(id.Target is Entity e) || e is AttributeDefinition) continue;
                try { ext.AddExtents(e.GeometricExtents); any = true; }
                catch (System.Exception) { }
            }
            return any ? ext : (Extents3d?)null;
        }

        public override void TransformBy(Matrix3d transform)
        {
            AssertWriteEnabled();
            TextMetrics.Transform(transform, Rotation, out double newRotation, out double xs, out double ys);
            Position = Position.TransformBy(transform);
            Rotation = newRotation;
            for (int i = 0; i < columnWidths.Count; i++) columnWidths[i] *= xs;
            for (int i = 0; i < rowHeights.Count; i++) rowHeights[i] *= ys;
            textHeight *= ys;
            margin *= ys;
            foreach (var row in cells)
                foreach (var d in row)
                    if (d.TextHeight.HasValue) d.TextHeight *= ys;
        }

        public override Extents3d GeometricExtents
        {
            get
            {
                if (RowCount == 0) throw new InvalidOperationException("eInvalidExtents: the table has no cells");
                return TextMetrics.Box(Position, Rotation, 0, -rowHeights.Sum(), columnWidths.Sum(), 0);
            }
        }

        /// <summary>
        /// This stub always throws, while AutoCAD explodes a table into lines, multiline texts and
        /// block references.
        /// </summary>
        public override void Explode(DBObjectCollection entitySet)
            => throw new InvalidOperationException("eNotApplicable: the stand-in does not explode tables");

        internal CellData Data(int row, int column)
        {
            if (row < 0 || row >= RowCount || column < 0 || column >= ColumnCount)
                throw new ArgumentOutOfRangeException(nameof(row), "eInvalidIndex: cell " + row + "," + column);
            return cells[row][column];
        }

        private List<CellData> NewRow() => Enumerable.Range(0, columnWidths.Count).Select(_ => new CellData()).ToList();

        protected internal override void OnSnapshot()
        {
            base.OnSnapshot();
            rowHeights = new List<double>(rowHeights);
            columnWidths = new List<double>(columnWidths);
            cells = cells.Select(r => r.Select(d => d.Copy()).ToList()).ToList();
        }

        protected internal override bool IsSavedProperty(string name)
            => name != "BlockTableRecord" && name != "ScaleFactors" && base.IsSavedProperty(name);

        protected internal override void SaveExtra(DwgFields fields)
        {
            base.SaveExtra(fields);
            fields.Set("TableTextHeight", textHeight);
            fields.Set("TableMargin", margin);
            fields.SetList("RowHeights", rowHeights);
            fields.SetList("ColumnWidths", columnWidths);
            fields.SetList("CellTexts", cells.Select(r => DwgFields.JoinList(r.Select(d => d.Text))));
            fields.SetList("CellTextHeights", cells.Select(r => DwgFields.JoinList(r.Select(d => d.TextHeight.HasValue ? DwgFields.Format(d.TextHeight.Value) : ""))));
            fields.SetList("CellAlignments", cells.Select(r => DwgFields.JoinList(r.Select(d => d.Alignment.HasValue ? d.Alignment.Value.ToString() : ""))));
            fields.SetList("CellBlocks", cells.Select(r => DwgFields.JoinList(r.Select(d => DwgFields.Format(d.BlockId)))));
            fields.SetList("CellAutoScale", cells.Select(r => DwgFields.JoinList(r.Select(d => DwgFields.Format(d.AutoScale)))));
        }

        protected internal override void LoadExtra(DwgFields fields)
        {
            base.LoadExtra(fields);
            textHeight = fields.Get("TableTextHeight", Autodesk.AutoCAD.DatabaseServices.TableStyle.DefaultTextHeight);
            margin = fields.Get("TableMargin", Autodesk.AutoCAD.DatabaseServices.TableStyle.DefaultMargin);
            rowHeights = fields.GetList<double>("RowHeights");
            columnWidths = fields.GetList<double>("ColumnWidths");
            List<string> texts = fields.GetList<string>("CellTexts");
            List<string> heights = fields.GetList<string>("CellTextHeights");
            List<string> aligns = fields.GetList<string>("CellAlignments");
            List<string> blocks = fields.GetList<string>("CellBlocks");
            List<string> autos = fields.GetList<string>("CellAutoScale");
            cells = new List<List<CellData>>();
            for (int r = 0; r < rowHeights.Count; r++)
            {
                List<string> Row(List<string> src) => r < src.Count ? DwgFields.SplitList(src[r]) : new List<string>();
                List<string> t = Row(texts), h = Row(heights), a = Row(aligns), b = Row(blocks), s = Row(autos);
                var row = new List<CellData>();
                for (int c = 0; c < columnWidths.Count; c++)
                {
                    var d = new CellData();
                    if (c < t.Count) d.Text = t[c];
                    if (c < h.Count && h[c] != "") d.TextHeight = double.Parse(h[c], CultureInfo.InvariantCulture);
                    if (c < a.Count && a[c] != "") d.Alignment = (CellAlignment)Enum.Parse(typeof(CellAlignment), a[c]);
                    if (c < b.Count) d.BlockId = DwgFields.Parse<ObjectId>(b[c], fields.Database);
                    if (c < s.Count && s[c] != "") d.AutoScale = bool.Parse(s[c]);
                    row.Add(d);
                }
                cells.Add(row);
            }
        }
    }

    /// <summary>Cells of a table, reached by [row, column].</summary>
    public partial class CellRange
    {
        internal readonly Table table;

        internal CellRange(Table table) { this.table = table; }

        public Cell this[int row, int column]
        {
            get
            {
                table.Data(row, column);
                return new Cell(table, row, column);
            }
        }
    }

    /// <summary>One cell of a table: its text, text height, alignment and block.</summary>
    public partial class Cell : CellRange
    {
        private readonly int row, column;

        internal Cell(Table table, int row, int column) : base(table) { this.row = row; this.column = column; }

        public string TextString
        {
            get => table.Data(row, column).Text;
            set { table.AssertWriteEnabled(); table.Data(row, column).Text = value ?? ""; }
        }

        /// <summary>The cell's own text height; null takes the style's.</summary>
        public double? TextHeight
        {
            get => table.Data(row, column).TextHeight;
            set { table.AssertWriteEnabled(); table.Data(row, column).TextHeight = value; }
        }

        public CellAlignment? Alignment
        {
            get => table.Data(row, column).Alignment;
            set { table.AssertWriteEnabled(); table.Data(row, column).Alignment = value; }
        }

        /// <summary>The block shown in the cell.</summary>
        public ObjectId BlockTableRecordId
        {
            get => table.Data(row, column).BlockId;
            set { table.AssertWriteEnabled(); table.Data(row, column).BlockId = value; }
        }
    }

    public partial class RowsCollection
    {
        private readonly Table table;
        internal RowsCollection(Table table) { this.table = table; }
        /// <summary>
        /// Only Count exists in this stub, while AutoCAD's Rows can also be indexed to reach each
        /// row and its height.
        /// </summary>
        public int Count => table.RowCount;
    }

    public partial class ColumnsCollection
    {
        private readonly Table table;
        internal ColumnsCollection(Table table) { this.table = table; }
        /// <summary>
        /// Only Count exists in this stub, while AutoCAD's Columns can also be indexed to reach
        /// each column and its width.
        /// </summary>
        public int Count => table.ColumnCount;
    }
}
