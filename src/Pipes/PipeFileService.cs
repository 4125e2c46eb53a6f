/*
 * Moves pipe data between a Civil 3D pipe network and exchange files, in both directions.
 * ReadPipesFromNetwork turns each pipe into a PipeImportExportRecord. It fills hydraulic values
 * first from late-bound pipe members, then from a lazily built index of the pipe catalog XML
 * files. ExportToDelimited and ExportToExcel write those records out, and the two import methods
 * parse files back into records while collecting per-row error messages. ApplyImportToNetwork then
 * matches records to existing pipes by name, updating matches and creating line pipes for the
 * rest. The catalog index is the only shared state: it is built once under a lock and reused by
 * every later read.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Geometry;
using Autodesk.Civil;
using Autodesk.Civil.ApplicationServices;
using Autodesk.Civil.DatabaseServices;
using Autodesk.Civil.DatabaseServices.Styles;
using ClosedXML.Excel;

namespace VelveLor.Pipes
{
    /// <summary>
    /// Handles reading and writing pipe data.
    /// Supports pipe-delimited text and Excel (.xlsx) files.
    /// </summary>
    public static class PipeFileService
    {
        // ----------------------------------------------------------------
        // Parts catalog — lazy-loaded from Civil 3D's Pipes-Catalog XML files
        // Builds index: "{Family}|{SizeKey}" → hydraulic properties
        // ----------------------------------------------------------------
        private static Dictionary<string, PartCatalogData> _catCache;
        /// <summary>
        /// Guards the check-then-build in BuildCatalogIndex, so two first callers cannot both start
        /// filling the same cached dictionary.
        /// </summary>
        private static readonly object _catLock = new();

        /// <summary>
        /// One entry per catalog size row. ReadPipesFromNetwork copies its values into a record
        /// only where the pipe itself yielded zero or an empty string.
        /// </summary>
        private struct PartCatalogData
        {
            /// <summary>
            /// Taken from the WTh column at the same row index as the size; 0 when that column is
            /// shorter than the size list.
            /// </summary>
            public double WallThickness;
            public string Material;
            public double MinimumCurveRadius;
            /// <summary>
            /// Manning, Hazen-Williams and Darcy-Weisbach values come from the first value of their
            /// catalog columns, so every size parsed from one XML file shares the same three
            /// numbers.
            /// </summary>
            public double ManningCoefficient;
            public double HazenWilliamsCoefficient;
            public double DarcyWeisbachFactor;
            /// <summary>
            /// PartType and PartSubtype come from the file's PTyp and PSTyp constants and are
            /// identical for all sizes of a family.
            /// </summary>
            public string PartType;
            public string PartSubtype;
        }

        // ----------------------------------------------------------------
        // Read — extract pipe data from a Civil3D Pipe network
        // ----------------------------------------------------------------
        public static List<PipeImportExportRecord> ReadPipesFromNetwork(Database db, ObjectId networkId)
        {
            // Returned as-is when the network id does not open as a Network, so callers get an
            // empty list rather than an exception in that case.
            var records = new List<PipeImportExportRecord>();

            // Safe helpers — Civil 3D throws if the pipe type doesn't own a given property.
            static double SafeD(Func<double> f)     { try { return f(); } catch { return 0; } }
            // Turns both a null result and an exception into an empty string, so every string
            // column of a record is non-null.
            static string SafeS(Func<string> f)     { try { return f() ?? string.Empty; } catch { return string.Empty; } }

            // A single read transaction serves all pipes; it is committed even though nothing is
            // modified.
            using (var tr = db.TransactionManager.StartTransaction())
            {
                var network = tr.GetObject(networkId, OpenMode.ForRead) as Network;
                // An id that is not a network still commits the transaction before returning the
                // empty list.
                if (network == null) { tr.Commit(); return records; }

                // Each pipe is read inside its own try, so a pipe that throws outside the guarded
                // reads is dropped by the catch at the bottom and the loop goes on.
                foreach (ObjectId pipeId in network.GetPipeIds())
                {
                    try
                    {
                        var pipe = tr.GetObject(pipeId, OpenMode.ForRead) as Pipe;
                        if (pipe == null) continue;

                        // The points' X, Y and Z feed the start/end coordinate and elevation
                        // columns directly.
                        Point3d startPt = pipe.StartPoint;
                        Point3d endPt = pipe.EndPoint;

                        // Radius: only valid for curved pipes — skip otherwise
                        double radius = 0;
                        // Radius is only asked for on curved pipes; straight pipes and any failure
                        // leave it at 0.
                        try { if (pipe.SubEntityType == PipeSubEntityType.Curved) radius = pipe.Radius; }
                        catch { }

                        // Stations & offsets — not guaranteed on all pipe types
                        double startStation = 0, endStation = 0, startOff = 0, endOff = 0;
                        // Each station and offset is guarded on its own, so one failing property
                        // leaves the others intact.
                        try { startStation = pipe.StartStation; } catch { }
                        try { endStation = pipe.EndStation; } catch { }
                        try { startOff = pipe.StartOffset; } catch { }
                        try { endOff = pipe.EndOffset; } catch { }

                        // ---- Part catalog data ----
                        string partFamilyName = string.Empty;
                        string partSizeName = string.Empty;
                        // Zero and empty string act as "not found yet" markers: each later source
                        // (late-bound members, then the catalog) only fills values that are still
                        // zero or empty.
                        double wallThickness = 0, manningCoeff = 0, hwCoeff = 0, dwCoeff = 0, minCurveRadius = 0;
                        string material = string.Empty;
                        string partType = string.Empty;
                        string partSubtype = string.Empty;

                        try
                        {
                            // Any failure in the family lookup leaves partFamilyName empty, which
                            // also turns off the catalog fallback further down.
                            ObjectId partFamilyId = pipe.PartFamilyId;
                            if (!partFamilyId.IsNull)
                            {
                                var family = tr.GetObject(partFamilyId, OpenMode.ForRead) as PartFamily;
                                if (family != null)
                                {
                                    // The family name is written, the one the import looks up in the parts list.
                                    partFamilyName = family.Name ?? string.Empty;
                                    // partType is still empty at this point, so the late-bound
                                    // PartType read is always attempted; families without that
                                    // member throw and are ignored.
                                    if (string.IsNullOrEmpty(partType))
                                    {
                                        try { partType = ((dynamic)family).PartType?.ToString() ?? string.Empty; } catch { }
                                    }
                                }
                            }
                        }
                        catch { }

                        // PartSizeName — actual size name from part
                        try { partSizeName = pipe.PartSizeName ?? string.Empty; } catch { }

                        // Hydraulic values are read late-bound; members a pipe type
                        // doesn't have throw and are skipped, trying the next name.
                        dynamic dynPipe = pipe;

                        // Alternative member names are tried in order only while the value is
                        // still 0; the first non-zero result wins. For example, if
                        // ManningCoefficient throws and Manning returns 0.013, manningCoeff ends
                        // at 0.013 and the catalog value is not used.
                        if (manningCoeff == 0) { try { manningCoeff = TryParseDouble(dynPipe.ManningCoefficient); } catch { } }
                        if (manningCoeff == 0) { try { manningCoeff = TryParseDouble(dynPipe.Manning); } catch { } }
                        if (hwCoeff == 0) { try { hwCoeff = TryParseDouble(dynPipe.HazenWilliamsCoefficient); } catch { } }
                        if (hwCoeff == 0) { try { hwCoeff = TryParseDouble(dynPipe.HazenWilliams); } catch { } }
                        if (hwCoeff == 0) { try { hwCoeff = TryParseDouble(dynPipe.HazenWilliamsCoeff); } catch { } }
                        if (dwCoeff == 0) { try { dwCoeff = TryParseDouble(dynPipe.DarcyWeisbachFactor); } catch { } }
                        if (dwCoeff == 0) { try { dwCoeff = TryParseDouble(dynPipe.DarcyWeisbach); } catch { } }
                        if (dwCoeff == 0) { try { dwCoeff = TryParseDouble(dynPipe.DarcyWeisbachFact); } catch { } }
                        // Same fallback chain for minimum curve radius across three member names,
                        // stopping at the first non-zero value.
                        if (minCurveRadius == 0) { try { minCurveRadius = TryParseDouble(dynPipe.MinCurveRadius); } catch { } }
                        if (minCurveRadius == 0) { try { minCurveRadius = TryParseDouble(dynPipe.MinimumCurveRadius); } catch { } }
                        if (minCurveRadius == 0) { try { minCurveRadius = TryParseDouble(dynPipe.MCR); } catch { } }

                        if (string.IsNullOrEmpty(material))
                        {
                            // Material is converted with ToString, so any non-string member value
                            // becomes its text form.
                            try { material = dynPipe.Material?.ToString() ?? string.Empty; } catch { }
                        }

                        // ---- Catalog fallback: uses Aecc*.xml in Pipes Catalog folder ----
                        string sizeKey = ExtractSizeKey(partSizeName);
                        // Both a family name and a numeric size key are needed to build the lookup
                        // key. A size name containing no digits yields an empty key, so such a
                        // pipe never uses the catalog.
                        if (!string.IsNullOrEmpty(partFamilyName) && !string.IsNullOrEmpty(sizeKey))
                        {
                            // The first call scans the catalog folder and parses the XML files;
                            // every later call returns the cached dictionary.
                            var cat = BuildCatalogIndex();
                            // The key is family name plus rounded size number, e.g.
                            // "Concrete Pipe|300". It matches only if the name equals a
                            // catalog PrtD or PrtNm, ignoring case.
                            if (cat.TryGetValue($"{partFamilyName}|{sizeKey}", out var entry))
                            {
                                // Only fields still zero or empty are overwritten, so values read
                                // from the pipe always take precedence over catalog values.
                                if (wallThickness == 0) wallThickness = entry.WallThickness;
                                if (string.IsNullOrEmpty(material)) material = entry.Material ?? string.Empty;
                                if (minCurveRadius == 0) minCurveRadius = entry.MinimumCurveRadius;
                                if (manningCoeff == 0)   manningCoeff   = entry.ManningCoefficient;
                                if (hwCoeff == 0)        hwCoeff        = entry.HazenWilliamsCoefficient;
                                if (dwCoeff == 0)        dwCoeff        = entry.DarcyWeisbachFactor;
                                if (string.IsNullOrEmpty(partType)) partType = entry.PartType ?? string.Empty;
                                if (string.IsNullOrEmpty(partSubtype)) partSubtype = entry.PartSubtype ?? string.Empty;
                            }
                        }

                        // Properties that may not exist on every pipe type are wrapped in SafeD or
                        // SafeS and default to 0 or empty. ReturnPeriod is read directly, so if it
                        // throws, the outer catch drops the whole pipe from the list.
                        records.Add(new PipeImportExportRecord
                        {
                            NetworkName            = network.Name ?? string.Empty,
                            PipeName               = pipe.Name ?? string.Empty,
                            Description            = pipe.Description ?? string.Empty,

                            StartX               = startPt.X,
                            StartY               = startPt.Y,
                            StartElevation       = startPt.Z,
                            EndX                 = endPt.X,
                            EndY                 = endPt.Y,
                            EndElevation         = endPt.Z,
                            Bearing              = SafeD(() => pipe.Bearing),
                            SubEntityType        = SafeS(() => pipe.SubEntityType.ToString()),
                            CrossSectionalShape  = SafeS(() => pipe.CrossSectionalShape.ToString()),
                            InnerDiameterOrWidth = SafeD(() => pipe.InnerDiameterOrWidth),
                            OuterDiameterOrWidth = SafeD(() => pipe.OuterDiameterOrWidth),
                            InnerHeight          = SafeD(() => pipe.InnerHeight),
                            OuterHeight          = SafeD(() => pipe.OuterHeight),
                            Radius               = radius,
                            Length2D             = SafeD(() => pipe.Length2D),
                            Length3D             = SafeD(() => pipe.Length3D),
                            Length2DCenterToCenter = SafeD(() => pipe.Length2DCenterToCenter),
                            Length3DCenterToCenter = SafeD(() => pipe.Length3DCenterToCenter),
                            Length2DToInsideEdge = SafeD(() => pipe.Length2DToInsideEdge),
                            Length3DToInsideEdge = SafeD(() => pipe.Length3DToInsideEdge),
                            Slope                = SafeD(() => pipe.Slope),
                            CoverOfStartPoint    = SafeD(() => pipe.CoverOfStartPoint),
                            CoverOfEndpoint      = SafeD(() => pipe.CoverOfEndpoint),
                            MinimumCover         = SafeD(() => pipe.MinimumCover),
                            MaximumCover         = SafeD(() => pipe.MaximumCover),
                            FlowRate             = SafeD(() => pipe.FlowRate),
                            FlowDirection        = SafeS(() => pipe.FlowDirection.ToString()),
                            FlowDirectionMethod  = SafeS(() => pipe.FlowDirectionMethod.ToString()),
                            JunctionLoss         = SafeD(() => pipe.JunctionLoss),
                            EnergyGradeLineDown  = SafeD(() => pipe.EnergyGradeLineDown),
                            EnergyGradeLineUp    = SafeD(() => pipe.EnergyGradeLineUp),
                            HydraulicGradeLineDown = SafeD(() => pipe.HydraulicGradeLineDown),
                            HydraulicGradeLineUp   = SafeD(() => pipe.HydraulicGradeLineUp),
                            ReturnPeriod         = pipe.ReturnPeriod,
                            HoldOnResizeType     = SafeS(() => pipe.HoldOnResizeType.ToString()),
                            StartStation         = startStation,
                            EndStation           = endStation,
                            StartOffset          = startOff,
                            EndOffset            = endOff,

                            PartFamilyName       = partFamilyName,
                            PartSizeName         = partSizeName,
                            WallThickness        = wallThickness,
                            Material             = material,
                            MinimumCurveRadius   = minCurveRadius,
                            ManningCoefficient    = manningCoeff,
                            HazenWilliamsCoefficient = hwCoeff,
                            DarcyWeisbachFactor  = dwCoeff,
                            PartType             = partType,
                            PartSubtype          = partSubtype,
                        });
                    }
                    catch (Exception) { /* skip pipes that can't be read */ }
                }

                // Committing a read-only transaction ends it normally instead of aborting it on
                // dispose.
                tr.Commit();
            }

            // Records follow the order of the network's pipe ids, minus any pipes that threw.
            return records;
        }

        // ----------------------------------------------------------------
        // Write — apply updated pipe data back into Civil3D pipes
        // ----------------------------------------------------------------
        /// <returns>(updated, created, skipped, errorMessages)</returns>
        public static (int updated, int created, int skipped, List<string> errors) ApplyImportToNetwork(
            List<PipeImportExportRecord> records,
            Database db,
            CivilDocument civilDoc,
            ObjectId networkId,
            Autodesk.AutoCAD.EditorInput.Editor ed,
            ObjectId fallbackFamilyId = default,
            ObjectId fallbackSizeId = default)
        {
            // A failed creation counts as skipped. A failed or unopenable update and an empty name
            // only add an error message and are counted nowhere.
            int updated = 0, created = 0, skipped = 0;
            var errors = new List<string>();

            // Null or empty input returns zeros without touching the database.
            if (records == null || records.Count == 0)
                return (0, 0, 0, errors);

            // Pre-build a name→ObjectId lookup of existing pipes BEFORE the main transaction,
            // in a separate committed transaction.
            var existingPipeIds = new Dictionary<string, ObjectId>(StringComparer.OrdinalIgnoreCase);
            // The name lookup is case-insensitive and is built before any changes. Pipes created
            // later in this call are not added to it, so a new name repeated in the records
            // creates a second pipe.
            using (var tr0 = db.TransactionManager.StartTransaction())
            {
                var net0 = tr0.GetObject(networkId, OpenMode.ForRead) as Network;
                if (net0 != null)
                {
                    foreach (ObjectId id in net0.GetPipeIds())
                    {
                        try
                        {
                            // Pipes with a null name are left out and can never be matched. When
                            // names repeat, only the first id enumerated is kept.
                            if (tr0.GetObject(id, OpenMode.ForRead) is Pipe p
                                && p.Name != null
                                && !existingPipeIds.ContainsKey(p.Name))
                            {
                                existingPipeIds[p.Name] = id;
                            }
                        }
                        catch { }
                    }
                }
                // Committed so the read transaction closes before the write transaction starts.
                tr0.Commit();
            }

            // All creations and updates share this one transaction, committed once after the loop;
            // each record's own try keeps one failure from stopping the rest.
            using (var tr = db.TransactionManager.StartTransaction())
            {
                foreach (var r in records)
                {
                    // A record without a name can be neither matched nor named, so it is reported
                    // and passed over.
                    if (string.IsNullOrWhiteSpace(r.PipeName))
                    {
                        errors.Add("Skipped record with empty PipeName.");
                        continue;
                    }

                    // No existing pipe has this name (case-insensitive), so the record goes down
                    // the create path.
                    if (!existingPipeIds.TryGetValue(r.PipeName, out ObjectId pipeId))
                    {
                        // ---- CREATE new pipe ----
                        try
                        {
                            // A network that cannot be opened throws into the catch below, which
                            // counts the record as skipped.
                            var netForCreate = tr.GetObject(networkId, OpenMode.ForWrite) as Network;
                            if (netForCreate == null) throw new InvalidOperationException("Network could not be opened for write.");

                            // Resolve part family ID.
                            // Strategy 1: look up by family name in the network's parts list.
                            // Strategy 2: use fallback ObjectIds resolved in the caller (FrmImpExpPipes parts-list combo).
                            ObjectId famId   = ObjectId.Null;
                            ObjectId sizeId  = ObjectId.Null;
                            // Strategy 1 needs both names. The parts list indexer resolves the
                            // family by name, then the family indexer resolves the size; the code
                            // treats a null id from either as not found.
                            if (!string.IsNullOrWhiteSpace(r.PartFamilyName) && !string.IsNullOrWhiteSpace(r.PartSizeName))
                            {
                                var pList = tr.GetObject(netForCreate.PartsListId, OpenMode.ForRead) as Autodesk.Civil.DatabaseServices.Styles.PartsList;
                                if (pList != null)
                                {
                                    famId = pList[r.PartFamilyName];
                                    if (!famId.IsNull)
                                    {
                                        var family = tr.GetObject(famId, OpenMode.ForRead) as Autodesk.Civil.DatabaseServices.Styles.PartFamily;
                                        sizeId = family?[r.PartSizeName] ?? ObjectId.Null;
                                    }
                                }
                            }

                            // Fallback: use ObjectIds passed from FrmImpExpPipes' parts-list combo selection.
                            if (famId.IsNull && !fallbackFamilyId.IsNull)
                            {
                                // The fallback replaces family and size together and is used only
                                // when the family is unresolved. If the family resolved but the
                                // size did not, no fallback applies and the check below throws.
                                famId  = fallbackFamilyId;
                                sizeId = fallbackSizeId;
                            }

                            // Thrown into the local catch, so the record is counted as skipped
                            // with this message.
                            if (famId.IsNull || sizeId.IsNull)
                                throw new InvalidOperationException("No catalog part info in the file and no default part selected in the form.");

                            // New pipes are always straight segments between the file's start and
                            // end points. Radius and the other geometry columns are not used here.
                            var startPt = new Point3d(r.StartX, r.StartY, r.StartElevation);
                            var endPt   = new Point3d(r.EndX,   r.EndY,   r.EndElevation);
                            var axis    = new LineSegment3d(startPt, endPt);
                            ObjectId newPipeId = ObjectId.Null;

                            // The new pipe's id comes back through the ref parameter; it stays
                            // null if nothing was created.
                            netForCreate.AddLinePipe(famId, sizeId, axis, ref newPipeId, false);

                            // Name and description are set only when an id came back, yet created
                            // is incremented either way.
                            if (!newPipeId.IsNull)
                            {
                                var newPipe = tr.GetObject(newPipeId, OpenMode.ForWrite) as Autodesk.Civil.DatabaseServices.Pipe;
                                if (newPipe != null)
                                {
                                    if (!string.IsNullOrWhiteSpace(r.PipeName))
                                        newPipe.Name = r.PipeName;
                                    if (!string.IsNullOrWhiteSpace(r.Description))
                                        newPipe.Description = r.Description;
                                }
                            }

                            // Progress is echoed to the command line for each created pipe.
                            created++;
                            ed.WriteMessage($"\n  Created pipe: {r.PipeName}");
                        }
                        catch (Exception ex)
                        {
                            skipped++;
                            errors.Add($"Pipe '{r.PipeName}': could not create — {ex.Message}");
                        }
                        // Skips the update path, which only applies to pipes found in the lookup.
                        continue;
                    }

                    // ---- UPDATE existing pipe ----
                    try
                    {
                        // A failed cast is reported but not counted as skipped or updated.
                        var pipe = tr.GetObject(pipeId, OpenMode.ForWrite) as Pipe;
                        if (pipe == null) { errors.Add($"Pipe '{r.PipeName}': could not open for write (may be locked)."); continue; }

                        // Endpoints are always overwritten from the file's coordinates and
                        // elevations. Geometry is set before any hydraulic values.
                        pipe.StartPoint = new Point3d(r.StartX, r.StartY, r.StartElevation);
                        pipe.EndPoint   = new Point3d(r.EndX,   r.EndY,   r.EndElevation);

                        // A blank description keeps the pipe's existing one instead of clearing
                        // it.
                        if (!string.IsNullOrWhiteSpace(r.Description))
                            pipe.Description = r.Description;

                        // Flow
                        try { pipe.FlowRate = r.FlowRate; } catch { }
                        // Each hydraulic setter is guarded on its own, so a value the pipe rejects
                        // or cannot hold is silently skipped and the remaining values are still
                        // applied.
                        try { pipe.JunctionLoss = r.JunctionLoss; } catch { }
                        try { pipe.EnergyGradeLineDown = r.EnergyGradeLineDown; } catch { }
                        try { pipe.EnergyGradeLineUp   = r.EnergyGradeLineUp;   } catch { }
                        try { pipe.HydraulicGradeLineDown = r.HydraulicGradeLineDown; } catch { }
                        try { pipe.HydraulicGradeLineUp   = r.HydraulicGradeLineUp;   } catch { }
                        // ReturnPeriod is assigned unconditionally, so whatever the record holds
                        // replaces the pipe's current value.
                        try { pipe.ReturnPeriod = r.ReturnPeriod; } catch { }

                        // Enums parsed from string
                        if (!string.IsNullOrWhiteSpace(r.FlowDirectionMethod))
                            try { if (Enum.TryParse<Autodesk.Civil.DatabaseServices.FlowDirectionMethodType>(r.FlowDirectionMethod, true, out var fdm)) pipe.FlowDirectionMethod = fdm; } catch { }
                        // Parsing ignores case, so the ToString text that export wrote
                        // round-trips. Text that matches no enum member leaves the pipe's current
                        // value.
                        if (!string.IsNullOrWhiteSpace(r.HoldOnResizeType))
                            try { if (Enum.TryParse<Autodesk.Civil.DatabaseServices.HoldOnResizeType>(r.HoldOnResizeType, true, out var holdOnResizeType)) pipe.HoldOnResizeType = holdOnResizeType; } catch { }

                        // Part Size change — only when both Family and Size are provided
                        if (!string.IsNullOrWhiteSpace(r.PartFamilyName) && !string.IsNullOrWhiteSpace(r.PartSizeName))
                        {
                            // A part change only happens when both names resolve in the network's
                            // parts list. Failures here print a note but do not prevent the update
                            // from counting.
                            try
                            {
                                // The network is opened for write here even though only its
                                // PartsListId is read.
                                var netForWrite = tr.GetObject(networkId, OpenMode.ForWrite) as Network;
                                if (netForWrite != null)
                                {
                                    var pList = tr.GetObject(netForWrite.PartsListId, OpenMode.ForRead) as Autodesk.Civil.DatabaseServices.Styles.PartsList;
                                    if (pList != null)
                                    {
                                        ObjectId famId = pList[r.PartFamilyName];
                                        if (!famId.IsNull)
                                        {
                                            var family = tr.GetObject(famId, OpenMode.ForRead) as Autodesk.Civil.DatabaseServices.Styles.PartFamily;
                                            ObjectId sizeId = family?[r.PartSizeName] ?? ObjectId.Null;
                                            if (!sizeId.IsNull)
                                            {
                                                // Use late-bound call as API member name varies by SDK version
                                                var swapMethod = pipe.GetType().GetMethod("SwapPart")
                                                              ?? pipe.GetType().GetMethod("ChangePartSize")
                                                              ?? pipe.GetType().GetMethod("UpdatePart");
                                                // The first of the three method names found is
                                                // invoked with the family and size ids. If none
                                                // exists nothing happens and the pipe still counts
                                                // as updated. Exceptions raised inside the invoked
                                                // method arrive wrapped by reflection, so the
                                                // printed note shows the wrapper's message.
                                                swapMethod?.Invoke(pipe, new object[] { famId, sizeId });
                                            }
                                        }
                                    }
                                }
                            }
                            catch (Exception ex) { ed.WriteMessage($"\n  Note: could not change part size for '{r.PipeName}': {ex.Message}"); }
                        }

                        // Counted once the endpoints were set, regardless of which optional
                        // setters or part changes succeeded.
                        updated++;
                        ed.WriteMessage($"\n  Updated pipe: {r.PipeName}");
                    }
                    catch (Exception ex)
                    {
                        // Errors from the update path are collected without touching any counter.
                        errors.Add($"Pipe '{r.PipeName}': {ex.Message}");
                    }
                }

                // A single commit keeps every successful creation and update from this call.
                tr.Commit();
            }

            // The tuple order matches the returns doc: updated, created, skipped, errors.
            return (updated, created, skipped, errors);
        }

        // ----------------------------------------------------------------
        // Export — pipe-delimited text
        // ----------------------------------------------------------------
        public static void ExportToDelimited(List<PipeImportExportRecord> records, string filePath)
        {
            // Null records throw, while an empty list still produces a file containing only the
            // header row.
            if (records == null) throw new ArgumentNullException(nameof(records));
            if (string.IsNullOrWhiteSpace(filePath)) throw new ArgumentNullException(nameof(filePath));

            // The directory must already exist; a bare file name has no directory part and is
            // written relative to the current directory.
            string dir = Path.GetDirectoryName(filePath);
            if (!string.IsNullOrEmpty(dir) && !Directory.Exists(dir))
                throw new DirectoryNotFoundException("Directory not found: " + dir);

            // Overwrites any existing file and writes UTF-8, which ImportFromDelimited reads back
            // with byte-order-mark detection.
            using (var writer = new StreamWriter(filePath, false, Encoding.UTF8))
            {
                // The header row comes from Headers joined with Delimiter. Values are written
                // unescaped, so they must not contain the delimiter character, or the line splits
                // into extra columns on import.
                writer.WriteLine(string.Join(PipeImportExportRecord.Delimiter.ToString(), PipeImportExportRecord.Headers));
                foreach (var record in records)
                    writer.WriteLine(string.Join(PipeImportExportRecord.Delimiter.ToString(), record.ToStringArray()));
            }
        }

        // ----------------------------------------------------------------
        // Export — Excel workbook (optionally with a parts catalog sheet)
        // ----------------------------------------------------------------
        public static void ExportToExcel(List<PipeImportExportRecord> records, string filePath, Database db = null, ObjectId networkId = default)
        {
            // Same argument and directory checks as the delimited export.
            if (records == null) throw new ArgumentNullException(nameof(records));
            if (string.IsNullOrWhiteSpace(filePath)) throw new ArgumentNullException(nameof(filePath));

            string dir = Path.GetDirectoryName(filePath);
            if (!string.IsNullOrEmpty(dir) && !Directory.Exists(dir))
                throw new DirectoryNotFoundException("Directory not found: " + dir);

            // The workbook is built in memory and written to disk only by SaveAs at the end.
            using (var wb = new XLWorkbook())
            {
                var ws = wb.Worksheets.Add("Pipes");

                // Header labels come from ExcelHeaderLabel, which keeps the internal name in
                // brackets.
                for (int col = 0; col < PipeImportExportRecord.Headers.Length; col++)
                {
                    var cell = ws.Cell(1, col + 1);
                    cell.Value = ExcelHeaderLabel(PipeImportExportRecord.Headers[col]);
                    cell.Style.Font.Bold = true;
                    cell.Style.Border.BottomBorder = XLBorderStyleValues.Thin;

                    XLColor fill;
                    // Zero-based column index picks the fill: 44 and above silver and italic,
                    // 42–43 yellow, 0–2 light blue, everything else light green. For example,
                    // index 43, the 44th column, is yellow.
                    if (col >= 44)
                    {
                        fill = XLColor.Silver;
                        cell.Style.Font.Italic = true;
                    }
                    else if (col >= 42)
                        fill = XLColor.Yellow;
                    else if (col <= 2)
                        fill = XLColor.LightBlue;
                    else
                        fill = XLColor.LightGreen;
                    cell.Style.Fill.BackgroundColor = fill;
                }

                // Data starts in sheet row 2. Every value is assigned as the string from
                // ToStringArray, so numbers are stored as text cells.
                for (int row = 0; row < records.Count; row++)
                {
                    string[] values = records[row].ToStringArray();
                    for (int col = 0; col < values.Length; col++)
                    {
                        var cell = ws.Cell(row + 2, col + 1);
                        cell.Value = values[col];
                        // The same columns that got the silver header are shaded light gray in
                        // data rows.
                        if (col >= 44)
                            cell.Style.Fill.BackgroundColor = XLColor.FromArgb(242, 242, 242);
                    }
                }

                // Widths are sized after all data is written, so they fit the longest value in
                // each column.
                ws.Columns().AdjustToContents();
                // Freezing row 1 keeps the header visible while scrolling.
                ws.SheetView.FreezeRows(1);

                // The catalog sheet is added only when both a database and a network are supplied.
                if (db != null && !networkId.IsNull)
                    WritePartsCatalogSheet(wb, db, networkId);

                // Saving inside the using block writes the file before the workbook is disposed.
                wb.SaveAs(filePath);
            }
        }

        /// <summary>
        /// Lists every size of every pipe-domain family in the network's parts list. The whole body
        /// is wrapped in a try, so any failure leaves the sheet empty or partly filled and the
        /// workbook is still saved.
        /// </summary>
        private static void WritePartsCatalogSheet(XLWorkbook wb, Database db, ObjectId networkId)
        {
            try
            {
                // Added as the second sheet; ImportFromExcel only reads the first, so this sheet
                // never feeds the import.
                var ws = wb.Worksheets.Add("Catalogo_Partes");
                string[] headers = { "PartFamilyName", "PartSizeName", "InnerDiameter", "OuterDiameter" };

                for (int col = 0; col < headers.Length; col++)
                {
                    var cell = ws.Cell(1, col + 1);
                    cell.Value = headers[col];
                    cell.Style.Font.Bold = true;
                    cell.Style.Fill.BackgroundColor = XLColor.LightGreen;
                    cell.Style.Border.BottomBorder = XLBorderStyleValues.Thin;
                }

                // Row 1 holds headers; data rows start at 2 and advance only when a size was
                // written.
                int row = 2;
                using (var tr = db.TransactionManager.StartTransaction())
                {
                    var network = tr.GetObject(networkId, OpenMode.ForRead) as Network;
                    if (network != null && !network.PartsListId.IsNull)
                    {
                        var pList = tr.GetObject(network.PartsListId, OpenMode.ForRead) as PartsList;
                        if (pList != null)
                        {
                            // Only pipe-domain families are listed.
                            foreach (ObjectId famId in pList.GetPartFamilyIdsByDomain(DomainType.Pipe))
                            {
                                var family = tr.GetObject(famId, OpenMode.ForRead) as PartFamily;
                                if (family == null) continue;

                                string familyDesc = family.Name ?? string.Empty;
                                // Sizes are visited by position from 0 to PartSizeCount - 1.
                                for (int i = 0; i < family.PartSizeCount; i++)
                                {
                                    ObjectId sizeId = family[i];
                                    if (sizeId.IsNull) continue;

                                    try
                                    {
                                        // Read late-bound so the name and diameters can be fetched
                                        // without casting to a specific size type.
                                        dynamic partSize = tr.GetObject(sizeId, OpenMode.ForRead);
                                        // The size name written here is the one the import's
                                        // family[...] lookup expects.
                                        string sizeName = partSize.Name?.ToString() ?? string.Empty;

                                        double inner = 0, outer = 0;
                                        // Diameter members that are missing leave 0, which is
                                        // written as a blank cell.
                                        try { inner = (double)partSize.InnerDiameterOrWidth; } catch { }
                                        try { outer = (double)partSize.OuterDiameterOrWidth; } catch { }

                                        ws.Cell(row, 1).Value = familyDesc;
                                        ws.Cell(row, 2).Value = sizeName;
                                        // F4 formatting uses the current culture, and values of 0
                                        // or less produce an empty cell.
                                        ws.Cell(row, 3).Value = inner > 0 ? inner.ToString("F4") : string.Empty;
                                        ws.Cell(row, 4).Value = outer > 0 ? outer.ToString("F4") : string.Empty;
                                        row++;
                                    }
                                    catch { }
                                }
                            }
                        }
                    }

                    // Committed once all families have been read.
                    tr.Commit();
                    // Column sizing and the frozen header match the Pipes sheet.
                    ws.Columns().AdjustToContents();
                    ws.SheetView.FreezeRows(1);
                }
            }
            catch { }
        }

        // ----------------------------------------------------------------
        // Import — pipe-delimited text
        // ----------------------------------------------------------------
        public static (List<PipeImportExportRecord> records, List<string> errors) ImportFromDelimited(string filePath)
        {
            // A missing file throws instead of returning an empty result.
            if (!File.Exists(filePath))
                throw new FileNotFoundException("File not found: " + filePath);

            var records = new List<PipeImportExportRecord>();
            var errors = new List<string>();

            // Byte-order-mark detection lets the UTF-8 mark written by ExportToDelimited be
            // consumed rather than read as text.
            using (var reader = new StreamReader(filePath, Encoding.UTF8, true))
            {
                // First line is the header
                if (reader.ReadLine() == null)
                    return (records, errors);

                int lineNumber = 1;
                while (!reader.EndOfStream)
                {
                    lineNumber++;
                    string line = reader.ReadLine();
                    // Blank lines are skipped but still counted, which keeps later line numbers
                    // aligned with the file.
                    if (string.IsNullOrWhiteSpace(line)) continue;

                    // A plain split with no quoting support, so a delimiter inside a value
                    // produces extra fields.
                    string[] fields = line.Split(PipeImportExportRecord.Delimiter);
                    try
                    {
                        // A row that fails to parse is dropped and its exception message is
                        // collected; parsing goes on with the next line.
                        records.Add(PipeImportExportRecord.FromStringArray(fields, lineNumber));
                    }
                    catch (Exception ex)
                    {
                        errors.Add(ex.Message);
                    }
                }

                // Partial success is normal: good rows are in records, and bad rows appear only in
                // errors.
                return (records, errors);
            }
        }

        // ----------------------------------------------------------------
        // Import — Excel workbook (first worksheet, header in row 1)
        // ----------------------------------------------------------------
        public static (List<PipeImportExportRecord> records, List<string> errors) ImportFromExcel(string filePath)
        {
            // A missing file throws instead of returning an empty result.
            if (!File.Exists(filePath))
                throw new FileNotFoundException("File not found: " + filePath);

            var records = new List<PipeImportExportRecord>();
            var errors = new List<string>();

            // The workbook is disposed when the method returns.
            using (var wb = new XLWorkbook(filePath))
            {
                // A workbook with no sheets throws instead of returning empty lists.
                if (!wb.Worksheets.Any())
                    throw new InvalidOperationException("The Excel file contains no worksheets.");

                // Only the first worksheet is read. The first used row is skipped as the header,
                // even if it is not sheet row 1.
                var rows = wb.Worksheets.First().RowsUsed(XLCellsUsedOptions.AllContents).Skip(1).ToList();
                for (int i = 0; i < rows.Count; i++)
                {
                    var row = rows[i];
                    // Exactly Headers.Length cells are read, starting at column A; extra columns
                    // are ignored and empty cells become empty strings.
                    string[] values = new string[PipeImportExportRecord.Headers.Length];
                    for (int col = 0; col < values.Length; col++)
                        values[col] = row.Cell(col + 1).GetString() ?? string.Empty;

                    try
                    {
                        // The number i + 2 matches the sheet row only when used rows run without
                        // gaps from row 1.
                        records.Add(PipeImportExportRecord.FromStringArray(values, i + 2));
                    }
                    catch (Exception ex)
                    {
                        // A row that fails to parse is dropped and only its exception message is
                        // kept.
                        errors.Add(ex.Message);
                    }
                }

                return (records, errors);
            }
        }

        /// <summary>
        /// Lazy-loads the parts catalog index once per session.
        /// Key format: "{PartFamilyDescription}|{SizeNumberOnly}" → PartCatalogData.
        /// </summary>
        private static Dictionary<string, PartCatalogData> BuildCatalogIndex()
        {
            // The lock spans both the cache check and the build, so concurrent callers wait for
            // one complete index.
            lock (_catLock)
            {
                // Once set, the cache is never rebuilt, even if it ended up empty.
                if (_catCache != null) return _catCache;
                // Keys ignore case, so a family name differing only in capitalization still
                // matches.
                _catCache = new Dictionary<string, PartCatalogData>(StringComparer.OrdinalIgnoreCase);

                // Only the first existing C3D catalog folder is scanned (newest release first)
                var searchDirs = new[] {
                    @"C:\ProgramData\Autodesk\C3D 2026\enu\Pipes Catalog",
                    @"C:\ProgramData\Autodesk\C3D 2025\enu\Pipes Catalog"
                }.Where(Directory.Exists);

                // The break stops after the first folder that exists, so only that folder is
                // scanned. If neither exists, an empty index is cached for the session.
                foreach (var dir in searchDirs)
                {
                    // Every Aecc*.xml file in the folder and all of its subfolders is parsed.
                    foreach (var xmlPath in Directory.GetFiles(dir, "Aecc*.xml", SearchOption.AllDirectories))
                        ParseCatalogXml(xmlPath, _catCache);
                    break;
                }
                // The same dictionary instance is returned to every caller.
                return _catCache;
            }
        }

        /// <summary>
        /// Adds one family file's sizes to the index. Any load or parse exception is swallowed, so
        /// a bad file simply contributes nothing.
        /// </summary>
        private static void ParseCatalogXml(string xmlPath, Dictionary<string, PartCatalogData> idx)
        {
            try
            {
                // The whole file is loaded into memory before any column is read.
                var doc = XDocument.Load(xmlPath);

                // Files without a PrtD constant are ignored entirely.
                string familyDesc  = doc.Descendants("ColumnConst")
                    .FirstOrDefault(e => (string)e.Attribute("name") == "PrtD")?.Value?.Trim() ?? string.Empty;
                if (string.IsNullOrEmpty(familyDesc)) return;

                // The PrtNm name is optional and only adds a second key.
                string familyName  = doc.Descendants("ColumnConst")
                    .FirstOrDefault(e => (string)e.Attribute("name") == "PrtNm")?.Value?.Trim() ?? string.Empty;
                string partType    = doc.Descendants("ColumnConst")
                    .FirstOrDefault(e => (string)e.Attribute("name") == "PTyp")?.Value?.Trim() ?? string.Empty;
                string partSubtype = doc.Descendants("ColumnConst")
                    .FirstOrDefault(e => (string)e.Attribute("name") == "PSTyp")?.Value?.Trim() ?? string.Empty;
                string materialConst = doc.Descendants("ColumnConst")
                    .FirstOrDefault(e => (string)e.Attribute("name") == "Mat")?.Value?.Trim() ?? string.Empty;

                // Every per-size array is aligned by index with PID, whose rounded values become
                // the size keys.
                double[] ids     = GetXmlColDoubles(doc, "PID");
                double[] wts     = GetXmlColDoubles(doc, "WTh");
                double[] mcrs    = GetXmlColDoubles(doc, "MCR");
                double[] mans    = GetXmlColDoubles(doc, "ACMan");
                double[] hws     = GetXmlColDoubles(doc, "ACHW");
                double[] dws     = GetXmlColDoubles(doc, "ACDW");
                string[] mats    = GetXmlColStrings(doc, "Mat");

                // Only the first coefficient is used, and it is shared by all sizes in this file.
                double man  = mans.Length > 0 ? mans[0] : 0;
                double hw   = hws.Length > 0  ? hws[0]  : 0;
                double dw   = dws.Length > 0  ? dws[0]  : 0;

                // One index entry per PID value; a file with no PID column adds nothing.
                for (int i = 0; i < ids.Length; i++)
                {
                    // Rounding uses Math.Round's default to-even midpoint rule: 299.9 becomes
                    // "300" and 12.5 becomes "12", matching ExtractSizeKey.
                    string sizeKey = ((long)Math.Round(ids[i])).ToString(CultureInfo.InvariantCulture);
                    PartCatalogData data = new PartCatalogData
                    {
                        WallThickness           = i < wts.Length  ? wts[i]  : 0,
                        MinimumCurveRadius      = i < mcrs.Length ? mcrs[i] : 0,
                        ManningCoefficient      = man,
                        HazenWilliamsCoefficient = hw,
                        DarcyWeisbachFactor     = dw,
                        Material                = mats.Length > i && !string.IsNullOrEmpty(mats[i]) ? mats[i] : materialConst,
                        PartType                = partType,
                        PartSubtype             = partSubtype
                    };

                    // Register under both description (PrtD) AND part name (PrtNm) so lookups succeed
                    // regardless of which one the caller passes.
                    string keyByDesc = $"{familyDesc}|{sizeKey}";
                    // The first file to register a key wins; later files with the same family and
                    // size are ignored, so results depend on file enumeration order.
                    if (!idx.ContainsKey(keyByDesc))
                        idx[keyByDesc] = data;

                    if (!string.IsNullOrEmpty(familyName))
                    {
                        // A second key under PrtNm points to the same data, so a pipe's family
                        // name can match either form.
                        string keyByName = $"{familyName}|{sizeKey}";
                        if (!idx.ContainsKey(keyByName))
                            idx[keyByName] = data;
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Reads numeric values of a catalog column: a Column with Rows, a ColumnConstList
        /// with Items, or a single ColumnConst value.
        /// </summary>
        private static double[] GetXmlColDoubles(XDocument doc, string name)
        {
            // Sources are checked in order: a Column's Rows, then a ColumnConstList's Items, then
            // a single ColumnConst. Unparsable values become 0 so the array stays aligned with the
            // others.
            var column = doc.Descendants("Column").FirstOrDefault(e => (string)e.Attribute("name") == name);
            if (column != null)
            {
                return column.Elements("Row")
                    .Select(r => double.TryParse(r.Value, NumberStyles.Float, CultureInfo.InvariantCulture, out double v) ? v : 0)
                    .ToArray();
            }

            var constList = doc.Descendants("ColumnConstList").FirstOrDefault(e => (string)e.Attribute("name") == name);
            if (constList != null)
            {
                return constList.Elements("Item")
                    .Select(r => double.TryParse(r.Value, NumberStyles.Float, CultureInfo.InvariantCulture, out double v) ? v : 0)
                    .ToArray();
            }

            // A single constant that does not parse as a number yields an empty array.
            var single = doc.Descendants("ColumnConst").FirstOrDefault(e => (string)e.Attribute("name") == name);
            if (single != null && double.TryParse(single.Value, NumberStyles.Float, CultureInfo.InvariantCulture, out double value))
                return new[] { value };

            // An empty array makes callers fall back to 0 for every size.
            return Array.Empty<double>();
        }

        /// <summary>
        /// Reads string values of a catalog column: a single ColumnConst value or
        /// the Items of a ColumnConstList.
        /// </summary>
        private static string[] GetXmlColStrings(XDocument doc, string name)
        {
            // ColumnConst is checked first and ColumnConstList second; Column elements are not
            // read for strings. Values are trimmed.
            var single = doc.Descendants("ColumnConst").FirstOrDefault(e => (string)e.Attribute("name") == name);
            if (single != null)
                return new[] { single.Value?.Trim() ?? string.Empty };

            // List items keep their order so they line up with the PID sizes.
            var constList = doc.Descendants("ColumnConstList").FirstOrDefault(e => (string)e.Attribute("name") == name);
            if (constList != null)
                return constList.Elements("Item").Select(r => r.Value?.Trim() ?? string.Empty).ToArray();

            // An empty array makes ParseCatalogXml fall back to the file's Mat constant.
            return Array.Empty<string>();
        }

        /// <summary>
        /// Extracts the first number of a Civil3D PartSizeName string, rounded to an integer.
        /// E.g. "PVC_Full_Pipe_006" → "6", "PVC_DN_200_Circular" → "200".
        /// </summary>
        private static string ExtractSizeKey(string partSizeName)
        {
            // Strip everything before the number, grab the number
            var m = System.Text.RegularExpressions.Regex.Match(
                partSizeName ?? string.Empty, @"(\d+(?:[.,]\d+)?)");
            // Without any digits the key is empty, and the caller skips the catalog lookup.
            if (!m.Success) return string.Empty;

            // Only the first number in the name is taken, and a decimal comma becomes a point. For
            // example, "Pipe_12,5_in" gives "12.5", which rounds to "12".
            string digits = m.Value.Replace(',', '.');
            // Falls back to the raw matched text if invariant parsing still fails.
            if (!double.TryParse(digits, NumberStyles.Float, CultureInfo.InvariantCulture, out double parsed))
                return m.Value;

            // Round to integer for matching
            return ((long)Math.Round(parsed)).ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>Maps an internal column name to its Excel header label.</summary>
        private static string ExcelHeaderLabel(string internalName)
        {
            // Only header text changes; ImportFromExcel reads cells by position, so these labels
            // have no effect on import.
            switch (internalName)
            {
                case "InnerDiameterOrWidth":     return "Inner Pipe Diameter [InnerDiameterOrWidth]";
                case "OuterDiameterOrWidth":     return "Outer Diameter [OuterDiameterOrWidth]";
                case "CrossSectionalShape":      return "Cross Sectional Shape [CrossSectionalShape]";
                case "PartFamilyName":           return "Part Family Name [PartFamilyName]";
                case "PartSizeName":             return "Part Size Name [PartSizeName]";
                case "WallThickness":            return "Wall Thickness [WallThickness]";
                case "Material":                 return "Material [Material]";
                case "MinimumCurveRadius":       return "Min Curve Radius [MinimumCurveRadius]";
                case "ManningCoefficient":       return "Manning Coefficient [ManningCoefficient]";
                case "HazenWilliamsCoefficient": return "Hazen Williams Coeff [HazenWilliamsCoefficient]";
                case "DarcyWeisbachFactor":      return "Darcy Weisbach Factor [DarcyWeisbachFactor]";
                case "PartType":                 return "Part Type [PartType]";
                case "PartSubtype":              return "Part Subtype [PartSubtype]";
                // Names without a special label appear exactly as in Headers.
                default:                         return internalName;
            }
        }

        /// <summary>
        /// Boxed double, int and float are returned directly. Anything else is converted with
        /// ToString and parsed with the invariant culture, so "0.013" gives 0.013, while "0,013"
        /// and null give 0.
        /// </summary>
        private static double TryParseDouble(object val)
        {
            if (val is double d) return d;
            if (val is int i) return i;
            if (val is float f) return f;
            if (double.TryParse(val?.ToString(), NumberStyles.Float, CultureInfo.InvariantCulture, out double parsed))
                return parsed;
            return 0;
        }
    }
}
