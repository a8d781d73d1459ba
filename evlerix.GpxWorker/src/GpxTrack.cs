/*
 * Turns GPX XML fragments into a complete GPX 1.1 document held in an XmlDocument, and can walk it
 * to derive per-point distance, course and speed. The first constructor wraps one fragment and can
 * run CalculateAllValues; the array constructor merges several fragments into one trk and runs no
 * calculation. CalculateAllValues pairs consecutive points inside each trkseg, passes each pair to
 * CalculateOnPoints, and writes the results into the earlier point's extensions element. Along the
 * way it builds up the total distance, start and end times and lat/lon bounds in fields.
 * GpxMetadata copies those fields into a metadata element once, when a constructor runs, so
 * calculation has to come before it for the metadata to hold real values. GlobalCoordinates and
 * Ellipsoid are geodetic value types, and CalculatedFields carries the result for one pair of
 * points.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml;
using System.Globalization;

namespace evlerix.GpxWorker
{
    /// <summary>
    /// Latitude and longitude kept in canonical form: the constructor and both setters call
    /// Canonicalize, so equality and ordering work on normalized angles.
    /// </summary>
    [Serializable]
    public struct GlobalCoordinates : IComparable<GlobalCoordinates>
    {
        /// <summary>
        /// Latitude is within [-90, 90] and longitude is within (-180, 180] after Canonicalize, for
        /// the inputs the wrap-around step handles.
        /// </summary>
        private Angle mLatitude;
        private Angle mLongitude;

        /// <summary>
        /// Folds latitude back over a pole and turns longitude by 180° to match. Example: lat 100,
        /// lng 10 stays at 100 after the first wrap, which is above 90, so it becomes lat 80 and
        /// lng 190; the second wrap then gives (370 % 360) - 180 = -170.
        /// </summary>
        private void Canonicalize()
        {
            double lat = mLatitude.Degrees;
            double lng = mLongitude.Degrees;
            lat = (lat + 180.0) % (180.0 + 180.0) - 180.0; // Normalize between -180 and +180
            if (lat > 90.0)
            {
                lat = 180.0 - lat;
                lng = lng + 180.0;
            }
            else if (lat < -90.0)
            {
                // Example: lat 200 first wraps to (380 % 360) - 180 = -160, which is below -90, so
                // it becomes -180 - (-160) = -20 with longitude moved by 180.
                lat = -180.0 - lat;
                lng = lng + 180.0;
            }
            lng = (lng + 180.0) % (180.0 + 180.0) - 180.0; // Normalize between -180 and +180
            // The antimeridian gets a single form, so the points -180 and +180 compare as equal in
            // Equals and CompareTo.
            if (lng == -180.0) // Change -180° into +180° to simplify
            {
                lng = 180.0;
            }
            mLatitude = new Angle(lat);
            mLongitude = new Angle(lng);
        }

        /// <summary>
        /// Creates a new instance of geodetic coordinates.
        /// </summary>
        /// <param name="latitude">Geodetic latitude</param>
        /// <param name="longitude">Geodetic longitude</param>
        public GlobalCoordinates(Angle latitude, Angle longitude)
        {
            mLatitude = latitude;
            mLongitude = longitude;
            // The normalization may change both angles, so the stored values can differ from the
            // arguments. For example, (100, 10) is stored as (80, -170).
            Canonicalize();
        }

        /// <summary>
        /// Gets or sets geodetic latitude.
        /// </summary>
        public Angle Latitude
        {
            get
            {
                return mLatitude;
            }
            // Assigning only the latitude can also change the longitude, because a latitude past a
            // pole adds 180° to the longitude during Canonicalize.
            set
            {
                mLatitude = value;
                Canonicalize();
            }
        }

        /// <summary>
        /// Gets or sets geodetic longitude.
        /// </summary>
        public Angle Longitude
        {
            get
            {
                return mLongitude;
            }
            // The value is normalized here too, so reading Longitude back can return something
            // other than what was assigned, such as 190 becoming -170.
            set
            {
                mLongitude = value;
                Canonicalize();
            }
        }

        /// <summary>
        /// Compares the current instance with another object of the same type and returns an integer that indicates whether the current instance precedes, follows, or occurs in the same position in the sort order as the other object.
        /// </summary>
        /// <param name="other">An object to compare with this instance.</param>
        /// <returns></returns>
        public int CompareTo(GlobalCoordinates other)
        {
            // Sorts by longitude first and uses latitude only to break ties. For example, (lat 50,
            // lng 4) comes before (lat 10, lng 5).
            if (mLongitude < other.mLongitude)
            {
                return -1;
            }
            else if (mLongitude > other.mLongitude)
            {
                return 1;
            }
            else if (mLatitude < other.mLatitude)
            {
                return -1;
            }
            else if (mLatitude > other.mLatitude)
            {
                return 1;
            }
            else
            {
                return 0;
            }
        }

        /// <summary>
        /// Returns the hash code for this instance.
        /// </summary>
        /// <returns>A 32-bit signed integer hash code.</returns>
        public override int GetHashCode()
        {
            // Bad hashcode. Far apart points give similar values!
            return (mLongitude.GetHashCode() * (mLatitude.GetHashCode() + 1021)) * 1000033;
        }

        /// <summary>
        /// Returns a value indicating whether this instance is equal to a specified object.
        /// </summary>
        /// <param name="obj">An object to compare to this instance.</param>
        /// <returns></returns>
        public override bool Equals(object obj)
        {
            // Compares the stored canonical angles, so coordinates built from (100, 10) and from
            // (80, -170) are equal.
            if (!(obj is GlobalCoordinates))
            {
                return false;
            }
            GlobalCoordinates other = (GlobalCoordinates)obj;
            return (mLongitude == other.mLongitude) && (mLatitude == other.mLatitude);
        }

        /// <summary>
        /// Returns the coordinates as text, e.g. latitude with N/S and longitude with E/W.
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // The sign moves into the hemisphere letter: a latitude of -20 is written as its
            // absolute value followed by 'S'. Each part ends with ';', including the last one.
            System.Text.StringBuilder builder = new System.Text.StringBuilder();
            builder.Append(mLatitude.Abs().ToString());
            builder.Append(mLatitude >= Angle.Zero ? 'N' : 'S');
            builder.Append(';');
            builder.Append(mLongitude.Abs().ToString());
            builder.Append(mLongitude >= Angle.Zero ? 'E' : 'W');
            builder.Append(';');
            return builder.ToString();
        }
    }

    /// <summary>
    /// Immutable reference ellipsoid. Instances come only from the two factory methods, which
    /// derive the semi-minor axis and whichever of flattening or inverse flattening was not
    /// supplied.
    /// </summary>
    [Serializable]
    public struct Ellipsoid
    {
        #region WGS84 variants

        /// <summary>
        /// WGS 84 ellipsoid
        /// </summary>
        public static readonly Ellipsoid WGS84 = FromAAndInverseF(6378137, 298.257223563);

        /// <summary>
        /// GRS 80 ellipsoid
        /// </summary>
        public static readonly Ellipsoid GRS80 = FromAAndInverseF(6378137, 298.257222101);
        #endregion

        /// <summary>
        /// Ellipsoid GRS 67 
        /// Used by Geodetic Reference System 1967 (GRS 67)
        /// </summary>
        public static readonly Ellipsoid GRS67 = FromAAndInverseF(6378160, 298.25);

        /// <summary>
        /// Ellipsoid ANS 
        /// No world wide datum uses this ellipsoid, but it is a real ellipsoid
        /// </summary>
        public static readonly Ellipsoid ANS = FromAAndInverseF(6378160, 298.25);

        /// <summary>
        /// Ellipsoid WGS 72
        /// </summary>
        public static readonly Ellipsoid WGS72 = FromAAndInverseF(6378135, 298.26);

        /// <summary>
        /// Ellipsoid Clarke 1858
        /// </summary>
        public static readonly Ellipsoid Clarke1858 = FromAAndInverseF(6378293.645, 294.26);

        /// <summary>
        /// Ellipsoid Clarke 1880
        /// </summary>
        public static readonly Ellipsoid Clarke1880 = FromAAndInverseF(6378249.145, 293.465);

        /// <summary>
        /// Sphere - a spherical approximation of the WGS 84 ellipsoid. 
        /// </summary>
        public static readonly Ellipsoid Sphere = FromAAndF(6371000, 0); // See http://www.answers.com/topic/earth

        #region Object members

        /// <summary>
        /// Readonly fields, set once by the private constructor.
        /// </summary>
        private readonly double mSemiMajorAxis;
        private readonly double mSemiMinorAxis;
        private readonly double mFlattening;
        private readonly double mInverseFlattening;

        /// <summary>
        /// Private, so every ellipsoid passes through FromAAndInverseF or FromAAndF, and its four
        /// values stay consistent with b = (1 - f) * a.
        /// </summary>
        private Ellipsoid(double semiMajor, double semiMinor, double flattening, double inverseFlattening)
        {
            this.mSemiMajorAxis = semiMajor;
            this.mSemiMinorAxis = semiMinor;
            this.mFlattening = flattening;
            this.mInverseFlattening = inverseFlattening;
        }

        #endregion

        #region Factory methods
        /// <summary>
        /// Creates an ellipsoid from the lengths semi major axis and the inverse flattening.
        /// </summary>
        /// <param name="semiMajor">Semi-major axis of the ellipsoid (equatorial radius) (meters)</param>
        /// <param name="inverseFlattening">The inverse flattening of the ellipsoid.</param>
        /// <returns></returns>
        public static Ellipsoid FromAAndInverseF(double semiMajor, double inverseFlattening)
        {
            // Worked example for WGS84: f = 1 / 298.257223563 ≈ 0.0033528, so b ≈ 6378137 *
            // 0.9966472 ≈ 6356752.3 m.
            double f = (1.0 / inverseFlattening);
            double b = (1 - f) * semiMajor;

            return new Ellipsoid(semiMajor, b, f, inverseFlattening);
        }

        /// <summary>
        /// Creates an ellipsoid from the lengths semi major axis and the flattening.
        /// </summary>
        /// <param name="semiMajor">Semi-major axis of the ellipsoid (equatorial radius) (meters)</param>
        /// <param name="flattening">The flattening of the ellipsoid.</param>
        /// <returns></returns>
        public static Ellipsoid FromAAndF(double semiMajor, double flattening)
        {
            // With a flattening of 0, as in Sphere, double division gives positive infinity for
            // the inverse flattening rather than throwing, and b equals a, here 6371000 m.
            double invF = 1 / flattening;
            double b = (1 - flattening) * semiMajor;

            return new Ellipsoid(semiMajor, b, flattening, invF);
        }

        #endregion

        #region Public properties
        /// <summary>
        /// Semi-major axis of ellipsoid (equatorial radius) (meters)
        /// </summary>
        public double SemiMajorAxis
        {
            get { return this.mSemiMajorAxis; }
        }

        /// <summary>
        /// Semi-minor axis of ellipsoid (polar radius) (meters)
        /// </summary>
        public double SemiMinorAxis
        {
            get { return this.mSemiMinorAxis; }
        }

        /// <summary>
        /// Dimensionless ratio f, with b = (1 - f) * a as set by the factories.
        /// </summary>
        public double Flattening
        {
            get { return this.mFlattening; }
        }

        public double InverseFlattening
        {
            get { return this.mInverseFlattening; }
        }
        #endregion
    }
    #region Inner classes
    /// <summary>
    /// Results for one pair of consecutive track points, filled in by CalculateOnPoints. Speed
    /// stays at its default 0 unless both points carry a time element, and it is expressed in
    /// Distance units per hour.
    /// </summary>
    class CalculatedFields
    {
        private double _course;
        private double _distance;
        private double _speed;

        public double Course
        {
            get { return _course; }
            set { _course = value; }
        }

        public double Distance
        {
            get { return _distance; }
            set { _distance = value; }
        }

        public double Speed
        {
            get { return _speed; }
            set { _speed = value; }
        }


    }
    #endregion

    /// <summary>
    /// Owns one XmlDocument whose root is the gpx element. Code throughout reaches that root as
    /// _xml.ChildNodes[0], which works because the loaded string has no XML declaration in front of
    /// the root.
    /// </summary>
    public class GpxTrack
    {
        /// <summary>
        /// GPX 1.1 namespace URI. Created elements use it so they match the default namespace
        /// declared on the generated root element.
        /// </summary>
        private const string ns = "http://www.topografix.com/GPX/1/1";
        /// <summary>
        /// Maps the prefix "ns" to the GPX namespace for XPath queries against _xml. It is rebuilt
        /// whenever a constructor loads a new document.
        /// </summary>
        XmlNamespaceManager nsmgr;

        #region Private fields

        private bool _isTutorial;
        /// <summary>
        /// Sum of pair distances. CalculateAllValues adds to it without resetting, so each run adds
        /// the track's distance again.
        /// </summary>
        private double _totalDistance;
        /// <summary>
        /// Start holds DateTime.MaxValue and end holds DateTime.MinValue until a parsed point time
        /// replaces them; InitLocalVariables sets these values.
        /// </summary>
        private DateTime _dtmStart;
        private DateTime _dtmEnd;
        /// <summary>
        /// Bounds start out inverted (minimum at double.MaxValue, maximum at double.MinValue) and
        /// are widened by ReadAttribute as each coordinate is read.
        /// </summary>
        private double _lonMin;
        private double _lonMax;
        private double _latMin;
        private double _latMax;

        private XmlDocument _xml;

        private string _Name;
        private string _metaDescription;
        private string _trackDescription;
        #endregion

        public double TotalDistance
        {
            get { return _totalDistance; }
            set { _totalDistance = value; }
        }

        public DateTime DateTimeStart
        {
            get { return _dtmStart; }
            set { _dtmStart = value; }
        }

        public DateTime DateTimeEnd
        {
            get { return _dtmEnd; }
            set { _dtmEnd = value; }
        }

        public double LongitudeMinimum
        {
            get { return _lonMin; }
            set { _lonMin = value; }
        }

        public double LongitudeMaximum
        {
            get { return _lonMax; }
            set { _lonMax = value; }
        }

        public double LatitudeMinimum
        {
            get { return _latMin; }
            set { _latMin = value; }
        }

        public double LatitudeMaximum
        {
            get { return _latMax; }
            set { _latMax = value; }
        }

        public XmlDocument Xml
        {
            get { return _xml; }
            set { _xml = value; }
        }

        public string Name
        {
            get { return _Name; }
            set
            {
                _Name = value;
                // GetElementsByTagName searches all descendants, so this updates the first
                // GPX-namespace name element in document order, whichever parent it sits under.
                XmlNodeList nameNodeList = _xml.GetElementsByTagName("name", ns);
                if (nameNodeList.Count > 0)
                {
                    nameNodeList[0].InnerText = _Name;
                }
                else
                {
                    XmlElement nameNode = _xml.CreateElement("name", ns);
                    nameNode.InnerText = _Name;
                    // When no name exists, it becomes the first child of the root's second child.
                    // After the constructor has put metadata first, that second child is the first
                    // element of the loaded fragment, such as a trk.
                    _xml.ChildNodes[0].ChildNodes[1].InsertBefore(nameNode, _xml.ChildNodes[0].ChildNodes[1].FirstChild);
                }
            }
        }

        public string MetaDescription
        {
            get
            {
                return _metaDescription;
            }
            set
            {
                _metaDescription = value;
                // SetMetadata only changes an existing child. This works because GpxMetadata
                // always creates a desc element.
                SetMetadata("desc", _metaDescription);
            }
        }

        /// <summary>
        /// Gets or sets the track description
        /// </summary>
        public string TrackDescription
        {
            get { return _trackDescription; }
            set
            {
                _trackDescription = value;
                // Enumerating an XmlNode yields its child nodes, so only direct children of the
                // first trk are searched, and nested desc elements are ignored.
                bool descriptionFound = false;
                // alle child nodes ophalen en kijken of de desc tag al bestaat
                foreach (XmlNode node in _xml.GetElementsByTagName("trk")[0])
                {
                    if (node.Name == "desc")
                    {
                        descriptionFound = true;
                        node.InnerText = value;
                        break;
                    }
                }

                // als de desc tag nog niet bestaat, dan maken en toevoegen
                if (!descriptionFound)
                {
                    XmlElement descNode = _xml.CreateElement("desc", ns);
                    descNode.InnerText = value;
                    // The first trk must exist; otherwise the indexer returns null and the insert
                    // throws a NullReferenceException.
                    _xml.GetElementsByTagName("trk")[0].InsertBefore(descNode, _xml.GetElementsByTagName("trk")[0].FirstChild);
                }
            }
        }

        #region Constructors
        /// <summary>
        /// Constructor for GPXFile.
        /// </summary>
        /// <param name="trackXml"></param>
        /// <param name="trackName"></param>
        /// <param name="isTutorial"></param>
        public GpxTrack(String trackXml, string trackName, bool isTutorial, bool calculateAllValues)
        {
            _isTutorial = isTutorial;
            // Removes this exact text of the default namespace declaration from the fragment, so
            // its elements take the namespace declared on the wrapper root. A declaration written
            // in any other form stays in the text.
            string strippedXml = trackXml.Replace(" xmlns=\"http://www.topografix.com/GPX/1/1\"", String.Empty);

            // Sets the sentinels before any calculation, so the first coordinate and time read
            // replace them.
            InitLocalVariables();

            // Picks one of two creator attribute values based on isTutorial.
            string creator;
            if (isTutorial)
            {
                creator = "valnerix";
            }
            else
            {
                creator = "track-n-share";
            }

            _xml = new XmlDocument();
            // The fragment can hold several top-level elements because it is wrapped in the gpx
            // root, but it must still be well-formed XML or LoadXml throws an XmlException.
            _xml.LoadXml("<gpx version=\"1.1\" creator=\"" + creator + "\" xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xmlns=\"http://www.topografix.com/GPX/1/1\" xsi:schemaLocation=\"http://www.topografix.com/GPX/1/1 http://www.topografix.com/GPX/1/1/gpx.xsd\">"
                + strippedXml + "</gpx>");

            nsmgr = new XmlNamespaceManager(_xml.NameTable);
            nsmgr.AddNamespace("ns", ns);

            // This runs before GpxMetadata so the metadata gets real bounds, distance and times.
            // Without it the metadata keeps the sentinels, for example minlat equal to
            // double.MaxValue.
            if (calculateAllValues)
            {
                CalculateAllValues();
            }

            XmlElement metadata = GpxMetadata();
            // Metadata becomes the first child of gpx. The Name setter depends on this, because it
            // treats the root's second child as the fragment's first element.
            _xml.ChildNodes[0].InsertBefore(metadata, _xml.ChildNodes[0].FirstChild);

            // With an empty name, the first element named name is read. Metadata has none, so it
            // comes from the fragment. If there is none, the indexer returns null, the catch runs,
            // and the setter inserts a name element with "new".
            if (trackName == String.Empty)
            {
                try
                {
                    _Name = _xml.GetElementsByTagName("name")[0].InnerText;
                }
                catch
                {
                    Name = "new";
                }
            }
            else
            {
                Name = trackName;
            }
        }

        /// <summary>
        /// Same as the main constructor, with the name taken from the fragment or defaulting to
        /// "new".
        /// </summary>
        public GpxTrack(string trackXml, bool isTutorial, bool calculateAllValues)
            : this(trackXml, string.Empty, isTutorial, calculateAllValues)
        {
        }

        /// <summary>
        /// Merges several fragments, each stripped of the exact default namespace text, into a
        /// single trk. CalculateAllValues is not called and no name is set here, so the metadata
        /// holds the sentinel values.
        /// </summary>
        public GpxTrack(string[] trackXmlSegments, bool keepSegments, bool isTutorial)
        {
            _isTutorial = isTutorial;
            StringBuilder mergedXml = new StringBuilder();

            for (int i = 0; i < trackXmlSegments.Length; i++)
            {
                mergedXml.Append(trackXmlSegments[i].Replace(" xmlns=\"http://www.topografix.com/GPX/1/1\"", string.Empty));
            }

            if (!keepSegments)
            {
                // <trkseg> weghalen alsof het maar 1 trk was
                int start = 0;
                // Searches for "<trkseg" from start and takes the next ">" after it as the end of
                // the tag; 7 is the length of "<trkseg". StringBuilder.Replace removes every copy
                // of that exact tag text at once. For example, each "<trkseg>" disappears in a
                // single pass.
                while (mergedXml.ToString().IndexOf("<trkseg", start) >= 0)
                {
                    int openTagStart = mergedXml.ToString().IndexOf("<trkseg", start);
                    int openTagEnd = mergedXml.ToString().IndexOf(">", openTagStart + 7);


                    // Writes the tag text being removed to the console.
                    Console.WriteLine(mergedXml.ToString().Substring(openTagStart, openTagEnd - openTagStart + 1), "");
                    mergedXml.Replace(mergedXml.ToString().Substring(openTagStart, openTagEnd - openTagStart + 1), "");

                    // Moves start only while it is still inside the shortened text, so the next
                    // IndexOf gets a valid start index.
                    if (openTagEnd + 1 < mergedXml.Length)
                    {
                        start = openTagEnd + 1;
                    }

                }

                // </trkseg> weghalen alsof het maar 1 trk was
                start = 0;
                // Same pass for closing tags, so only the points are left to be wrapped in one new
                // trkseg below.
                while (mergedXml.ToString().IndexOf("</trkseg", start) >= 0)
                {
                    int closeTagStart = mergedXml.ToString().IndexOf("</trkseg", start);
                    int closeTagEnd = mergedXml.ToString().IndexOf(">", closeTagStart + 7);

                    Console.WriteLine(mergedXml.ToString().Substring(closeTagStart, closeTagEnd - closeTagStart + 1), "");
                    mergedXml.Replace(mergedXml.ToString().Substring(closeTagStart, closeTagEnd - closeTagStart + 1), "");

                    if (closeTagEnd + 1 < mergedXml.Length)
                    {
                        start = closeTagEnd + 1;
                    }
                }
            }

            // Resets the bounds and times to their sentinels. Since no calculation follows, the
            // metadata shows these values.
            InitLocalVariables();

            _xml = new XmlDocument();
            string creator;
            if (isTutorial)
            {
                creator = "valnerix";
            }
            else
            {
                creator = "track-n-share";
            }

            if (keepSegments)
            {
                // With kept segments, the merged text goes directly inside one trk after an empty
                // desc, so the fragments are expected to be trkseg elements. The other branch puts
                // all the points in a single trkseg.
                _xml.LoadXml("<gpx version=\"1.1\" creator=\"" + creator + "\" xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xmlns=\"http://www.topografix.com/GPX/1/1\" xsi:schemaLocation=\"http://www.topografix.com/GPX/1/1 http://www.topografix.com/GPX/1/1/gpx.xsd\"><trk><desc />" + mergedXml.ToString() + "</trk></gpx>");
            }
            else
            {
                _xml.LoadXml("<gpx version=\"1.1\" creator=\"" + creator + "\" xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xmlns=\"http://www.topografix.com/GPX/1/1\" xsi:schemaLocation=\"http://www.topografix.com/GPX/1/1 http://www.topografix.com/GPX/1/1/gpx.xsd\"><trk><desc/><trkseg>" + mergedXml.ToString() + "</trkseg></trk></gpx>");
            }
            // gpx met waarden invullen
            XmlElement metadata = GpxMetadata();
            // As in the first constructor, metadata is placed before the track. It needs _xml,
            // which is created above.
            _xml.ChildNodes[0].InsertBefore(metadata, _xml.ChildNodes[0].FirstChild);

            nsmgr = new XmlNamespaceManager(_xml.NameTable);
            nsmgr.AddNamespace("ns", ns);
        }
        #endregion

        #region Public methods

        /// <summary>
        /// Changes only a direct child of the first metadata element whose name matches tagname. If
        /// there is no such child, nothing is added and the value is kept only in the field.
        /// </summary>
        private void SetMetadata(string tagname, string value)
        {
            XmlNode metaNode = _xml.GetElementsByTagName("metadata")[0];

            // alle child nodes ophalen en kijken of de metadata tag al bestaat
            foreach (XmlNode node in metaNode.ChildNodes)
            {
                if (node.Name == tagname)
                {
                    node.InnerText = value;
                    break;
                }
            }
        }

        #endregion

        #region Private methods
        /// <summary>
        /// The inverted sentinels let the first real value win both comparisons. Example: the first
        /// lat 52.1 is above double.MinValue, so it becomes the maximum, and below double.MaxValue,
        /// so it becomes the minimum. The total distance is not reset here.
        /// </summary>
        private void InitLocalVariables()
        {
            // Initialiseren
            _dtmStart = DateTime.MaxValue;
            _dtmEnd = DateTime.MinValue;
            _latMax = double.MinValue;
            _lonMax = double.MinValue;
            _latMin = double.MaxValue;
            _lonMin = double.MaxValue;
        }
        private XmlElement GpxMetadata()
        {
            CultureInfo ci = new CultureInfo("en-US");
            XmlElement xelRoot = _xml.CreateElement("metadata", ns);

            XmlElement elemTime = _xml.CreateElement("time", ns);
            xelRoot.AppendChild(elemTime);

            XmlElement elemBound = _xml.CreateElement("bounds", ns);

            XmlElement elemDescription = _xml.CreateElement("desc", ns);
            xelRoot.AppendChild(elemDescription);

            XmlElement elemExtensions = _xml.CreateElement("extensions", ns);

            XmlElement elemDistance = _xml.CreateElement("distance", ns);

            XmlElement elemDuration = _xml.CreateElement("duration", ns);

            XmlAttribute xa = _xml.CreateAttribute("minlat");
            // Formatting with en-US makes the numbers use a decimal point, for example "52.1"
            // rather than "52,1". The attributes are created without a namespace.
            xa.InnerText = _latMin.ToString(ci);
            elemBound.Attributes.Append(xa);
            xa = _xml.CreateAttribute("maxlat");
            xa.InnerText = _latMax.ToString(ci);
            elemBound.Attributes.Append(xa);
            xa = _xml.CreateAttribute("minlng");
            xa.InnerText = _lonMin.ToString(ci);
            elemBound.Attributes.Append(xa);
            xa = _xml.CreateAttribute("maxlng");
            xa.InnerText = _lonMax.ToString(ci);
            elemBound.Attributes.Append(xa);

            xa = _xml.CreateAttribute("total");
            xa.InnerText = _totalDistance.ToString(ci);
            elemDistance.Attributes.Append(xa);

            elemExtensions.AppendChild(elemDistance);

            xa = _xml.CreateAttribute("start");
            // The times are written with XmlConvert in Local mode, which gives an xsd:dateTime
            // text with the local offset.
            xa.InnerText = XmlConvert.ToString(_dtmStart, XmlDateTimeSerializationMode.Local);
            elemDuration.Attributes.Append(xa);
            xa = _xml.CreateAttribute("end");
            xa.InnerText = XmlConvert.ToString(_dtmEnd, XmlDateTimeSerializationMode.Local);
            elemDuration.Attributes.Append(xa);

            elemExtensions.AppendChild(elemDuration);

            xelRoot.AppendChild(elemExtensions);
            xelRoot.AppendChild(elemBound);

            return xelRoot;
        }

        /// <summary>
        /// Reads both points' coordinates through ReadAttribute, which also widens the bounds, and
        /// gets course and distance from GeodeticCalculator. Then it uses the first time child of
        /// each point: the first point's time can move the start earlier and the second point's
        /// time can move the end later.
        /// </summary>
        private CalculatedFields CalculateOnPoints(XmlNode trkpnt1, XmlNode trkpnt2)
        {
            CalculatedFields calculatedFields = new CalculatedFields();

            // XML culture NL(KOMMA) niet US(PUNT)
            CultureInfo ci = new CultureInfo("en-US");

            // A missing lat or lon attribute makes ReadAttribute throw a NullReferenceException,
            // which stops the whole calculation.
            double lon1 = ReadAttribute(trkpnt1, "lon");
            double lat1 = ReadAttribute(trkpnt1, "lat");
            double lon2 = ReadAttribute(trkpnt2, "lon");
            double lat2 = ReadAttribute(trkpnt2, "lat");

            GeodeticCalculator gc = new GeodeticCalculator();
            //GPXCourse
            calculatedFields.Course = gc.CalculateCourse(lat1, lon1, lat2, lon2);

            //GPXDistance
            calculatedFields.Distance = gc.CalculateDistance(lat1, lon1, lat2, lon2);

            bool trkpntTimeExists = false;
            bool trkpnt2TimeExists = false;

            XmlNode trkpntTime = _xml.CreateNode(XmlNodeType.Element, "time", ns);
            XmlNode trkpnt2Time = _xml.CreateNode(XmlNodeType.Element, "time", ns);

            DateTime dtmTime1 = DateTime.MaxValue;
            DateTime dtmTime2 = DateTime.MinValue;

            foreach (XmlNode extensionNode in trkpnt1.ChildNodes)
            {
                if (extensionNode.Name == "time")
                {
                    trkpntTime = extensionNode;
                    trkpntTimeExists = true;

                    // DateTime.Parse uses the current culture, and a time it cannot parse throws a
                    // FormatException.
                    dtmTime1 = DateTime.Parse(trkpntTime.InnerText);

                    // Over consecutive pairs, every point is the first point of one pair or the
                    // second point of another, so every time in a segment is checked against the
                    // start, the end, or both.
                    if (dtmTime1 < _dtmStart)
                    {
                        _dtmStart = dtmTime1;
                    }
                    break;
                }
            }

            //GPXSpeed
            foreach (XmlNode extensionNode in trkpnt2.ChildNodes)
            {
                if (extensionNode.Name == "time")
                {
                    trkpnt2Time = extensionNode;
                    trkpnt2TimeExists = true;

                    dtmTime2 = DateTime.Parse(trkpnt2Time.InnerText);

                    if (dtmTime2 > _dtmEnd)
                    {
                        _dtmEnd = dtmTime2;
                    }
                    break;
                }
            }

            if (trkpntTimeExists)
            {
                if (trkpnt2TimeExists)
                {

                    TimeSpan ts = dtmTime2 - dtmTime1;
                    // Converts per-second speed to per-hour speed. Example: 500 distance units
                    // over 60 s gives 500 / 60 * 3600 = 30000 per hour. Equal times make
                    // TotalSeconds 0, and double division then gives infinity, or NaN when the
                    // distance is also 0.
                    calculatedFields.Speed = calculatedFields.Distance / ts.TotalSeconds * 3600;
                }
            }
            return calculatedFields;
        }

        /// <summary>
        /// Parses the named attribute with en-US so that a decimal point is read correctly, and
        /// widens the matching lat or lon bounds as a side effect. Any other attribute name is
        /// parsed without touching the bounds.
        /// </summary>
        private double ReadAttribute(XmlNode fromNode, string attribute)
        {
            // XML culture NL(KOMMA) niet US(PUNT)
            CultureInfo ci = new CultureInfo("en-US");
            double value = Convert.ToDouble(fromNode.Attributes[attribute].InnerText, ci);

            switch (attribute)
            {
                case "lon":
                    if (value > _lonMax)
                    {
                        _lonMax = value;
                    }
                    if (value < _lonMin)
                    {
                        _lonMin = value;
                    }
                    break;
                case "lat":
                    if (value > _latMax)
                    {
                        _latMax = value;
                    }
                    if (value < _latMin)
                    {
                        _latMin = value;
                    }
                    break;
            }
            return value;
        }

        public string TrackInnerXml()
        {
            // Only the first trk in the document is used. With no trk, the indexer returns null
            // and this throws a NullReferenceException.
            return _xml.GetElementsByTagName("trk")[0].InnerXml;
        }

        public string TrackOuterXml()
        {
            return _xml.GetElementsByTagName("trk")[0].OuterXml;
        }

        public void AddTrack(string innerXml)
        {
            // The new trk goes after the metadata and all existing tracks, because it is appended
            // as the root's last child.
            XmlElement track = _xml.CreateElement("trk", ns);
            track.InnerXml = innerXml;
            _xml.ChildNodes[0].AppendChild(track);
        }


        /// <summary>
        /// Copies the trkpt elements whose index in document order, counted across every trk and
        /// trkseg, falls in [start, end). Example: start 2, end 5 copies indexes 2, 3 and 4. A
        /// range with no points gives an empty trkseg, and the result is a fragment of the kind the
        /// array constructor takes.
        /// </summary>
        public string CreateSegment(int start, int end)
        {


            StringBuilder xmlStringBuilder = new StringBuilder();
            xmlStringBuilder.Append("<trkseg>");

            XmlNodeList xmlNodeList = _xml.GetElementsByTagName("trkpt");

            int i = 0;
            foreach (XmlNode node in xmlNodeList)
            {
                if (i > start - 1 && i < end)
                {
                    xmlStringBuilder.Append(node.OuterXml);
                }
                i++;
            }

            xmlStringBuilder.Append("</trkseg>");
            return xmlStringBuilder.ToString();

        }

        /// <summary>
        /// Parses XmlTrack and sets LatMin/Max, LonMin/Max, DtmStart/End
        /// </summary>
        public void CalculateAllValues()
        {
            // trksegs uitlezen
            XmlNodeList trksegs = _xml.GetElementsByTagName("trkseg");

            // Kept across iterations so that each point can be paired with the one before it. At
            // the first point of every segment it is reset to that point, so no pair ever spans
            // two segments.
            XmlNode previousNode = null;

            CultureInfo ci = new CultureInfo("en-US");

            foreach (XmlNode childNodes in trksegs)
            {
                // Only calculate if there are more than 1 trkpt
                if (childNodes.ChildNodes.Count > 1)
                {
                    int i = 0;
                    int count = 0;
                    foreach (XmlNode childNode in childNodes.ChildNodes)
                    {
                        if (i == 0)
                        {
                            // With 5 points, count is 4. The pairs are (0,1) to (3,4), and the
                            // loop breaks after the last pair.
                            count = childNodes.ChildNodes.Count - 1;
                            // The first point is never the second point of a pair, so its direct
                            // course and speed children are removed here.
                            CorrectGpx(childNode);
                        }
                        else
                        {
                            // The earlier point of the pair gets the results. Because of that, the
                            // last point of a segment never gets computed extensions.
                            CalculatedFields CF = CalculateOnPoints(previousNode, childNode);

                            _totalDistance += CF.Distance;

                            bool courseFound = false;
                            bool speedFound = false;
                            bool distanceFound = false;

                            XmlNode courseElement = _xml.CreateNode(XmlNodeType.Element, "course", ns);
                            XmlNode speedElement = _xml.CreateNode(XmlNodeType.Element, "speed", ns);
                            XmlNode distanceElement = _xml.CreateNode(XmlNodeType.Element, "distance", ns);

                            // Removes the current point's direct course and speed children before
                            // it becomes previousNode for the next pair.
                            CorrectGpx(childNode);

                            // Looks for existing distance, course and speed elements under the
                            // previous point's extensions. Any one that is found is kept as it is
                            // and not overwritten with the new value.
                            foreach (XmlNode extensionNode in previousNode.ChildNodes)
                            {
                                if (extensionNode.Name == "extensions")
                                {
                                    foreach (XmlNode subNode in extensionNode.ChildNodes)
                                    {
                                        if (subNode.Name == "distance")
                                        {
                                            distanceElement = subNode;
                                            distanceFound = true;
                                        }
                                        if (subNode.Name == "course")
                                        {
                                            courseElement = subNode;
                                            courseFound = true;
                                        }
                                        if (subNode.Name == "speed")
                                        {
                                            speedElement = subNode;
                                            speedFound = true;
                                        }
                                    }
                                }
                            }
                            // Used as a new extensions element only when the previous point has
                            // none. Otherwise it is replaced by the existing one below.
                            XmlNode elemExtensions = _xml.CreateNode(XmlNodeType.Element, "extensions", ns);

                            foreach (XmlNode extensionNode in previousNode.ChildNodes)
                            {
                                if (extensionNode.Name == "extensions")
                                {
                                    // The existing extensions element is reused, and all its
                                    // children except course, speed and distance are removed. The
                                    // removals are collected first so the child list is not
                                    // changed while it is being enumerated.
                                    elemExtensions = extensionNode;
                                    // alle extensions tags (behalve course, distance en speed) verwijderen
                                    List<XmlNode> subNodesToDelete = new List<XmlNode>();
                                    foreach (XmlNode subNode in extensionNode.ChildNodes)
                                    {
                                        if (subNode.Name != "course" && subNode.Name != "speed" && subNode.Name != "distance")
                                        {
                                            subNodesToDelete.Add(subNode);
                                        }
                                    }
                                    foreach (XmlNode subNode in subNodesToDelete)
                                    {
                                        extensionNode.RemoveChild(subNode);
                                    }
                                }
                            }
                            // Each missing value is added in en-US number format. For example, a
                            // distance of 12.5 is written as "12.5".
                            if (!distanceFound)
                            {
                                elemExtensions.AppendChild(distanceElement);
                                distanceElement.InnerText = CF.Distance.ToString(ci);
                            }
                            if (!courseFound)
                            {
                                elemExtensions.AppendChild(courseElement);
                                courseElement.InnerText = CF.Course.ToString(ci);
                            }
                            if (!speedFound)
                            {
                                elemExtensions.AppendChild(speedElement);
                                speedElement.InnerText = CF.Speed.ToString(ci);
                            }

                            // If extensions was already a child of the point, AppendChild moves it
                            // to the end rather than adding a second copy, so it ends up as the
                            // point's last child.
                            previousNode.AppendChild(elemExtensions);

                            // temp locals leegmaken
                            courseElement = null;
                            speedElement = null;
                            distanceElement = null;

                            // When i == count the last pair has just been handled, so the loop
                            // ends before moving the last point into previousNode.
                            if (i == count)
                            {
                                // Laatste element bereikt
                                break;
                            }
                        }

                        previousNode = childNode;
                        i++;
                    }
                }
                else if (childNodes.ChildNodes.Count == 1)
                {
                    // A single point only sets the start time, when it is earlier. The bounds and
                    // the end time stay unchanged.
                    foreach (XmlNode childNode in childNodes.ChildNodes[0])
                    {
                        if (childNode.Name == "time")
                        {
                            if (DateTime.Parse(childNode.InnerText) < DateTimeStart)
                                DateTimeStart = DateTime.Parse(childNode.InnerText);
                            break;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Delete Course & Speed
        /// </summary>
        /// <param name="currentNode"></param>
        private void CorrectGpx(XmlNode currentNode)
        {
            // Only direct course and speed children of the point are removed, not those inside
            // extensions. They are collected first because removing nodes while enumerating
            // ChildNodes would change the list being read.
            List<XmlNode> speedToDelete = new List<XmlNode>();

            foreach (XmlNode extensionNode in currentNode.ChildNodes)
            {
                if ((extensionNode.Name == "course") || (extensionNode.Name == "speed"))
                {
                    speedToDelete.Add(extensionNode);
                }
            }
            foreach (XmlNode node in speedToDelete)
            {
                currentNode.RemoveChild(node);
            }
            speedToDelete.Clear();
            speedToDelete = null;
        }
        #endregion
    }
}
