// Stand-in of the host's API (AutoCAD .NET, Autodesk.AutoCAD.Geometry): 3D transformation matrix and scale,
// written from how VelveLor and the other parts of this stand-in call them. Plain real math (4x4, row major,
// points are column vectors: p' = M * p).
using System;

namespace Autodesk.AutoCAD.Geometry
{
    public partial struct Matrix3d : IEquatable<Matrix3d>
    {
        // null means the identity (so that default(Matrix3d) is the identity as in the host).
        private readonly double[] m;

        public Matrix3d(double[] data)
        {
            if (data == null || data.Length != 16) throw new ArgumentException("A matrix needs 16 values.");
            m = (double[])data.Clone();
        }

        private static double[] Id() => new double[] { 1, 0, 0, 0, 0, 1, 0, 0, 0, 0, 1, 0, 0, 0, 0, 1 };
        private double[] Data => m ?? Id();

        public double this[int row, int column] => Data[row * 4 + column];
        public double[] ToArray() => (double[])Data.Clone();


        public static Matrix3d Displacement(Vector3d vector)
        {
            var d = Id();
            d[3] = vector.X; d[7] = vector.Y; d[11] = vector.Z;
            return new Matrix3d(d);
        }

        /// <summary>Rotation by angle (radians, right hand rule) about the axis through center.</summary>
        public static Matrix3d Rotation(double angle, Vector3d axis, Point3d center)
        {
            Vector3d u = axis.GetNormal();
            double c = Math.Cos(angle), s = Math.Sin(angle), t = 1 - c;
            double x = u.X, y = u.Y, z = u.Z;
            var r = new double[]
            {
                t * x * x + c,     t * x * y - s * z, t * x * z + s * y, 0,
                t * x * y + s * z, t * y * y + c,     t * y * z - s * x, 0,
                t * x * z - s * y, t * y * z + s * x, t * z * z + c,     0,
                0, 0, 0, 1
            };
            var rot = new Matrix3d(r);
            return Displacement(center.GetAsVector()) * rot * Displacement(center.GetAsVector().Negate());
        }

        /// <summary>Uniform scaling about center.</summary>
        public static Matrix3d Scaling(double scaleAll, Point3d center)
        {
            var d = Id();
            d[0] = d[5] = d[10] = scaleAll;
            d[3] = center.X * (1 - scaleAll);
            d[7] = center.Y * (1 - scaleAll);
            d[11] = center.Z * (1 - scaleAll);
            return new Matrix3d(d);
        }

        /// <summary>Mirroring through a point.</summary>
        public static Matrix3d Mirroring(Point3d point) => Scaling(-1, point);

        /// <summary>Maps the coordinates of the plane whose normal is given (its arbitrary-axis system) to world.</summary>
        public static Matrix3d PlaneToWorld(Vector3d normal)
        {
            ArbitraryAxis(normal, out Vector3d ax, out Vector3d ay, out Vector3d n);
            return new Matrix3d(new double[]
            {
                ax.X, ay.X, n.X, 0,
                ax.Y, ay.Y, n.Y, 0,
                ax.Z, ay.Z, n.Z, 0,
                0, 0, 0, 1
            });
        }



        private static Matrix3d CoordSys(Point3d o, Vector3d x, Vector3d y, Vector3d z) => new Matrix3d(new double[]
        {
            x.X, y.X, z.X, o.X,
            x.Y, y.Y, z.Y, o.Y,
            x.Z, y.Z, z.Z, o.Z,
            0, 0, 0, 1
        });

        /// <summary>The host's arbitrary axis algorithm: the X and Y axes of the object coordinate system of a normal.</summary>
        internal static void ArbitraryAxis(Vector3d normal, out Vector3d xAxis, out Vector3d yAxis, out Vector3d zAxis)
        {
            zAxis = normal.GetNormal();
            const double limit = 1.0 / 64.0;
            if (Math.Abs(zAxis.X) < limit && Math.Abs(zAxis.Y) < limit)
                xAxis = Vector3d.YAxis.CrossProduct(zAxis).GetNormal();
            else
                xAxis = Vector3d.ZAxis.CrossProduct(zAxis).GetNormal();
            yAxis = zAxis.CrossProduct(xAxis).GetNormal();
        }

        public static Matrix3d operator *(Matrix3d a, Matrix3d b)
        {
            double[] x = a.Data, y = b.Data, r = new double[16];
            for (int i = 0; i < 4; i++)
                for (int j = 0; j < 4; j++)
                {
                    double s = 0;
                    for (int k = 0; k < 4; k++) s += x[i * 4 + k] * y[k * 4 + j];
                    r[i * 4 + j] = s;
                }
            return new Matrix3d(r);
        }


