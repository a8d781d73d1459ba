namespace Tracker
{
    #region

    using System.Collections.Generic;
    using Tracker.TrackerService;
    using System;
    using System.Xml;

    #endregion

    internal class TrackerCollection : IPagedCollection
    {
        /// <summary>
        /// Static, so the size is shared by every instance.
        /// </summary>
        private static int _pageSize = 25;

        public void SetPageSize(int size)
        {
        }

        public int GetPageSize()
        {
            return _pageSize;
        }

        public IEnumerable<XmlDocument> GetPage(int index, string searchTerm)
        {
            return null;
        }

        public int NumberOfPages()
        {
            // The field is a double, so the division keeps the fraction. For example, 51 records
            // give 2.04, rounded up to 3 pages, and 0 records give 0 pages.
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
