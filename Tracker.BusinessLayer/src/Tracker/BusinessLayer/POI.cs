/*
 * Lists POI rows through the generated _POI data layer, for one trip or for all trips, and returns
 * them as a DataView.
 */
using System.Data;
using MyGeneration.dOOdads;
using Tracker.DataLayer;

namespace Tracker.BusinessLayer
{
    class POI : _POI
    {
        public POI()
        {
            // New a record
            this.AddNew();
        }

        public POI(int id)
        {
            // Load an entity
            this.LoadByPrimaryKey(id);
        }

        public static DataView ListPOIs(int tripId)
        {
            POI poi = new POI(); 

            // A tripId of zero or below adds no filter on TNS_Id, so POIs of every trip are
            // listed.
            if (tripId > 0)
            {
                poi.Where.TNS_Id.Value = tripId;
                poi.Where.TNS_Id.Operator = WhereParameter.Operand.Equal;
            }

            poi.Query.Load();
            DataTable photos = poi.DefaultView.Table;
            poi = null;

            return photos.DefaultView;
        }
    }
}
