/*
 * Reads pipes from Civil 3D pipe networks into PipeData snapshots, finds pipe pairs whose
 * centerline segments come closer than their two radii plus a clearance, and draws the findings
 * into model space. A caller first gathers pipes with GetAllPipesOfNetwork or GetAllPipes and
 * passes that list to FindPipeCollisions. The resulting Interference list then goes to
 * DisplayResults for circle-and-label markers, or to DrawInterferenceTable for a boxed table,
 * which can be placed at GetDefaultInsertionPoint. Collision testing works only on the copied
 * PipeData values, so it runs outside any transaction, while each reading or drawing method opens
 * and ends its own transaction on the given Database. The severity strings from GetSeverity set
 * both the marker colors and the table's row order.
 */
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Geometry;
using Autodesk.Civil.ApplicationServices;
using Autodesk.Civil.DatabaseServices;
using System;
using System.Collections.Generic;
using System.Linq;

namespace VelveLor.Pipes
{
    /// <summary>
    /// Holds no fields, so calls share nothing except what the caller passes from one method to the
    /// next.
    /// </summary>
    public static class PipeCollisionService
    {
        /// <summary>
        /// Get all pipes from a selected pipe network
        /// </summary>
        public static List<PipeData> GetAllPipesOfNetwork(CivilDocument civilDoc, Database db,
                                                          Editor ed, ObjectId networkId)
        {
            List<PipeData> networkPipes = new List<PipeData>();

            // One transaction covers the network and all its pipes, and the PipeData values copied
            // out stay usable after it ends.
            using (Transaction tr = db.TransactionManager.StartTransaction())
            {
                // Any exception while reading is printed and the transaction aborted, and the
                // method still returns the pipes copied before it, so a caller can get a partial
                // or empty list instead of an exception.
                try
                {
                    // Get the network
                    Autodesk.Civil.DatabaseServices.Network network =
                        tr.GetObject(networkId, OpenMode.ForRead) as Autodesk.Civil.DatabaseServices.Network;

                    ed.WriteMessage($"\nProcessing network: {network.Name}");

                    // Get all pipe IDs from the network
                    ObjectIdCollection pipeIds = network.GetPipeIds();

                    foreach (ObjectId pipeId in pipeIds)
                    {
                        // Ids that do not open as a Pipe are skipped without a message.
                        Pipe pipe = tr.GetObject(pipeId, OpenMode.ForRead) as Pipe;
                        if (pipe == null) continue;

                        // The elevations repeat the Z of StartPoint and EndPoint so that
                        // FormatPipeInfo can read them directly.
                        PipeData pipeData = new PipeData
                        {
                            ObjectId = pipeId,
                            NetworkName = network.Name,
                            NetworkId = networkId,
                            PipeName = pipe.Name,
                            StartPoint = pipe.StartPoint,
                            EndPoint = pipe.EndPoint,
                            Diameter = pipe.InnerDiameterOrWidth,
                            OuterDiameter = pipe.OuterDiameterOrWidth,
                            Length = pipe.Length3D,
                            StartElevation = pipe.StartPoint.Z,
                            EndElevation = pipe.EndPoint.Z
                        };

                        networkPipes.Add(pipeData);
                    }

                    tr.Commit();
                }
                catch (Exception ex)
                {
                    ed.WriteMessage($"\nError reading pipes: {ex.Message}");
                    tr.Abort();
                }
            }

            return networkPipes;
        }

