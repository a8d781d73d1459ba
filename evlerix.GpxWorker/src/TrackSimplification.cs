using System;
using System.Collections.Generic;

namespace evlerix.GpxWorker
{
    /// <summary>
    /// Douglas–Peucker reduction over the planar X and Y of GpxPoint. Tolerance is in the same
    /// units as X and Y.
    /// </summary>
    public class TrackSimplification
    {
        /// <summary>
        /// Simplifies the the track 
        /// </summary>        
        /// <param name="Points">The points.</param>
        /// <param name="Tolerance">The tolerance.</param>
        /// <returns>list of indexes</returns>
        public static List<GpxPoint> DouglasPeuckerReduction(List<GpxPoint> Points, double Tolerance)
        {

            #region Check for valid data

            // Fewer than three points cannot be reduced, so the input list itself is returned, not
            // a copy.
            if (Points == null || Points.Count < 3)
                return Points;

            #endregion

            Int32 firstPoint = 0;
            Int32 lastPoint = Points.Count - 1;
            List<int> pointIndexsToKeep = new List<int>();

            //Add the first and last index to the keepers
            pointIndexsToKeep.Add(firstPoint);
            pointIndexsToKeep.Add(lastPoint);

            // Steps back from identical end points, since two equal line ends would make the base
            // zero in PerpendicularDistance. The original last index stays in the keep list.
            while (lastPoint > firstPoint && Points[firstPoint].Equals(Points[lastPoint]))
            {
                lastPoint--;
            }

            DouglasPeuckerReduction(Points, firstPoint, lastPoint,
            Tolerance, ref pointIndexsToKeep);

            List<GpxPoint> returnPoints = new List<GpxPoint>();
            pointIndexsToKeep.Sort();
            foreach (int index in pointIndexsToKeep)
            {
                returnPoints.Add(Points[index]);
            }

            return returnPoints;
        }

        private static void DouglasPeuckerReduction(List<GpxPoint>
        points, Int32 firstPoint, Int32 lastPoint, Double
        tolerance, ref List<Int32> pointIndexsToKeep)
        {
            Double maxDistance = 0;
            Int32 indexFarthest = 0;

            // The range excludes lastPoint but includes firstPoint, whose distance to its own line
            // is 0.
            for (Int32 index = firstPoint; index < lastPoint; index++)
            {
                double distance = PerpendicularDistance(
                points[firstPoint], points[lastPoint], points[index]);
                if (distance > maxDistance)
                {
                    maxDistance = distance;
                    indexFarthest = index;
                }
            }

            // A farthest index of 0 is treated as "nothing found", because with only zero
            // distances it keeps its initial value.
            if (maxDistance > tolerance && indexFarthest != 0)
            {
                //Add the largest point that exceeds the tolerance
                pointIndexsToKeep.Add(indexFarthest);

                DouglasPeuckerReduction(points, firstPoint,
                indexFarthest, tolerance, ref pointIndexsToKeep);
                DouglasPeuckerReduction(points, indexFarthest,
                lastPoint, tolerance, ref pointIndexsToKeep);
            }
        }

        /// <summary>
        /// The distance of a point from a line made from point1 and point2.
        /// </summary>
        /// <param name="Point1">Line Point 1</param>
        /// <param name="Point2">Line Point 2</param>
        /// <param name="Point">Point to check against line</param>
        /// <returns>Double</returns>
        public static Double PerpendicularDistance(GpxPoint Point1, GpxPoint Point2, GpxPoint Point)
        {
            //Area = |(1/2)(x1y2 + x2y3 + x3y1 - x2y1 - x3y2 - x1y3)|   *Area of triangle
            //Base = v((x1-x2)²+(x1-x2)²)                               *Base of Triangle*
            //Area = .5*Base*H                                          *Solve for height
            //Height = Area/.5/Base
            double area = Math.Abs(.5 * (Point1.X * Point2.Y + Point2.X * Point.Y + Point.X * Point1.Y - Point2.X * Point1.Y - Point.X * Point2.Y - Point1.X * Point.Y));
            double bottom = Math.Sqrt(Math.Pow(Point1.X - Point2.X, 2) + Math.Pow(Point1.Y - Point2.Y, 2));

            // Height is twice the triangle area over the base. For example, a line (0,0)-(4,0)
            // with point (2,3) gives area 6 and base 4, so height 3; a zero base gives NaN or
            // infinity.
            double height = area / bottom * 2;

            return height;
        }
    }
}
