// Stand-in of the host's API (AutoCAD .NET, Autodesk.AutoCAD.Colors): colours by ACI index, by RGB, by layer/block.
// Written from how VelveLor and this stand-in call it.
using System;

namespace Autodesk.AutoCAD.Colors
{
    public enum ColorMethod
    {
        ByLayer = 192,
        ByBlock = 193,
        ByColor = 194,
        ByAci = 195,
        ByPen = 196,
        Foreground = 197,
        LayerOff = 198,
        LayerFrozen = 199,
        None = 200
    }

    public sealed partial class Color : IEquatable<Color>
    {
        private readonly short index;
        private readonly byte r, g, b;

        private Color(ColorMethod method, short colorIndex, byte red, byte green, byte blue)
        {
            ColorMethod = method; index = colorIndex; r = red; g = green; b = blue;
        }

        public static Color FromColorIndex(ColorMethod colorMethod, short colorIndex)
        {
            switch (colorMethod)
            {
                case ColorMethod.ByLayer: return new Color(ColorMethod.ByLayer, 256, 255, 255, 255);
                case ColorMethod.ByBlock: return new Color(ColorMethod.ByBlock, 0, 255, 255, 255);
                case ColorMethod.ByAci:
                case ColorMethod.ByPen:
                case ColorMethod.Foreground:
                    if (colorIndex == 256) return new Color(ColorMethod.ByLayer, 256, 255, 255, 255);
                    if (colorIndex == 0) return new Color(ColorMethod.ByBlock, 0, 255, 255, 255);
                    if (colorIndex < 0 || colorIndex > 256) throw new ArgumentOutOfRangeException(nameof(colorIndex));
                    var c = Aci(colorIndex);
                    return new Color(colorMethod, colorIndex, c.R, c.G, c.B);
                case ColorMethod.None: return new Color(ColorMethod.None, 257, 0, 0, 0);
                default: throw new ArgumentException("Colour method " + colorMethod + " does not take an index.");
            }
        }

        public static Color FromRgb(byte red, byte green, byte blue) => new Color(ColorMethod.ByColor, NearestAci(red, green, blue), red, green, blue);


        public ColorMethod ColorMethod { get; }
        /// <summary>The ACI index: 0 by block, 256 by layer, 1..255; for an RGB colour the nearest ACI.</summary>
        public short ColorIndex => index;
        public byte Red => r;
        public byte Green => g;
        public byte Blue => b;

        public string ColorNameForDisplay
        {
            get
            {
                switch (ColorMethod)
                {
                    case ColorMethod.ByLayer: return "BYLAYER";
                    case ColorMethod.ByBlock: return "BYBLOCK";
                    case ColorMethod.None: return "None";
                    case ColorMethod.ByColor: return r + "," + g + "," + b;
                    default:
                        switch (index)
                        {
                            case 1: return "red";
                            case 2: return "yellow";
                            case 3: return "green";
                            case 4: return "cyan";
                            case 5: return "blue";
                            case 6: return "magenta";
                            case 7: return "white";
                            default: return index.ToString();
                        }
                }
            }
        }

        public override string ToString() => ColorMethod == ColorMethod.ByColor ? r + "," + g + "," + b : ColorNameForDisplay;
        public bool Equals(Color other) => !(other is null) && ColorMethod == other.ColorMethod && index == other.index && r == other.r && g == other.g && b == other.b;
        public override bool Equals(object obj) => Equals(obj as Color);
        public override int GetHashCode() => ((int)ColorMethod << 24) ^ (index << 16) ^ (r << 8) ^ g ^ (b << 4);
        public static bool operator ==(Color a, Color b) => a is null ? b is null : a.Equals(b);
        public static bool operator !=(Color a, Color b) => !(a == b);

        /// <summary>RGB of an ACI index (the standard palette: 1-9 named, 10-249 hue rings, 250-255 greys).</summary>
        private static System.Drawing.Color Aci(int i)
        {
            switch (i)
            {
                case 1: return System.Drawing.Color.FromArgb(255, 0, 0);
                case 2: return System.Drawing.Color.FromArgb(255, 255, 0);
                case 3: return System.Drawing.Color.FromArgb(0, 255, 0);
                case 4: return System.Drawing.Color.FromArgb(0, 255, 255);
                case 5: return System.Drawing.Color.FromArgb(0, 0, 255);
                case 6: return System.Drawing.Color.FromArgb(255, 0, 255);
                case 7: return System.Drawing.Color.FromArgb(255, 255, 255);
                case 8: return System.Drawing.Color.FromArgb(128, 128, 128);
                case 9: return System.Drawing.Color.FromArgb(192, 192, 192);
            }
            if (i >= 250)
            {
                int[] greys = { 51, 91, 132, 173, 214, 255 };
                int v = greys[Math.Min(i, 255) - 250];
                return System.Drawing.Color.FromArgb(v, v, v);
            }
            double hue = (i / 10 - 1) * 15.0;
            int level = (i % 10) / 2;
            double[] values = { 255, 204, 153, 127, 76 };
            double value = values[level];
            double sat = (i % 2 == 0) ? 1.0 : 0.5;
            // HSV to RGB
            double c = value * sat, h = hue / 60.0, x = c * (1 - Math.Abs(h % 2 - 1)), m = value - c;
            double rr = 0, gg = 0, bb = 0;
            if (h < 1) { rr = c; gg = x; }
            else if (h < 2) { rr = x; gg = c; }
            else if (h < 3) { gg = c; bb = x; }
            else if (h < 4) { gg = x; bb = c; }
            else if (h < 5) { rr = x; bb = c; }
            else { rr = c; bb = x; }
            return System.Drawing.Color.FromArgb((int)Math.Round(rr + m), (int)Math.Round(gg + m), (int)Math.Round(bb + m));
        }

        private static short NearestAci(byte red, byte green, byte blue)
        {
            short best = 7;
            int bestD = int.MaxValue;
            for (short i = 1; i <= 255; i++)
            {
                var c = Aci(i);
                int d = (c.R - red) * (c.R - red) + (c.G - green) * (c.G - green) + (c.B - blue) * (c.B - blue);
                if (d < bestD) { bestD = d; best = i; }
            }
            return best;
        }
    }
}