        public Matrix3d Inverse()
        {
            double[] a = Data;
            double[] w = new double[32];
            for (int i = 0; i < 4; i++)
                for (int j = 0; j < 4; j++)
                {
                    w[i * 8 + j] = a[i * 4 + j];
                    w[i * 8 + 4 + j] = i == j ? 1 : 0;
                }
            for (int col = 0; col < 4; col++)
            {
                int piv = col;
                for (int r = col + 1; r < 4; r++)
                    if (Math.Abs(w[r * 8 + col]) > Math.Abs(w[piv * 8 + col])) piv = r;
                if (Math.Abs(w[piv * 8 + col]) < 1e-300) throw new InvalidOperationException("The matrix is singular.");
                if (piv != col)
                    for (int k = 0; k < 8; k++) { double t = w[col * 8 + k]; w[col * 8 + k] = w[piv * 8 + k]; w[piv * 8 + k] = t; }
                double p = w[col * 8 + col];
                for (int k = 0; k < 8; k++) w[col * 8 + k] /= p;
                for (int r = 0; r < 4; r++)
                {
                    if (r == col) continue;
                    double f = w[r * 8 + col];
                    if (f == 0) continue;
                    for (int k = 0; k < 8; k++) w[r * 8 + k] -= f * w[col * 8 + k];
                }
            }
            var res = new double[16];
            for (int i = 0; i < 4; i++)
                for (int j = 0; j < 4; j++) res[i * 4 + j] = w[i * 8 + 4 + j];
            return new Matrix3d(res);
        }

        /// <summary>Determinant of the 3x3 linear part (negative for a mirroring).</summary>
        internal double Det3
        {
            get
            {
                double[] a = Data;
                return a[0] * (a[5] * a[10] - a[6] * a[9]) - a[1] * (a[4] * a[10] - a[6] * a[8]) + a[2] * (a[4] * a[9] - a[5] * a[8]);
            }
        }

        internal Point3d Apply(Point3d p)
        {
            double[] a = Data;
            double x = a[0] * p.X + a[1] * p.Y + a[2] * p.Z + a[3];
            double y = a[4] * p.X + a[5] * p.Y + a[6] * p.Z + a[7];
            double z = a[8] * p.X + a[9] * p.Y + a[10] * p.Z + a[11];
            double w = a[12] * p.X + a[13] * p.Y + a[14] * p.Z + a[15];
            if (w != 1 && w != 0) { x /= w; y /= w; z /= w; }
            return new Point3d(x, y, z);
        }

        internal Vector3d Apply(Vector3d v)
        {
            double[] a = Data;
            return new Vector3d(a[0] * v.X + a[1] * v.Y + a[2] * v.Z,
                                a[4] * v.X + a[5] * v.Y + a[6] * v.Z,
                                a[8] * v.X + a[9] * v.Y + a[10] * v.Z);
        }

        public bool Equals(Matrix3d other)
        {
            double[] a = Data, b = other.Data;
            for (int i = 0; i < 16; i++) if (a[i] != b[i]) return false;
            return true;
        }
        public override bool Equals(object obj) => obj is Matrix3d o && Equals(o);
        public override int GetHashCode()
        {
            int h = 17;
            foreach (double d in Data) h = h * 31 + d.GetHashCode();
            return h;
        }
        public static bool operator ==(Matrix3d a, Matrix3d b) => a.Equals(b);
        public static bool operator !=(Matrix3d a, Matrix3d b) => !a.Equals(b);
        public override string ToString() => "(" + string.Join(",", Data) + ")";
    }

    public partial struct Scale3d : IEquatable<Scale3d>
    {
        public Scale3d(double factor) { X = Y = Z = factor; }
        public Scale3d(double x, double y, double z) { X = x; Y = y; Z = z; }
        public double X { get; }
        public double Y { get; }
        public double Z { get; }
        public bool Equals(Scale3d other) => X == other.X && Y == other.Y && Z == other.Z;
        public override bool Equals(object obj) => obj is Scale3d s && Equals(s);
        public override int GetHashCode() => X.GetHashCode() ^ (Y.GetHashCode() * 397) ^ (Z.GetHashCode() * 7919);
        public static bool operator ==(Scale3d a, Scale3d b) => a.Equals(b);
        public static bool operator !=(Scale3d a, Scale3d b) => !a.Equals(b);
        public override string ToString() => "(" + X + "," + Y + "," + Z + ")";
    }
}
