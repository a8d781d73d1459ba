/*
 * Checks the EvleRix image and video classes on a sample photo: reading the EXIF date, position,
 * comment and heading, resizing, writing geotags and comments, and the fallbacks when EXIF is
 * missing or its date is unset. Variants of the photo go into fresh temporary folders, made by
 * cutting out the EXIF segment or by replacing bytes in place. The video test runs ffmpeg on a
 * generated clip, and the last test checks that Tracker.ProcessCaller hands on all output before
 * it reports completion.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using EvleRix;
using Xunit;

namespace TrackerTests
{
    public class EvleRixTests
    {
        internal static readonly string Photo = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data", "photo.jpg");

        /// <summary>
        /// Five levels up from the output folder; GpxVideo and GpsBabel take it as the folder
        /// holding their tools.
        /// </summary>
        internal static readonly string Stubs = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../../stubs"));

        /// <summary>
        /// A new GUID-named folder per call, so files from different tests do not share a folder;
        /// nothing removes it afterwards.
        /// </summary>
        internal static string TempDir()
        {
            string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }

        /// <summary>
        /// A copy of the test photo without its EXIF segment, with optional text after the image.
        /// </summary>
        private static string PhotoWithoutExif(string trailer)
        {
            byte[] jpg = File.ReadAllBytes(Photo);
            // JPEG segment lengths are big-endian and count their own two bytes: bytes 4 and 5
            // hold the length of the segment whose marker sits at bytes 2 and 3.
            int length = jpg[4] * 256 + jpg[5];
            string file = Path.Combine(TempDir(), "plain.jpg");
            // Keeps the two-byte start marker and skips the marker, length bytes and body: a
            // length of 256 skips bytes 2 to 259; the trailer goes after the image data.
            File.WriteAllBytes(file, jpg.Take(2).Concat(jpg.Skip(4 + length)).Concat(Encoding.ASCII.GetBytes(trailer)).ToArray());
            return file;
        }

        [Fact]
        public void ReadsDatePositionCommentHeadingAndVideoMarks()
        {
            GpxImage image = new GpxImage(Photo);

            Assert.Equal(new DateTime(2010, 5, 3, 14, 22, 1), image.GetExifDateTime);
            GpsLocation location = image.Location();
            Assert.Equal(-33.865, location.Point.Latitude, 4);
            Assert.Equal(151.2083, location.Point.Longitude, 4);
            Assert.Equal("Nice view", image.GetUserComment());
            Assert.Equal("123", image.GetHeading());
            Assert.True(image.IsVideo);
            Assert.StartsWith("clip.avi", image.GetImageUniqueId());
            Assert.StartsWith("640|480", image.GetImageDimensions());
            Assert.StartsWith("http://video.example/clip", image.GetVideoURL());
            image.Close();
        }

        [Fact]
        public void ThumbnailAndWebImageKeepTheAspectRatio()
        {
            GpxImage image = new GpxImage(Photo);
            Image thumbnail = image.Thumbnail;
            // Both sizes keep the photo's 4:3 shape: 168 by 126 and 800 by 600.
            Assert.Equal(new Size(168, 126), thumbnail.Size);
            Assert.Equal(new Size(800, 600), image.WebImage().Size);
            image.Close();
        }

        [Fact]
        public void GeotagAndCommentAreReadBack()
        {
            GpxImage image = new GpxImage(PhotoWithoutExif(""));
            // Arguments are longitude, latitude and heading, as the reads below show; the photo
            // has no EXIF left, so each tag is written new.
            image.GeoTag(-5.5, 52.25, 90);

            Assert.Equal(52.25, image.Location().Point.Latitude, 4);
            Assert.Equal(-5.5, image.Location().Point.Longitude, 4);
            Assert.Equal("90", image.GetHeading());
            image.SetPublicPrivate("Private");
            // A non-ASCII letter checks that the comment survives its encoding.
            image.SetUserComment("Nice view at the café");
            Assert.Equal("Private", image.GetPublicPrivate());
            Assert.Equal("Nice view at the café", image.GetUserComment());
            image.Close();
        }

        [Fact]
        public void WithoutExifTheFileDateAndNoPositionAreGiven()
        {
            string file = PhotoWithoutExif("");
            GpxImage image = new GpxImage(file);

            Assert.Equal(new FileInfo(file).CreationTime, image.GetExifDateTime);
            // 91 and 181 lie outside the valid latitude and longitude ranges, so they mark a photo
            // with no position.
            Assert.Equal(91, image.Location().Point.Latitude);
            Assert.Equal(181, image.Location().Point.Longitude);
            Assert.False(image.IsVideo);
            image.Close();
        }

        [Fact]
        public void AnUnsetDateIsNoDate()
        {
            // the all-zero date of an unset camera clock
            byte[] jpg = File.ReadAllBytes(Photo);
            // Code page 28591 maps each byte to one character and back, so a same-length
            // replacement leaves every other byte and offset as it was.
            string text = Encoding.GetEncoding(28591).GetString(jpg).Replace("2010:05:03 14:22:01", "0000:00:00 00:00:00");
            string file = Path.Combine(TempDir(), "zero.jpg");
            File.WriteAllBytes(file, Encoding.GetEncoding(28591).GetBytes(text));
            GpxImage image = new GpxImage(file);
            Assert.Equal(DateTime.MinValue, image.GetExifDateTime);
            image.Close();
            // an image in memory has no file to take a date from
            Assert.Equal(DateTime.MinValue, new GpxImage(new Bitmap(8, 8)).GetExifDateTime);
        }

        [Fact]
        public void WithoutExifTheXmpDateIsRead()
        {
            // The XMP packet sits after the image data, and its DateTimeOriginal is expected to
            // become the date.
            GpxImage image = new GpxImage(PhotoWithoutExif(
                "<x:xmpmeta xmlns:x=\"adobe:ns:meta/\"><rdf:RDF xmlns:rdf=\"http://www.w3.org/1999/02/22-rdf-syntax-ns#\">"
                + "<rdf:Description xmlns:exif=\"http://ns.adobe.com/exif/1.0/\"><exif:DateTimeOriginal>2009-07-01T08:30:00</exif:DateTimeOriginal>"
                + "</rdf:Description></rdf:RDF></x:xmpmeta>"));

            Assert.Equal(new DateTime(2009, 7, 1, 8, 30, 0), image.GetExifDateTime);
            image.Close();
        }

        [Fact]
        public void StillOfAVideoGetsTheFilmMarkAndItsLengthIsRead()
        {
            // Windows paths, as the program builds them; on Linux the backslashes are part of the names.
            string dir = TempDir();
            string video = dir + "\\clip.mp4";
            // ffmpeg makes a one-second, 320 by 240 test clip at five frames a second.
            System.Diagnostics.Process.Start("ffmpeg", "-loglevel error -f lavfi -i testsrc=size=320x240:rate=5 -t 1 -pix_fmt yuv420p \"" + video + "\"").WaitForExit();

            GpxVideo still = new GpxVideo();
            // Arguments are the tool folder, the folder for the frame and the video.
            still.GetFrameFromVideo(Stubs, dir, video);

            Assert.NotNull(still.Image);
            Assert.Equal(new Size(320, 240), still.Image.Size);
            GpxImage thumbnail = new GpxImage(still.Image);
            // The film mark widens the 168 by 126 thumbnail to 190 while the height stays 126.
            thumbnail.Image = thumbnail.Thumbnail;
            thumbnail.AddVideoWaterMark();
            Assert.Equal(new Size(190, 126), thumbnail.Image.Size);
            // the upload's limit is in seconds of video
            Assert.Equal(TimeSpan.FromSeconds(1), new GpxVideo().GetDuration(Stubs, video));

            // a frame tool that leaves an empty picture gives no still
            string tool = TempDir();
            // The tool is a shell script that empties the file named by its last argument, leaving
            // a frame file with no picture.
            File.WriteAllText(Path.Combine(tool, "ffmpeg.exe"), "#!/bin/sh\nfor a; do last=$a; done\n: > \"$last\"\n");
            System.Diagnostics.Process.Start("chmod", "+x " + Path.Combine(tool, "ffmpeg.exe")).WaitForExit();
            GpxVideo broken = new GpxVideo();
            broken.GetFrameFromVideo(tool, dir, video);
            Assert.Null(broken.Image);
        }

        [Fact]
        public void ProcessCallerHandsOnAllOutputBeforeCompleting()
        {
            StringBuilder output = new StringBuilder();
            StringBuilder errors = new StringBuilder();
            string seenAtCompletion = null;
            Tracker.ProcessCaller caller = new Tracker.ProcessCaller(false);
            caller.FileName = "/bin/sh";
            // The shell prints two lines to standard output and one word to standard error.
            caller.Arguments = "-c \"printf 'one\\ntwo\\n'; printf oops >&2\"";
            caller.StdOutReceived += (s, e) => output.Append(e.Text);
            caller.StdErrReceived += (s, e) => errors.Append(e.Text);
            using (ManualResetEvent done = new ManualResetEvent(false))
            {
                // The text is captured when Completed fires, so output handed on after it would
                // fail the comparison.
                caller.Completed += (s, e) => { seenAtCompletion = output + "/" + errors; done.Set(); };
                caller.Start();
                Assert.True(done.WaitOne(10000));
            }
            Assert.Equal("one\ntwo\n/oops", seenAtCompletion);
        }
    }
}