        /// <summary>
        /// Get all pipes from all pipe networks
        /// </summary>
        public static List<PipeData> GetAllPipes(CivilDocument civilDoc, Database db, Editor ed)
        {
            List<PipeData> allPipes = new List<PipeData>();

            using (Transaction tr = db.TransactionManager.StartTransaction())
            {
                try
                {
                    // Get all pipe networks
                    ObjectIdCollection networksIds = civilDoc.GetPipeNetworkIds();

                    foreach (ObjectId networkId in networksIds)
                    {
                        Autodesk.Civil.DatabaseServices.Network network =
                            tr.GetObject(networkId, OpenMode.ForRead) as Autodesk.Civil.DatabaseServices.Network;

                        // A network id whose object does not open as a Network is skipped.
                        if (network == null) continue;

                        ed.WriteMessage($"\nProcessing network: {network.Name}");

                        // Get all pipe IDs from the network
                        ObjectIdCollection pipeIds = network.GetPipeIds();

                        // Pipes are copied as in GetAllPipesOfNetwork, and each record is tagged
                        // with its own network's id and name so FindPipeCollisions can tell
                        // networks apart.
                        foreach (ObjectId pipeId in pipeIds)
                        {
                            Pipe pipe = tr.GetObject(pipeId, OpenMode.ForRead) as Pipe;
                            if (pipe == null) continue;

                            PipeData pipeData = new PipeData
                            {
                                ObjectId = pipeId,
                                NetworkName = network.Name,
                                NetworkId = networkId,
                                PipeName = pipe.Name,
                                StartPoint = pipe.StartPoint,
                                EndPoint = pipe.EndPoint,
                                Diameter = pipe.InnerDiameterOrWidth,
                                OuterDiameter = pipe.OuterDiameterOrWidth,
                                Length = pipe.Length3D,
                                StartElevation = pipe.StartPoint.Z,
                                EndElevation = pipe.EndPoint.Z
                            };

                            allPipes.Add(pipeData);
                        }
                    }

                    tr.Commit();
                }
                catch (Exception ex)
                {
                    // An exception in any network stops the whole scan, and pipes already gathered
                    // from earlier networks are still returned.
                    ed.WriteMessage($"\nError reading pipes: {ex.Message}");
                    tr.Abort();
                }
            }

            return allPipes;
        }

        /// <summary>
        /// Find collisions between pipes
        /// </summary>
        public static List<Interference> FindPipeCollisions(List<PipeData> pipes, double clearance,
                                                           bool checkSameNetwork, Editor ed)
        {
            List<Interference> interferences = new List<Interference>();

            // Each unordered pair is tested once because j starts after i, so n pipes give
            // n(n-1)/2 tests (4 pipes give 6), and a pipe is never tested against itself.
            for (int i = 0; i < pipes.Count; i++)
            {
                for (int j = i + 1; j < pipes.Count; j++)
                {
                    PipeData pipe1 = pipes[i];
                    PipeData pipe2 = pipes[j];

                    // Skip if not checking same network and pipes are in the same network
                    if (!checkSameNetwork && pipe1.NetworkId == pipe2.NetworkId)
                        continue;

                    // Calculate radius for each pipe (use outer diameter if available)
                    double radius1 = (pipe1.OuterDiameter > 0 ? pipe1.OuterDiameter : pipe1.Diameter) / 2;
                    // A non-positive outer diameter falls back to the inner one: outer 0.6 gives
                    // radius 0.3, while outer 0 with inner 0.5 gives 0.25.
                    double radius2 = (pipe2.OuterDiameter > 0 ? pipe2.OuterDiameter : pipe2.Diameter) / 2;

                    // Check interference
                    InterferenceResult result = CheckPipeInterference(pipe1, pipe2, clearance, radius1, radius2);

                    // The violation is how far the pair falls short of the threshold, and it is
                    // positive here because HasInterference needs the distance below that same
                    // threshold; radii 0.3 and 0.2, clearance 0.5 and distance 0.3 give 1.0 - 0.3
                    // = 0.7.
                    if (result.HasInterference)
                    {
                        // Calculate clearance violation
                        double violation = (radius1 + radius2 + clearance) - result.Distance;

                        // InterferencePoint is the closest point on the first pipe's segment, and
                        // the matching point on the second pipe is not kept.
                        var interference = new Interference
                        {
                            Pipe1 = pipe1,
                            Pipe2 = pipe2,
                            InterferencePoint = result.ClosestPoint1,
                            Distance = result.Distance,
                            RequiredClearance = clearance,
                            ClearanceViolation = violation,
                            Severity = GetSeverity(violation, clearance)
                        };

                        interferences.Add(interference);
                    }
                }
            }

            return interferences;
        }

