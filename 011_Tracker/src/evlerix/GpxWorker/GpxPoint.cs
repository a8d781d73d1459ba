namespace evlerix.GpxWorker
{
    /// <summary>
    /// A point to draw on a map
    /// </summary>
    public class GpxPoint
    {
        /// <summary>
        /// X-ordinate
        /// </summary>
        private double _x;

        /// <summary>
        /// Y-ordinate
        /// </summary>
        private double _y;

        /// <summary>
        /// Standard constructor
        /// </summary>
        /// <param name="X">X-ordinate</param>
        /// <param name="Y">Y-ordinate</param>
        public GpxPoint(double X, double Y)
        {
            // A plain value holder. X and Y stay writable after construction through their
            // properties.
            _x = X;
            _y = Y;
        }

        /// <summary>
        /// Checks whether two points are equal
        /// </summary>
        /// <param name="obj">GpxPoint</param>
        /// <returns>true or false</returns>
        public override bool Equals(object obj)
        {
            // Any object that is not a GpxPoint, null included, returns false.
            if (obj is GpxPoint)
            {
                GpxPoint p = (GpxPoint)obj;
                // The doubles are compared exactly, so two points that differ only by rounding
                // count as unequal.
                return (_x == p._x) && (_y == p._y);
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Return X-ordinate
        /// </summary>
        /// <returns>X-ordinate</returns>
        public double X
        {
            get { return _x; }
            set { _x = value; }
        }

        /// <summary>
        /// Return Y-ordinate
        /// </summary>
        /// <returns>Y-ordinate</returns>
        public double Y
        {
            get { return _y; }
            set { _y = value; }
        }
    }
}
