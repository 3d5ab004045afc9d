using System;
using System.Windows;

namespace BrileLia
{
    public static class Trigonometry
    {
        const double _d2r=Math.PI/180;
        /// <summary>
        /// The float overloads multiply by these single-precision factors, so they round more than
        /// the double versions.
        /// </summary>
        const float _d2rf=(float)(Math.PI/180f);
        const double _r2d=180/Math.PI;
        const float _r2df=(float)(180/Math.PI);

        public static float Radians(float deg)
        {
            return deg * _d2rf;
        }
        public static double Radians(double deg)
        {
            return deg * _d2r;
        }

        public static float Degrees(float rad)
        {
            return rad * _r2df;
        }
        public static double Degrees(double rad)
        {
            return rad * _r2d;
        }

        /// <summary>
        /// Returns the Point that forms the midpoint between supplied parameters
        /// </summary>
        /// <param name="p1">First Of Pair Points</param>
        /// <param name="p2">Second of Pair Points</param>
        /// <returns>The Midpoint</returns>
        public static Point MidPoint(Point p1, Point p2)
        {
            return new Point((p1.X + p2.X) * 0.5, (p1.Y + p2.Y) * 0.5);
        }

        public static double GoldenRatio = (1d + Math.Sqrt(5d)) * 0.5;

        /// <summary>
        /// Computed once from GoldenRatio when the type is initialised.
        /// </summary>
        static readonly double _goldenSectionFactor = GoldenRatio - 1.0;

        /// <summary>
        /// Returns bigger section and stores smaller in out.
        /// </summary>
        /// <param name="value">Input interval value</param>
        /// <param name="b">Output smaller interval value</param>
        /// <returns></returns>
        public static double SectioAurea(double value, out double b)
        {
            double a;
            // The larger part is value times (GoldenRatio - 1), about 0.618. For value 100, the
            // larger part is about 61.8 and b is about 38.2.
            a = value * _goldenSectionFactor;
            b = value - a;
            return a;
        }
        public static Rect GoldenRect(double x, double y, double size, bool portrait=false)
        {
            // Width is always size. Landscape height is size / GoldenRatio, so 100 gives about
            // 61.8. Portrait height is size * GoldenRatio, about 161.8. A negative size makes Rect
            // throw.
            return new Rect(x, y, size, portrait ? size * GoldenRatio : size / GoldenRatio);
        }
        public static Rect GoldenRect(Point p, double size, bool portrait = false)
        {
            return new Rect(p, new Size(size, portrait ? size * GoldenRatio : size /GoldenRatio));
        }
    }
}