        /// <summary>
        /// Check interference between two pipes
        /// </summary>
        private static InterferenceResult CheckPipeInterference(PipeData pipe1, PipeData pipe2,
                                                               double clearance, double radius1, double radius2)
        {
            // Calculate minimum distance between pipe centerlines
            double distance = CalculateMinimumDistance(
                pipe1.StartPoint, pipe1.EndPoint,
                pipe2.StartPoint, pipe2.EndPoint,
                out Point3d closestPoint1,
                out Point3d closestPoint2);

            // Calculate interference threshold
            double interferenceDistance = radius1 + radius2 + clearance;

            // The comparison is strict, so a pair exactly radius1 + radius2 + clearance apart is
            // not reported. Distance is measured between centerline segments, so subtracting both
            // radii gives the surface gap.
            return new InterferenceResult
            {
                HasInterference = distance < interferenceDistance,
                Distance = distance,
                ClosestPoint1 = closestPoint1,
                ClosestPoint2 = closestPoint2,
            };
        }

        /// <summary>
        /// Calculate minimum distance between two line segments (pipes)
        /// </summary>
        private static double CalculateMinimumDistance(Point3d p1, Point3d p2,
                                                      Point3d p3, Point3d p4,
                                                      out Point3d closestPoint1,
                                                      out Point3d closestPoint2)
        {
            // Finds the closest points on segment p1-p2 (parameter s) and segment p3-p4 (parameter
            // t), where points are p1 + s*d1 and p3 + t*d2 with s and t between 0 and 1.
            Vector3d d1 = p2 - p1;
            Vector3d d2 = p4 - p3;
            Vector3d r = p1 - p3;

            // a and c are the squared segment lengths, b relates the two directions, and d and e
            // project the start offset r onto each direction; together they are the coefficients
            // of the squared distance minimised over s and t.
            double a = d1.DotProduct(d1);
            double b = d1.DotProduct(d2);
            double c = d2.DotProduct(d2);
            double d = d1.DotProduct(r);
            double e = d2.DotProduct(r);

            // denom is never negative and is zero for parallel directions; d1 = (10,0,0) and d2 =
            // (0,10,0) give a = 100, b = 0, c = 100 and denom = 10000. The 1e-8 test is absolute
            // and does not scale with segment length.
            double denom = a * c - b * b;
            double s, t;

            // Check if lines are parallel
            if (denom < 1e-8)
            {
                // For near-parallel segments any s gives the same line distance, so s starts at
                // Pipe1's start and t is solved against that below.
                s = 0.0;
            }
            else
            {
                // This is the general case: s of the closest points of the infinite lines.
                s = (b * e - c * d) / denom;
            }

            // Clamp to segment: s is clamped, t is solved for it and clamped, and if t was clamped
            // s is solved again for that t, so the points are the segments' true closest points.
            s = Math.Max(0, Math.Min(1, s));
            // t is the best parameter on the second segment for the chosen s. With p1 = (0,0,0)
            // and p3 = (5,-5,2) in the example, r = (-5,5,-2), d = -50 and e = 50, so s = 5000 /
            // 10000 = 0.5 and t = 50 / 100 = 0.5.
            t = (b * s + e) / c;
            // When t falls outside the second segment it is pinned to the nearer end, and s is
            // solved again for that end and clamped; a t of 1.4 becomes 1 and s becomes (b - d) /
            // a.
            if (t < 0 || t > 1)
            {
                t = Math.Max(0, Math.Min(1, t));
                s = Math.Max(0, Math.Min(1, (b * t - d) / a));
            }

            // Concise method: Direct calculation of points on each segment
            closestPoint1 = p1 + s * d1;
            closestPoint2 = p3 + t * d2;

            // The example's points are (5,0,0) and (5,0,2), which gives a distance of 2.
            return closestPoint1.DistanceTo(closestPoint2);
        }

        /// <summary>
        /// Get severity level based on clearance violation
        /// </summary>
        private static string GetSeverity(double violation, double clearance)
        {
            // Bands are relative to the clearance: above the clearance is Critical, above half of
            // it is High, and anything else is Medium. With clearance 0.5, violations of 0.7, 0.3
            // and 0.1 give Critical, High and Medium. With zero clearance every reported violation
            // exceeds it, so every hit is Critical, and Low is never returned.
            if (violation > clearance) return "Critical";
            if (clearance > 0 && violation > clearance * 0.5) return "High";
            return "Medium";
        }

