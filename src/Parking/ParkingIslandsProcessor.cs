/*
 * Builds curb feature lines around a parking-island boundary polyline draped on a Civil 3D TIN
 * surface. CreateIsland opens the boundary and the surface in one transaction and calls
 * CreateFeatureLineFromPolyline up to four times. The first call makes the edge of pavement at
 * zero offset; the next three make the gutter, curb face and back of curb, using offsets and
 * elevation changes summed from the config sections. Each call offsets the polyline, drapes its
 * vertices on the surface plus an adjustment, builds a temporary 3D polyline, turns that into a
 * feature line in the Parking site, and erases the temporary polyline. With AddCurbToSurface set,
 * the lines become standard breaklines on the surface, and all work commits together.
 */
using Autodesk.AutoCAD.ApplicationServices.Core;
using Autodesk.AutoCAD.Colors;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using Autodesk.Civil.ApplicationServices;
using Autodesk.Civil.DatabaseServices;
using Autodesk.Aec.DatabaseServices;
using System;
using System.Collections.Generic;

namespace VelveLor.Parking
{
    /// <summary>
    /// Holds one curb section's step. CreateIsland adds each section's Offset and VerticalDistance
    /// to those of the sections before it, so these values are increments from the previous line,
    /// not absolute values.
    /// </summary>
    public class CurbSectionConfig
    {
        public double Offset { get; set; }          // Horizontal offset from reference line
        public double VerticalDistance { get; set; } // Vertical drop from surface
        public string LayerName { get; set; }       // CAD layer name

        public CurbSectionConfig(double offset, double verticalDistance, string layerName)
        {
            Offset = offset;
            VerticalDistance = verticalDistance;
            LayerName = layerName;
        }
    }

    public class ParkingIslandsConfig
    {
        /// <summary>
        /// This must identify a TinSurface; an id of another object type makes CreateIsland abort
        /// before anything is drawn.
        /// </summary>
        public ObjectId SurfaceId { get; set; }
        public string SurfaceName { get; set; }
        public CurbSectionConfig Gutter { get; set; }
        public CurbSectionConfig CurbFace { get; set; }
        public CurbSectionConfig BackOfCurb { get; set; }
        public bool AddCurbToSurface { get; set; }
        public bool CreateEdgeOfPavement { get; set; }

        public ParkingIslandsConfig()
        {
            // Traced through CreateIsland, these defaults give lines at offset 2.0 with adjustment
            // -0.0833, offset 3.0 with 0.4167, and offset 3.5 with 0.4167. The back of curb
            // therefore sits level with the curb face line.
            Gutter = new CurbSectionConfig(2.0, -0.0833, "C-PARK-GUTR");
            CurbFace = new CurbSectionConfig(1.0, 0.5, "C-PARK-CURB");
            BackOfCurb = new CurbSectionConfig(0.5, 0.0, "C-PARK-CURB-TOP");
            AddCurbToSurface = true;
            CreateEdgeOfPavement = true;
        }
    }

    public class ParkingIslandsProcessor
    {
        public void CreateIsland(Database db, ParkingIslandsConfig config, ObjectId boundaryId)
        {
            using (Transaction tr = db.TransactionManager.StartTransaction())
            {
                // Retrieve boundary polyline
                Polyline boundary = tr.GetObject(boundaryId, OpenMode.ForRead) as Polyline;
                
                // Retrieve TIN surface
                TinSurface surface = tr.GetObject(config.SurfaceId, OpenMode.ForWrite) as TinSurface;

                // The as-casts yield null when an id names another kind of object, and aborting
                // here leaves the drawing unchanged.
                if (boundary == null || surface == null)
                {
                    tr.Abort();
                    return;
                }

                // Model space is opened for write because every temporary 3D polyline is appended
                // to it.
                BlockTableRecord modelSpace = tr.GetObject(SymbolUtilityServices.GetBlockModelSpaceId(db), OpenMode.ForWrite) as BlockTableRecord;

                FeatureLine pavementFLine = null;

                // Create Edge of Pavement (unoffset boundary projected to surface)
                if (config.CreateEdgeOfPavement)
                {
                    // Zero offset and zero adjustment drape the boundary itself onto the surface.
                    // When this step is skipped, pavementFLine stays null and
                    // AddFeatureLineToSurface ignores it.
                    pavementFLine = CreateFeatureLineFromPolyline(boundary, surface, 0.0, 0.0, "C-PARK-EDGE", db, modelSpace, tr);
                }

                // Create Gutter feature line
                FeatureLine gutterFLine = CreateFeatureLineFromPolyline(boundary, surface,
                    config.Gutter.Offset, config.Gutter.VerticalDistance,
                    config.Gutter.LayerName, db, modelSpace, tr);

                // Create Curb Face feature line
                FeatureLine curbFaceFLine = CreateFeatureLineFromPolyline(boundary, surface,
                    config.Gutter.Offset + config.CurbFace.Offset,
                    config.Gutter.VerticalDistance + config.CurbFace.VerticalDistance,
                    config.CurbFace.LayerName, db, modelSpace, tr);

                // Create Back of Curb feature line
                FeatureLine backFLine = CreateFeatureLineFromPolyline(boundary, surface,
                    config.Gutter.Offset + config.CurbFace.Offset + config.BackOfCurb.Offset,
                    config.Gutter.VerticalDistance + config.CurbFace.VerticalDistance + config.BackOfCurb.VerticalDistance,
                    config.BackOfCurb.LayerName, db, modelSpace, tr);

                // Add feature lines to TIN surface as breaklines
                if (config.AddCurbToSurface)
                {
                    // Any of the four lines may be null after a failed creation. Each is added on
                    // its own, so one failure does not stop the others.
                    AddFeatureLineToSurface(surface, pavementFLine);
                    AddFeatureLineToSurface(surface, gutterFLine);
                    AddFeatureLineToSurface(surface, curbFaceFLine);
                    AddFeatureLineToSurface(surface, backFLine);
                }

                // Disposing the transaction without reaching Commit, as happens when an exception
                // escapes, rolls back every line and layer created above.
                tr.Commit();
            }
        }

