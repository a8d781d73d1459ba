namespace evlerix.GpxWorker
{
	/// <summary>
	/// Plain X/Y pair with value equality.
	/// </summary>
	public class GpxPoint
	{
		private double _x;
		private double _y;

		public GpxPoint(double X, double Y)
		{
			_x = X;
			_y = Y;
		}

		#region properties
		public double X
		{
			get { return _x; }
			set { _x = value; }
		}

		public double Y
		{
			get { return _y; }
			set { _y = value; }
		}

		public override bool Equals(object obj)
		{
			if (obj is GpxPoint)
			{
				GpxPoint gpxpoint = (GpxPoint)obj;
				// Exact double comparison with no tolerance, and a NaN coordinate never equals
				// anything.
				return (_x == gpxpoint._x && _y == gpxpoint._y);
			}
			else
			{
				return false;
			}
		}

		/// <summary>
		/// Equal points give equal hash codes, so they find each other in sets and dictionaries.
		/// </summary>
		public override int GetHashCode()
		{
			return _x.GetHashCode() ^ _y.GetHashCode();
		}
		#endregion
	}
}
