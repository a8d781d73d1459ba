/*
 * Angle holds one degree value and compares, equates and hashes by that value alone, giving
 * radians on demand. GeodeticCalculator's two public methods each run the same private iterative
 * solve, which yields metres and an initial course together. CalculateDistance keeps the metres,
 * as kilometres, and drops the course; CalculateCourse keeps only the course. No state is shared
 * between calls beyond the fixed ellipsoid, so getting both values for one pair of points costs
 * two full solves.
 */
using System;

namespace evlerix.GpxWorker
{
    /// <summary>
    /// An angle in degrees.
    /// </summary>
    [Serializable]
    public struct Angle : IComparable<Angle>
    {
        /// <summary>
        /// default(Angle) also holds 0 degrees, so it equals Zero.
        /// </summary>
        public static readonly Angle Zero = new Angle(0);

        private readonly double mDegrees;

        public Angle(double degrees)
        {
            mDegrees = degrees;
        }

        public double Degrees
        {
            get { return mDegrees; }
        }

        public double Radians
        {
            get { return mDegrees * Math.PI / 180.0; }
        }

        /// <summary>
        /// Abs only drops the sign and does not wrap, so -370 becomes 370, not 10.
        /// </summary>
        public Angle Abs()
        {
            return new Angle(Math.Abs(mDegrees));
        }

        public int CompareTo(Angle other)
        {
            return mDegrees.CompareTo(other.mDegrees);
        }

        public static bool operator <(Angle a, Angle b) { return a.mDegrees < b.mDegrees; }
        public static bool operator >(Angle a, Angle b) { return a.mDegrees > b.mDegrees; }
        public static bool operator <=(Angle a, Angle b) { return a.mDegrees <= b.mDegrees; }
        public static bool operator >=(Angle a, Angle b) { return a.mDegrees >= b.mDegrees; }
        /// <summary>
        /// Equality is exact double equality with no tolerance, so 0 and 360 are unequal though
        /// they point the same way.
        /// </summary>
        public static bool operator ==(Angle a, Angle b) { return a.mDegrees == b.mDegrees; }
        public static bool operator !=(Angle a, Angle b) { return a.mDegrees != b.mDegrees; }

        public override bool Equals(object obj)
        {
            return obj is Angle && ((Angle)obj).mDegrees == mDegrees;
        }

        public override int GetHashCode()
        {
            return mDegrees.GetHashCode();
        }

        public override string ToString()
        {
            return mDegrees.ToString();
        }
    }

    /// <summary>
    /// Distance and course between two points on the WGS84 ellipsoid (Vincenty's inverse
    /// formula). Distances are in kilometres, so a distance over hours gives km/h; courses are
    /// in degrees clockwise from north, 0 to 360.
    /// </summary>
    public class GeodeticCalculator
    {
        private readonly Ellipsoid ellipsoid = Ellipsoid.WGS84;

        public double CalculateDistance(double lat1, double lon1, double lat2, double lon2)
        {
            double course;
            // Inverse returns metres, so dividing by 1000 gives kilometres.
            return Inverse(lat1, lon1, lat2, lon2, out course) / 1000.0;
        }

        public double CalculateCourse(double lat1, double lon1, double lat2, double lon2)
        {
            double course;
            Inverse(lat1, lon1, lat2, lon2, out course);
            return course;
        }

