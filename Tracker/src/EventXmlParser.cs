using System;
using evlerix.GpxWorker;
using System.Windows;
using System.Xml;
using System.Xml.XPath;
using evlerix.Tools;
using TZ4Net;

namespace Tracker
{
    /// <summary>
    /// A class that contains an XML/GPX parser for EventXml files.
    /// </summary>
    class EventXmlParser
    {
        /// <summary>
        /// Static fields hold one parse result shared process-wide. A later parse overwrites only
        /// what its file supplies.
        /// </summary>
        private static int category;
        private static string country;
        private static string tag;
        private static OlsonTimeZone timezone;

        /// <summary>
        /// Gets or sets the Event Category.
        /// </summary>
        public static int Category
        {
            get { return category; }
            set { category = value; }
        }

        /// <summary>
        /// Gets or sets the Event Country.
        /// </summary>
        public static string Country
        {
            get { return country; }
            set { country = value; }
        }

        /// <summary>
        /// Gets or sets the Event Tag.
        /// </summary>
        public static string Tag
        {
            get { return tag; }
            set { tag = value; }
        }

        /// <summary>
        /// Gets or sets the Event TimeZone.
        /// </summary>
        public static OlsonTimeZone TimeZone
        {
            get { return timezone; }
            set { timezone = value; }
        }

        /// <summary>
        /// Parses an EventXml file.
        /// </summary>
        /// <param name="filename">The filename to parse.</param>
        public static void Parse(string filename)
        {
            XmlDocument xml;
            XmlNamespaceManager xmlNsManager;

            xml = new XmlDocument();
            // With no resolver, external DTDs and entities that the file references are not
            // fetched.
            xml.XmlResolver = null;
            xml.Load(filename);

            xmlNsManager = new XmlNamespaceManager(xml.NameTable);
            xmlNsManager.AddNamespace("f", "http://evlerix.com/schemas/filtering/1/0");

            // The root element must be filtering in the given namespace. Otherwise only Category
            // changes, to -1, and Country, Tag and TimeZone keep their earlier values.
            XmlNode node = xml.SelectSingleNode("f:filtering", xmlNsManager);
            if (node != null)
            {
                if (node.Attributes["type"] != null)
                    category = Int32.Parse(node.Attributes["type"].Value);
                if (node.Attributes["country"] != null)
                    country = node.Attributes["country"].Value;
                if (node.Attributes["tag"] != null)
                    tag = node.Attributes["tag"].Value;
                // The tz child is matched without a namespace and must exist; a missing one throws
                // a NullReferenceException. The second argument folds whole hours since the start
                // of the year into -12..11: 30 hours gives (30 + 12) % 24 - 12 = 6.
                timezone = new OlsonTimeZone(node.SelectSingleNode("tz").InnerText, String.Format(System.Globalization.CultureInfo.InvariantCulture.NumberFormat, "{0:0.#}", (((int)DateTime.Now.ToUniversalTime().Subtract(new DateTime(DateTime.Now.Year, 1, 1).ToUniversalTime()).TotalHours + 12) % 24) - 12));
            }
            else
                category = -1;
        }
    }
}