        /// <summary>
        /// Helper method to add feature line as breakline to TIN surface
        /// </summary>
        private void AddFeatureLineToSurface(TinSurface surface, FeatureLine fLine)
        {
            if (fLine == null) return;
            
            try
            {
                // Add feature line as standard breakline to the surface
                ObjectIdCollection breaklineIds = new ObjectIdCollection();
                breaklineIds.Add(fLine.ObjectId);
                // A failure here only prints a warning; the feature line stays in the drawing and
                // CreateIsland moves on to the next line.
                surface.BreaklinesDefinition.AddStandardBreaklines(breaklineIds, 1.0, 1.0, 0.0, 0.0);
            }
            catch (Exception ex)
            {
                // Surface update shouldn't stop the operation
                Application.DocumentManager.MdiActiveDocument?.Editor.WriteMessage(
                    $"\nWarning: Could not add breakline to surface: {ex.Message}");
            }
        }

        private FeatureLine CreateFeatureLineFromPolyline(Polyline sourcePoly,
                                                           TinSurface surface, double offset,
                                                           double elevationAdjustment, string layerName,
                                                           Database db, BlockTableRecord modelSpace,
                                                           Transaction tr)
        {
            try
            {
                // Create offset polyline if needed
                Polyline workingPoly = sourcePoly;
                
                // Offsets within 0.001 of zero use the source polyline directly. Otherwise
                // GetOffsetCurves builds a new curve, and which side a positive offset lands on
                // depends on the polyline's direction.
                if (Math.Abs(offset) > 0.001)
                {
                    DBObjectCollection offsetCurves = sourcePoly.GetOffsetCurves(offset);
                    if (offsetCurves.Count == 0)
                        return null;
                    
                    // Only the first offset curve is used and any further pieces are ignored; a
                    // result that is not a polyline makes the method return null.
                    workingPoly = offsetCurves[0] as Polyline;
                    if (workingPoly == null)
                        return null;
                }

                // Convert polyline vertices to 3D points with surface elevation
                List<Point3d> points3d = new List<Point3d>();
                
                int numVertices = workingPoly.NumberOfVertices;
                for (int i = 0; i < numVertices; i++)
                {
                    // Only X and Y are taken from the vertex; its own elevation is replaced below.
                    Point3d pt2d = workingPoly.GetPoint3dAt(i);
                    
                    // Try to get elevation from surface at this point
                    try
                    {
                        // FindElevationAtXY throws outside the surface. The catch below then leaves
                        // the vertex out, so the line keeps to the surface.
                        double elevation = surface.FindElevationAtXY(pt2d.X, pt2d.Y);
                        // Example: a surface elevation of 100.0000 with the gutter adjustment of
                        // -0.0833 gives Z = 99.9167.
                        Point3d pt3d = new Point3d(pt2d.X, pt2d.Y, elevation + elevationAdjustment);
                        points3d.Add(pt3d);
                    }
                    catch
                    {
                        // If we can't get surface elevation, the vertex is left out
                        Application.DocumentManager.MdiActiveDocument?.Editor.WriteMessage(
                            $"\nWarning: No surface elevation at {pt2d.X:0.###},{pt2d.Y:0.###}; the vertex is left out of the {layerName} line");
                    }
                }
                
                // Close the polyline if original was closed
                if (workingPoly.Closed && points3d.Count > 0)
                {
                    // The first kept point is repeated to close the 3D line. If vertex 0 was off
                    // the surface, the closing point is the first vertex that was on it.
                    points3d.Add(points3d[0]);
                }
                
                // An offset curve is a new object outside the database, so it is disposed here;
                // the source polyline belongs to the transaction and is left alone.
                if (workingPoly != sourcePoly)
                {
                    workingPoly.Dispose();
                }
                
                // At least two points are needed; for example, an open outline with only one
                // vertex on the surface returns null here.
                if (points3d.Count < 2)
                {
                    Application.DocumentManager.MdiActiveDocument.Editor.WriteMessage(
                        "\nWarning: Not enough points to create feature line");
                    return null;
                }

                // Get or create site
                ObjectId siteId = CreateOrGetSite(tr, "Parking");

                // Create layer
                EnsureLayer(db, tr, layerName);

                // Create 3D polyline
                Polyline3d poly3d = new Polyline3d();
                // The polyline is appended to model space and registered with the transaction
                // before any vertex is added, because a Polyline3d must be in the database to take
                // vertices.
                modelSpace.AppendEntity(poly3d);
                tr.AddNewlyCreatedDBObject(poly3d, true);

                // Add vertices to 3D polyline
                foreach (Point3d pt in points3d)
                {
                    PolylineVertex3d vert = new PolylineVertex3d(pt);
                    poly3d.AppendVertex(vert);
                    // Each new vertex is also registered with the transaction, so it commits or
                    // rolls back together with the polyline.
                    tr.AddNewlyCreatedDBObject(vert, true);
                }
                
                // The layer is set before FeatureLine.Create, which builds the feature line from
                // this temporary polyline's id.
                poly3d.Layer = layerName;

                // Create feature line
                ObjectId fLineId = FeatureLine.Create("CurbLine", poly3d.ObjectId, siteId);
                
                // Cleanup

                
                if (workingPoly != sourcePoly)
                {
                    workingPoly.Dispose();
                }
                
                // A null id means creation failed, so the temporary polyline is erased and no
                // stray 3D polyline is left behind.
                if (fLineId.IsNull)
                {
                    Application.DocumentManager.MdiActiveDocument.Editor.WriteMessage(
                        "\nError: Failed to create feature line");
                    poly3d.Erase();
                    return null;
                }

                // Delete the temporary polyline
                poly3d.Erase();

                // Get the feature line and set properties using Feature Line Style
                FeatureLine fLine = tr.GetObject(fLineId, OpenMode.ForWrite) as FeatureLine;
                if (fLine != null)
                {
                    // The layer is set again on the feature line itself, because the temporary
                    // polyline that carried it is erased.
                    fLine.Layer = layerName;
                    
                    // Try to apply a feature line style if available
                    ObjectId styleId = GetFeatureLineStyle(db, tr);
                    // When no style is found, the feature line keeps the style it was created
                    // with.
                    if (!styleId.IsNull)
                    {
                        fLine.StyleId = styleId;
                    }
                    // DateTime.Now.Ticks is appended to tell apart feature lines on the same
                    // layer, giving for example Curb_C-PARK-GUTR_ followed by the tick count.
                    fLine.Name = $"Curb_{layerName}_{DateTime.Now.Ticks}";
                }

                return fLine;
            }
            catch (Exception ex)
            {
                // Any error is reported and turned into null, so CreateIsland carries on with the
                // remaining lines.
                Application.DocumentManager.MdiActiveDocument.Editor.WriteMessage(
                    $"\nError creating feature line: {ex.Message}");
                return null;
            }
        }

