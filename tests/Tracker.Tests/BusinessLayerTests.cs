/*
 * Exercises the Tracker.BusinessLayer entities against one database file shared by the whole test
 * run. Trips, tracks, photos, points of interest, journals and settings are saved, read back,
 * listed, counted and deleted. Each test class instance calls TestDatabase.Ready first, so the old
 * file is removed once before any entity opens it. Tests keep apart through their own trip numbers
 * (7001, 8001, 9001 and so on) and by comparing counts before and after, because rows written by
 * other tests stay in the same file. MapOutputsOfASavedTrip takes one saved trip through the KML,
 * static-map, GPX, HTML and track-simplification code.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Xml;
using Tracker.BusinessLayer;
using Xunit;

namespace TrackerTests
{
    /// <summary>
    /// The test run's database, created from the shipped schema on first use.
    /// </summary>
    internal static class TestDatabase
    {
        /// <summary>
        /// Runs once per run, on the first call to Ready, and removes the file an earlier run left
        /// so ids and counts start from an empty database; the name is relative, so it resolves
        /// against the current folder at that moment.
        /// </summary>
        static TestDatabase()
        {
            File.Delete("tracker-tests.db");
        }

        /// <summary>
        /// Has no body; a call only makes sure the static constructor has run before a test touches
        /// the database.
        /// </summary>
        public static void Ready() { }
    }

    public class BusinessLayerTests
    {
        public BusinessLayerTests()
        {
            TestDatabase.Ready();
        }

        /// <summary>
        /// Two tracks in one GPX: "morning" with three points and "evening" with two, five points
        /// in all, which the KML, static-map and GPX checks below name and count.
        /// </summary>
        internal const string TwoTrackGpx = "<gpx version=\"1.1\" creator=\"test\" xmlns=\"http://www.topografix.com/GPX/1/1\">"
            + "<metadata><bounds minlat=\"52.0\" maxlat=\"52.2\" minlng=\"5.0\" maxlng=\"5.3\" /></metadata>"
            + "<trk><name>morning</name><trkseg><trkpt lat=\"52.0\" lon=\"5.0\" /><trkpt lat=\"52.1\" lon=\"5.1\" /><trkpt lat=\"52.2\" lon=\"5.1\" /></trkseg></trk>"
            + "<trk><name>evening</name><trkseg><trkpt lat=\"52.2\" lon=\"5.2\" /><trkpt lat=\"52.1\" lon=\"5.3\" /></trkseg></trk></gpx>";

        /// <summary>
        /// Saves a new trip with fixed dates and descriptions; serverId goes to TNS_Id, and a
        /// nonzero value is what makes the trip count as uploaded in the listing test.
        /// </summary>
        internal static Trip SaveTrip(string name, int serverId, string gpx = TwoTrackGpx)
        {
            Trip trip = new Trip();
            trip.TripName = name;
            trip.TNS_Id = serverId;
            trip.JournalId = 0;
            trip.StartDate = new DateTime(2010, 2, 1);
            trip.EndDate = new DateTime(2010, 2, 7);
            // The text after the caret, "ch,it", is what GetFlags is expected to return once the
            // trip is loaded again.
            trip.DescriptionPublic = "{\\rtf1 snow}^ch,it";
            trip.DescriptionPrivate = string.Empty;
            trip.GPX = gpx;
            trip.Save();
            return trip;
        }

        [Fact]
        public void TripsAreSavedLoadedListedSearchedCountedAndDeleted()
        {
            // Counts are taken first and compared as differences, since the shared database may
            // already hold trips from other tests.
            int all = Trip.AllTrips, uploaded = Trip.UploadedTrips;
            Trip ski = SaveTrip("Alps ski week", 0);
            Trip walk = SaveTrip("Coast walk", 42);

            Assert.True(ski.Id > 0);
            // Ids are expected in sequence, so the second save gets the first id plus one.
            Assert.Equal(ski.Id + 1, walk.Id);
            Trip loaded = new Trip(ski.Id);
            Assert.Equal("Alps ski week", loaded.TripName);
            Assert.Equal(new DateTime(2010, 2, 7), loaded.EndDate);
            Assert.Equal("ch,it", loaded.GetFlags());
            // PhotoDir is the id padded to four digits: an id of 7 gives "0007".
            Assert.Equal(ski.Id.ToString("0000"), loaded.PhotoDir);

            Assert.Equal(all + 2, Trip.AllTrips);
            // Only the walk has a nonzero TNS_Id, so the uploaded count rises by one while the
            // total rises by two.
            Assert.Equal(uploaded + 1, Trip.UploadedTrips);
            // The search text matches inside the name, so "ski week" finds the ski trip and not
            // the walk.
            Assert.Equal(new[] { ski.Id }, Trip.ListTrips("ski week").Cast<DataRowView>().Select(r => Convert.ToInt32(r["Id"])));
            Assert.Contains("Coast walk", new Trip().ListTrips().Cast<DataRowView>().Select(r => r["TripName"]));

            Trip.DeleteTrip(ski.Id);
            Assert.Equal(all + 1, Trip.AllTrips);
            Assert.True(new Trip(ski.Id).EOF);
        }

        [Fact]
        public void NullColumnsThrowExceptWhereTheEntityCatchesIt()
        {
            Trip trip = new Trip();
            Assert.Equal(DateTime.MinValue, trip.StartDate);
            // EndDate lets the cast of the null column fail, while StartDate and s_TripName fall
            // back to DateTime.MinValue and an empty string.
            Assert.Throws<InvalidCastException>(() => trip.EndDate);
            Assert.Equal(string.Empty, trip.s_TripName);
        }

        [Fact]
        public void ATrackIsFoundByTripAndNameTogether()
        {
            // A trip and name with no saved match give one new row whose Id is still null; Save
            // stores it.
            Track first = new Track(7001, "day 1");
            Assert.True(first.DefaultView.Count == 1 && first.IsColumnNull("Id"));
            first.StartDate = new DateTime(2010, 1, 1);
            first.Save();

            // The same trip and name load the row just saved instead of adding another.
            Assert.Equal(first.Id, new Track(7001, "day 1").Id);
            // Only the pair matches: the same name under trip 7002 is a new track.
            Track sameNameOtherTrip = new Track(7002, "day 1");
            Assert.True(sameNameOtherTrip.IsColumnNull("Id"));
            sameNameOtherTrip.StartDate = new DateTime(2010, 1, 2);
            sameNameOtherTrip.Save();
            Track second = new Track(7001, "day 2");
            second.StartDate = new DateTime(2010, 1, 3);
            second.Save();

            // Trip 7001 has two tracks, with "day 2" (January 3) listed ahead of "day 1" (January
            // 1); the 7002 track is left out.
            Assert.Equal(new[] { "day 2", "day 1" }, Track.TripTracks(7001).Cast<DataRowView>().Select(r => r["TrackName"]));
            Assert.Equal(first.Id, new Track(first.Id).Id);
            // Deletion is by trip, so the 7002 track survives.
            Track.DeleteTracks(7001);
            Assert.Equal(0, Track.TripTracks(7001).Count);
            Assert.Equal(1, Track.TripTracks(7002).Count);
        }

        private static void SavePhoto(int tripId, int trackId, string path, DateTime time)
        {
            TripTrackPhoto photo = new TripTrackPhoto();
            photo.AddNew();
            photo.TripId = tripId;
            photo.TrackId = trackId;
            photo.CompletePath = path;
            photo.Time = time;
            photo.Latitude = 52.1;
            photo.Longitude = 5.1;
            photo.Portrait = false;
            photo.Public = true;
            photo.Width = 400;
            photo.Height = 300;
            photo.Heading = -1;
            photo.Save();
        }

        [Fact]
        public void PhotosOfATripWithTheirPathsPreviewAndCounts()
        {
            // 14 characters of folder plus 260 letters give a path far over 250 characters.
            string longFolder = @"C:\data\photo\" + new string('x', 260);
            SavePhoto(8001, 0, longFolder + @"\b.jpg", new DateTime(2010, 2, 2));
            SavePhoto(8001, 1, @"C:\data\photo\0001\a.jpg", new DateTime(2010, 2, 1));
            SavePhoto(8001, 1, @"C:\data\photo\0001\c.jpg", new DateTime(2010, 2, 3));
            SavePhoto(8002, 0, @"C:\data\photo\0002\d.jpg", new DateTime(2010, 1, 1));

            DataView photos = TripTrackPhoto.ListPhotos(8001);
            // Photos of trip 8001 from both tracks come back as a, b, c, which is both file-name
            // and time order; the 8002 photo is left out.
            Assert.Equal(new[] { "a.jpg", "b.jpg", "c.jpg" }, photos.Cast<DataRowView>().Select(r => r["PhotoFilename"]));
            // FullName points into a thumbnails folder beside the photo.
            Assert.Equal(@"C:\data\photo\0001\thumbnails\a.jpg", photos[0]["FullName"]);
            Assert.Equal(longFolder + @"\b.jpg", photos[1]["FullNameOriginal"]);
            // PhotoPath1 is cut to 250 characters while FullNameOriginal keeps the whole path.
            Assert.Equal(250, photos[1]["PhotoPath1"].ToString().Length);

            Assert.Equal("a.jpg", TripTrackPhoto.GetPreviewPhoto(8001).Cast<DataRowView>().Single()["PhotoFilename"]);
            // The list holds track ids: track 1 has a and c, giving 2; null takes every track,
            // giving 3.
            Assert.Equal(2, TripTrackPhoto.CountPhotos(8001, new List<int> { 1 }));
            Assert.Equal(3, TripTrackPhoto.CountPhotos(8001, null));
            // no track, no photos
            Assert.Equal(0, TripTrackPhoto.CountPhotos(8001, new List<int>()));
            // The string form takes track ids too: an empty string matches no track, "0" matches
            // only b.
            Assert.Equal(0, TripTrackPhoto.ListPhotos(8001, "").Count);
            Assert.Equal(new[] { "b.jpg" }, TripTrackPhoto.ListPhotos(8001, "0").Cast<DataRowView>().Select(r => r["PhotoFilename"]));

            TripTrackPhoto.DeleteAllPhotos(8001);
            Assert.Equal(0, TripTrackPhoto.ListPhotos(8001).Count);
            Assert.Equal(1, TripTrackPhoto.ListPhotos(8002).Count);
        }

        [Fact]
        public void PointsOfInterestAreListedByTrip()
        {
            foreach (int trip in new[] { 9001, 9001, 9002 })
            {
                POI poi = new POI();
                poi.TNS_Id = trip;
                poi.Name = "view " + trip;
                poi.Save();
            }
            Assert.Equal(2, POI.ListPOIs(9001).Count);
            // Trip 0 is expected to list the points of every trip, so at least all three saved
            // here appear.
            Assert.True(POI.ListPOIs(0).Count >= 3);
        }

        [Fact]
        public void JournalsAreListedInTheChosenOrder()
        {
            Journal journal = new Journal();
            // Months go in out of order, so the listings show that sorting comes from the query
            // and not from insertion.
            foreach (int month in new[] { 3, 1, 2 })
            {
                journal.AddNew();
                // AddNew appends a row, so the last row of the table is the one to fill.
                journal.DefaultView.Table.Rows[journal.DefaultView.Table.Rows.Count - 1]["Title"] = "month " + month;
                journal.DefaultView.Table.Rows[journal.DefaultView.Table.Rows.Count - 1]["StartDate"] = new DateTime(2011, month, 1);
            }
            journal.Save();

            // Without arguments the list is in ascending StartDate order; with "StartDate" and
            // false it is descending.
            Assert.Equal(new[] { "month 1", "month 2", "month 3" }, new Journal().listJournals().Cast<DataRowView>().Select(r => r["Title"]));
            Assert.Equal("month 3", new Journal().listJournals("StartDate", false)[0]["Title"]);
            int id = Convert.ToInt32(new Journal().listJournals()[0]["Id"]);
            Assert.Equal("month 1", new Journal(id).DefaultView[0]["Title"]);
        }

        [Fact]
        public void SettingsAreKeptAndReadBack()
        {
            Settings settings = new Settings();
            // A missing key gives the default when one is passed and an empty string when none is.
            Assert.Equal("fallback", settings.GetSetting("Map.Colour", "fallback"));
            Assert.Equal(string.Empty, settings.GetSetting("Map.Colour"));

            settings.SetSetting("Map.Colour", "red");
            // The second value replaces the first, and a fresh Settings reads it back from the
            // database.
            settings.SetSetting("Map.Colour", "blue");
            // A key holding an apostrophe must be stored and found like any other.
            settings.SetSetting("it's", "quoted");
            Assert.Equal("blue", new Settings().GetSetting("Map.Colour", "fallback"));
            Assert.Equal("quoted", new Settings().GetSetting("it's"));

            // The position is stored as a share of the total: 300 of 1200 is 0.25.
            settings.SetSplitterSetting("MainSplitter", 300, 1200);
            Assert.Equal("0.25", new Settings().GetSetting("MainSplitter"));
            // Against a size of 800, 0.25 gives 200; an unknown splitter gives half the size, 400.
            Assert.Equal(200, new Settings().GetSplitterSetting("MainSplitter", 800));
            Assert.Equal(400, new Settings().GetSplitterSetting("NoSuchSplitter", 800));
            // a minimized window keeps the stored proportion
            settings.SetSplitterSetting("MainSplitter", 300, 0);
            // A total of 0 leaves the stored 0.25 unchanged.
            Assert.Equal("0.25", new Settings().GetSetting("MainSplitter"));
        }

        [Fact]
        public void TheDatabaseIsMadeOnceInTheProgramsFolderWhateverTheCurrentFolder()
        {
            // The current folder is put back in finally so later tests still find their files.
            string current = Directory.GetCurrentDirectory();
            // Removing the database beside the program makes this run create it again.
            File.Delete(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "tracker-tests.db"));
            Directory.SetCurrentDirectory(EvleRixTests.TempDir());
            try
            {
                Exception[] errors = new Exception[6];
                // Six threads open Settings at once, each putting its exception into its own slot,
                // so a failure in first-time creation shows as a non-null entry.
                System.Threading.Thread[] threads = Enumerable.Range(0, errors.Length).Select(i => new System.Threading.Thread(() =>
                {
                    try { new Settings().GetSetting("Map.Colour"); }
                    catch (Exception e) { errors[i] = e; }
                })).ToArray();
                Array.ForEach(threads, thread => thread.Start());
                Array.ForEach(threads, thread => thread.Join());

                Assert.All(errors, Assert.Null);
                Assert.False(File.Exists("tracker-tests.db"));
                Assert.True(File.Exists(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "tracker-tests.db")));
            }
            finally
            {
                Directory.SetCurrentDirectory(current);
            }
        }

        [Fact]
        public void MapOutputsOfASavedTrip()
        {
            // Reloading by id gives a trip read from the database, not the object that saved it.
            Trip trip = new Trip(SaveTrip("Outputs", 0).Id);
            string dataPath = EvleRixTests.TempDir();
            // ApplicationPath ends in a slash; the thumbnail is placed under Photo, the trip's
            // PhotoDir and thumbnails.
            trip.ApplicationPath = dataPath + "/";
            string thumbnails = Path.Combine(dataPath, "Photo", trip.PhotoDir, "thumbnails");
            Directory.CreateDirectory(thumbnails);
            File.Copy(EvleRixTests.Photo, Path.Combine(thumbnails, "summit view.jpg"));
            SavePhoto(trip.Id, 0, @"C:\data\Photo\" + trip.PhotoDir + @"\summit view.jpg", new DateTime(2010, 2, 2));

            Assert.Contains("new GLatLng(52.1,5.1)", trip.GetJavaScriptPolyLines());
            Assert.Equal(52.0, trip.StartPoint().Latitude);

            XmlDocument kml = trip.GetKml("45", "500", "Small", 400, 600);
            XmlNamespaceManager ns = new XmlNamespaceManager(kml.NameTable);
            ns.AddNamespace("k", "http://earth.google.com/kml/2.2");
            Assert.Equal(new[] { "morning", "evening" }, kml.SelectNodes("/k:kml/k:Document/k:Folder/k:name", ns).Cast<XmlNode>().Select(n => n.InnerText));
            // KML writes longitude first, then latitude and a zero height, each point followed by
            // a space: 52.0,5.0 becomes "5.0,52.0,0 ".
            Assert.Equal("5.0,52.0,0 5.1,52.1,0 5.1,52.2,0 ", kml.SelectSingleNode("//k:LineString/k:coordinates", ns).InnerText);
            ns.AddNamespace("gx", "http://www.google.com/kml/ext/2.2");
            // The space in "summit view" becomes an underscore in the placemark id.
            Assert.Equal("summit_view", kml.SelectSingleNode("//k:Placemark[@id]", ns).Attributes["id"].Value);
            Assert.NotEmpty(kml.SelectNodes("/k:kml/k:Document/gx:Tour/gx:Playlist/gx:FlyTo", ns).Cast<XmlNode>());
            Assert.Equal(new DateTime(2010, 2, 2), XmlConvert.ToDateTime(kml.SelectSingleNode("//gx:TimeStamp/k:when", ns).InnerText, XmlDateTimeSerializationMode.Local));

            // One segment per track, each with a static-map URL holding a red, weight-3 encoded
            // path.
            XmlDocument staticMaps = Trip.StaticMapsXml(trip.GPX, dataPath, trip.Id);
            Assert.Equal(new[] { "morning", "evening" }, staticMaps.SelectNodes("/segments/segment/name").Cast<XmlNode>().Select(n => n.InnerText));
            Assert.Contains("&path=weight:3|color:red|enc:", staticMaps.SelectSingleNode("/segments/segment/url").InnerText);

            // Splitting the GPX by track and building it again keeps all five points in two
            // tracks.
            XmlDocument gpx = trip.GpxFromPointlist(Trip.GetPointsByTrackname(trip.GPX));
            Assert.Equal(5, gpx.GetElementsByTagName("trkpt").Count);
            Assert.Equal(2, gpx.GetElementsByTagName("trk").Count);

            string page = HtmlForms.DrawTrip("52.1,5.1", trip.GetJavaScriptPolyLines(), string.Empty);
            Assert.Contains("GPolyline", page);
            Assert.Contains("<html", page);
            Assert.Contains("GPolyline", HtmlForms.DrawTrip2("52.1,5.1", trip.GetJavaScriptPolyLines(), string.Empty, "15", 400, 300, false, string.Empty));
            // without a center the pages are still made
            Assert.Contains("<html", HtmlForms.DrawTrip(string.Empty, string.Empty, string.Empty));
            Assert.Contains("<html", HtmlForms.DrawTrip2(string.Empty, string.Empty, string.Empty, "15", 400, 300, true, string.Empty));
            // the photo's marker stands at its position
            Assert.Contains("new GMarker(center,", HtmlForms.GeoTagPhoto("a.jpg", "52.1,5.1", true));

            // a track back at its start keeps its shape, one standing still keeps its ends
            string Track(string points) => "<gpx><trk><trkseg>" + string.Concat(points.Split(' ').Select(p => "<trkpt lat=\"" + p.Split(',')[0] + "\" lon=\"" + p.Split(',')[1] + "\"/>")) + "</trkseg></trk></gpx>";
            // From five points the loop keeps four: 51.5,5.5 is dropped, and the first and last
            // point, the same place, both stay; each lat,lon pair ends with a slash.
            Assert.Equal("52,5/52.5,5.5/52,6/52,5/", Trip.GetVETrack(Track("52,5 52.5,5.5 52,6 51.5,5.5 52,5")));
            Assert.Equal("52,5/52,5/", Trip.GetVETrack(Track("52,5 52,5 52,5")));
            // each zoom level has its own tolerance: bumps of 0.0005 to 0.5 degrees get levels 0 to 3
            ListOfLatLong bumps = Trip.GetPointsByTrackname(Track("0,0 0,1 0.0005,2 0,3 0.005,4 0,5 0.05,6 0,7 0.5,8 0,9 0,10")).Values.Single();
            // Points on the zero line are left out, so only the bumps' levels are compared, in
            // track order.
            Assert.Equal(new[] { 0, 1, 2, 3 }, TrackSimplification.DouglasPeuckerReduction(bumps).PointsList.Where(p => p.Lat != 0).Select(p => p.Zoom));

            // a system with a decimal comma reads and writes the same numbers
            System.Globalization.CultureInfo culture = System.Threading.Thread.CurrentThread.CurrentCulture;
            // nl-NL writes numbers with a decimal comma; the culture is reset in finally so later
            // tests on this thread keep theirs.
            System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("nl-NL");
            try
            {
                Assert.Equal(52.0, trip.StartPoint().Latitude);
                Assert.Contains("52.1,5.1/", Trip.GetVETrack(trip.GPX));
            }
            finally
            {
                System.Threading.Thread.CurrentThread.CurrentCulture = culture;
            }
        }
    }
}