        /// <summary>
        /// Display interference results
        /// </summary>
        public static void DisplayResults(List<Interference> interferences, Database db, Editor ed)
        {
            // There is no catch here, so an exception leaves the transaction uncommitted and
            // disposing it rolls back every marker added so far.
            using (Transaction tr = db.TransactionManager.StartTransaction())
            {
                BlockTable bt = tr.GetObject(db.BlockTableId, OpenMode.ForRead) as BlockTable;
                // Model space is opened for write because each interference adds a circle and a
                // label to it.
                BlockTableRecord btr = tr.GetObject(bt[BlockTableRecord.ModelSpace], OpenMode.ForWrite) as BlockTableRecord;

                foreach (var item in interferences)
                {
                    // Create marker at interference point
                    Circle marker = new Circle();
                    marker.Center = item.InterferencePoint;
                    // Marker size follows the larger inner diameter of the pair: diameters 0.5 and
                    // 0.8 give radius 0.6.
                    marker.Radius = Math.Max(item.Pipe1.Diameter, item.Pipe2.Diameter) * 0.75;

                    // Color code by severity
                    marker.ColorIndex = item.Severity == "Critical" ? 1 : // Red
                                       item.Severity == "High" ? 2 : // Yellow
                                       3; // Green

                    // Each new entity is appended to model space and then registered with the
                    // transaction, so it is committed or discarded with the rest.
                    btr.AppendEntity(marker);
                    tr.AddNewlyCreatedDBObject(marker, true);

                    // Add text label
                    DBText text = new DBText();
                    // The label sits one drawing unit above the marker center in Z and takes the
                    // marker's color.
                    text.Position = new Point3d(item.InterferencePoint.X, item.InterferencePoint.Y, item.InterferencePoint.Z + 1);
                    text.Height = item.Pipe1.Diameter * 0.5; // 50% of pipe diameter
                    text.TextString = "INTERFERENCE\n" + item.Severity;
                    text.ColorIndex = marker.ColorIndex;

                    btr.AppendEntity(text);
                    tr.AddNewlyCreatedDBObject(text, true);
                }

                tr.Commit();
            }

            ed.WriteMessage("\nInterference markers created in the drawing.\n");
        }

