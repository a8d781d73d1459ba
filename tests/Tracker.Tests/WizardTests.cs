/*
 * Tests on the test database, readied before each test by the constructor. They cover saving a
 * trip and loading it back through Service, deleting one setting without touching another,
 * stripping the ID3 tag from an mp3 file, and reading an event filter file into EventXmlParser's
 * static properties. The mp3 and filter files are written to fresh temp folders.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using evlerix.Tools;
using Tracker;
using Xunit;
using Trip = Tracker.BusinessLayer.Trip;

namespace TrackerTests
{
    public class WizardTests
    {
        public WizardTests()
        {
            TestDatabase.Ready();
        }

        [Fact]
        public void ATripIsSavedAndLoadedAgainThroughTheService()
        {
            Trip trip = new Trip { TripName = "Wizard trip", GPX = BusinessLayerTests.TwoTrackGpx, TNS_Id = 0 };
            // Marking the trip new makes HasChanges true before the first save. After SaveTrip,
            // NewTrip is false and no changes are pending.
            trip.NewTrip = true;
            Assert.True(trip.HasChanges());

            Assert.True(trip.SaveTrip().Value);
            Assert.False(trip.NewTrip);
            Assert.False(trip.DataContext.HasChanges());

            DataSet stored = Service.GetTrip(trip.GetID());
            Trip loaded = new Trip(stored.Tables[0]);
            Assert.Equal("Wizard trip", loaded.TripName);
            Assert.Equal(trip.GetID(), loaded.GetID());
            // An unknown id such as -1 gives a table with no rows rather than an error.
            Assert.Empty(Service.GetTrip(-1).Tables[0].Rows.Cast<DataRow>());
        }

        [Fact]
        public void ASettingIsDeletedAlone()
        {
            Globals.AddSetting("silverID", "4");
            Globals.AddSetting("currentID", "2");
            Globals.DeleteSetting("silverID");
            // The deleted key returns the given default "0", while the other key keeps its value.
            Assert.Equal("0", Globals.GetSetting("silverID", "0"));
            Assert.Equal("2", Globals.GetSetting("currentID", "0"));
        }

        [Fact]
        public void AnMp3LosesItsId3TagBeforeTheMediaCacheMoves()
        {
            string dir = EvleRixTests.TempDir();
            string tagged = Path.Combine(dir, "1.mp3"), plain = Path.Combine(dir, "2.mp3");
            // an ID3v2 header with a 4-byte tag, then the audio
            File.WriteAllBytes(tagged, new byte[] { (byte)'I', (byte)'D', (byte)'3', 3, 0, 0, 0, 0, 0, 4, 1, 2, 3, 4, 0xFF, 0xFB });
            File.WriteAllBytes(plain, new byte[] { 0xFF, 0xFB, 0x90 });

            // The tag size bytes 0,0,0,4 mean 4 tag bytes, so 10 header bytes plus 4 are removed,
            // leaving FF FB. The path is returned on success, and null when the file has no tag or
            // does not exist.
            Assert.Equal(tagged, Globals.RemoveID3FromMp3(tagged));
            Assert.Equal(new byte[] { 0xFF, 0xFB }, File.ReadAllBytes(tagged));
            Assert.Null(Globals.RemoveID3FromMp3(plain));
            Assert.Null(Globals.RemoveID3FromMp3(Path.Combine(dir, "3.mp3")));
        }

        [Fact]
        public void AnEventFilterGivesCategoryCountryTagAndTimeZone()
        {
            string file = Path.Combine(EvleRixTests.TempDir(), "filter.xml");
            File.WriteAllText(file, "<f:filtering xmlns:f=\"http://evlerix.com/schemas/filtering/1/0\" type=\"3\" country=\"NL\" tag=\"sailing\"><tz>Europe/Amsterdam</tz></f:filtering>");
            // Parse fills static properties, and the type attribute becomes Category.
            EventXmlParser.Parse(file);
            Assert.Equal(3, EventXmlParser.Category);
            Assert.Equal("NL", EventXmlParser.Country);
            Assert.Equal("sailing", EventXmlParser.Tag);
            Assert.NotNull(EventXmlParser.TimeZone);

            File.WriteAllText(file, "<other />");
            EventXmlParser.Parse(file);
            // A file without the filtering root sets Category to -1, so values from the previous
            // parse do not remain.
            Assert.Equal(-1, EventXmlParser.Category);
        }
    }
}
