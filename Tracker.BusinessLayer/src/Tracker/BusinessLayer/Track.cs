/*
 * Track rows are loaded through the data-layer base class by trip id and name, by primary key, or
 * listed as DataViews sorted by StartDate with the newest first. The name constructor joins the
 * trip and name filters with And, and adds an unsaved row when nothing matches. DeleteTracks loads
 * a trip's rows before deleting them, then saves.
 */
using System.Resources;

namespace Tracker.BusinessLayer
{
    /// <summary>
    /// Track of a trip: loaded by trip and name (added when not found), by id, or listed.
    /// </summary>
    public class Track : Tracker.DataLayer._Track
    {
        public Track(int tripId, string name)
        {
            this.Where.TripId.Value = tripId;
            this.Where.TripId.Conjuction = MyGeneration.dOOdads.WhereParameter.Conj.And;
            this.Where.TrackName.Value = name;
            this.Where.TrackName.Conjuction = MyGeneration.dOOdads.WhereParameter.Conj.And;
            Query.Load();
            // EOF after the load means no row matched; the new row gets the given name and trip id
            // but is not saved here.
            if (EOF)
            {
                this.AddNew();
                this.TrackName = name;
                this.TripId = tripId;
            }
        }

        public Track(int trackId)
        {
            this.LoadByPrimaryKey(trackId);
        }

        public Track()
        {
        }

        public static System.Data.DataView ListTracks
        {
            get
            {
                Track qryTracks = new Track();
                qryTracks.Query.AddOrderBy("StartDate", MyGeneration.dOOdads.WhereParameter.Dir.DESC);
                qryTracks.Query.Load();

                return qryTracks.DefaultView;
            }
        }


        public static System.Data.DataView TripTracks(int tripId)
        {
            Track qryTracks = new Track();
            qryTracks.Where.TripId.Value = tripId;
            qryTracks.Where.TripId.Operator = MyGeneration.dOOdads.WhereParameter.Operand.Equal;
            qryTracks.Query.AddOrderBy("StartDate", MyGeneration.dOOdads.WhereParameter.Dir.DESC);
            qryTracks.Query.Load();

            return qryTracks.DefaultView;
        }

        public static void DeleteTracks(int tripId)
        {
            Track qryTracks = new Track();
            qryTracks.Where.TripId.Value = tripId;
            qryTracks.Where.TripId.Operator = MyGeneration.dOOdads.WhereParameter.Operand.Equal;
            qryTracks.Query.Load();
            // DeleteAll acts only on the rows loaded by the tripId filter above, and Save then
            // writes those deletions.
            qryTracks.DeleteAll();
            qryTracks.Save();
        }
    }

    
}