        /// <summary>
        /// The distance in metres and the initial course in degrees.
        /// </summary>
        private double Inverse(double lat1, double lon1, double lat2, double lon2, out double course)
        {
            GlobalCoordinates start = new GlobalCoordinates(new Angle(lat1), new Angle(lon1));
            GlobalCoordinates end = new GlobalCoordinates(new Angle(lat2), new Angle(lon2));
            double a = ellipsoid.SemiMajorAxis, b = ellipsoid.SemiMinorAxis, f = ellipsoid.Flattening;
            // L is the plain difference of the longitudes and is not wrapped; sine and cosine are
            // periodic, so a difference such as 179 to -179 still works out.
            double L = end.Longitude.Radians - start.Longitude.Radians;
            // U1 and U2 are the reduced latitudes on the auxiliary sphere that Vincenty's method
            // works on.
            double U1 = Math.Atan((1 - f) * Math.Tan(start.Latitude.Radians));
            double U2 = Math.Atan((1 - f) * Math.Tan(end.Latitude.Radians));
            double sinU1 = Math.Sin(U1), cosU1 = Math.Cos(U1), sinU2 = Math.Sin(U2), cosU2 = Math.Cos(U2);

            double lambda = L, lambdaP, sinSigma, cosSigma, sigma, cosSqAlpha, cos2SigmaM, sinLambda, cosLambda;
            int iterations = 0;
            // Each pass refines lambda, the longitude difference on the auxiliary sphere. It stops
            // once lambda moves by at most 1e-12 radians or after 200 passes; in the latter case
            // the last pass's values are used as they are.
            do
            {
                sinLambda = Math.Sin(lambda);
                cosLambda = Math.Cos(lambda);
                sinSigma = Math.Sqrt((cosU2 * sinLambda) * (cosU2 * sinLambda)
                    + (cosU1 * sinU2 - sinU1 * cosU2 * cosLambda) * (cosU1 * sinU2 - sinU1 * cosU2 * cosLambda));
                if (sinSigma == 0)
                {
                    // The same point: no distance and no course.
                    course = 0;
                    return 0;
                }
                cosSigma = sinU1 * sinU2 + cosU1 * cosU2 * cosLambda;
                sigma = Math.Atan2(sinSigma, cosSigma);
                double sinAlpha = cosU1 * cosU2 * sinLambda / sinSigma;
                cosSqAlpha = 1 - sinAlpha * sinAlpha;
                // On the equator cosSqAlpha is 0 and the term drops out.
                cos2SigmaM = cosSqAlpha == 0 ? 0 : cosSigma - 2 * sinU1 * sinU2 / cosSqAlpha;
                double C = f / 16 * cosSqAlpha * (4 + f * (4 - 3 * cosSqAlpha));
                lambdaP = lambda;
                lambda = L + (1 - C) * f * sinAlpha
                    * (sigma + C * sinSigma * (cos2SigmaM + C * cosSigma * (-1 + 2 * cos2SigmaM * cos2SigmaM)));
            }
            while (Math.Abs(lambda - lambdaP) > 1e-12 && ++iterations < 200);

            // uSq and the A and B series use the final pass's cosSqAlpha and cos2SigmaM, so they
            // must follow the loop.
            double uSq = cosSqAlpha * (a * a - b * b) / (b * b);
            double A = 1 + uSq / 16384 * (4096 + uSq * (-768 + uSq * (320 - 175 * uSq)));
            double B = uSq / 1024 * (256 + uSq * (-128 + uSq * (74 - 47 * uSq)));
            double deltaSigma = B * sinSigma * (cos2SigmaM + B / 4 * (cosSigma * (-1 + 2 * cos2SigmaM * cos2SigmaM)
                - B / 6 * cos2SigmaM * (-3 + 4 * sinSigma * sinSigma) * (-3 + 4 * cos2SigmaM * cos2SigmaM)));

            // For example, from 0,0 to 0,1 the first atan2 argument is positive and the second is
            // 0, giving 90 degrees (east); going the other way gives -90.
            double bearing = Math.Atan2(cosU2 * sinLambda, cosU1 * sinU2 - sinU1 * cosU2 * cosLambda) * 180.0 / Math.PI;
            // Adding 360 before the remainder maps the atan2 range of -180 to 180 into 0 to 360,
            // so -90 becomes 270 and 45 stays 45.
            course = (bearing + 360.0) % 360.0;
            return b * A * (sigma - deltaSigma);
        }
    }
}
