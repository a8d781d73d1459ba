/*
 * Tests FileTransfer.Integration.GpsBabel: its list of formats and options, which becomes
 * available some time after the object is made, and conversions whose result arrives through
 * OptionsProcessingCompleted. Formats waits until the options document has a root element, and
 * Convert blocks until the file-conversion event fires, handing back its XML or null. Each
 * conversion gets a fresh GpsBabel, so handlers from earlier calls do not pile up.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Xml;
using FileTransfer.Integration;
using Xunit;

namespace TrackerTests
{
    public class FileTransferTests
    {
        private static GpsBabel Formats()
        {
            // As on the program's UI thread, events come in order: xunit's own context would run
            // them side by side.
            SynchronizationContext.SetSynchronizationContext(null);
            GpsBabel gpsBabel = new GpsBabel(EvleRixTests.Stubs);
            // Polls every 50 ms up to 200 times, about ten seconds, and returns even if the
            // options never arrive.
            for (int i = 0; i < 200 && (gpsBabel.Options == null || gpsBabel.Options.DocumentElement == null); i++)
                Thread.Sleep(50);
            return gpsBabel;
        }

        private static XmlDocument Convert(GpsBabel gpsBabel, string arguments)
        {
            XmlDocument result = null;
            using (ManualResetEvent done = new ManualResetEvent(false))
            {
                gpsBabel.OptionsProcessingCompleted += (output, command) =>
                {
                    // Other commands raise the same event, so only the file-conversion one ends
                    // the wait.
                    if (command == GpsBabelCommands.ExecuteFileConversion)
                    {
                        result = output;
                        done.Set();
                    }
                };
                gpsBabel.ConvertFormat(arguments);
                Assert.True(done.WaitOne(20000));
            }
            return result;
        }

        [Fact]
        public void FormatsListTheirExtensionsAndOptions()
        {
            GpsBabel gpsBabel = Formats();
            XmlDocument formats = gpsBabel.Options;

            XmlNode unicsv = formats.SelectSingleNode("/formats/format[name='unicsv']");
            Assert.Equal("file", unicsv.Attributes["type"].Value);
            Assert.Equal("true", unicsv.Attributes["waypointRead"].Value);
            XmlNode utc = unicsv.SelectSingleNode("options/option[@name='utc']");
            Assert.Equal("integer", utc.Attributes["type"].Value);
            // Formats with no fixed extension, and unknown names, give "*.*".
            Assert.Equal("*.kml", gpsBabel.GetFileDialogFilter("kml"));
            Assert.Equal("*.*", gpsBabel.GetFileDialogFilter("unicsv"));
            Assert.Equal("*.*", gpsBabel.GetFileDialogFilter("no such format"));
            // the options of an internal format stay out of the format listed before it
            foreach (XmlNode format in formats.SelectNodes("/formats/format"))
            {
                var names = format.SelectNodes("options/option/@name").Cast<XmlNode>().Select(n => n.Value).ToList();
                // No option name appears twice within one format.
                Assert.Equal(names.Distinct().Count(), names.Count);
            }
        }

        [Fact]
        public void TwoFilesAreConvertedToOneGpxWithTheSelectedKinds()
        {
            string dir = EvleRixTests.TempDir();
            string a = Path.Combine(dir, "a.csv"), b = Path.Combine(dir, "b.csv");
            File.WriteAllText(a, "lat,lon,name\n52.0,5.0,Home\n");
            File.WriteAllText(b, "lat,lon,name\n52.5,5.5,Work\n");

            // -w and -t select waypoints and tracks, utc=1 goes to the unicsv reader, both files
            // are read, and the GPX 1.1 result goes to standard output.
            XmlDocument gpx = Convert(Formats(), " -w -t -i unicsv,utc=1 -f \"" + a + "\" -f \"" + b + "\" -o gpx,gpxver=1.1 -F -");

            XmlNamespaceManager ns = new XmlNamespaceManager(gpx.NameTable);
            ns.AddNamespace("g", "http://www.topografix.com/GPX/1/1");
            // with tracks selected, unicsv reads its rows as track points
            Assert.Equal(2, gpx.SelectNodes("/g:gpx/g:trk/g:trkseg/g:trkpt", ns).Count);
            // Each input file becomes its own track, the second holding Work.
            Assert.Equal("Work", gpx.SelectSingleNode("/g:gpx/g:trk[2]/g:trkseg/g:trkpt/g:name", ns).InnerText);
            // With waypoints only, each row becomes a wpt.
            Assert.Equal(2, Convert(Formats(), " -w -i unicsv -f \"" + a + "\" -f \"" + b + "\" -o gpx,gpxver=1.1 -F -").SelectNodes("/g:gpx/g:wpt", ns).Count);
        }

        [Fact]
        public void ErrorOutputFailsTheConversion()
        {
            // A missing input file writes to standard error, and the conversion hands back null.
            Assert.Null(Convert(Formats(), " -w -i unicsv -f \"/no/such/file.csv\" -o gpx,gpxver=1.1 -F -"));
        }
    }
}
