/*
 * Holds one survey point: its number, northing, easting, elevation, description, name and a flag
 * named IsPC.
 */
namespace VelveLor
{
    internal class SurveyPoint
    {
        public int Number { get; set; }
        public double Northing { get; set; }
        public double Easting { get; set; }
        public double Elevation { get; set; }
        public string Description { get; set; }
        public bool IsPC { get; set; }
        public string Name { get; set; }
        /// <summary>
        /// Copies all seven arguments unchanged into the matching properties; nothing is parsed or
        /// checked.
        /// </summary>
        public SurveyPoint(int Number, double Northing, double Easting, double Elevation, string Description, bool IsPC, string Name)
        {
            this.Number = Number;
            this.Northing = Northing;
            this.Easting = Easting;
            this.Elevation = Elevation;
            this.Description = Description;
            this.IsPC = IsPC;
            this.Name = Name;
        }
    }
}
