/*
 * Tests for program parts that use the test database, which the constructor readies before each
 * test. They cover component resource addresses in source files, paging of saved trips and of
 * uploaded videos, upload limits from settings, time zone differences, the country table, and file
 * and trip name rules. Settings written by one test stay in the database for later ones.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Resources;
using System.Text.RegularExpressions;
using System.Xml;
using Google.YouTube;
using Tracker;
using Xunit;

namespace TrackerTests
{
    public class ScreensTests
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so Ready runs before every test.
        /// </summary>
        public ScreensTests()
        {
            TestDatabase.Ready();
        }

        [Fact]
        public void EveryComponentAddressInXamlAndCodeIsAResourceOfItsAssembly()
        {
            string root = AppDomain.CurrentDomain.BaseDirectory;
            // Walks up from the output folder until it reaches the folder that holds the solution
            // file.
            while (!File.Exists(Path.Combine(root, "Tracker.sln")))
                root = Path.GetDirectoryName(root.TrimEnd(Path.DirectorySeparatorChar));
            // Group 1 is the assembly short name and group 2 the path after component/. Files
            // whose path contains /obj/ are left out.
            Match[] addresses = Directory.EnumerateFiles(root, "*", SearchOption.AllDirectories)
                .Where(file => (file.EndsWith(".xaml") || file.EndsWith(".cs")) && !file.Contains("/obj/"))
                .SelectMany(file => Regex.Matches(File.ReadAllText(file), @"/([\w.]+);component/([^""]+)").Cast<Match>()).ToArray();
            Assert.NotEmpty(addresses);
            foreach (Match address in addresses)
            {
                Assembly assembly = Assembly.Load(address.Groups[1].Value);
                using (ResourceReader resources = new ResourceReader(assembly.GetManifestResourceStream(assembly.GetName().Name + ".g.resources")))
                    Assert.Contains(Regex.Replace(address.Groups[2].Value.ToLowerInvariant(), @"\.xaml$", ".baml"), resources.Cast<DictionaryEntry>().Select(entry => (string)entry.Key));
            }
        }

        [Fact]
        public void TripsArePagedWithTheSearchTerm()
        {
            // Three of the four trips match "Paging coast". With page size 2 that makes ceil(3/2)
            // = 2 pages, and the second page holds one trip.
            foreach (string name in new[] { "Paging coast 1", "Paging coast 2", "Paging coast 3", "Paging inland" })
                BusinessLayerTests.SaveTrip(name, 0);
            TrackerCollection trips = new TrackerCollection();
            trips.SetPageSize(2);

            XmlDocument[] first = trips.GetPage(1, "Paging coast").ToArray();
            Assert.Equal(2, trips.NumberOfPages());
            Assert.Equal(2, first.Length);
            Assert.Single(trips.GetPage(2, "Paging coast"));
            Assert.StartsWith("Paging coast", first[0].SelectSingleNode("/trip/title").InnerText);
        }

        [Fact]
        public void YouTubeVideosArePagedAfterSigningIn()
        {
            string file = Path.GetTempFileName();
            // A signed-in request uploads 10 "Harbour" and 5 "Lighthouse" videos, all tagged
            // "travel".
            YouTubeRequest account = new YouTubeRequest(new YouTubeRequestSettings("Tracker", "", "", "sailor", "secret"));
            for (int i = 1; i <= 15; i++)
            {
                Video video = new Video { Title = (i <= 10 ? "Harbour " : "Lighthouse ") + i, MediaSource = file };
                video.Keywords.Add("travel");
                account.Upload(video);
            }
            // A request without user credentials must refuse to upload.
            Assert.Throws<InvalidOperationException>(() => new YouTubeRequest(new YouTubeRequestSettings("Tracker", "", "")).Upload(new Video { MediaSource = file }));

            // The static credentials are set before the collection is built. "Harbour" matches 10
            // videos, so page size 5 gives 2 pages, and page 2 starts at the sixth in upload
            // order.
            YouTubeCollection._username = "sailor";
            YouTubeCollection._password = "secret";
            YouTubeCollection pages = new YouTubeCollection();
            pages.SetPageSize(5);
            XmlDocument[] second = pages.GetPage(2, "Harbour").ToArray();
            Assert.Equal(2, pages.NumberOfPages());
            Assert.Equal(5, second.Length);
            Assert.Equal("Harbour 6", second[0].DocumentElement["title"].InnerText);
        }

        [Fact]
        public void TheUploadLimitIsTheSitesUnlessTheUserSetsOne()
        {
            UserSettings settings = new UserSettings();
            // With no stored setting, the site's LimitUL of 900 is used; a stored Vimeo setting of
            // 1200 replaces it. For Google, a stored 3000 gives 1800 while 7000 is used as is.
            // Each SetSetting persists, so the order of these checks matters.
            Assert.Equal(900, new Site { LimitUL = 900, LimitType = "Vimeo" }.UploadLimit(settings));
            new Tracker.BusinessLayer.Settings().SetSetting("Vimeo", "1200");
            Assert.Equal(1200, new Site { LimitUL = 900, LimitType = "Vimeo" }.UploadLimit(settings));
            new Tracker.BusinessLayer.Settings().SetSetting("Google", "3000");
            Assert.Equal(1800, new Site { LimitUL = 900, LimitType = "Google" }.UploadLimit(settings));
            new Tracker.BusinessLayer.Settings().SetSetting("Google", "7000");
            Assert.Equal(7000, new Site { LimitUL = 900, LimitType = "Google" }.UploadLimit(settings));
        }

        [Fact]
        public void TheTimeShiftIsTheZonesDifferenceInHours()
        {
            TimeZoneInfo tokyo = TimeZoneInfo.FindSystemTimeZoneById("Asia/Tokyo");
            TimeZoneInfo amsterdam = TimeZoneInfo.FindSystemTimeZoneById("Europe/Amsterdam");
            DateTime summer = new DateTime(2010, 7, 1, 12, 0, 0, DateTimeKind.Utc);
            DateTime winter = new DateTime(2010, 1, 1, 12, 0, 0, DateTimeKind.Utc);

            // Tokyo is UTC+9 all year, giving -9 against UTC. With Amsterdam in the fifth argument
            // it is 9 - 2 = 7 hours apart in July (summer time) and 9 - 1 = 8 in January.
            Assert.Equal(-9, Location.TimeZones.GetTimeZoneDifference(summer, TimeZoneInfo.Utc, tokyo, TimeZoneInfo.Utc, TimeZoneInfo.Utc));
            Assert.Equal(-7, Location.TimeZones.GetTimeZoneDifference(summer, TimeZoneInfo.Utc, tokyo, TimeZoneInfo.Utc, amsterdam));
            Assert.Equal(-8, Location.TimeZones.GetTimeZoneDifference(winter, TimeZoneInfo.Utc, tokyo, TimeZoneInfo.Utc, amsterdam));
        }

        [Fact]
        public void TheCountryListHasEveryCodeWithNameAndFlag()
        {
            // The table must hold 217 countries. Each flag is image bytes, and the first four
            // bytes match the start of the PNG signature.
            Assert.Equal(217, Conf.GeoNamesMyMap.Countries.Length);
            Conf.Country netherlands = Conf.GeoNamesMyMap.Countries.Single(c => c.Code == "NL");
            Assert.Equal("Netherlands", netherlands.Name);
            Assert.Equal(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G' }, netherlands.Flag.Take(4));
        }

        [Fact]
        public void FileNamesAndTripNames()
        {
            // Colons and slashes are rejected, and so is an empty name.
            Assert.True("Alps 2010".IsValidFileName(true));
            Assert.False("Alps: 2010".IsValidFileName(true));
            Assert.False("a/b".IsValidFileName(false));
            Assert.False("".IsValidFileName(true));
            // Without a name, a trip is named by its id plus ".gpx".
            Assert.Equal("12.gpx", new TripName(12, null).Name);
            Assert.Equal("Alps", new TripName(12, "Alps").Name);
        }
    }
}
