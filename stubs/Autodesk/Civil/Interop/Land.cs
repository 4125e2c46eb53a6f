// Stand-in of the host's API (Civil 3D COM, Autodesk.AECC.Interop.Land): the COM faces of Civil objects that the
// add-in reaches through AcadObject. In the stand-in the Civil object itself is its COM object: FeatureLine (so
// SurveyFigure) is an IAeccLandFeatureLine, doing the work on itself.
namespace Autodesk.AECC.Interop.Land
{
    public enum AeccLandFeatureLinePointType
    {
        aeccLandFeatureLinePointPI = 1,
        aeccLandFeatureLinePointElevation = 2,
        aeccLandFeatureLinePointAll = 3
    }

    /// <summary>COM feature line.</summary>
    public partial interface IAeccLandFeatureLine
    {
        /// <summary>The points of the given kind as a flat double[] of x, y, z values.</summary>
        object GetPoints(AeccLandFeatureLinePointType type);
        /// <summary>Sets the elevation of the point at the plan position of the given x, y, z array to its z.</summary>
        void SetPointElevation(object point);
    }
}
