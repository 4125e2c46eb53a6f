/*
 * Static AutoCAD and Civil 3D helpers for drawing work. They explode entities, insert blocks
 * scaled by a marker-size setting, look up layers and COGO points, and turn coordinates or angles
 * into quadrant bearings and distances. Other helpers expand point-name ranges into point numbers,
 * load WPF images from files, embedded resources or GDI+ bitmaps, and prompt for a closed
 * polyline. Most database methods take the active drawing from the document manager and start and
 * commit their own transaction. InsertBlock calls GetLayer, and the arc helpers format their
 * angles through DecimalToDMS. No fields are kept, so nothing is shared between calls.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD;
using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.Civil.ApplicationServices;
using Autodesk.Civil.DatabaseServices;
using System.ComponentModel;
using Autodesk.AutoCAD.ApplicationServices.Core;
using AcApp = Autodesk.AutoCAD.ApplicationServices.Core.Application;

using Autodesk.Civil.DatabaseServices.Styles;
using Autodesk.Civil;
using Autodesk.Civil.Settings;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Windows.Media;             // For ImageSource
using System.Windows.Media.Imaging;    // For BitmapImage
using System.IO;                        // For Stream
using System.Drawing; // Si usas System.Drawing
using System.Drawing.Imaging;
using AcAp = Autodesk.AutoCAD.ApplicationServices.Application;
using Entity = Autodesk.AutoCAD.DatabaseServices.Entity;
using Assembly = System.Reflection.Assembly;

namespace VelveLor.Helpers
{
    /// <summary>
    /// Has only static methods and no fields, so each call works only from its arguments and the
    /// active document.
    /// </summary>
    static class Helper
    {
        /// <summary>
        /// Returns the pieces of one explode as a flat list. A result that is exactly a
        /// BlockReference with a null AnonymousBlockTableRecord is exploded again recursively.
        /// Anonymous-block references and every other entity are returned as produced.
        /// </summary>
        public static List<DBObject> ExplodePoint(Entity ent)
        {
            List<DBObject> expResult = new List<DBObject>();
            DBObjectCollection dbCol_Explode = new DBObjectCollection();


            // Explode writes newly created objects into the collection and does not add them to
            // any database, so the caller decides whether to append or dispose them.
            ent.Explode(dbCol_Explode);
            foreach (Entity ent_Explode in dbCol_Explode)
            {
                // An exact type comparison, so subclasses of BlockReference such as MInsertBlock
                // are not exploded further and go straight into the result.
                if (ent_Explode.GetType() == typeof(BlockReference))
                {
                    // Only references without an anonymous block table record recurse. Nested
                    // named blocks are therefore broken down until no such reference is left.
                    if (((BlockReference)ent_Explode).AnonymousBlockTableRecord == ObjectId.Null)
                    {
                        expResult.AddRange(ExplodePoint(ent_Explode));
                    }
                    else
                    {
                        expResult.Add(ent_Explode);
                    }
                }
                else
                {
                    expResult.Add(ent_Explode);
                }
            }
            return expResult;
        }

        /// <summary>
        /// Insert a block into database
        /// </summary>
        /// <param name="strName"></param>
        /// <param name="insPt"></param>
        /// <param name="dRot"></param>
        /// <param name="dScale"></param>
        public static void InsertBlock(string strName, Point3d insPt, double dRot,
            Scale3d dScale, DisplayStyle style, MarkerSizeType mktype, AnnotationScale anno)
        {
            // The Civil document is read only for its drawing-unit setting in the UseDrawingScale
            // branch.
            Document doc = AcApp.DocumentManager.MdiActiveDocument;
            Database db = doc.Database;
            CivilDocument civedoc = CivilApplication.ActiveDocument;
            using (Transaction ctr = db.TransactionManager.StartTransaction())
            {
                Autodesk.AutoCAD.DatabaseServices.BlockTable blockTb;
                blockTb = (Autodesk.AutoCAD.DatabaseServices.BlockTable)ctr.GetObject(doc.Database.BlockTableId,
                    Autodesk.AutoCAD.DatabaseServices.OpenMode.ForRead);
                // The block table indexer throws when no block has this name, so the definition
                // must already exist in the drawing before this is called.
                ObjectId objId = blockTb[strName];
                // The definition is opened only to read its Annotative flag.
                BlockTableRecord objBTR = (BlockTableRecord)ctr.GetObject(objId,
                    Autodesk.AutoCAD.DatabaseServices.OpenMode.ForRead);
                //check if block is annotattive
                BlockTableRecord objModelSpaceBlk =
                            (BlockTableRecord)ctr.GetObject(blockTb[BlockTableRecord.ModelSpace],
                            OpenMode.ForWrite);
                // The reference is built first, so its geometric extents can be measured for the
                // marker scaling before it is appended to model space.
                Autodesk.AutoCAD.DatabaseServices.BlockReference objBlkRef =
                    new Autodesk.AutoCAD.DatabaseServices.BlockReference(insPt, objId);
                // Annotative blocks keep the caller's scale, and they get the current annotation
                // scale added as a context. Other blocks are scaled below by the marker size type.
                if (objBTR.Annotative == AnnotativeStates.True)
                {
                    // Get the annotation scales Object Context Data (OCD)
                    // collection
                    ObjectContextCollection occ =
                        db.ObjectContextManager.GetContextCollection("ACDB_ANNOTATIONSCALES");

                    // Return the annotation scale Object Context (OC) with the name
                    // of the current annotation scale (db.Cannoscale)
                    objBlkRef.AddContext(occ.GetContext(db.Cannoscale.Name));
                }
                else
                {
                    // In absolute units, dScale.Y is the wanted marker height in drawing units.
                    // The scale is that height over the block's extent height: a size of 5 on a
                    // block 2 units tall gives 2.5. X and Y both take this factor, and Z is set to
                    // 1, so the caller's X and Z are dropped.
                    if (mktype == MarkerSizeType.UseSizeInAbsoluteUnits)
                    {
                        double dScb = 1;
                        double dExtdY = (objBlkRef.GeometricExtents.MaxPoint.Y -
                            objBlkRef.GeometricExtents.MinPoint.Y);
                        dScb = dScale.Y / dExtdY;
                        dScale = new Scale3d(dScb, dScb, 1);

                    }
                    // Marker types other than the two tested here leave dScale exactly as the
                    // caller passed it.
                    if (mktype == MarkerSizeType.UseDrawingScale)
                    {
                        double dScb = 1;
                        double dExtdY = (objBlkRef.GeometricExtents.MaxPoint.Y -
                            objBlkRef.GeometricExtents.MinPoint.Y);

                        // The inverse of the current annotation scale: a 1:50 annotation scale has
                        // Scale 0.02, which gives 50.
                        double AScale = 1.0 / doc.Database.Cannoscale.Scale;
                        if (civedoc.Settings.DrawingSettings.UnitZoneSettings.DrawingUnits == DrawingUnitType.Feet)
                        {
                            // For feet, the marker size in inches is divided by 12. For example,
                            // AScale 50, size 0.6, block height 1 gives 50*0.6/1/12 = 2.5.
                            dScb = AScale * dScale.Y / (dExtdY) / 12;
                        }
                        else
                        {
                            // For other units the marker size in millimetres is divided by 1000.
                            // For example, AScale 50, size 2.5, block height 1 gives 0.125.
                            dScb = (AScale * dScale.Y / 1000) / (dExtdY);
                        }
                        dScale = new Scale3d(dScb, dScb, 1);

                    }
                }
                // The reference must be appended to model space and registered with the
                // transaction before commit, or it is not saved with the drawing.
                objModelSpaceBlk.AppendEntity(objBlkRef);
                ctr.AddNewlyCreatedDBObject(objBlkRef, true);

                // The layer is looked up by name through GetLayer, which opens its own transaction
                // nested inside this one.
                objBlkRef.SetLayerId(GetLayer(style.Layer), true);
                objBlkRef.Color = style.Color;

                // Scale and rotation are set last, overriding the unit scale the reference was
                // created with. Rotation is in radians, as BlockReference.Rotation expects.
                objBlkRef.ScaleFactors = dScale;
                objBlkRef.Rotation = dRot;
                ctr.Commit();

            }
        }
        /// <summary>
        /// Get Layer By layer Name
        /// </summary>
        /// <param name="strLayerName"></param>
        /// <returns></returns>
        public static ObjectId GetLayer(string strLayerName)
        {
            // Stays ObjectId.Null when the name is empty or no layer in the table has that name.
            ObjectId layerId = ObjectId.Null;
            Document document = AcApp.DocumentManager.MdiActiveDocument;
            Database database = document.Database;
            // An empty name returns at once without opening the layer table.
            if ((strLayerName == string.Empty) || (strLayerName == ""))
            {
                return layerId;
            }
            else
            {
                using (Transaction transaction1 = document.TransactionManager.StartTransaction())
                {
                    // Walks every layer record in turn and stops at the first one whose name
                    // matches.
                    foreach (ObjectId id in (LayerTable)transaction1.GetObject(database.LayerTableId,
                        OpenMode.ForWrite))
                    {
                        // The C# string comparison is ordinal and case-sensitive, so the name must
                        // match the stored layer name exactly.
                        if (((LayerTableRecord)transaction1.GetObject(id, OpenMode.ForRead)).Name == strLayerName)
                        {
                            layerId = id;
                            break;
                        }
                    }
                    transaction1.Commit();
                }
                return layerId;
            }
        }
        /// <summary>
        /// Returns null when no point has that number, because the lookup exception is swallowed.
        /// The point is opened read-only in a transaction nested in the caller's, which keeps it
        /// open after this returns; the caller holds that transaction while it uses the point.
        /// </summary>
        public static CogoPoint GetPointByNumber(uint iNumber)
        {
            CivilDocument civildoc = CivilApplication.ActiveDocument;

            Document document = AcApp.DocumentManager.MdiActiveDocument;
            Database database = document.Database;
            Editor editor = document.Editor;
            CogoPoint cogopt = null;
            ObjectId objid = ObjectId.Null;
            try
            {
                // If the lookup throws, the exception is dropped and objid keeps its Null value,
                // which skips the transaction below.
                objid = civildoc.CogoPoints.GetPointByPointNumber(iNumber);
            }
            catch
            {

            }
            if (objid != ObjectId.Null)
            {
                using (Transaction ctr = database.TransactionManager.StartTransaction())
                {
                    cogopt = (CogoPoint)ctr.GetObject(objid, OpenMode.ForRead);
                    ctr.Commit();
                }
            }
            return cogopt;
        }
        /// <summary>
        /// Get a bearing between 2 Cogopoints
        /// </summary>
        /// <param name="cgpt1">First Cogopoint</param>
        /// <param name="cgpt2">Second CogoPOint</param>
        /// <returns></returns>
        public static string GetBearingFromPoints(CogoPoint cgpt1, CogoPoint cgpt2)
        {
            // Gives the quadrant bearing from the first point to the second, using only easting
            // and northing, so elevation plays no part. Coincident points give an empty string.
            string strResult = "";
            string strNS = "";
            string strEW = "";
            Point3d pt1 = new Point3d(cgpt1.Easting, cgpt1.Northing, 0);
            Point3d pt2 = new Point3d(cgpt2.Easting, cgpt2.Northing, 0);
            // dy is the change in northing and dx the change in easting, so north is +Y and east
            // is +X.
            double dy = pt2.Y - pt1.Y;
            double dx = pt2.X - pt1.X;
            //Make precautions
            if (dy == 0)
            {
                if (dx == 0)
                {
                    return strResult;
                }
                else if (dx > 0)
                {
                    // Due east and due west are written as 90 degrees from north with the east or
                    // west letter.
                    strResult = "N 90°00'00\" E";
                    return strResult;
                }
                else if (dx < 0)
                {
                    strResult = "N 90°00'00\" W";
                    return strResult;
                }
            }
            if (dx == 0)
            {
                if (dy == 0)
                {
                    return strResult;
                }
                else if (dy > 0)
                {
                    // Due north and due south carry no east or west letter.
                    strResult = "N 00°00'00\"";
                    return strResult;
                }
                else if (dy < 0)
                {
                    strResult = "S 00°00'00\"";
                    return strResult;
                }
            }
            // Both deltas are nonzero by this point, so exactly one of these four tests matches
            // and sets the quadrant letters.
            if ((dx > 0) && (dy > 0))
            {
                strNS = "N";
                strEW = "E";
            }
            if ((dx > 0) && (dy < 0))
            {
                strNS = "S";
                strEW = "E";
            }
            if ((dx < 0) && (dy < 0))
            {
                strNS = "S";
                strEW = "W";
            }
            if ((dx < 0) && (dy > 0))
            {
                strNS = "N";
                strEW = "W";
            }
            // Atan of east over north gives the angle off the north-south axis, and Abs drops its
            // sign because the letters already carry the direction. For example, dx 1 and dy 1
            // give 45°, so "N 45°00'00\" E". With dx -3 and dy -4, the angle is 36.8699°, which
            // becomes 36°52'11.6", rounded to "S 36°52'12\" W".
            double dRad = Math.Atan(dx / dy);
            double dAngle = Math.Abs(dRad * 180 / Math.PI);
            double dDeg = Math.Truncate(dAngle);
            double dMin = (60 * (dAngle - dDeg));
            double dMin0 = Math.Truncate(dMin);
            // Seconds are rounded rather than truncated, so they can reach 60. The two carries
            // below push that into minutes and then into degrees. For example, 10.99999° gives 59'
            // and 60", which becomes 60' and then 11°00'00".
            double sec = Math.Round(60 * (dMin - dMin0));
            if (sec == 60)
            {
                dMin0 += 1;
                sec = 0;
            }
            if (dMin0 == 60)
            {
                dDeg += 1;
                dMin0 = 0;
            }
            // Degrees are printed without padding, while minutes and seconds are always two
            // digits.
            strResult = strNS + " " + dDeg.ToString() + "°" + string.Format("{0:00}", dMin0) + "'" +
                        string.Format("{0:00}", sec) + "\" " + strEW;
            return strResult;
        }
        /// <summary>
        /// Plane distance from easting and northing only, so a difference in elevation does not
        /// lengthen the result.
        /// </summary>
        public static double GetDistance2D(CogoPoint cgpt1, CogoPoint cgpt2)
        {
            double dx = cgpt2.Easting - cgpt1.Easting;
            double dy = cgpt2.Northing - cgpt1.Northing;
            return Math.Sqrt(dx * dx + dy * dy);
        }

        /// <summary>
        /// Get 2D distance
        /// </summary>
        /// <param name="ptCurrent"></param>
        /// <param name="ptTemp"></param>
        /// <returns></returns>
        public static double Get2dDistance(Point3d ptCurrent, Point3d ptTemp)
        {
            // Uses only X and Y, so the Z values of both points are ignored.
            return Math.Sqrt(Math.Pow(ptTemp.X - ptCurrent.X, 2)
                + Math.Pow(ptTemp.Y - ptCurrent.Y, 2));

        }

        /// <summary>
        /// get Point number from point number range
        /// </summary>
        /// <param name="strPointRange"></param>
        /// <returns></returns>
        public static ArrayList GetPointsFromRange(string strPointRange)
        {
            // Splits the text on commas. Each piece is either one point name or a range of the
            // form letters+number-letters+number. The result holds the PointNumber of each point
            // found, in input order. Names with no matching point add nothing. For example,
            // "A1-A3,B7" looks up A1, A2, A3 and then B7.
            Database db = AcApp.DocumentManager.MdiActiveDocument.Database;
            CivilDocument civildoc = CivilApplication.ActiveDocument;
            ArrayList intPointNumbers = new ArrayList();
            char[] chrSeperators = { ',' };
            // Pieces are not trimmed, so a space around a name or range end makes it fail to match
            // or fail to parse.
            string[] strTokenCommas = strPointRange.Split(chrSeperators);
            for (int i = 0; i < strTokenCommas.GetLength(0); i++)
            {
                if (strTokenCommas[i].Contains("-"))
                {
                    char[] chrSeperators1 = { '-' };
                    // Only the first two dash-separated parts are used as the range ends.
                    string[] strTokenDash = strTokenCommas[i].Split(chrSeperators1);
                    string strFirst = strTokenDash[0];
                    string strSecond = strTokenDash[1];
                    // Both groups are optional, so the match always starts at position 0. "A12"
                    // gives Alpha "A" and Numeric "12". An end with no leading digits after its
                    // letters gives an empty Numeric, and Convert.ToUInt32 then throws
                    // FormatException.
                    Regex rex = new Regex(@"(?<Alpha>[a-zA-Z]*)(?<Numeric>[0-9]*)");
                    Match mat = rex.Match(strFirst);
                    string strFirstLetter = mat.Groups["Alpha"].Value;
                    uint iFirstNumber = Convert.ToUInt32(mat.Groups["Numeric"].Value);
                    Match mat1 = rex.Match(strSecond);
                    string strSecondLetter = mat1.Groups["Alpha"].Value;
                    uint iSecondNumber = Convert.ToUInt32(mat1.Groups["Numeric"].Value);
                    // Ranges whose ends have different letter prefixes are skipped without adding
                    // anything.
                    if (strFirstLetter == strSecondLetter)
                    {
                        using (Transaction ctr = db.TransactionManager.StartTransaction())
                        {
                            ObjectIdCollection cgPointIds = civildoc.GetAllPointIds();

                            // Each number in the range rebuilds the name as prefix plus plain
                            // number, so "A01-A03" looks for A1, A2 and A3. When the first number
                            // is larger than the second, the loop does not run. Every number scans
                            // the full point list, so the cost is range length times point count.
                            for (uint j = iFirstNumber; j <= iSecondNumber; j++)
                            {
                                foreach (ObjectId cgPId in cgPointIds)
                                {
                                    CogoPoint cgpt = (CogoPoint)ctr.GetObject(cgPId, OpenMode.ForRead);

                                    // Stops at the first point with this name, so each name adds
                                    // at most one point number.
                                    if (cgpt.PointName == strFirstLetter + j.ToString())
                                    {
                                        intPointNumbers.Add(cgpt.PointNumber);
                                        break;
                                    }
                                }
                            }
                            ctr.Commit();
                        }
                    }
                }
                else
                {
                    // A single name is compared with each point name exactly as written,
                    // case-sensitively.
                    using (Transaction ctr = db.TransactionManager.StartTransaction())
                    {
                        ObjectIdCollection cgPointIds = civildoc.GetAllPointIds();
                        foreach (ObjectId cgPId in cgPointIds)
                        {
                            CogoPoint cgpt = (CogoPoint)ctr.GetObject(cgPId, OpenMode.ForRead);
                            if (cgpt.PointName == strTokenCommas[i])
                            {
                                intPointNumbers.Add(cgpt.PointNumber);
                                break;
                            }
                        }
                        ctr.Commit();
                    }
                }
            }
            return intPointNumbers;
        }
        #region Imagenes AUTOCAD

        // Carga imagen desde un camino en 
        private static ImageSource LoadImage(string imagePath, int size)
        {
            // The path must be absolute, or the Uri constructor throws.
            BitmapImage bitmap = new BitmapImage();
            bitmap.BeginInit();
            bitmap.UriSource = new Uri(imagePath, UriKind.Absolute);
            // Only the width is set, so WPF scales the height to keep the image's aspect ratio.
            bitmap.DecodePixelWidth = size; // Ajusta el tamaño según sea necesario
            bitmap.EndInit();
            return bitmap;
        }

        public static BitmapImage LoadEmbeddedImage(string resourceName, int size)
        {
            // Manifest resource names are usually the default namespace plus the folder path and
            // file name, joined by dots. A name that does not match gives a null stream.
            using var stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(resourceName);

            if (stream == null)
                throw new InvalidOperationException($"Resource '{resourceName}' not found.");

            var bitmap = new BitmapImage();
            bitmap.BeginInit();
            bitmap.StreamSource = stream;
            bitmap.DecodePixelWidth = size;
            // OnLoad decodes during EndInit, which is required here because the using declaration
            // disposes the stream when the method returns.
            bitmap.CacheOption = BitmapCacheOption.OnLoad;
            bitmap.EndInit();

            return bitmap;
        }
        public static BitmapImage LoadEmbeddedIcon(string resourceName)
        {
            // Same loading as LoadEmbeddedImage, except the pixel width is not set.
            using var stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(resourceName);

            if (stream == null)
                throw new InvalidOperationException($"Resource '{resourceName}' not found.");

            var bitmap = new BitmapImage();
            bitmap.BeginInit();
            bitmap.StreamSource = stream;
            // No DecodePixelWidth → keep original size
            bitmap.CacheOption = BitmapCacheOption.OnLoad;
            bitmap.EndInit();

            return bitmap;
        }

        /// <summary>
        /// Round-trips a GDI+ bitmap through PNG bytes in memory. PNG keeps the alpha channel, so
        /// transparency carries over into the WPF image.
        /// </summary>
        public static BitmapImage ConvertToBitmapImage(System.Drawing.Bitmap bitmap)
        {
            using (MemoryStream memory = new MemoryStream())
            {
                // Save the Bitmap to a memory stream in PNG format
                bitmap.Save(memory, ImageFormat.Png);
                // Saving leaves the position at the end of the stream. It is rewound so the
                // decoder reads from the first byte.
                memory.Position = 0;

                // Create a BitmapImage from the memory stream
                BitmapImage bitmapImage = new BitmapImage();
                bitmapImage.BeginInit();
                bitmapImage.StreamSource = memory;
                bitmapImage.CacheOption = BitmapCacheOption.OnLoad; // Avoids locking the file
                // OnLoad decodes here while the memory stream is still open, since the using block
                // disposes it on return.
                bitmapImage.EndInit();

                return bitmapImage;
            }
        }
        /// <summary>
        /// Setting both pixel height and width decodes to exactly that size, stretching the image
        /// if the aspect ratio differs.
        /// </summary>
        public static BitmapImage LoadImage(string imageName, int Height, int Width)
        {

            BitmapImage isource = new BitmapImage();
            isource.BeginInit();
            // The resource stream is handed to the bitmap without a using block and without an
            // OnLoad cache option, so it stays open for the bitmap to read from.
            isource.StreamSource = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream(imageName);
            isource.DecodePixelHeight = Height;
            isource.DecodePixelWidth = Width;
            isource.EndInit();
            return isource;
        }
        public static ImageSource GetEmbeddedImage(string resourceName)
        {
            var assembly = Assembly.GetExecutingAssembly();
            using (Stream stream = assembly.GetManifestResourceStream(resourceName))
            {
                // A missing resource throws a plain System.Exception here, unlike the
                // InvalidOperationException used by the other loaders.
                if (stream == null)
                    throw new System.Exception($"Resource '{resourceName}' not found.");

                // The BMP decoder only accepts BMP data. OnLoad decodes the frame while the
                // stream is still open, so it stays usable after the stream is disposed.
                var decoder = new BmpBitmapDecoder(stream, BitmapCreateOptions.PreservePixelFormat, BitmapCacheOption.OnLoad);
                // The decoded frame is itself an ImageSource, so it can be returned directly.
                return decoder.Frames[0];
            }
        }
        #endregion
        /// <summary>
        /// Get Degress of Curve
        /// </summary>
        /// <param name="arc"></param>
        /// <returns></returns>
        private static string GetDegreeOfCurve(Arc arc)
        {
            // Degree of curve by the arc definition: the central angle in degrees subtended by 100
            // units of arc. Arcs at least 100 long measure the angle between the radius to the
            // start and the radius to the point 100 along the arc. Shorter arcs divide their whole
            // central angle by length over 100; for example, a 50-long arc turning 10° gives 20°.
            double dDegCurve = 0;
            Line objline_1 = new Line(arc.Center, arc.StartPoint);
            if (arc.Length < 100)
            {
                double arcLength = arc.Length / 100;
                // The distance equals the full arc length, so this point is the arc's end point.
                Point3d arcPt = arc.GetPointAtDist(arc.Length);
                Line objline_2 = new Line(arc.Center, arcPt);
                dDegCurve = Math.Abs((objline_1.Angle - objline_2.Angle) * 180 / Math.PI / arcLength);
            }
            else
            {
                Point3d arcPt = arc.GetPointAtDist(100);
                Line objline_2 = new Line(arc.Center, arcPt);
                dDegCurve = Math.Abs((objline_1.Angle - objline_2.Angle) * 180 / Math.PI);
            }

            return DecimalToDMS(dDegCurve);
        }
        /// <summary>
        /// Get degress of cureve
        /// </summary>
        /// <param name="arc"></param>
        /// <returns></returns>
        private static string GetDegreeOfCurve(CircularArc2d arc)
        {
            // The arc length comes from the parameters of the two end points.
            double dDegCurve = 0;
            LineSegment2d objline_1 = new LineSegment2d(arc.Center, arc.StartPoint);
            double len = arc.GetLength(arc.GetParameterOf(arc.StartPoint), arc.GetParameterOf(arc.EndPoint));
            if (len < 100)
            {
                double arcLength = len / 100;
                Point2d arcPt = arc.EvaluatePoint(1);
                LineSegment2d objline_2 = new LineSegment2d(arc.Center, arcPt);
                dDegCurve = Math.Abs((objline_1.Direction.Angle - objline_2.Direction.Angle) * 180 / Math.PI / arcLength);
            }
            else
            {
                // Both branches use the point at parameter 1, and only the short branch divides by
                // len over 100.
                Point2d arcPt = arc.EvaluatePoint(1);
                LineSegment2d objline_2 = new LineSegment2d(arc.Center, arcPt);
                dDegCurve = Math.Abs((objline_1.Direction.Angle - objline_2.Direction.Angle) * 180 / Math.PI);
            }

            return DecimalToDMS(dDegCurve);
        }
        /// <summary>
        /// Get Middle Ordinate Distance
        /// </summary>
        /// <param name="arc"></param>
        /// <returns></returns>
        private static double GetMidOrdinateDistance(Arc arc)
        {
            // Middle ordinate: the distance from the chord's midpoint to the arc's midpoint. With
            // radius 10 and a 90° arc, the chord midpoint is 7.071 from the center and the arc
            // midpoint is 10, so the result is 2.929.
            Line lineChord = new Line(arc.StartPoint, arc.EndPoint);
            Point3d pt1 = lineChord.GetPointAtDist(lineChord.Length / 2);
            Point3d pt2 = arc.GetPointAtDist(arc.Length / 2);
            Line line = new Line(pt1, pt2);
            return line.Length;
        }
        private static double GetMidOrdinateDistance(CircularArc2d arc)
        {
            // The 2D end points are lifted to Z 0 so that Line.GetPointAtDist can find the chord
            // midpoint.
            Line lineChord = new Line(new Point3d(arc.StartPoint.X, arc.StartPoint.Y, 0),
                new Point3d(arc.EndPoint.X, arc.EndPoint.Y, 0));
            Point3d pt1 = lineChord.GetPointAtDist(lineChord.Length / 2);
            Point2d pt2 = arc.EvaluatePoint(0.5);
            Line line = new Line(pt1, new Point3d(pt2.X, pt2.Y, 0));
            return line.Length;
        }
        /// <summary>
        /// Straight distance between the two points in X and Y only, with Z ignored.
        /// </summary>
        private static double GetChordLength(Point3d ptStart, Point3d ptEnd)
        {
            return Math.Sqrt((ptEnd.Y - ptStart.Y) * (ptEnd.Y - ptStart.Y)
                + (ptEnd.X - ptStart.X) * (ptEnd.X - ptStart.X));
        }
        /// <summary>
        /// Convert Decimal to DMS
        /// </summary>
        /// <param name="dDegrees"></param>
        /// <returns></returns>
        private static string DecimalToDMS(double dDegrees)
        {
            // Splits decimal degrees into whole degrees, minutes and rounded seconds, with the
            // same carry as the bearing methods. For example, 12.5 gives 12°30'00".
            double dDeg = Math.Truncate(dDegrees);
            double dMin = (60 * (dDegrees - dDeg));
            double dMin0 = Math.Truncate(dMin);
            double sec = Math.Round(60 * (dMin - dMin0));
            if (sec == 60)
            {
                dMin0 += 1;
                sec = 0;
            }
            if (dMin0 == 60)
            {
                dDeg += 1;
                dMin0 = 0;
            }
            return dDeg.ToString() + "°" + string.Format("{0:00}", dMin0)
                + "'" + string.Format("{0:00}", sec) + "\"";
        }
        /// <summary>
        /// Takes an angle in radians measured counterclockwise from east, so 0 is east and π/2 is
        /// north, and returns a quadrant bearing. The exact-equality tests catch the four cardinal
        /// directions, which have fixed strings.
        /// </summary>
        private static string BearingFromAngle(double dAngle)
        {
            string strResult = "";
            string strNS = "";
            string strEW = "";
            if (dAngle == 0)
                return "N 90°00'00\" E";
            if (dAngle == Math.PI / 2)
                return "N 00°00'00\"";
            if (dAngle == Math.PI)
                return "N 90°00'00\" W";
            if (dAngle == Math.PI * 3 / 2)
                return "S 00°00'00\"";

            // Each branch reduces dAngle to a value between 0 and π/2. The later range tests all
            // need more than π/2, so at most one branch runs. For example, π/6 (30°) becomes π/3,
            // giving "N 60°00'00\" E".
            if (dAngle < Math.PI / 2)
            {
                strNS = "N";
                strEW = "E";
                dAngle = Math.PI / 2 - dAngle;
            }
            if ((dAngle > Math.PI / 2) && (dAngle < Math.PI))
            {
                strNS = "N";
                strEW = "W";
                dAngle = dAngle - Math.PI / 2;
            }
            if ((dAngle > Math.PI) && (dAngle < (Math.PI * 3 / 2)))
            {
                strNS = "S";
                strEW = "W";
                dAngle = Math.PI * 3 / 2 - dAngle;
            }
            // For example, 5π/3 (300°) lies in this range and becomes π/6, giving "S 30°00'00\"
            // E".
            if ((dAngle > Math.PI * 3 / 2) && (dAngle < 2 * Math.PI))
            {
                strNS = "S";
                strEW = "E";
                dAngle = dAngle - Math.PI * 3 / 2;
            }
            double dDegrees = Math.Abs(dAngle * 180 / Math.PI);
            double dDeg = Math.Truncate(dDegrees);
            double dMin = (60 * (dDegrees - dDeg));
            double dMin0 = Math.Truncate(dMin);
            double sec = Math.Round(60 * (dMin - dMin0));
            if (sec == 60)
            {
                dMin0 += 1;
                sec = 0;
            }
            if (dMin0 == 60)
            {
                dDeg += 1;
                dMin0 = 0;
            }
            strResult = strNS + " " + dDeg.ToString() + "°" + string.Format("{0:00}", dMin0) + "'" +
                        string.Format("{0:00}", sec) + "\" " + strEW;
            return strResult;
        }
        /// <summary>
        /// Same bearing rules as the COGO point overload, taken from X and Y, so Z is ignored.
        /// Coincident points give an empty string.
        /// </summary>
        private static string GetBearingFromPoints(Point3d pt1, Point3d pt2)
        {
            string strResult = "";
            string strNS = "";
            string strEW = "";
            double dy = pt2.Y - pt1.Y;
            double dx = pt2.X - pt1.X;
            //Make precautions
            if (dy == 0)
            {
                if (dx == 0)
                {
                    return strResult;
                }
                else if (dx > 0)
                {
                    strResult = "N 90°00'00\" E";
                    return strResult;
                }
                else if (dx < 0)
                {
                    strResult = "N 90°00'00\" W";
                    return strResult;
                }
            }
            if (dx == 0)
            {
                if (dy == 0)
                {
                    return strResult;
                }
                else if (dy > 0)
                {
                    strResult = "N 00°00'00\"";
                    return strResult;
                }
                else if (dy < 0)
                {
                    strResult = "S 00°00'00\"";
                    return strResult;
                }
            }
            if ((dx > 0) && (dy > 0))
            {
                strNS = "N";
                strEW = "E";
            }
            if ((dx > 0) && (dy < 0))
            {
                strNS = "S";
                strEW = "E";
            }
            if ((dx < 0) && (dy < 0))
            {
                strNS = "S";
                strEW = "W";
            }
            if ((dx < 0) && (dy > 0))
            {
                strNS = "N";
                strEW = "W";
            }
            // Same angle off the north-south axis as in the public overload: for dx 1 and dy 1,
            // this gives 45°.
            double dRad = Math.Atan(dx / dy);
            double dAngle = Math.Abs(dRad * 180 / Math.PI);
            double dDeg = Math.Truncate(dAngle);
            double dMin = (60 * (dAngle - dDeg));
            double dMin0 = Math.Truncate(dMin);
            double sec = Math.Round(60 * (dMin - dMin0));
            if (sec == 60)
            {
                dMin0 += 1;
                sec = 0;
            }
            if (dMin0 == 60)
            {
                dDeg += 1;
                dMin0 = 0;
            }
            strResult = strNS + " " + dDeg.ToString() + "°" + string.Format("{0:00}", dMin0) + "'" +
                        string.Format("{0:00}", sec) + "\" " + strEW;
            return strResult;
        }
        /// <summary>
        /// Prompts for a polyline and returns its id. It returns ObjectId.Null when the prompt is
        /// cancelled or the polyline is open.
        /// </summary>
        public static ObjectId SelectIslandBoundary(Editor ed)
        {
            PromptEntityOptions opts = new PromptEntityOptions("\nSelect closed polyline for island boundary: ");
            opts.SetRejectMessage("\nMust be a polyline.");
            // The true argument requires an exact class match, so only lightweight polylines can
            // be picked, not 2D or 3D polylines.
            opts.AddAllowedClass(typeof(Polyline), true);
            PromptEntityResult r = ed.GetEntity(opts);

            if (r.Status != PromptStatus.OK) return ObjectId.Null;
            // The transaction is started on the picked object's own database, not on a database
            // looked up from the document manager.
            using (Transaction tr = r.ObjectId.Database.TransactionManager.StartTransaction())
            {
                // Only the Closed flag is checked. A polyline whose last vertex lies on its first
                // but is not flagged closed is rejected.
                if (tr.GetObject(r.ObjectId, OpenMode.ForRead) is Polyline pl && !pl.Closed)
                {
                    ed.WriteMessage("\n**** Error: Polyline must be closed! ****");
                    tr.Commit();
                    return ObjectId.Null;
                }
                tr.Commit();
            }
            return r.ObjectId;
        }
    }
}
