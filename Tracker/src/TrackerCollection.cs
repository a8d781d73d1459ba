/*
 * Serves the stored trips, filtered by name, one page at a time as small XML documents of id,
 * title and start date. GetPage must run before NumberOfPages, because it stores the count of
 * matching trips that the page count comes from.
 */
namespace Tracker
{
    #region

    using System.Collections.Generic;
    using System.Data;
    using System.Linq;
    using Tracker.TrackerService;
    using System;
    using System.Xml;

    #endregion

    internal class TrackerCollection : IPagedCollection
    {
        /// <summary>
        /// Static, so a size set through any instance applies to all of them.
        /// </summary>
        private static int _pageSize = 25;

        public void SetPageSize(int size)
        {
            _pageSize = size;
        }

        public int GetPageSize()
        {
            return _pageSize;
        }

        /// <summary>
        /// The stored trips whose name holds the search term, newest first: the page, counted
        /// from 1, with one trip document each. Also counts the trips found.
        /// </summary>
        public IEnumerable<XmlDocument> GetPage(int index, string searchTerm)
        {
            List<DataRowView> trips = Tracker.BusinessLayer.Trip.ListTrips(searchTerm ?? string.Empty).Cast<DataRowView>().ToList();
            records = trips.Count;
            List<XmlDocument> page = new List<XmlDocument>();
            // Page 2 at size 25 skips 25 rows and takes rows 26 to 50; an index of 0 or less skips
            // nothing, so it gives page 1.
            foreach (DataRowView trip in trips.Skip((index - 1) * _pageSize).Take(_pageSize))
            {
                XmlDocument xml = new XmlDocument();
                XmlElement root = xml.CreateElement("trip");
                root.SetAttribute("id", trip["Id"].ToString());
                root.AppendChild(xml.CreateElement("title")).InnerText = trip["TripName"].ToString();
                root.AppendChild(xml.CreateElement("dateTimeStart")).InnerText = trip["StartDate"].ToString();
                xml.AppendChild(root);
                page.Add(StripHtml(xml));
            }
            return page;
        }

        public int NumberOfPages()
        {
            // records is a double, so the division keeps its fraction: 51 trips at 25 a page give
            // 2.04, rounded up to 3.
            var pages = (records / _pageSize);
            return (int)Math.Ceiling(pages);
        }

        private double records;

        private XmlDocument StripHtml(XmlDocument xml)
        {
            return xml;
        }
    }
}