        /// <summary>
        /// Draw interference table in CAD with proper cell boundaries
        /// </summary>
        public static void DrawInterferenceTable(List<Interference> interferences,
                                                Database db,
                                                Editor ed,
                                                Point3d insertionPoint)
        {
            // An empty list writes a message and returns before any transaction is opened, so
            // nothing is drawn.
            if (interferences.Count == 0)
            {
                ed.WriteMessage("\nNo interferences to display in table.");
                return;
            }

            using (Transaction tr = db.TransactionManager.StartTransaction())
            {
                try
                {
                    BlockTable bt = tr.GetObject(db.BlockTableId, OpenMode.ForRead) as BlockTable;
                    BlockTableRecord btr = tr.GetObject(bt[BlockTableRecord.ModelSpace], OpenMode.ForWrite) as BlockTableRecord;

                    // Table parameters
                    double tableWidth = 54.0;
                    // These sizes are in drawing units, and tableWidth equals the sum of the
                    // column widths (6 + 14 + 14 + 10 + 10 = 54) so the title box lines up with
                    // the cells below; change both together.
                    double rowHeight = 3.0;
                    double textHeight = 0.8;

                    // Column widths
                    double colNo = 6.0;
                    double colPipe1 = 14.0;
                    double colPipe2 = 14.0;
                    double colViolation = 10.0;
                    double colSeverity = 10.0;

                    // Sort by severity
                    List<Interference> sortedInterferences = interferences
                        .OrderByDescending(i => GetSeverityOrder(i.Severity))
                        .ToList();

                    // Starting position
                    Point3d currentPos = insertionPoint;

                    // Draw title row
                    DrawTitleRow(btr, tr, currentPos, tableWidth, rowHeight * 1.2, textHeight * 1.2);
                    // Rows stack downward from the insertion point, which is the table's top-left
                    // corner. Starting at Y = 100, the title (1.2 rows tall) spans 100 to 96.4,
                    // the header spans 96.4 to 93.4 and the first data row spans 93.4 to 90.4.
                    currentPos = new Point3d(currentPos.X, currentPos.Y - rowHeight * 1.2, currentPos.Z);

                    // Draw header row
                    DrawHeaderRow(btr, tr, currentPos, colNo, colPipe1, colPipe2,
                                 colViolation, colSeverity, rowHeight, textHeight);
                    currentPos = new Point3d(currentPos.X, currentPos.Y - rowHeight, currentPos.Z);

                    // Draw data rows
                    int rowNumber = 1;
                    // Rows follow GetSeverityOrder with Critical first, OrderByDescending keeps
                    // the input order among equal severities, and rowNumber counts from 1 in that
                    // sorted order.
                    foreach (var interference in sortedInterferences)
                    {
                        DrawDataRow(btr, tr, currentPos, interference, rowNumber,
                                   colNo, colPipe1, colPipe2,
                                   colViolation, colSeverity, rowHeight, textHeight);

                        currentPos = new Point3d(currentPos.X, currentPos.Y - rowHeight, currentPos.Z);
                        rowNumber++;
                    }

                    tr.Commit();

                    ed.WriteMessage($"\n✓ Interference table created at ({insertionPoint.X:F2}, {insertionPoint.Y:F2})");
                    // The count adds the title and header rows to the data rows.
                    ed.WriteMessage($"\n  Total rows: {sortedInterferences.Count + 2}");
                }
                catch (System.Exception ex)
                {
                    // Any failure aborts the transaction, so a partly drawn table is not left in
                    // the drawing.
                    ed.WriteMessage($"\nError creating table: {ex.Message}");
                    tr.Abort();
                }
            }
        }

        /// <summary>
        /// Draw title row spanning all columns
        /// </summary>
        private static void DrawTitleRow(BlockTableRecord btr, Transaction tr,
                                        Point3d position, double width, double height, double textHeight)
        {
            // Draw rectangle
            DrawRectangle(btr, tr, position, width, height, 7);

            // Add title text (spans all columns)
            DBText text = new DBText();
            // position is the row's top-left corner, so this point is the center of the box; with
            // centered justification DBText is placed by AlignmentPoint, which is why that is set
            // to the same point.
            Point3d textPos = new Point3d(
                position.X + width / 2, // Center horizontally
                position.Y - height / 2,
                position.Z
            );
            text.Position = textPos;
            text.Height = textHeight;
            text.TextString = "Pipe Interference Table";
            text.HorizontalMode = TextHorizontalMode.TextCenter;
            text.VerticalMode = TextVerticalMode.TextVerticalMid;
            text.AlignmentPoint = textPos;
            // Color index 7 is used for every table line and text.
            text.ColorIndex = 7;
            btr.AppendEntity(text);
            tr.AddNewlyCreatedDBObject(text, true);
        }

