using System.Collections.Generic;
using System.Xml;
using System.Xml.Xsl;

namespace evlerix.GpxWorker
{
    /// <summary>
    /// The rest of the parser: merging all tracks into one, and the loaded GPX kept as one
    /// document without the GPX namespace, so the wizard can query it with plain XPath
    /// ("/gpx/trk/trkseg/trkpt") and the "evlerix:" prefix of the program's own extensions.
    /// </summary>
    public partial class GpxXmlParser
    {
        /// <summary>
        /// Namespace of the program's GPX extensions, used when the document declares none.
        /// </summary>
        private const string evlerixNs = "http://evlerix.com/schemas/gpx/1/0";
        private XmlDocument _gpxDocument;
        private XmlNamespaceManager _gpxNamespaceManager;

        /// <summary>
        /// The loaded file names (a List&lt;string&gt;); null when nothing was loaded from a file.
        /// </summary>
        public object Filename { get; set; }

        /// <summary>
        /// The trip names taken from the loaded files (a List&lt;string&gt;).
        /// </summary>
        public object TripName { get; set; }

        /// <summary>
        /// Resolves the "evlerix" prefix in ParseGpx and SelectSingleNode; null until a GPX is loaded.
        /// </summary>
        public XmlNamespaceManager GpxXmlNamespaceManager
        {
            get { return _gpxNamespaceManager; }
        }

        public bool ContainsVideo
        {
            get { return ParseGpx("/gpx/trk/trkseg/trkpt/extensions/evlerix:video").Count > 0; }
        }

        public XmlNodeList ParseGpx(string xpath)
        {
            return _gpxDocument == null ? null : _gpxDocument.SelectNodes(xpath, _gpxNamespaceManager);
        }

        public XmlNode SelectSingleNode(string xpath)
        {
            return _gpxDocument == null ? null : _gpxDocument.SelectSingleNode(xpath, _gpxNamespaceManager);
        }

        /// <summary>
        /// Adds the tracks of a GPX 1.0 or 1.1 file to the loaded ones.
        /// </summary>
        public void Load(string filename, double currentTimeMs, bool calculateAllValues)
        {
            XmlDocument gpx = new XmlDocument();
            gpx.XmlResolver = null;
            gpx.Load(filename);
            if (gpx.DocumentElement.GetAttribute("version") != "1.1")
            {
                XslCompiledTransform xct = new XslCompiledTransform();
                XmlDocument xslDoc = new XmlDocument();
                xslDoc.LoadXml(GPX10TO11);
                xct.Load(xslDoc);
                XmlDocument converted = new XmlDocument();
                using (XmlWriter writer = converted.CreateNavigator().AppendChild())
                {
                    xct.Transform(gpx, writer);
                }
                gpx = converted;
            }
            if (Filename == null)
            {
                Filename = new List<string> { filename };
            }
            Load(gpx, currentTimeMs, calculateAllValues);
        }

        /// <summary>
        /// Adds the tracks of a GPX document to the loaded ones.
        /// </summary>
        public void Load(XmlDocument gpx, double currentTimeMs, bool calculateAllValues)
        {
            Load(gpx, calculateAllValues);
            KeepDocument();
        }

        /// <summary>
        /// Calculates distance, course, speed, bounds and times of every track anew.
        /// </summary>
        public void CalculateAllValues()
        {
            foreach (GpxTrack track in TracksGpx)
            {
                track.TotalDistance = 0;
                track.CalculateAllValues();
            }
            KeepDocument();
        }

        /// <summary>
        /// Removes each track whose points are the same as those of an earlier track.
        /// </summary>
        public void RemoveDuplicateTracks(double currentTimeMs)
        {
            if (TracksGpx == null)
            {
                return;
            }
            HashSet<string> seen = new HashSet<string>();
            for (int i = 0; i < TracksGpx.Count; i++)
            {
                if (!seen.Add(TracksGpx[i].CreateSegment(0, int.MaxValue)))
                {
                    TracksGpx.RemoveAt(i--);
                }
            }
            KeepDocument();
        }

        /// <summary>
        /// Merges the points of all tracks, in order, into one track at index 0 that keeps the
        /// first track's name.
        /// </summary>
        private void ProcessCombineAll(bool calculateAllValues)
        {
            if (TracksGpx.Count == 0)
            {
                return;
            }
            List<string> segments = new List<string>();
            foreach (GpxTrack track in TracksGpx)
            {
                foreach (XmlNode segment in track.Xml.GetElementsByTagName("trkseg"))
                {
                    segments.Add(segment.OuterXml);
                }
            }
            GpxTrack merged = new GpxTrack(segments.ToArray(), false, _isTutorial);
            merged = new GpxTrack(merged.TrackOuterXml(), TracksGpx[0].Name ?? string.Empty, _isTutorial, calculateAllValues);
            TracksGpx.Clear();
            TracksGpx.Add(merged);
        }

        private void KeepDocument()
        {
            _gpxDocument = new XmlDocument();
            _gpxDocument.LoadXml(CompleteGpx.OuterXml.Replace(" xmlns=\"" + ns + "\"", string.Empty));
            XmlNode extension = _gpxDocument.SelectSingleNode("//*[starts-with(name(), 'evlerix:')]");
            _gpxNamespaceManager = new XmlNamespaceManager(_gpxDocument.NameTable);
            _gpxNamespaceManager.AddNamespace("evlerix", extension == null ? evlerixNs : extension.NamespaceURI);
        }
    }
}
