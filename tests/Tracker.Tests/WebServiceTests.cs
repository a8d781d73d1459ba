/*
 * Runs the update check, a file download, crash reporting and theme info against a local service
 * process that ServiceFixture starts once for the whole class. The fixture takes a free port,
 * starts TrackerServices.exe under mono with that port and a temp data folder, waits for its first
 * line of output, and points the program's service setting at it. Tests then write clientinfo.xml
 * into the data folder to decide what CurrentClientInfo returns. Each test resets the check
 * frequency to 7 days and marks the check as due a day ago.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Tracker;
using Tracker.TrackerService;
using Xunit;

namespace TrackerTests
{
    /// <summary>
    /// The web service stand-in, started on a free port of localhost for the test run, addressed as the shipped settings address it.
    /// </summary>
    public sealed class ServiceFixture : IDisposable
    {
        private readonly Process server;

        public ServiceFixture()
        {
            // Port 0 lets the system pick a free port. The listener is stopped at once so the
            // service can bind to it.
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            Root = "http://localhost:" + port + "/";
            Data = EvleRixTests.TempDir();
            server = Process.Start(new ProcessStartInfo("mono", "\"" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "TrackerServices.exe") + "\" " + port + " \"" + Data + "\"")
            { UseShellExecute = false, RedirectStandardOutput = true });
            // Blocks until the service writes its first line, which is taken to mean it is
            // listening. Reading output needs UseShellExecute false and RedirectStandardOutput
            // true.
            server.StandardOutput.ReadLine();
            UseService(Root + "TrackerServices.asmx");
        }

        public string Root { get; private set; }

        /// <summary>
        /// Points the program's web service setting at the address, for this run only.
        /// </summary>
        public static void UseService(string url)
        {
            Tracker.Properties.Settings.Default["Tracker_Tracker_TrackerServices"] = url;
        }

        public string Data { get; private set; }

        /// <summary>
        /// What the service answers CurrentClientInfo with.
        /// </summary>
        public void Serve(int major, int minor, int build, DateTime date, string currentVersion = "")
        {
            // Each call overwrites the file. The {4:s} format writes the date in sortable form,
            // and CurrentVersionLink is the relative folder "updates/" that the download test
            // joins to Root.
            File.WriteAllText(Path.Combine(Data, "clientinfo.xml"), string.Format(
                "<info><CurrentVersion>{0}</CurrentVersion><CurrentVersionLink>updates/</CurrentVersionLink><ApplicationVersion_major>{1}</ApplicationVersion_major>"
                + "<ApplicationVersion_minor>{2}</ApplicationVersion_minor><ApplicationVersion_build>{3}</ApplicationVersion_build>"
                + "<ApplicationVersion_date>{4:s}</ApplicationVersion_date><ApplicationVersion_important>false</ApplicationVersion_important></info>",
                currentVersion, major, minor, build, date));
        }

        public void Dispose()
        {
            // Kill ends the service process when the class's tests are done.
            server.Kill();
        }
    }

    public class WebServiceTests : IClassFixture<ServiceFixture>
    {
        /// <summary>
        /// Notified reports version 2.1.5, released today, as the installed one.
        /// </summary>
        private static readonly DateTime Released = DateTime.Today;
        private readonly ServiceFixture service;

        public WebServiceTests(ServiceFixture service)
        {
            TestDatabase.Ready();
            this.service = service;
            new Tracker.BusinessLayer.Settings().SetSetting("CheckForUpdatesFrequency", "7");
            Settings.Instance.CheckForUpdatesTime = DateTime.Now.AddDays(-1);
        }

        private bool Notified()
        {
            bool notified = false;
            // The flag is read right after Run returns, so this relies on Run calling the callback
            // before it returns.
            UpdateCheck.Run(2, 1, 5, Released, () => notified = true);
            return notified;
        }

        [Fact]
        public void TheUserIsToldOfANewerVersionAndTheNextCheckIsStored()
        {
            service.Serve(2, 2, 0, Released);
            Assert.True(Notified());
            // With a frequency of 7, the next check is stored about 7 days ahead. The range leaves
            // room for the time the test takes.
            Assert.InRange(Settings.Instance.CheckForUpdatesTime, DateTime.Now.AddDays(6.9), DateTime.Now.AddDays(7));
        }

        [Theory]
        [InlineData(2, 1, 5, 0, false)]
        [InlineData(2, 1, 4, 0, false)]
        [InlineData(1, 9, 9, 0, false)]
        [InlineData(2, 1, 6, 0, true)]
        [InlineData(3, 0, 0, 0, true)]
        [InlineData(2, 1, 5, 10, true)]
        public void OnlyANewerVersionOrALaterReleaseIsOffered(int major, int minor, int build, int daysLater, bool offered)
        {
            // Rows with the same or an older version (2.1.5, 2.1.4, 1.9.9) are not offered. A
            // higher build or major version is offered, and so is the same version released 10
            // days after Released.
            service.Serve(major, minor, build, Released.AddDays(daysLater));
            Assert.Equal(offered, Notified());
        }

        [Fact]
        public void NoCheckBeforeItIsDueOrWhenTurnedOff()
        {
            service.Serve(3, 0, 0, Released);
            DateTime due = DateTime.Now.AddDays(2);
            // A check due in two days makes no call and leaves the stored time unchanged.
            Settings.Instance.CheckForUpdatesTime = due;
            Assert.False(Notified());
            Assert.Equal(due, Settings.Instance.CheckForUpdatesTime);

            Settings.Instance.CheckForUpdatesTime = DateTime.Now.AddDays(-1);
            // A frequency of 0 turns checking off even though the check is due.
            new Tracker.BusinessLayer.Settings().SetSetting("CheckForUpdatesFrequency", "0");
            Assert.False(Notified());
        }

        [Fact]
        public void AnUnreachableServiceLeavesTheCheckDue()
        {
            DateTime due = Settings.Instance.CheckForUpdatesTime;
            // Nothing listens on loopback port 1. The finally block restores the fixture's address
            // because the class's tests share it.
            ServiceFixture.UseService("http://127.0.0.1:1/TrackerServices.asmx");
            try
            {
                Assert.False(Notified());
                Assert.Equal(due, Settings.Instance.CheckForUpdatesTime);
            }
            finally
            {
                ServiceFixture.UseService(service.Root + "TrackerServices.asmx");
            }
        }

        [Fact]
        public void TheUpdateFileIsDownloadedFromTheServedLink()
        {
            service.Serve(3, 0, 0, Released, "3.0.0");
            Directory.CreateDirectory(Path.Combine(service.Data, "updates"));
            File.WriteAllText(Path.Combine(service.Data, "updates", "trackerupdate"), "package");

            TrackerCurrentClientInfo info = new Tracker.TrackerService.TrackerServices().CurrentClientInfo();
            // The served link "updates/" joined to Root reaches the file written under the data
            // folder's updates directory. Its length is 7, the length of "package".
            WebRequest request = WebRequest.Create(service.Root + info.CurrentVersionLink + "trackerupdate");
            using (WebResponse response = request.GetResponse())
            using (StreamReader reader = new StreamReader(response.GetResponseStream()))
            {
                Assert.Equal(7, response.ContentLength);
                Assert.Equal("package", reader.ReadToEnd());
            }
        }

        [Fact]
        public void ACrashReportIsPostedAndKept()
        {
            Exception crash;
            // Throwing and catching gives the exception a stack trace, so the report can name this
            // test method.
            try { throw new InvalidOperationException("the map broke"); }
            catch (Exception e) { crash = e; }
            string report = CustomErrorTrapper.Report(crash).ToString();
            Assert.StartsWith(new Strings().TrackerProbablyInformation, report);
            Assert.Contains("the map broke", report);
            Assert.Contains("ACrashReportIsPostedAndKept", report);

            // The returned id is the name of the report file in the data folder's reports
            // directory.
            string id = new Tracker.TrackerService.TrackerServices().PostClientReport("Error", report, "tester");

            Assert.Contains("the map broke", File.ReadAllText(Path.Combine(service.Data, "reports", id)));
        }

        [Fact]
        public void ThemeInfoKnowsWhetherItsVersionIsStillCurrent()
        {
            service.Serve(3, 0, 0, Released, "3.0.0");
            // With 3.0.0 served, a theme version of 3.0.0 gives ThemeUpgradeAvailable true and
            // 2.0.0 gives false. The last argument "7" becomes the numeric Id.
            ThemeInfo.SetThemeInfo("3.0.0", "updates/", DateTime.Now, DateTime.Now, "", "", 0, "", "", "7");
            Assert.True(ThemeInfo.ThemeUpgradeAvailable);
            Assert.Equal(7, ThemeInfo.Id);

            ThemeInfo.SetThemeInfo("2.0.0", "updates/", DateTime.Now, DateTime.Now, "", "", 0, "", "", "7");
            Assert.False(ThemeInfo.ThemeUpgradeAvailable);
        }
    }
}