        /// <summary>
        /// Draw header row with horizontal column titles
        /// </summary>
        private static void DrawHeaderRow(BlockTableRecord btr, Transaction tr,
                                         Point3d position,
                                         double col1, double col2, double col3,
                                         double col4, double col5,
                                         double height, double textHeight)
        {
            // Draw rectangles for each column
            DrawRectangle(btr, tr, position, col1, height, 7);
            // Cells are drawn left to right, each starting at the sum of the widths before it.
            DrawRectangle(btr, tr, new Point3d(position.X + col1, position.Y, position.Z), col2, height, 7);
            DrawRectangle(btr, tr, new Point3d(position.X + col1 + col2, position.Y, position.Z), col3, height, 7);
            DrawRectangle(btr, tr, new Point3d(position.X + col1 + col2 + col3, position.Y, position.Z), col4, height, 7);
            DrawRectangle(btr, tr, new Point3d(position.X + col1 + col2 + col3 + col4, position.Y, position.Z), col5, height, 7);

            // Add header text with simple array access (more reliable)
            string[] headerTexts = { "No.", "PIPE 1", "PIPE 2", "Violation", "Severity" };
            // Each header is centered in its column at the widths of the earlier columns plus half
            // its own, so PIPE 1 sits 6 + 7 = 13 from the left edge.
            double[] headerXOffsets = {
                col1 / 2,                                          // "No."
                col1 + col2 / 2,                                  // "PIPE 1"
                col1 + col2 + col3 / 2,                          // "PIPE 2"
                col1 + col2 + col3 + col4 / 2,                   // "Violation"
                col1 + col2 + col3 + col4 + col5 / 2             // "Severity"
            };

            for (int i = 0; i < headerTexts.Length; i++)
            {
                DBText text = new DBText();
                Point3d textPos = new Point3d(
                    position.X + headerXOffsets[i],
                    position.Y - height / 2,
                    position.Z
                );
                text.Position = textPos;
                // Headers use 90% of the table text height, which is 0.72 with the value from
                // DrawInterferenceTable.
                text.Height = textHeight * 0.9;
                text.TextString = headerTexts[i];
                text.HorizontalMode = TextHorizontalMode.TextCenter;
                text.VerticalMode = TextVerticalMode.TextVerticalMid;
                text.AlignmentPoint = textPos;
                text.ColorIndex = 7;
                btr.AppendEntity(text);
                tr.AddNewlyCreatedDBObject(text, true);
            }
        }

        /// <summary>
        /// Draw data row with proper cell boundaries
        /// </summary>
        private static void DrawDataRow(BlockTableRecord btr, Transaction tr,
                                       Point3d position, Interference interference, int rowNumber,
                                       double col1, double col2, double col3, double col4, double col5,
                                       double height, double textHeight)
        {
            // Draw rectangles for each column
            DrawRectangle(btr, tr, position, col1, height, 7);
            // The cell boundaries repeat the layout of DrawHeaderRow so that the data columns line
            // up under their headers.
            DrawRectangle(btr, tr, new Point3d(position.X + col1, position.Y, position.Z), col2, height, 7);
            DrawRectangle(btr, tr, new Point3d(position.X + col1 + col2, position.Y, position.Z), col3, height, 7);
            DrawRectangle(btr, tr, new Point3d(position.X + col1 + col2 + col3, position.Y, position.Z), col4, height, 7);
            DrawRectangle(btr, tr, new Point3d(position.X + col1 + col2 + col3 + col4, position.Y, position.Z), col5, height, 7);

            // Prepare texts
            string pipe1Info = FormatPipeInfo(interference.Pipe1);
            string pipe2Info = FormatPipeInfo(interference.Pipe2);
            // The violation is shown with two decimals, so 0.7 appears as 0.70.
            string violationText = $"{interference.ClearanceViolation:F2}";
            // Only the two pipe columns use multi-line text, at 70% of the text height (0.56 with
            // 0.8), so FormatPipeInfo's three lines fit inside the 3-unit row. The other cells use
            // the seven-argument call, which reaches the eight-parameter AddCellText with
            // isMultiLine false.
            string severityText = interference.Severity;

            // Draw No. column
            AddCellText(btr, tr, position.X + col1 / 2, position.Y - height / 2, rowNumber.ToString(), textHeight, col1);

            // Draw PIPE1Ref column
            AddCellText(btr, tr, position.X + col1 + col2 / 2, position.Y - height / 2, pipe1Info, textHeight * 0.7, col2, true);

            // Draw PIPE2Ref column
            AddCellText(btr, tr, position.X + col1 + col2 + col3 / 2, position.Y - height / 2, pipe2Info, textHeight * 0.7, col3, true);

            // Draw Violation column
            AddCellText(btr, tr, position.X + col1 + col2 + col3 + col4 / 2, position.Y - height / 2, violationText, textHeight, col4);

            // Draw Severity column
            AddCellText(btr, tr, position.X + col1 + col2 + col3 + col4 + col5 / 2, position.Y - height / 2, severityText, textHeight, col5);
        }

