/*
 * Tests the photo list item, which reads a photo's date and position from its file and formats
 * them as display lines. Also covers the collection that sorts such items and the network
 * availability monitor. Photos are copied from the shared test photo into fresh temp folders, so
 * the tests never change the original.
 */
using System;
using System.IO;
using System.Linq;
using EvleRix.Controls.PhotoList;
using Tracker.Controls.Network;
using Xunit;

namespace TrackerTests
{
    public class PhotoListTests
    {
        /// <summary>
        /// The test photo in a folder, named as the program names it: "folder\file".
        /// </summary>
        private static string InFolder(string file, string name)
        {
            // The folder and file are joined with a backslash, as the program builds the path.
            string path = EvleRixTests.TempDir() + "\\" + name;
            File.Copy(file, path);
            return path;
        }

        [Fact]
        public void AListItemShowsThePhotosDateAndPosition()
        {
            // The one-argument constructor takes the full path, yet Filename keeps only the file
            // name.
            exListBoxItem item = new exListBoxItem(InFolder(EvleRixTests.Photo, "summit.jpg"));

            Assert.Equal("summit.jpg", item.Filename);
            Assert.Equal(new DateTime(2010, 5, 3, 14, 22, 1), item.datetaken);
            Assert.Equal(item.datetaken.ToString(), item.Line1);
            // Positions are shown as hemisphere letter, degrees, minutes and seconds. A southern
            // latitude shows as S rather than a negative number.
            Assert.Equal("Latitude: S 33° 51' 54\"", item.Line2);
            Assert.Equal("Longitude: E 151° 12' 29.88\"", item.Line3);
            Assert.StartsWith("clip.avi", item.VideoFilename);
        }

        [Fact]
        public void AnUntaggedPhotoSaysSo()
        {
            string dir = EvleRixTests.TempDir();
            byte[] jpg = File.ReadAllBytes(EvleRixTests.Photo);
            // Keeps the 2-byte JPEG start marker and skips the first segment after it: 2 marker
            // bytes plus the big-endian length in bytes 4 and 5, which counts the length bytes
            // themselves. The copy then has no position tags.
            File.WriteAllBytes(dir + "\\plain.jpg", jpg.Take(2).Concat(jpg.Skip(4 + jpg[4] * 256 + jpg[5])).ToArray());

            // The two-argument constructor takes the file name and folder separately.
            exListBoxItem item = new exListBoxItem("plain.jpg", dir);

            Assert.Equal("Not tagged", item.Line2);
            Assert.Equal("Not tagged", item.Line3);
            Assert.Equal(string.Empty, item.VideoFilename);
        }

        [Fact]
        public void ItemsAreSortedByTheDateTaken()
        {
            SortableObservableCollection<exListBoxItem> items = new SortableObservableCollection<exListBoxItem>();
            foreach (int day in new[] { 3, 1, 2 })
            {
                // The first argument becomes Id, so the sorted Ids show the order by date.
                exListBoxItem item = new exListBoxItem(day, "day" + day + ".jpg", "", "", "", "/nowhere");
                item.datetaken = new DateTime(2010, 1, day);
                items.Add(item);
            }
            int resets = 0;
            // The handler is attached after the adds, so only the sort is counted, and it must
            // raise one change for the whole sort, not one per move.
            items.CollectionChanged += (s, e) => resets++;

            items.Sort();

            Assert.Equal(new[] { 1, 2, 3 }, items.Select(i => i.Id));
            Assert.Equal(1, resets);
        }

        [Fact]
        public void TheNetworkIsReachableThroughTheConfiguredHost()
        {
            // Needs a working network. Calling OnAvailabilityChanged directly imitates the system
            // event, and the handler sees networkAvailable already re-evaluated.
            Assert.True(NetworkMonitor.IsAvailable);
            // a change that Windows reports reaches the subscribers, after the check is made again
            bool told = false;
            NetworkMonitor.AvailabilityChanged += (sender, e) => told = NetworkMonitor.networkAvailable == true;
            NetworkMonitor.OnAvailabilityChanged(null, null);
            Assert.True(told);
        }
    }
}
