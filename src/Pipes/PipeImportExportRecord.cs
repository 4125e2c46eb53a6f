/*
 * Models one row of a pipe exchange file delimited by the | character, carrying geometry,
 * hydraulic and part data for a single pipe. ToStringArray emits 52 values in the same order as
 * Headers, writing numbers in invariant culture with four decimals and Slope with six.
 * FromStringArray reads a split row back by position only, so Headers, the writer and the reader
 * must change together. A row needs at least 42 fields: the six endpoint coordinates must parse or
 * the read throws, other numbers fall back to 0, and the ten part fields from index 42 on are
 * optional, so shorter rows still load.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;

namespace VelveLor.Pipes
{
    /// <summary>
    /// Represents a single pipe parsed from or to be written to a delimited file.
    /// Every numeric field uses <see cref="CultureInfo.InvariantCulture"/> for
    /// parsing and formatting so the file is culture-independent.
    /// Optional numeric fields default to 0 when empty.
    /// </summary>
    public class PipeImportExportRecord
    {
        // ------------------------------------------------------------------ //
        // Canonical column order  (must match the header row)
        // ------------------------------------------------------------------ //
        public static readonly string[] Headers =
        {
            "NetworkName", "PipeName", "Description",
            "StartX", "StartY", "StartElevation",
            "EndX",   "EndY",   "EndElevation",
            "Bearing",
            "SubEntityType", "CrossSectionalShape",
            "InnerDiameterOrWidth", "OuterDiameterOrWidth",
            "InnerHeight", "OuterHeight", "Radius",
            "Length2D", "Length3D",
            "Length2DCenterToCenter", "Length3DCenterToCenter",
            "Length2DToInsideEdge", "Length3DToInsideEdge",
            "Slope",
            "CoverOfStartPoint", "CoverOfEndpoint",
            "MinimumCover", "MaximumCover",
            "FlowRate",
            "FlowDirection", "FlowDirectionMethod",
            "JunctionLoss",
            "EnergyGradeLineDown", "EnergyGradeLineUp",
            "HydraulicGradeLineDown", "HydraulicGradeLineUp",
            "ReturnPeriod",
            "HoldOnResizeType",
            "StartStation", "EndStation",
            "StartOffset", "EndOffset",
            "PartFamilyName", "PartSizeName",
            "WallThickness", "Material", "MinimumCurveRadius",
            "ManningCoefficient", "HazenWilliamsCoefficient", "DarcyWeisbachFactor",
            "PartType", "PartSubtype"
        };

        /// <summary>
        /// Separator for the rows this record maps to; the record itself works only on field arrays
        /// that are already split.
        /// </summary>
        public const char Delimiter = '|';

        // ------------------------------------------------------------------ //
        // Known magic strings - DO NOT CHANGE without updating the consumer
        // ------------------------------------------------------------------ //

        /// <summary>"Section" = normal profile pipe; "StructureConnection" = thru-connection stub.</summary>
        public string SubEntityType { get; set; } = string.Empty;

        /// <summary>
        /// Text fields are written as they are but read back trimmed, so leading or trailing spaces
        /// do not survive a round trip.
        /// </summary>
        public string NetworkName { get; set; } = string.Empty;
        public string PipeName { get; set; } = string.Empty;
        public string Description { get; set; } = string.Empty;

        /// <summary>
        /// The six endpoint values at indices 3 to 8 are the only required numbers. FromStringArray
        /// throws a FormatException naming the field and row when any of them fails to parse.
        /// </summary>
        public double StartX { get; set; }
        public double StartY { get; set; }
        public double StartElevation { get; set; }
        public double EndX { get; set; }
        public double EndY { get; set; }
        public double EndElevation { get; set; }

        /// <summary>
        /// Bearing and every numeric field after it read as 0 when blank or unparseable, so a 0
        /// here may also mean the data was missing.
        /// </summary>
        public double Bearing { get; set; }

        /// <summary>
        /// CrossSectionalShape and the other text codes are taken as written; no field is checked
        /// against the values listed in the doc comments.
        /// </summary>
        public string CrossSectionalShape { get; set; } = string.Empty;

        /// <summary>
        /// Dimensions are written with four decimals, so 0.3048 stays 0.3048 while 0.30479 becomes
        /// 0.3048.
        /// </summary>
        public double InnerDiameterOrWidth { get; set; }
        public double OuterDiameterOrWidth { get; set; }
        public double InnerHeight { get; set; }
        public double OuterHeight { get; set; }
        public double Radius { get; set; }

        public double Length2D { get; set; }
        public double Length3D { get; set; }
        public double Length2DCenterToCenter { get; set; }
        public double Length3DCenterToCenter { get; set; }
        public double Length2DToInsideEdge { get; set; }
        public double Length3DToInsideEdge { get; set; }

        // 0.000000 for horizontal pipes - store as-is
        public double Slope { get; set; }

        /// <summary>
        /// Cover and flow values are also written with four decimals and read as optional.
        /// </summary>
        public double CoverOfStartPoint { get; set; }
        public double CoverOfEndpoint { get; set; }
        public double MinimumCover { get; set; }
        public double MaximumCover { get; set; }
        public double FlowRate { get; set; }

        /// <summary>"None" | "StartToEnd" | "EndToStart"</summary>
        public string FlowDirection { get; set; } = string.Empty;

        /// <summary>"Manual" | "Calculated"</summary>
        public string FlowDirectionMethod { get; set; } = string.Empty;

        /// <summary>
        /// JunctionLoss through HydraulicGradeLineUp sit at indices 31 to 35 and come back as 0
        /// when blank.
        /// </summary>
        public double JunctionLoss { get; set; }
        public double EnergyGradeLineDown { get; set; }
        public double EnergyGradeLineUp { get; set; }
        public double HydraulicGradeLineDown { get; set; }
        public double HydraulicGradeLineUp { get; set; }
        /// <summary>
        /// Read with int.TryParse, so a decimal value such as 10.0 fails that parse and comes back
        /// as 0.
        /// </summary>
        public int ReturnPeriod { get; set; }

        /// <summary>"None" | "Fixed" | ...
        /// </summary>
        public string HoldOnResizeType { get; set; } = string.Empty;

        /// <summary>
        /// The stations and offsets at indices 38 to 41 are the last fields a row must contain,
        /// though their values may be blank.
        /// </summary>
        public double StartStation { get; set; }
        public double EndStation { get; set; }
        public double StartOffset { get; set; }
        public double EndOffset { get; set; }

        /// <summary>
        /// The name of the pipe part family this pipe should use, e.g.
        /// "GARDERA_COMMERCIAL_PVC_SOLID_WALL_DR18" for grade 160 PVC.
        /// </summary>
        public string PartFamilyName { get; set; } = string.Empty;

        /// <summary>
        /// The symbolic size name within that family that matches the nominal
        /// diameter, e.g. "DN0025" for DN 25.0 - note the leading zeros.
        /// </summary>
        public string PartSizeName { get; set; } = string.Empty;

        // ------------------- NEW PART PROPERTIES -------------------
        /// <summary>Physical wall thickness of the selected part, e.g. 7.90 mm for grade 250 PVC.</summary>
        public double WallThickness { get; set; }

        /// <summary>Material name, e.g. "GARDERA_GRADE_160_PVC_Material".</summary>
        public string Material { get; set; } = string.Empty;

        /// <summary>Minimum horizontal curve radius.</summary>
        public double MinimumCurveRadius { get; set; }

        /// <summary>Manning's 'n' coefficient.</summary>
        public double ManningCoefficient { get; set; }

        /// <summary>Hazen-Williams 'C' coefficient.</summary>
        public double HazenWilliamsCoefficient { get; set; }

        /// <summary>Darcy-Weisbach friction factor.</summary>
        public double DarcyWeisbachFactor { get; set; }

        /// <summary>Part type tag, e.g. "PIP" or "FIT".</summary>
        public string PartType { get; set; } = string.Empty;

        /// <summary>Part sub-type tag, e.g. "BSP".</summary>
        public string PartSubtype { get; set; } = string.Empty;

        // ------------------------------------------------------------------ //
        // Formatting helpers
        // ------------------------------------------------------------------ //


        private static string Fmt(double v) => v.ToString("F4", CultureInfo.InvariantCulture);
        /// <summary>
        /// Used for Slope alone: 0.000123 keeps all its digits as 0.000123, where four decimals
        /// would give 0.0001.
        /// </summary>
        private static string Fmt6(double v) => v.ToString("F6", CultureInfo.InvariantCulture);

        // ------------------------------------------------------------------ //
        // Serialisation - record out, single line in
        // ------------------------------------------------------------------ //

        public string[] ToStringArray() => new[]
        {
            NetworkName, PipeName, Description,
            Fmt(StartX), Fmt(StartY), Fmt(StartElevation),
            Fmt(EndX), Fmt(EndY), Fmt(EndElevation),
            Fmt(Bearing), SubEntityType, CrossSectionalShape,
            Fmt(InnerDiameterOrWidth), Fmt(OuterDiameterOrWidth),
            Fmt(InnerHeight), Fmt(OuterHeight), Fmt(Radius),
            Fmt(Length2D), Fmt(Length3D),
            Fmt(Length2DCenterToCenter), Fmt(Length3DCenterToCenter),
            Fmt(Length2DToInsideEdge), Fmt(Length3DToInsideEdge),
            Fmt6(Slope),
            Fmt(CoverOfStartPoint), Fmt(CoverOfEndpoint),
            Fmt(MinimumCover), Fmt(MaximumCover), Fmt(FlowRate),
            FlowDirection, FlowDirectionMethod,
            Fmt(JunctionLoss),
            Fmt(EnergyGradeLineDown), Fmt(EnergyGradeLineUp),
            Fmt(HydraulicGradeLineDown), Fmt(HydraulicGradeLineUp),
            ReturnPeriod.ToString(CultureInfo.InvariantCulture),
            HoldOnResizeType,
            Fmt(StartStation), Fmt(EndStation),
            Fmt(StartOffset), Fmt(EndOffset),
            PartFamilyName, PartSizeName,
            Fmt(WallThickness), Material, Fmt(MinimumCurveRadius),
            Fmt(ManningCoefficient), Fmt(HazenWilliamsCoefficient), Fmt(DarcyWeisbachFactor),
            PartType,PartSubtype
        };

        /// <summary>
        /// Reads fields by fixed index in Headers order; the line parameter is used only in error
        /// messages.
        /// </summary>
        public static PipeImportExportRecord FromStringArray(string[] f, int line)
        {
            // NumberStyles.Float accepts a sign, decimal point, exponent and surrounding spaces
            // but no thousands separator, so 1,234.5 throws. A null field also throws and appears
            // with empty quotes in the message.
            double Req(string val, string name, int ln)
            {
                if (!double.TryParse(val?.Trim(), NumberStyles.Float,
                        CultureInfo.InvariantCulture, out double v))
                    throw new FormatException(
                        $"Line {ln}: invalid '{name}': '{val}'.");
                return v;
            }
            double Opt(string val)
            {
                // Blank fields become 0, and unparseable text such as n/a also becomes 0 without
                // any error.
                if (string.IsNullOrWhiteSpace(val)) return 0.0;
                return double.TryParse(val.Trim(), NumberStyles.Float,
                           CultureInfo.InvariantCulture, out double v) ? v : 0.0;
            }
            int OptInt(string val)
            {
                // The integer field uses the same fallback: blank or non-integer text yields 0.
                if (string.IsNullOrWhiteSpace(val)) return 0;
                return int.TryParse(val.Trim(), out int v) ? v : 0;
            }

            // Forty-two fields cover indices 0 to 41, ending at EndOffset. Shorter rows and a null
            // array raise InvalidDataException before any field is read, which is distinct from
            // the FormatException for a bad coordinate.
            if (f == null || f.Length < 42)
                throw new InvalidDataException(
                    $"Line {line}: expected at least 42 fields, got {(f?.Length ?? 0)}.");

            // Fields 42 to 51 are read only when present. A 45-field row fills PartFamilyName,
            // PartSizeName and WallThickness and leaves Material through PartSubtype empty or 0;
            // these tail fields also tolerate null entries.
            return new PipeImportExportRecord
            {
                NetworkName = f[0].Trim(),
                PipeName = f[1].Trim(),
                Description = f[2].Trim(),
                StartX = Req(f[3], "StartX", line),
                StartY = Req(f[4], "StartY", line),
                StartElevation = Req(f[5], "StartElevation", line),
                EndX = Req(f[6], "EndX", line),
                EndY = Req(f[7], "EndY", line),
                EndElevation = Req(f[8], "EndElevation", line),
                Bearing = Opt(f[9]),
                SubEntityType = f[10].Trim(),
                CrossSectionalShape = f[11].Trim(),
                InnerDiameterOrWidth = Opt(f[12]),
                OuterDiameterOrWidth = Opt(f[13]),
                InnerHeight = Opt(f[14]),
                OuterHeight = Opt(f[15]),
                Radius = Opt(f[16]),
                Length2D = Opt(f[17]),
                Length3D = Opt(f[18]),
                Length2DCenterToCenter = Opt(f[19]),
                Length3DCenterToCenter = Opt(f[20]),
                Length2DToInsideEdge = Opt(f[21]),
                Length3DToInsideEdge = Opt(f[22]),
                Slope = Opt(f[23]),
                CoverOfStartPoint = Opt(f[24]),
                CoverOfEndpoint = Opt(f[25]),
                MinimumCover = Opt(f[26]),
                MaximumCover = Opt(f[27]),
                FlowRate = Opt(f[28]),
                FlowDirection = f[29].Trim(),
                FlowDirectionMethod = f[30].Trim(),
                JunctionLoss = Opt(f[31]),
                EnergyGradeLineDown = Opt(f[32]),
                EnergyGradeLineUp = Opt(f[33]),
                HydraulicGradeLineDown = Opt(f[34]),
                HydraulicGradeLineUp = Opt(f[35]),
                ReturnPeriod = OptInt(f[36]),
                HoldOnResizeType = f[37].Trim(),
                StartStation = Opt(f[38]),
                EndStation = Opt(f[39]),
                StartOffset = Opt(f[40]),
                EndOffset = Opt(f[41]),
                PartFamilyName = f.Length > 42 ? f[42]?.Trim() ?? string.Empty : string.Empty,
                PartSizeName = f.Length > 43 ? f[43]?.Trim() ?? string.Empty : string.Empty,
                WallThickness = f.Length > 44 ? Opt(f[44]) : 0,
                // NEW fields appended at the end - rows that predate them fall back to defaults:
                Material = f.Length > 45 ? f[45]?.Trim() ?? string.Empty : string.Empty,
                MinimumCurveRadius = f.Length > 46 ? Opt(f[46]) : 0,
                ManningCoefficient = f.Length > 47 ? Opt(f[47]) : 0,
                HazenWilliamsCoefficient = f.Length > 48 ? Opt(f[48]) : 0,
                DarcyWeisbachFactor = f.Length > 49 ? Opt(f[49]) : 0,
                PartType = f.Length > 50 ? f[50]?.Trim() ?? string.Empty : string.Empty,
                PartSubtype = f.Length > 51 ? f[51]?.Trim() ?? string.Empty : string.Empty
            };
        }
    }
}
