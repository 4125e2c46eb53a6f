/*
 * Holds a named line's survey points, its polyline vertices and whether it has ended.
 */
using System.Collections.Generic;

namespace VelveLor
{
    internal class Linework
    {
        public string Name { get; set; }
        public List<SurveyPoint> Points { get; set; }
        public List<PolylinePoint> Vertices { get; set; }
        public bool IsEnded { get; set; }
    }
}
