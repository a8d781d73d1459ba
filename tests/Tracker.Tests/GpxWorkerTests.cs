/*
 * Tests the GPX parser and its track list. Helpers build GPX 1.1 documents of evenly spaced points
 * in memory. Each test loads one through the constructor or from a temp file through Load, then
 * checks measured values (distance, latitude bounds, times, added speed and course elements) or
 * the result of editing operations. The splitting operations report completion through
 * ProcessingCompleted, so RunAndWait subscribes before starting and blocks until the event fires.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Xml;
using evlerix.GpxWorker;
using Xunit;

namespace TrackerTests
{
    public class GpxWorkerTests
    {
        /// <summary>
        /// Slot {0} takes the concatenated trk elements. The evlerix prefix is declared on the root
        /// so that extension elements inside track points parse.
        /// </summary>
        private const string Gpx11 = "<gpx version=\"1.1\" creator=\"test\" xmlns=\"http://www.topografix.com/GPX/1/1\" xmlns:evlerix=\"http://evlerix.com/schemas/gpx/1/0\">{0}</gpx>";

        /// <summary>
        /// A track northwards along the meridian, 0.01 degree (about 1.11 km) a minute per point.
        /// </summary>
        internal static string Track(string name, double lat, DateTime start, int points, string extra = "")
        {
            string pts = "";
            // Point i gets latitude lat + i*0.01 and time start + i minutes. For 3 points from
            // 52.0 that gives 52.00, 52.01 and 52.02 at +0, +1 and +2 minutes. Invariant culture
            // keeps the decimal point a dot on any locale, and extra goes only into the first
            // point.
            for (int i = 0; i < points; i++)
                pts += string.Format(System.Globalization.CultureInfo.InvariantCulture,
                    "<trkpt lat=\"{0}\" lon=\"5.0\"><time>{1:yyyy-MM-ddTHH:mm:ss}Z</time>{2}</trkpt>",
                    lat + i * 0.01, start.AddMinutes(i), i == 0 ? extra : "");
            // All points go into one segment of one named track.
            return "<trk><name>" + name + "</name><trkseg>" + pts + "</trkseg></trk>";
        }

        internal static XmlDocument Doc(params string[] tracks)
        {
            XmlDocument doc = new XmlDocument();
            // The tracks are joined inside the gpx root before parsing, so malformed extra markup
            // fails here in LoadXml.
            doc.LoadXml(string.Format(Gpx11, string.Concat(tracks)));
            return doc;
        }

        /// <summary>
        /// Day1 has Unspecified kind. ToUniversalTime and ToLocalTime treat it as UTC, which
        /// matches the Z suffix Track writes, so parser times compare equal after conversion.
        /// </summary>
        private static readonly DateTime Day1 = new DateTime(2010, 5, 3, 10, 0, 0);

        [Fact]
        public void LoadMeasuresEveryLegOfATrack()
        {
            GpxXmlParser parser = new GpxXmlParser(Doc(Track("ride", 52.0, Day1, 5)), true);
            GpxTrack track = parser.TracksGpx.Single();

            // four legs of 0.01 degree latitude at 52 N on WGS84: 1.1131 km each
            Assert.Equal(4 * 1.1131, track.TotalDistance, 2);
            // The bounds come from the first and fifth points: 52.0 + 4 * 0.01 = 52.04.
            Assert.Equal(52.04, track.LatitudeMaximum, 6);
            Assert.Equal(52.0, track.LatitudeMinimum, 6);
            Assert.Equal(Day1.AddMinutes(4), track.DateTimeEnd.ToUniversalTime());
            Assert.Equal(Day1, track.DateTimeStart.ToUniversalTime());

            // Five points make four legs, and Load adds one speed element per leg. A leg of 1.1131
            // km in one minute is 1.1131 * 60 = 66.79, checked to one decimal.
            XmlNodeList speeds = track.Xml.GetElementsByTagName("speed");
            Assert.Equal(4, speeds.Count);
            Assert.Equal(1.1131 * 60, double.Parse(speeds[3].InnerText, System.Globalization.CultureInfo.InvariantCulture), 1);
            // The track runs due north, so the first course is 0.
            Assert.Equal(0.0, double.Parse(track.Xml.GetElementsByTagName("course")[0].InnerText, System.Globalization.CultureInfo.InvariantCulture), 3);
            Assert.Equal("ride", track.Name);
        }

        [Fact]
        public void Gpx10FileIsConvertedTo11()
        {
            // A fresh folder named by a GUID keeps the fixed file name old.gpx from clashing with
            // earlier runs.
            string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            Directory.CreateDirectory(dir);
            string file = Path.Combine(dir, "old.gpx");
            // A GPX 1.0 document with a root author element and a course on the first point, which
            // Load must convert to 1.1.
            File.WriteAllText(file, "<gpx version=\"1.0\" creator=\"x\" xmlns=\"http://www.topografix.com/GPX/1/0\"><author>me</author>"
                + "<trk><name>old</name><trkseg><trkpt lat=\"52.0\" lon=\"5.0\"><time>2010-05-03T10:00:00Z</time><course>12</course></trkpt>"
                + "<trkpt lat=\"52.01\" lon=\"5.0\"><time>2010-05-03T10:01:00Z</time></trkpt></trkseg></trk></gpx>");

            GpxXmlParser parser = new GpxXmlParser();
            parser.Load(file, 0, true);

            GpxTrack track = parser.TracksGpx.Single();
            // After conversion the track document's root is in the GPX 1.1 namespace.
            Assert.Equal("http://www.topografix.com/GPX/1/1", track.Xml.DocumentElement.NamespaceURI);
            Assert.Equal(2, track.Xml.GetElementsByTagName("trkpt").Count);
            Assert.Equal(1.1131, track.TotalDistance, 3);
            Assert.Equal(1, track.Xml.GetElementsByTagName("course").Count);
            // ParseGpx takes an XPath without a namespace prefix for GPX elements.
            Assert.Equal(2, parser.ParseGpx("/gpx/trk/trkseg/trkpt").Count);
        }

        [Fact]
        public void WizardLoadKeepsTheDocumentForXPathAndDropsDuplicateTracks()
        {
            string file = Path.GetTempFileName();
            Doc(Track("a", 52.0, Day1, 3, "<extensions><evlerix:image><evlerix:file>p.jpg</evlerix:file></evlerix:image></extensions>"),
                Track("b", 53.0, Day1, 2)).Save(file);

            GpxXmlParser parser = new GpxXmlParser();
            // Loading the same file twice gives four tracks. RemoveDuplicateTracks then keeps the
            // first copies, a and b, in their order.
            parser.Load(file, 0, false);
            parser.Load(file, 0, false);
            Assert.Equal(4, parser.TracksGpx.Count);
            parser.RemoveDuplicateTracks(0);

            Assert.Equal(new[] { "a", "b" }, parser.TracksGpx.Select(t => t.Name));
            // Filename lists the file once, although it was loaded twice.
            Assert.Equal(new List<string> { file }, parser.Filename);
            // a has 3 points and b has 2, so the XPath sees 5 points. The duplicates are not in
            // the document it searches.
            Assert.Equal(5, parser.ParseGpx("/gpx/trk/trkseg/trkpt").Count);
            // The evlerix prefix resolves inside ParseGpx, and the extension on a's first point is
            // found.
            Assert.Equal("p.jpg", parser.ParseGpx("/gpx/trk/trkseg/trkpt/extensions/evlerix:image/evlerix:file/text()")[0].Value);
            Assert.False(parser.ContainsVideo);
            // a's segment has three children, its three track points.
            Assert.Equal(3, parser.SelectSingleNode("/gpx/trk/trkseg").ChildNodes.Count);

            parser.CalculateAllValues();
            // Track a has 3 points, so after CalculateAllValues its distance is two legs.
            Assert.Equal(2 * 1.1131, parser.TracksGpx[0].TotalDistance, 2);
        }

        [Fact]
        public void CombineAllMergesEveryPointIntoTheFirstTrack()
        {
            GpxXmlParser parser = new GpxXmlParser(Doc(Track("a", 52.0, Day1, 3), Track("b", 52.5, Day1.AddHours(1), 2)), true);
            // Merging keeps the first track's name and gathers its 3 points with b's 2.
            parser.CombineAll(false);

            GpxTrack merged = parser.TracksGpx.Single();
            Assert.Equal("a", merged.Name);
            Assert.Equal(5, merged.Xml.GetElementsByTagName("trkpt").Count);
        }

        /// <summary>
        /// The handler is attached before start runs, so a completion raised during start is not
        /// missed. The 10-second wait fails the test instead of hanging it.
        /// </summary>
        private static void RunAndWait(GpxXmlParser parser, Action start)
        {
            using (ManualResetEvent done = new ManualResetEvent(false))
            {
                parser.ProcessingCompleted += (s, e) => done.Set();
                start();
                Assert.True(done.WaitOne(10000));
            }
        }

        [Fact]
        public void SplitByDayKeepsEveryPoint()
        {
            // The two tracks are a day apart, so splitting by date gives one track per day with 3
            // and 2 points.
            GpxXmlParser parser = new GpxXmlParser(Doc(Track("a", 52.0, Day1, 3), Track("b", 52.5, Day1.AddDays(1), 2)), true);
            RunAndWait(parser, parser.CombineByDate);

            Assert.Equal(new[] { 3, 2 }, parser.TracksGpx.Select(t => t.Xml.GetElementsByTagName("trkpt").Count));
            // Each track is named by the local short date of its day.
            Assert.Equal(new[] { Day1.ToLocalTime().ToShortDateString(), Day1.AddDays(1).ToLocalTime().ToShortDateString() }, parser.TracksGpx.Select(t => t.Name));
        }

        [Fact]
        public void SplitByTimeGapKeepsEveryPointAndNamesTheTracks()
        {
            // a runs 10:00 to 10:03 and b starts at 10:30. The 27-minute gap exceeds 20 minutes,
            // so the split falls between them, giving tracks of 4 and 2 points named "Track 1" and
            // "Track 2".
            GpxXmlParser parser = new GpxXmlParser(Doc(Track("a", 52.0, Day1, 4), Track("b", 52.5, Day1.AddMinutes(30), 2)), true);
            RunAndWait(parser, () => parser.AutomaticRecalculation(20));

            Assert.Equal(new[] { 4, 2 }, parser.TracksGpx.Select(t => t.Xml.GetElementsByTagName("trkpt").Count));
            Assert.Equal(new[] { "Track 1", "Track 2" }, parser.TracksGpx.Select(t => t.Name));
        }

        [Fact]
        public void EditedTrackListExportsAsOneGpx()
        {
            // After "gone" is deleted, sorting puts "early" (3 points from 53.0, starting Day1)
            // first, and it is renamed "first". Keys "0|0" and "0|2" drop its first and third
            // points, leaving 53.01 plus late's 2 points, 3 in all.
            GpxXmlParser parser = new GpxXmlParser(Doc(Track("late", 52.0, Day1.AddHours(5), 2), Track("early", 53.0, Day1, 3), Track("gone", 54.0, Day1, 2)), true);
            parser.DeleteTrack("gone");
            parser.SortTracks();
            parser.ChangeName(0, "first");
            parser.DeleteTrackPoints(new List<string> { "0|0", "0|2" });

            XmlDocument gpx = parser.CompleteGpx;
            XmlNamespaceManager ns = new XmlNamespaceManager(gpx.NameTable);
            ns.AddNamespace("g", "http://www.topografix.com/GPX/1/1");
            Assert.Equal(2, gpx.SelectNodes("/g:gpx/g:trk", ns).Count);
            Assert.Equal("first", gpx.SelectSingleNode("/g:gpx/g:trk[1]/g:name", ns).InnerText);
            Assert.Equal(3, gpx.SelectNodes("//g:trkpt", ns).Count);
            Assert.Equal("53.01", gpx.SelectSingleNode("/g:gpx/g:trk[1]//g:trkpt/@lat", ns).Value);
            // StartDate is the earliest remaining start, Day1 from the early track.
            Assert.Equal(Day1, parser.StartDate.ToUniversalTime());
        }
    }
}
