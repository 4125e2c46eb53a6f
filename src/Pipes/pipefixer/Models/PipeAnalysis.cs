/*
 * Declares PipeAnalysis, an internal class with only an empty constructor.
 */
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;

namespace VelveLor.Pipes.pipefixer.Models
{
    class PipeAnalysis
    {
        public PipeAnalysis() {
            
        }
    }
}
