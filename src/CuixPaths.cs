using System.IO;

namespace VelveLor
{
    /// <summary>
    /// Where the add-in's partial customization file is: IXVEVEL.cuix, shipped beside VelveLor.dll.
    /// </summary>
    internal static class CuixPaths
    {
        public static string Resolve()
        {
            return Path.Combine(Path.GetDirectoryName(typeof(CuixPaths).Assembly.Location), "IXVEVEL.cuix");
        }
    }
}
