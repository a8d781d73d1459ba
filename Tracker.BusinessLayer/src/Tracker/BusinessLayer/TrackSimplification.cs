using System;
using System.Collections.Generic;
using System.Linq;

namespace Tracker.BusinessLayer
{
    public class TrackSimplification
    {

        /// <summary>
        /// Reduces the points of a ListOfLatLong using the DouglasPeucker method. This overload assigns zoom levels 0 to 3 to the points
        /// that are kept, each level with its own tolerance for the perpendicular distance; points without a zoom level are dropped.
        /// </summary>
        /// <param name="Points"></param>
        /// <returns></returns>
        public static ListOfLatLong DouglasPeuckerReduction(ListOfLatLong Points)
        {
            if (Points == null || Points.PointsList.Count < 3)
                return Points;

            int firstPoint = 0;
            int lastPoint = Points.PointsList.Count - 1;

            // The end points get the coarsest level so they survive every level.
            Points.PointsList[firstPoint].Zoom = 3;
            Points.PointsList[lastPoint].Zoom = 3;



            //find 2 points that are not same, and use them as first and last
            while (lastPoint > firstPoint && Points.PointsList[firstPoint].Hash == Points.PointsList[lastPoint].Hash)
            {
                lastPoint--;
            }

            // The passes run from fine to coarse tolerance and each overwrites the Zoom of the
            // points it selects. The last level that selects a point decides its value, and a
            // point no pass selects keeps -1.
            DouglasPeuckerReduction(ref Points, firstPoint, lastPoint, .0001, 0);
            DouglasPeuckerReduction(ref Points, firstPoint, lastPoint, .001, 1);
            DouglasPeuckerReduction(ref Points, firstPoint, lastPoint, .01, 2);
            DouglasPeuckerReduction(ref Points, firstPoint, lastPoint, .1, 3);
            ListOfLatLong reducedPoints = new ListOfLatLong();
            //get the ones with a zoom of 0 or greater into a new list
            foreach (LatLongZoom point in Points.PointsList)
            {
                // Only points selected by a pass, or the two end points, are copied to the result.
                if (point.Zoom >= 0)
                    reducedPoints.AddPoint(point);
            }
            return reducedPoints;
        }

        /// <summary>
        /// Reduces the points of a ListOfLatLong using the DouglasPeucker method. No zoom is available here, returns a LatLong
        /// </summary>
        /// <param name="Points"></param>
        /// <returns></returns>
        public static ListOfLatLong DouglasPeuckerReduction(ListOfLatLong Points, double Tolerance)
        {
            // Fewer than three points leave nothing to remove, so the input is returned unchanged.
            if (Points == null || Points.PointsList.Count < 3)
                return Points;

            int firstPoint = 0;
            int lastPoint = Points.PointsList.Count - 1;
            List<int> pointIndexsToKeep = new List<int>();

            //Add the first and last index to the keepers
            pointIndexsToKeep.Add(firstPoint);
            pointIndexsToKeep.Add(lastPoint);

            //find 2 points that are not same, and use them as first and last
            while (lastPoint > firstPoint && Points.PointsList[firstPoint].Hash == Points.PointsList[lastPoint].Hash)
            {
                lastPoint--;
            }

            DouglasPeuckerReduction(Points, firstPoint, lastPoint, Tolerance, ref pointIndexsToKeep);
            ListOfLatLong reducedPoints = new ListOfLatLong();
            //get the kept points, in order, into a new list
            pointIndexsToKeep.Sort();
            foreach (int pointIndex in pointIndexsToKeep)
            {
                reducedPoints.AddPoint(Points.PointsList[pointIndex]);

            }
            return reducedPoints;
        }

        /// <summary>
        /// Skips the starting and end point, add a new zoom level to all the internal points, than recursively add the greatest-area points to the
        /// list with incremented zoom level.
        /// </summary>
        /// <param name="points">All the Point</param>
        /// <param name="firstPoint">Skipped first point index</param>
        /// <param name="lastPoint">Skipped last point index</param>
        private static void DouglasPeuckerReduction(ref ListOfLatLong points, int firstPoint, int lastPoint, double tolerance, int zoom)
        {
            double maxDistance = 0;
            int indexFarthest = 0;

            // The loop includes firstPoint but excludes lastPoint; both lie on the segment and
            // give a distance of zero.
            for (int index = firstPoint; index < lastPoint; index++)
            {
                double distance = PerpendicularDistance
                    (points.PointsList[firstPoint], points.PointsList[lastPoint], points.PointsList[index]);
                if (distance > maxDistance)
                {
                    maxDistance = distance;
                    indexFarthest = index;
                }
            }

            // An index of 0 is treated as no candidate, because it is also the starting value of
            // indexFarthest.
            if (maxDistance > tolerance && indexFarthest != 0)
            {
                //Add the largest point that exceeds the tolerance
                points.PointsList[indexFarthest].Zoom = zoom;
                // Each half is handled on its own, using the selected point as a shared end point.
                DouglasPeuckerReduction(ref points, firstPoint, indexFarthest, tolerance, zoom);
                DouglasPeuckerReduction(ref points, indexFarthest, lastPoint, tolerance, zoom);
            }
        }

        private static void DouglasPeuckerReduction(ListOfLatLong points, int firstPoint, int lastPoint, double tolerance, ref List<int> pointIndexsToKeep)
        {
            double maxDistance = 0;
            int indexFarthest = 0;

            for (int index = firstPoint; index < lastPoint; index++)
            {
                double distance = PerpendicularDistance
                    (points.PointsList[firstPoint], points.PointsList[lastPoint], points.PointsList[index]);
                if (distance > maxDistance)
                {
                    maxDistance = distance;
                    indexFarthest = index;
                }
            }

            // Same split rule as the zoom version; each index above the tolerance is added exactly
            // once.
            if (maxDistance > tolerance && indexFarthest != 0)
            {
                //Add the largest point that exceeds the tolerance
                pointIndexsToKeep.Add (indexFarthest);
                DouglasPeuckerReduction(points, firstPoint, indexFarthest, tolerance, ref pointIndexsToKeep);
                DouglasPeuckerReduction(points, indexFarthest, lastPoint, tolerance, ref pointIndexsToKeep);
            }
        }

        /// <summary>
        /// Measures the distance from Point to the line through Point1 and Point2 in raw degrees,
        /// with latitude used as x and longitude as y.
        /// </summary>
        public static double PerpendicularDistance(LatLong Point1, LatLong Point2, LatLong Point)
        {
            //Area = |(1/2)(x1y2 + x2y3 + x3y1 - x2y1 - x3y2 - x1y3)| *
            double area =
                Math.Abs(.5 * (Point1.Lat * Point2.Lon + Point2.Lat * Point.Lon + Point.Lat * Point1.Lon - Point2.Lat * Point1.Lon - Point.Lat * Point2.Lon - Point1.Lat * Point.Lon));

            double bottom =
                Math.Sqrt(Math.Pow(Point1.Lat - Point2.Lat, 2) + Math.Pow(Point1.Lon - Point2.Lon, 2));

            // The height equals twice the triangle's area divided by the base. For example, points
            // (0,0) and (2,0) with (1,1) give an area of 1, a base of 2 and a height of 1. If
            // Point1 and Point2 coincide, the base is 0 and the result is NaN or infinite.
            double height = area / bottom * 2;

            return height;
        }
    }
}
