/*
 * Reads GPX XML into a list of GpxTrack objects and reshapes that list: merging all tracks into
 * one, splitting a merged track at calendar-day changes or long time gaps, and adding, renaming,
 * deleting and sorting tracks. The file-path constructor first converts documents whose version is
 * not "1.1" with an embedded XSLT; the other constructor and Load take an XmlDocument, and all
 * three keep only tracks that contain trkpt elements. The track list in _gpxTracks is the shared
 * state. CombineByDate, AutomaticRecalculation and CombineAll(true) process that list on a fresh
 * BackgroundWorker and raise ProcessingCompleted when done. The splitting steps first merge
 * synchronously through CombineAll(false), then replace the merged track at index 0 with its
 * pieces.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml;
using PrileZa.WPF.Localization;

namespace evlerix.GpxWorker
{
    public partial class GpxXmlParser
    {

        /// <summary>
        /// GPX 1.1 namespace URI, used for namespace-qualified element lookups in the file
        /// constructor and in Load.
        /// </summary>
        private const string ns = "http://www.topografix.com/GPX/1/1";
        private List<GpxTrack> _gpxTracks;
        /// <summary>
        /// XSLT that rewrites a GPX 1.0 document into the 1.1 namespace. Children of the root other
        /// than wpt, rte and trk go under a metadata element. author becomes author/name. email is
        /// split at '@' into id and domain attributes. url plus urlname becomes link/text. trk
        /// course and speed are dropped, and every other 1.0 element is copied under its local
        /// name.
        /// </summary>
        private const string GPX10TO11 = "<?xml version=\"1.0\"?><xsl:stylesheet version=\"1.0\" xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\"  xmlns:xsl=\"http://www.w3.org/1999/XSL/Transform\" xmlns=\"http://www.topografix.com/GPX/1/1\" xmlns:gpx=\"http://www.topografix.com/GPX/1/0\" exclude-result-prefixes=\"gpx\"><xsl:output method=\"xml\" indent=\"yes\" encoding=\"utf-8\"/><xsl:template match=\"/gpx:gpx\"><gpx creator=\"track-n-share\" version=\"1.1\" xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\"  xsi:schemaLocation=\"http://www.topografix.com/GPX/1/1 http://www.topografix.com/GPX/1/1/gpx.xsd\"><metadata>        <xsl:apply-templates select=\"./*[not(local-name() = 'wpt' or local-name() = 'rte' or local-name() = 'trk')]\"/>      </metadata>      <xsl:apply-templates select=\"gpx:wpt | gpx:rte | gpx:trk\"/>    </gpx>  </xsl:template>  <xsl:template match=\"gpx:author\">    <author>      <name>        <xsl:value-of select=\".\"/>      </name>      <xsl:apply-templates select=\"../gpx:email\" mode=\"author\"/>    </author>  </xsl:template>  <xsl:template match=\"gpx:email\" mode=\"author\">    <email id=\"{substring-before(. , '@')}\" domain=\"{substring-after(. , '@')}\"/>  </xsl:template>  <xsl:template match=\"gpx:email\" />  <xsl:template match=\"gpx:url\">    <link href=\"{.}\">      <text>        <xsl:value-of select=\"../gpx:urlname\"/>      </text>    </link>  </xsl:template>  <xsl:template match=\"gpx:urlname\"/>  <!-- empty -->  <xsl:template match=\"gpx:trk/gpx:course\"/>  <xsl:template match=\"gpx:trk/gpx:speed\"/>  <xsl:template match=\"gpx:*\">    <xsl:element name=\"{local-name()}\">      <xsl:copy-of select=\"@*\"/>      <xsl:apply-templates/>    </xsl:element>  </xsl:template> </xsl:stylesheet>";
        /// <summary>
        /// Recreated by PrepareBackGroundWorker for each background run and released again in
        /// wkProcessGpx_RunWorkerCompleted.
        /// </summary>
        private BackgroundWorker wkProcessGpx;
        public event EventHandler ProcessingCompleted;
        public event ProgressChangedEventHandler ReportLoadProgress;
        /// <summary>
        /// Point count of the merged track, used as the denominator for the progress percentages in
        /// ProcessCombineByDate.
        /// </summary>
        private double total = 0;
        /// <summary>
        /// Passed into every GpxTrack this class constructs.
        /// </summary>
        private bool _calculateAllValues;

        /// <summary>
        /// True only when the root creator attribute equals the fixed value tested in each loader;
        /// passed into every GpxTrack built afterwards.
        /// </summary>
        private bool _isTutorial;
        /// <summary>
        /// Held only while a constructor runs; set to null once the tracks have been extracted from
        /// it.
        /// </summary>
        private XmlDocument _gpxOriginalDocument;

        private XmlDocument _gpxDocumentSummary;

        #region accessors

        /// <summary>
        /// Earliest DateTimeStart across all tracks, with the first track seeding the minimum;
        /// returns DateTime.MinValue when the list is empty.
        /// </summary>
        public DateTime StartDate
        {
            get
            {
                DateTime start = DateTime.MinValue;
                int i = 0;
                foreach (GpxTrack gpx in TracksGpx)
                {
                    if (i > 0)
                    {
                        if (gpx.DateTimeStart < start)
                        {
                            start = gpx.DateTimeStart;
                        }
                    }
                    else
                    {
                        start = gpx.DateTimeStart;
                    }
                    i++;
                }
                return start;
            }
        }

        /// <summary>
        /// Latest DateTimeEnd across all tracks, with the first track seeding the maximum; returns
        /// DateTime.MaxValue when the list is empty.
        /// </summary>
        public DateTime EndDate
        {
            get
            {
                DateTime end = DateTime.MaxValue;
                int i = 0;
                foreach (GpxTrack gpx in TracksGpx)
                {
                    if (i > 0)
                    {
                        if (gpx.DateTimeEnd > end)
                        {
                            end = gpx.DateTimeEnd;
                        }
                    }
                    else
                    {
                        end = gpx.DateTimeEnd;
                    }
                    i++;
                }

                return end;
            }
        }

        public bool IsTutorial
        {
            get { return _isTutorial; }
        }

        /// <summary>
        /// Builds a new merged document on every read. It returns null when no track list exists,
        /// and a bare GPX 1.1 root when the list is empty.
        /// </summary>
        public XmlDocument CompleteGpx
        {
            get
            {
                if (TracksGpx == null)
                {
                    return null;
                }
                if (TracksGpx.Count == 0)
                {
                    XmlDocument document = new XmlDocument();
                    document.LoadXml("<gpx version=\"1.1\" creator=\"track-n-share\" xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xmlns=\"http://www.topografix.com/GPX/1/1\" xsi:schemaLocation=\"http://www.topografix.com/GPX/1/1 http://www.topografix.com/GPX/1/1/gpx.xsd\"></gpx>");
                    return document;
                }
                // A new GpxTrack is built from the first track's outer XML string, and the inner
                // XML of each later track is handed to AddTrack in list order.
                GpxTrack gpxTrack = new GpxTrack(TracksGpx[0].TrackOuterXml(), _isTutorial, _calculateAllValues);
                for (int i = 1; i < TracksGpx.Count; i++)
                {
                    gpxTrack.AddTrack(TracksGpx[i].TrackInnerXml());
                }
                return gpxTrack.Xml;
            }
        }

        /// <summary>
        /// Performs the same merge as CompleteGpx but without its null and empty checks, so at
        /// least one track must be loaded.
        /// </summary>
        public XmlDocument SimplifiedGpx
        {
            get
            {
                GpxTrack gpxTrack = new GpxTrack(TracksGpx[0].TrackOuterXml(), _isTutorial, _calculateAllValues);
                for (int i = 1; i < TracksGpx.Count; i++)
                {
                    gpxTrack.AddTrack(TracksGpx[i].TrackInnerXml());
                }
                return gpxTrack.Xml;
            }
        }

        public XmlDocument GpxSummary
        {
            get
            {
                return _gpxDocumentSummary;
            }
            set
            {
                _gpxDocumentSummary = value;
            }
        }


        public List<GpxTrack> TracksGpx
        {
            get { return _gpxTracks; }
        }
        #endregion

        /// <summary>
        /// Gap threshold in minutes for ProcessTimeGap; AutomaticRecalculation overwrites it before
        /// each run.
        /// </summary>
        private int maxTimeBetweenPointsMinutes = 120;

        /// <summary>
        /// Initializes a new instance of the <see cref="GpxXmlParser" /> class.
        /// </summary>
        /// <param name="filename">The GPX filename.</param>
        public GpxXmlParser(string filename, bool calculateAllValues, string applicationPath)
        {
            _calculateAllValues = calculateAllValues;
            //Load the GPX file
            _gpxOriginalDocument = new XmlDocument();
            // With no resolver, external resources such as DTDs referenced by the file are not
            // fetched during Load.
            _gpxOriginalDocument.XmlResolver = null;
            _gpxOriginalDocument.Load(filename);

            //Is this a GPX 1.0 file?, change it to 1.1 if that is the case
            if (_gpxOriginalDocument.GetElementsByTagName("gpx")[0].Attributes["version"].InnerText != "1.1")
            {
                //Convert GPX 1.0 sheet into GPX 1.1
                System.Xml.Xsl.XslCompiledTransform xct = new System.Xml.Xsl.XslCompiledTransform();

                XmlDocument xslDoc = new XmlDocument();
                xslDoc.LoadXml(GPX10TO11);
                xct.Load(xslDoc);

                // Transform reads the input file from disk again and writes the 1.1 result to
                // outXml.xml under applicationPath. That output then replaces the document loaded
                // above.
                xct.Transform(filename, applicationPath + "\\outXml.xml");
                _gpxOriginalDocument.Load(applicationPath + "\\outXml.xml");

                xct = null;
                xslDoc = null;
            }

            //Create new list for the tracks
            _gpxTracks = new List<GpxTrack>();

            //Is this file generated within the tutorials?
            string creator = _gpxOriginalDocument.DocumentElement.GetAttribute("creator");
            // Any other creator value, or a missing creator attribute, gives false.
            if (creator == "track-and-share")
            {
                _isTutorial = true;
            }
            else
            {
                _isTutorial = false;
            }

            //Look for all the tracks
            XmlNodeList xnl = _gpxOriginalDocument.GetElementsByTagName("trk", ns);
            // Tracks are matched in the 1.1 namespace, which the conversion above guarantees. A
            // track without any trkpt is discarded.
            foreach (XmlNode xn in xnl)
            {
                GpxTrack gpxTrack = new GpxTrack(xn.OuterXml, _isTutorial, _calculateAllValues);
                if(gpxTrack.Xml.GetElementsByTagName("trkpt",ns).Count > 0)
                    _gpxTracks.Add(gpxTrack);
            }
            // Each kept GpxTrack was built from an OuterXml string, so the source document is no
            // longer needed.
            _gpxOriginalDocument = null;
        }

        public GpxXmlParser(XmlDocument xml, bool calculateAllValues)
        {
            // For an empty document nothing is initialised, and _gpxTracks stays null, so
            // TracksGpx returns null.
            if (xml.OuterXml.Length > 0)
            {
                _calculateAllValues = calculateAllValues;
                //Load the GPX file
                _gpxOriginalDocument = new XmlDocument();
                _gpxOriginalDocument.XmlResolver = null;
                // Reparsing OuterXml gives an independent copy, so the caller's document is never
                // modified.
                _gpxOriginalDocument.LoadXml(xml.OuterXml);

                //Create new list for the tracks
                _gpxTracks = new List<GpxTrack>();

                //Is this file generated within the tutorials?
                string creator = _gpxOriginalDocument.DocumentElement.GetAttribute("creator");
                if (creator == "track-and-share")
                {
                    _isTutorial = true;
                }
                else
                {
                    _isTutorial = false;
                }

                //Look for all the tracks
                XmlNodeList xnl = _gpxOriginalDocument.GetElementsByTagName("trk");
                foreach (XmlNode xn in xnl)
                {
                    GpxTrack gpxTrack = new GpxTrack(xn.OuterXml, _isTutorial, _calculateAllValues);
                    if (gpxTrack.Xml.GetElementsByTagName("trkpt").Count > 0)
                        _gpxTracks.Add(gpxTrack);
                }
                _gpxOriginalDocument = null;
            }
        }

        public GpxXmlParser()
        {

        }

        /// <summary>
        /// Appends the document's tracks to any already loaded tracks; it does not clear the list.
        /// </summary>
        public void Load(XmlDocument gpx, bool calculateAllValues)
        {
            _calculateAllValues = calculateAllValues;
            if (_gpxTracks == null)
            {
                _gpxTracks = new List<GpxTrack>();
            }

            //Is this file generated within the tutorials?
            string creator = gpx.DocumentElement.GetAttribute("creator");
            if (creator == "track-and-share")
            {
                _isTutorial = true;
            }
            else
            {
                _isTutorial = false;
            }

            //Look for all the tracks
            XmlNodeList xnl = gpx.GetElementsByTagName("trk", ns);
            // Falls back to matching by name alone when nothing matches in the 1.1 namespace, for
            // example in an unconverted GPX 1.0 document.
            if (xnl.Count == 0) { xnl = gpx.GetElementsByTagName("trk"); }
            // Progress is raised after every fifth track as a rounded percentage. With 12 tracks,
            // reports go out at track 5 (41.67 rounds to 42) and at track 10 (83). No report is
            // made at 12.
            double tot = xnl.Count;
            double count = 0;
            foreach (XmlNode xn in xnl)
            {
                GpxTrack gpxTrack = new GpxTrack(xn.OuterXml, _isTutorial, _calculateAllValues);
                if (gpxTrack.Xml.GetElementsByTagName("trkpt").Count > 0)
                    _gpxTracks.Add(gpxTrack);
                count++;

                //Report progress
                if (this.ReportLoadProgress != null && count % 5 == 0)
                    this.ReportLoadProgress(this, new ProgressChangedEventArgs(Convert.ToInt32(count/tot*100), null));
            }
            xnl = null;
        }

        /// <summary>
        /// Combines by date the GPX file.
        /// </summary>
        public void CombineByDate()
        {
            PrepareBackGroundWorker();
            wkProcessGpx.RunWorkerAsync(ProcessingOption.CombineByDate);
        }

        /// <summary>
        /// Combines all points into one track
        /// </summary>
        public void CombineAll(bool calculateAllValues)
        {
            // Only the value-calculating merge runs in the background and ends with
            // ProcessingCompleted. The false path runs on the caller's thread and raises no event.
            if (calculateAllValues)
            {
                PrepareBackGroundWorker();
                wkProcessGpx.RunWorkerAsync(ProcessingOption.CombineAll);
            }
            else
            {
                ProcessCombineAll(calculateAllValues);
            }
        }

        /// <summary>
        /// Automatics the recalculation.
        /// Based gaps of more than the maximum time between points
        /// </summary>
        /// <param name="maxTimeBetweenPoints">The maximum time between points.</param>
        public void AutomaticRecalculation(int maxTimeBetweenPoints)
        {
            // Stores the threshold before the worker starts, so ProcessTimeGap reads the new
            // value.
            maxTimeBetweenPointsMinutes = maxTimeBetweenPoints;

            PrepareBackGroundWorker();
            this.wkProcessGpx.RunWorkerAsync(ProcessingOption.TimeGap);
        }

        /// <summary>
        /// Processes the GPX combining by date
        /// </summary>
        private void ProcessCombineByDate()
        {
            //Make sure we only have one track
            CombineAll(false);
            // After the synchronous merge, the single combined track is expected at index 0.
            GpxTrack gpx = TracksGpx[0];

            //Find each point where there is a break between days
            int i = 0;
            DateTime dt = new  DateTime();
            DateTime dt1 = new  DateTime();
            bool isTime = false;
            bool isTime1 = false;
            List<int> breaks = new List<int>();
            List<DateTime> dates = new List<DateTime>();
            XmlNodeList xnl = gpx.Xml.GetElementsByTagName("trkpt");
            // Progress goes through wkProcessGpx.ReportProgress every tenth point, so this method
            // must run inside wkProcessGpx_DoWork.
            total = xnl.Count;
            foreach (XmlNode xn in xnl)
            {
                // Only the first point decides whether any splitting happens. If it has no time
                // child, isTime stays false and no break is recorded.
                if (i == 0)
                {
                    isTime = false;
                    foreach (XmlNode xch in xn.ChildNodes)
                    {
                        if (xch.Name == "time")
                        {
                            isTime = true;
                            // DateTime.Parse converts a UTC value ending in Z to local time, so
                            // days are split at local midnight.
                            dt = DateTime.Parse(xch.InnerText);
                            dates.Add(dt);
                            break;
                        }
                    }
                }
                else
                {
                    if (isTime)
                    {
                        isTime1 = false;
                        foreach (XmlNode xch in xn.ChildNodes)
                        {
                            if (xch.Name == "time")
                            {
                                isTime1 = true;
                                dt1 = DateTime.Parse(xch.InnerText);
                                break;
                            }
                        }

                        if (isTime1)
                        {
                            // Comparing day-month-year strings detects a calendar-day change
                            // regardless of the time of day.
                            if (dt.ToString("ddMMyyyy") != dt1.ToString("ddMMyyyy"))
                            {
                                breaks.Add(i);
                                // Records dt, the previous point's time, so the date is the day of
                                // the segment that ends at this break.
                                dates.Add(dt);
                            }
                            // Points without a time child leave dt unchanged, so the next timed
                            // point is compared with the last timed one.
                            dt = dt1;
                        }
                    }
                    
                }

                //Report progress
                if (i % 10 == 0)
                    this.wkProcessGpx.ReportProgress(Convert.ToInt32(Convert.ToDouble(i) / total * 100));

                i++;
            }
            // With 120 points and a day change at point 50, dates becomes [first time, time of
            // point 49, time of point 119]. dates[j] is then the day of segment j.
            dates.Add(dt);
            //Create two GPX files per break we have
            if (breaks.Count > 0)
            {
                // Adds 0 and the point count as bounds, so pairs of neighbouring indexes delimit
                // the segments, the end exclusive. For example, breaks [50] over 120 points
                // becomes [0,50,120], giving points 0–49 and 50–119.
                breaks.Insert(0, 0);
                breaks.Add(i);
                GpxTrack gpxExtracted;
                for (int j = 1; j < breaks.Count; j++)
                {
                    // Segment j covers points breaks[j-1] up to breaks[j] and is named with the
                    // short date of dates[j]. In the example above this gives points 0–49 named
                    // for the first day and points 50–119 named for the second.
                    gpxExtracted = new GpxTrack("<trk><name/><desc />" + gpx.CreateSegment(breaks[j - 1], breaks[j]) + "</trk>", dates[j].ToShortDateString(), _isTutorial, _calculateAllValues);
                    TracksGpx.Add(gpxExtracted);
                }

                // Removes the merged source track, leaving only the per-day pieces. When there are
                // no breaks, the merged track stays as the only track.
                TracksGpx.RemoveAt(0);
            }

            xnl = null;
        }

        /// <summary>
        /// Process GPX taking into account time gaps
        /// </summary>
        private void ProcessTimeGap()
        {
            //Make sure we only have one track
            CombineAll(false);
            GpxTrack gpx = TracksGpx[0];

            //Find each point where there is a time gap
            int i = 0;
            DateTime dt1 = DateTime.MinValue;
            DateTime dt2 = DateTime.MaxValue;
            bool isTime = false;
            bool isTime1 = false;
            List<int> breaks = new List<int>();

            XmlNodeList xnl = gpx.Xml.GetElementsByTagName("trkpt");
            foreach (XmlNode xn in xnl)
            {
                if (i == 0)
                {
                    isTime = false;
                    foreach (XmlNode xch in xn.ChildNodes)
                    {
                        if (xch.Name == "time")
                        {
                            isTime = true;
                            dt1 = DateTime.Parse(xch.InnerText);
                            break;
                        }
                    }
                }
                else
                {
                    if (isTime)
                    {
                        isTime1 = false;
                        foreach (XmlNode xch in xn.ChildNodes)
                        {
                            if (xch.Name == "time")
                            {
                                isTime1 = true;
                                dt2 = DateTime.Parse(xch.InnerText);
                                break;
                            }
                        }

                        if (isTime1)
                        {
                            TimeSpan tp = dt2 - dt1;
                            // A break is recorded when the gap exceeds the threshold or when time
                            // runs backwards. With 120 minutes, points at 10:00, 10:05 and 13:00
                            // give a 175-minute gap, so index 2 starts a new track.
                            if (tp.TotalMinutes > maxTimeBetweenPointsMinutes || dt2 < dt1)
                            {
                                breaks.Add(i);
                            }
                            dt1 = dt2;
                        }
                    }

                }
                i++;
            }

            //Create two GPX files per break we have
            if (breaks.Count > 0)
            {
                breaks.Insert(0, 0);
                breaks.Add(i);
                GpxTrack gpxExtracted;
                for (int j = 1; j <= breaks.Count - 1; j++)
                {
                    // Pieces are named with the localized GPX_Track text plus a running number
                    // starting at 1.
                    gpxExtracted = new GpxTrack("<trk><name/><desc />" + gpx.CreateSegment(breaks[j - 1], breaks[j]) + "</trk>", (LocalizedObjectOperation.LocText("GPX_Track") + " " + j), _isTutorial, _calculateAllValues);
                    TracksGpx.Add(gpxExtracted);
                }

                // Index 0 still holds the merged track here, because the pieces were appended
                // after it.
                TracksGpx.RemoveAt(0);
            }
            gpx = null;
            breaks.Clear();
            breaks = null;
        }

        /// <summary>
        /// Prepares the background worker.
        /// </summary>
        void PrepareBackGroundWorker()
        {
            // A new worker per run means the handlers attached below belong to this run only.
            wkProcessGpx = new BackgroundWorker();
            wkProcessGpx.WorkerReportsProgress = true;
            wkProcessGpx.WorkerSupportsCancellation = true;

            wkProcessGpx.DoWork += wkProcessGpx_DoWork;
            wkProcessGpx.RunWorkerCompleted += wkProcessGpx_RunWorkerCompleted;
        }

        /// <summary>
        /// BackgroundWorker raises this on the context that started the run, which is normally the
        /// UI thread. ProcessingCompleted is raised with null sender and null arguments.
        /// </summary>
        void wkProcessGpx_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (ProcessingCompleted != null)
            {
                ProcessingCompleted(null, null);
            }
            // Detaching and disposing releases this run's worker; the next background call builds
            // a new one.
            wkProcessGpx.DoWork -= new DoWorkEventHandler(wkProcessGpx_DoWork);
            wkProcessGpx.RunWorkerCompleted -= new RunWorkerCompletedEventHandler(wkProcessGpx_RunWorkerCompleted);
            wkProcessGpx.Dispose();
            wkProcessGpx = null;
        }

        private void wkProcessGpx_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                // Background processing runs at the lowest thread priority to keep the UI
                // responsive; the pool thread gets its normal priority back afterwards.
                System.Threading.Thread.CurrentThread.Priority = System.Threading.ThreadPriority.Lowest;
                // The argument passed to RunWorkerAsync selects the processing step.
                if ((ProcessingOption)e.Argument == ProcessingOption.CombineByDate)
                {
                    ProcessCombineByDate();
                }
                else if ((ProcessingOption)e.Argument == ProcessingOption.CombineAll)
                {
                    ProcessCombineAll(true);
                }
                else if ((ProcessingOption)e.Argument == ProcessingOption.TimeGap)
                {
                    ProcessTimeGap();
                }
            }
            catch (Exception ex)
            {                
                // The exception is rethrown on the WPF dispatcher instead of reaching
                // RunWorkerCompletedEventArgs.Error. The completed handler still runs and raises
                // ProcessingCompleted.
                RethrowOnDispatcher(ex);
            }
            finally
            {
                System.Threading.Thread.CurrentThread.Priority = System.Threading.ThreadPriority.Normal;
            }
        }

        /// <summary>
        /// Kept apart from wkProcessGpx_DoWork so that the worker itself needs no WPF until an
        /// error occurs.
        /// </summary>
        private static void RethrowOnDispatcher(Exception ex)
        {
            // Invoke at Send priority blocks this worker thread until the delegate, which throws,
            // has run on the application's dispatcher thread.
            System.Windows.Application.Current.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Send, new System.Windows.Threading.DispatcherOperationCallback(delegate { throw ex; }), null);
        }

        /// <summary>
        /// Adds the GPX to GPX.
        /// </summary>
        /// <param name="gpx">The GPX.</param>
        public void AddGpxToGpx(XmlDocument gpx)
        {
            // The added document is parsed with all values calculated, regardless of the setting
            // used for the existing tracks.
            GpxXmlParser gpxParser = new GpxXmlParser(gpx, true);
            // New tracks are appended after the existing ones in their original order. With 3
            // tracks loaded, 2 new tracks go to indexes 3 and 4.
            int trackIndex = TracksGpx.Count;

            foreach (GpxTrack track in gpxParser.TracksGpx)
            {
                AddTrackToGpx(track, trackIndex);
                trackIndex++;
            }
        }

        /// <summary>
        /// Adds the track to GPX.
        /// </summary>
        /// <param name="trackToAdd">The track to add.</param>
        public void AddTrackToGpx(GpxTrack trackToAdd, int index)
        {
            // List.Insert throws ArgumentOutOfRangeException when index is negative or greater
            // than Count.
            TracksGpx.Insert(index, trackToAdd);
        }

        /// <summary>
        /// Changes the name of a track.
        /// </summary>
        /// <param name="index">The index.</param>
        /// <param name="newName">The new name.</param>
        public void ChangeName(int index, string newName)
        {
            // The index is not checked, so an out-of-range value throws from the list indexer.
            TracksGpx[index].Name = newName;
        }

        /// <summary>
        /// Deletes the track.
        /// </summary>
        /// <param name="index">The index.</param>
        public void DeleteTrack(int index)
        {
            // Out-of-range indexes are ignored without an error.
            if (index > -1 && index < TracksGpx.Count)
            {
                TracksGpx.RemoveAt(index);
            }
        }

        /// <summary>
        /// Delete points of a certain track
        /// </summary>
        /// <param name="toBeDeleted">To be deleted.</param>
        public void DeleteTrackPoints(List<string> toBeDeleted)
        {
            XmlNodeList xnl = null;
            int j = -1;
            int l = -1;
            int k = 0;
            foreach (string i in toBeDeleted)
            {
                // Each entry is "trackIndex|pointIndex", the points of a track in ascending order.
                // xnl is a live list that shifts after each removal, so the k points already
                // removed from this track are subtracted from the index.
                string[] vals = i.Split('|');
                // Entries for one track must be consecutive. Returning to an earlier track resets
                // k and would shift the indexes wrongly.
                if (l.ToString() != vals[0].ToString())
                {
                    xnl = TracksGpx[Convert.ToInt32(vals[0])].Xml.GetElementsByTagName("trkpt");
                    l = Convert.ToInt32(vals[0].ToString());

                    k = 0;
                }
                // For "0|3" followed by "0|5", the first entry removes point 3. The second then
                // uses 5 - 1 = 4, which is where the original point 5 now sits.
                j = Convert.ToInt32(vals[1]) - k;
                XmlNode xn = xnl[j];
                xnl[j].ParentNode.RemoveChild(xn);
                k++;
            }

        }

        /// <summary>
        /// Deletes track based on the track name.
        /// </summary>
        /// <param name="name">The name.</param>
        public void DeleteTrack(string name)
        {
            bool keep = true;
            int cycle = 0;
            // Removing items while enumerating with foreach would invalidate the enumerator. Each
            // removal therefore breaks out, resets cycle and rescans from the start, and a pass
            // with no match sets keep to false. The effect is that every track with that name is
            // removed.
            while (keep && cycle <= TracksGpx.Count)
            {
                foreach (GpxTrack gpx in TracksGpx)
                {
                    if (gpx.Name == name)
                    {
                        TracksGpx.Remove(gpx);
                        keep = true;
                        cycle = 0;
                        break;
                    }
                    keep = false;
                    cycle++;
                }
                // Stops as soon as the list is empty.
                if (TracksGpx.Count == 0)
                {
                    return;
                }
            }
        }

        /// <summary>
        /// Sorts the tracks by Date and Time.
        /// Note: This functions does not sort the points within the tracks
        /// </summary>
        public void SortTracks()
        {
            if (TracksGpx != null)
            {
                // List.Sort is not stable, so tracks with equal start times can end up in any
                // order.
                TracksGpx.Sort(SortTracksComparer);
            }
        }

        /// <summary>
        /// Orders null entries first, then sorts by DateTimeStart in ascending order.
        /// </summary>
        private static int SortTracksComparer(GpxTrack x, GpxTrack y)
        {

            //use default compare for null
            if (x == null)
            {
                if (y == null)
                {
                    //both are null
                    return 0;
                }
                return -1;
            }
            if (y == null)
            {
                //y is null and x is not null
                return 1;
            }

            //next we compare on date
            int result = x.DateTimeStart.CompareTo(y.DateTimeStart);

            //if the date is not equal we return
            if (result != 0)
            {
                return result;
            }

            return x.DateTimeStart.CompareTo(y.DateTimeStart);
        }

        /// <summary>
        /// Passed as the RunWorkerAsync argument and read back in wkProcessGpx_DoWork to choose the
        /// step.
        /// </summary>
        private enum ProcessingOption
        {
            CombineAll,
            CombineByDate,
            TimeGap
        }
    }
}
