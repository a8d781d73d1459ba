/*
 * Reads journal rows through the generated _Journal data layer. The id constructor loads one row
 * by key. listJournals fills this object with the Id, Title, StartDate and EndDate of every row
 * and returns its DefaultView, sorted by the column given, or by StartDate ascending by default.
 */
using System.Data;
using MyGeneration.dOOdads;
using Tracker.DataLayer;

namespace Tracker.BusinessLayer
{
    public class Journal : _Journal
    {
        public Journal(int id)
        {
            // Load an entity
            this.LoadByPrimaryKey(id);
        }

        public Journal()
        {
        }

        public DataView listJournals()
        {
            return listJournals("StartDate", true);
        }

        public DataView listJournals(string orderByColumnname, bool orderAscending)
        {
            this.Query.ResultColumnsClear();
            this.Query.AddResultColumn("Id");
            this.Query.AddResultColumn("Title");
            this.Query.AddResultColumn("StartDate");
            this.Query.AddResultColumn("EndDate");

            // An empty column name skips sorting, so rows come back in whatever order the query
            // gives them.
            if (orderByColumnname != string.Empty)
                this.Query.AddOrderBy(orderByColumnname, orderAscending == true ? WhereParameter.Dir.ASC : WhereParameter.Dir.DESC);

            this.Query.Load();
            return this.DefaultView;
        }
    }
}