        /// <summary>
        /// Format pipe information for multi-line cell display with better text formatting
        /// </summary>
        private static string FormatPipeInfo(PipeData pipe)
        {
            // The printed elevation is the lower of the two end Z values.
            double bottomElevation = Math.Min(pipe.StartElevation, pipe.EndElevation);
            // Start lower than end gives Bottom, and anything else, including equal ends, gives
            // Top; start 101.5 and end 100.2 give "Top 100.20".
            string placement = pipe.StartElevation < pipe.EndElevation ? "Bottom" : "Top";
            // The three parts are separated by newline characters, which AddCellText splits on in
            // multi-line mode.
            return $"{pipe.NetworkName}\n{pipe.PipeName}\n{placement} {bottomElevation:F2}";
        }

        /// <summary>
        /// Draw a rectangle (cell boundary)
        /// </summary>
        private static void DrawRectangle(BlockTableRecord btr, Transaction tr,
                                         Point3d position, double width, double height, short colorIndex)
        {
            // A closed four-vertex lightweight polyline traced clockwise from the top-left corner,
            // so position is the cell's top-left and the box extends width to the right and height
            // downward; Point2d vertices do not carry the Z of position.
            Polyline rect = new Polyline();

            // Top-left corner
            rect.AddVertexAt(0, new Point2d(position.X, position.Y), 0, 0, 0);
            // Top-right corner
            rect.AddVertexAt(1, new Point2d(position.X + width, position.Y), 0, 0, 0);
            // Bottom-right corner
            rect.AddVertexAt(2, new Point2d(position.X + width, position.Y - height), 0, 0, 0);
            // Bottom-left corner
            rect.AddVertexAt(3, new Point2d(position.X, position.Y - height), 0, 0, 0);

            // Closing adds the segment from the last vertex back to the first, which forms the
            // fourth side.
            rect.Closed = true;
            rect.ColorIndex = colorIndex;

            btr.AppendEntity(rect);
            tr.AddNewlyCreatedDBObject(rect, true);
        }

        /// <summary>
        /// Add text to a cell (center-aligned)
        /// </summary>
        private static void AddCellText(BlockTableRecord btr, Transaction tr,
                                       double x, double y, string text, double height)
        {
            DBText dbText = new DBText();
            // Draws one centered line at (x, y) with Z fixed at 0, color 7 and no width check.
            Point3d textPos = new Point3d(x, y, 0);
            dbText.Position = textPos;
            dbText.Height = height;
            dbText.TextString = text;
            dbText.HorizontalMode = TextHorizontalMode.TextCenter;
            dbText.VerticalMode = TextVerticalMode.TextVerticalMid;
            dbText.AlignmentPoint = textPos;
            dbText.ColorIndex = 7;

            btr.AppendEntity(dbText);
            tr.AddNewlyCreatedDBObject(dbText, true);
        }