        /// <summary>
        /// Searches the document's sites for an exact, case-sensitive name match and returns the
        /// first one found; a new site is created only when none matches.
        /// </summary>
        private ObjectId CreateOrGetSite(Transaction tr, string siteName)
        {
            CivilDocument civilDoc = CivilApplication.ActiveDocument;
            
            // Try to get existing site
            var siteIds = civilDoc.GetSiteIds();
            foreach (ObjectId siteId in siteIds)
            {
                Site existingSite = tr.GetObject(siteId, OpenMode.ForRead) as Site;
                // The null-conditional operator covers ids that are not Site objects.
                if (existingSite?.Name == siteName)
                {
                    return siteId;
                }
            }

            // Create new site if not found
            ObjectId newSiteId = Site.Create(civilDoc, siteName);
            return newSiteId;
        }

        private void EnsureLayer(Database db, Transaction tr, string layerName)
        {
            LayerTable lt = tr.GetObject(db.LayerTableId, OpenMode.ForRead) as LayerTable;
            // The table is upgraded to write only when a layer must be added, then downgraded
            // afterwards; new layers get ACI color 3 (green).
            if (!lt.Has(layerName))
            {
                lt.UpgradeOpen();
                LayerTableRecord ltr = new LayerTableRecord();
                ltr.Name = layerName;
                ltr.Color = Color.FromColorIndex(ColorMethod.ByAci, 3);
                lt.Add(ltr);
                tr.AddNewlyCreatedDBObject(ltr, true);
                lt.DowngradeOpen();
            }
        }

        private ObjectId GetFeatureLineStyle(Database db, Transaction tr)
        {
            try
            {
                CivilDocument civilDoc = CivilApplication.ActiveDocument;
                var styleCollection = civilDoc.Styles.FeatureLineStyles;
                
                // Try to get the first available style
                if (styleCollection.Count > 0)
                {
                    // Takes the first style in the collection without checking names, so the
                    // result depends on the order of the document's styles.
                    return styleCollection[0];
                }
            }
            catch
            {
                // Feature line style not available, return null
            }
            
            // ObjectId.Null also covers lookup errors, and the caller then leaves the style unset.
            return ObjectId.Null;
        }
    }
}
