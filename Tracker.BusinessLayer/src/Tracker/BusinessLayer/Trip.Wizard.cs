using System;
using System.Data;

namespace Tracker.BusinessLayer
{
    /// <summary>
    /// The trip as the wizard works on it.
    /// </summary>
    public partial class Trip
    {
        /// <summary>
        /// The stored trip whose row the table holds.
        /// </summary>
        public Trip(DataTable trip)
        {
            this.LoadByPrimaryKey(Convert.ToInt32(trip.Rows[0]["Id"]));
        }

        /// <summary>
        /// The wizard's view of the trip: the trip itself.
        /// </summary>
        public Trip DataContext
        {
            get { return this; }
        }

        /// <summary>
        /// Whether the trip has not been stored yet.
        /// </summary>
        public bool NewTrip { get; set; }

        /// <summary>
        /// Whether the length and pace are worked out again when the trip is shown.
        /// </summary>
        public bool RecalculateLengthAndPace { get; set; }

        public bool HasChanges()
        {
            return DefaultView.Table.GetChanges() != null;
        }

        /// <summary>
        /// Stores the trip; true once it is stored.
        /// </summary>
        public bool? SaveTrip()
        {
            Save();
            NewTrip = false;
            return true;
        }

        public int GetID()
        {
            return Id;
        }
    }

    /// <summary>
    /// A map tile: its place on its level and its image.
    /// </summary>
    public class Tile
    {
        public int Level { get; set; }
        public int TileX { get; set; }
        public int TileY { get; set; }
        public System.Windows.Media.Imaging.BitmapSource Bitmap { get; set; }
    }

    public static class Tools
    {
        public static bool DoRectsOverlap(System.Windows.Rect first, System.Windows.Rect second)
        {
            return first.IntersectsWith(second);
        }
    }
}