        /// <summary>
        /// Add text to a cell with multi-line support and proper text fitting
        /// </summary>
        private static void AddCellText(BlockTableRecord btr, Transaction tr,
                                       double x, double y, string text, double height, double columnWidth, bool isMultiLine = false)
        {
            // The multi-line path runs only when the flag is set and the text contains a newline;
            // otherwise the text is drawn as one line at (x, y) without truncation.
            if (isMultiLine && text.Contains("\n"))
            {
                // Split text into lines and draw each separately
                string[] lines = text.Split('\n');
                // Lines are spaced at 1.5 times the text height and the block is centered on y:
                // three lines of height 0.56 give spacing 0.84, with lines at y + 0.84, y and y -
                // 0.84.
                double lineSpacing = height * 1.5; // Increase spacing between lines
                double totalTextHeight = (lines.Length - 1) * lineSpacing;
                double startY = y + totalTextHeight / 2; // Center the text block vertically

                for (int i = 0; i < lines.Length; i++)
                {
                    // Trimming removes surrounding spaces, including a carriage return left by
                    // splitting CRLF text.
                    string lineText = lines[i].Trim();

                    // Check if text needs to be truncated to fit column width
                    // Simple approach: estimate character width and truncate if needed
                    int maxCharsPerLine = (int)(columnWidth / (height * 0.6));
                    if (lineText.Length > maxCharsPerLine)
                    {
                        // A longer line keeps maxCharsPerLine - 3 characters plus "...", so a
                        // 50-character line becomes 38 characters and the ellipsis, 41 in all;
                        // Math.Max keeps at least one character for very narrow columns.
                        lineText = lineText.Substring(0, Math.Max(1, maxCharsPerLine - 3)) + "...";
                    }

                    DBText dbText = new DBText();
                    Point3d textPos = new Point3d(x, startY - (i * lineSpacing), 0);
                    dbText.Position = textPos;
                    dbText.Height = height;
                    dbText.TextString = lineText;
                    dbText.HorizontalMode = TextHorizontalMode.TextCenter;
                    dbText.VerticalMode = TextVerticalMode.TextVerticalMid;
                    dbText.AlignmentPoint = textPos;
                    dbText.ColorIndex = 7;

                    btr.AppendEntity(dbText);
                    tr.AddNewlyCreatedDBObject(dbText, true);
                }
            }
            else
            {
                // Single line text with width check
                DBText dbText = new DBText();
                Point3d textPos = new Point3d(x, y, 0);
                dbText.Position = textPos;
                dbText.Height = height;
                dbText.TextString = text;
                dbText.HorizontalMode = TextHorizontalMode.TextCenter;
                dbText.VerticalMode = TextVerticalMode.TextVerticalMid;
                dbText.AlignmentPoint = textPos;
                dbText.ColorIndex = 7;

                btr.AppendEntity(dbText);
                tr.AddNewlyCreatedDBObject(dbText, true);
            }
        }

        /// <summary>
        /// Get severity order for sorting (Critical=4, High=3, Medium=2, Low=1)
        /// </summary>
        private static int GetSeverityOrder(string severity)
        {
            // Higher numbers sort first in DrawInterferenceTable, and any unrecognised severity
            // string ranks with Low at 1.
            switch (severity)
            {
                case "Critical":
                    return 4;
                case "High":
                    return 3;
                case "Medium":
                    return 2;
                case "Low":
                    return 1;
                default:
                    return 1;
            }
        }

        /// <summary>
        /// Get default insertion point (upper-right of drawing extents)
        /// </summary>
        public static Point3d GetDefaultInsertionPoint(Database db)
        {
            using (Transaction tr = db.TransactionManager.StartTransaction())
            {
                try
                {
                    // Get all entities in drawing
                    Extents3d ext = new Extents3d();
                    BlockTable bt = tr.GetObject(db.BlockTableId, OpenMode.ForRead) as BlockTable;
                    BlockTableRecord btr = tr.GetObject(bt[BlockTableRecord.ModelSpace], OpenMode.ForRead) as BlockTableRecord;

                    // Every model-space object is opened to grow one extents box, and hidden
                    // entities and objects that are not entities are left out.
                    foreach (ObjectId objId in btr)
                    {
                        Autodesk.AutoCAD.DatabaseServices.Entity ent = tr.GetObject(objId, OpenMode.ForRead) as Autodesk.AutoCAD.DatabaseServices.Entity;
                        if (ent != null && ent.Visible)
                        {
                            try
                            {
                                // Entities that throw when asked for extents are skipped by the
                                // empty catch, so one such entity does not end the scan.
                                Extents3d entExt = ent.GeometricExtents;
                                ext.AddExtents(entExt);
                            }
                            catch
                            {
                                // Skip entities that can't report extents
                            }
                        }
                    }

                    // The returned point is 10 units right of the extents' maximum X, at the
                    // maximum Y and Z 0, so a table inserted there starts beside the existing
                    // drawing.
                    tr.Commit();

                    // Return upper-right corner, offset to avoid overlap
                    return new Point3d(ext.MaxPoint.X + 10, ext.MaxPoint.Y, 0);
                }
                catch
                {
                    // Any other failure falls back to the fixed point (100, 100, 0).
                    tr.Abort();
                    // Fallback to default
                    return new Point3d(100, 100, 0);
                }
            }
        }
    }
}
