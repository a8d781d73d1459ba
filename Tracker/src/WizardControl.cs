/*
 * Static state and flow control for a multi-screen wizard that loads GPX tracks, steps through
 * screens and saves or discards the active trip. The screens are an ordered list of
 * WizardScreenEnum values; NextStep and PreviousStep find the current control's position in that
 * list. LoadNextControl then creates the next screen by reflection from the enum name and places
 * it in the first SiteBrowser.Browser and the first TripTab in Globals.Windows. The shared Gpx
 * parser is replaced on each LoadGpx call and on Reset, and its progress events are relayed
 * through ReportLoadProgress. IsSaved is null until first set; Reset, Cancel and LoadTrip read and
 * set it to decide whether to clear state, delete the cache or return to the start screen.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using evlerix.GpxWorker;
using System.Xml;
using System.Reflection;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Xml.XPath;
using Tracker.BusinessLayer;
using Tracker.DataLayer;
using evlerix.Tools;
using TZ4Net;
using System.Data;
using Microsoft.Win32;
using Tracker.BusinessLayer;

namespace Tracker
{
    /// <summary>
    /// This class controls the entire wizard functionality.
    /// </summary>
    internal static class WizardControl
    {
        /// <summary>
        /// Null until assigned; Reset(bool) replaces it with a one-element list holding SelectMode,
        /// and PreviousStep sets it back to null when leaving the first screen.
        /// </summary>
        private static List<WizardScreenEnum> _wizardScreens = null;

        /// <summary>
        /// A list of screens that will be shown for the wizard.
        /// </summary>
        public static List<WizardScreenEnum> WizardScreens
        {
            get { return WizardControl._wizardScreens; }
            set { WizardControl._wizardScreens = value; }
        }

        /// <summary>
        /// Relays the progress events of whichever GpxXmlParser is current; each LoadGpx overload
        /// attaches the relay to its new parser, so subscribers here keep receiving events across
        /// parser replacement.
        /// </summary>
        public static event ProgressChangedEventHandler ReportLoadProgress;

        /// <summary>
        /// Null until set; false marks unsaved work, which makes Reset delete the cache and Cancel
        /// ask to save, while true lets Reset keep a saved, unchanged trip and lets Cancel go
        /// straight to the start screen.
        /// </summary>
        public static bool? IsSaved = null;

        private static Main _wizard = null;
        private static bool wizardEnabled = true;

        /// <summary>
        /// A GPX parser object which holds GPX data.
        /// </summary>
        public static GpxXmlParser Gpx = new GpxXmlParser();

        /// <summary>
        /// The trip the wizard is working on.
        /// </summary>
        public static Tracker.BusinessLayer.Trip ActiveTrip = null;

        /// <summary>
        /// Whether the GPX view still has to be loaded.
        /// </summary>
        public static bool LoadGpxViewPending { get; set; }

        /// <summary>
        /// Name of the trip.
        /// </summary>
        public static string TripName { get; set; }

        /// <summary>
        /// Whether the wizard works in internet mode.
        /// </summary>
        public static bool InternetMode { get; set; }

        /// <summary>
        /// ID of the trip.
        /// </summary>
        public static int TripId { get; set; }

        /// <summary>
        /// The wizard window.
        /// </summary>
        public static Main Wizard
        {
            get { return _wizard; }
            set { _wizard = value; }
        }

        /// <summary>
        /// Whether the wizard is enabled.
        /// </summary>
        public static bool WizardEnabled
        {
            get { return wizardEnabled; }
            set { wizardEnabled = value; }
        }

        /// <summary>
        /// URL of the help page.
        /// </summary>
        public static string HelpURL { get; set; }

        /// <summary>
        /// Load GPX with or without recalculating all values.
        /// </summary>
        /// <param name="xml">GPX/XML document</param>
        /// <param name="calculateAllValues">Weither or not all values need to recalculate.</param>
        public static void LoadGpx(XmlDocument xml, bool calculateAllValues)
        {
            // A fresh parser per load, so nothing from the previous file or its subscriptions
            // carries over. The progress handler is attached before Load, as in the filename
            // overloads.
            Gpx = new GpxXmlParser();
            Gpx.ReportLoadProgress += new ProgressChangedEventHandler(Gpx_ReportLoadProgress);
            Gpx.Load(xml, MainTab.CurrentTime.TotalMilliseconds, calculateAllValues);
            // Full recalculation runs only when the caller asks for it and the first track segment
            // has more child nodes than Globals.PointsCalculationForAllValues.
            if (calculateAllValues)
            {
                // Only the first /gpx/trk/trkseg node is counted; later segments in the same file
                // do not affect the decision.
                XmlNode gpxNode = xml.SelectSingleNode("/gpx/trk/trkseg");
                if (gpxNode != null && gpxNode.ChildNodes.Count > Globals.PointsCalculationForAllValues)
                {
                    Gpx.CalculateAllValues();
                }
            }
        }

        /// <summary>
        /// Load GPX and report progress.
        /// </summary>
        /// <param name="sender">Sender Object</param>
        /// <param name="e">Arguments</param>
        static void Gpx_ReportLoadProgress(object sender, ProgressChangedEventArgs e)
        {
            // The null check avoids an exception when nobody has subscribed; the parser's sender
            // and arguments pass through unchanged.
            if (ReportLoadProgress != null)
                ReportLoadProgress(sender, e);
        }

        /// <summary>
        /// Loads a GPX file.
        /// </summary>
        /// <param name="filename">GPX filename.</param>
        /// <returns>Success indication.</returns>
        public static bool LoadGpx(string filename)
        {
            // Returns false instead of throwing: any exception while loading is shown in a message
            // box and swallowed, so callers only see the flag.
            bool success = true;
            try
            {
                Gpx = new GpxXmlParser();
                Gpx.ReportLoadProgress += new ProgressChangedEventHandler(Gpx_ReportLoadProgress);
                // Globals.CalculateAll decides full calculation here, whereas the XmlDocument
                // overload takes it from the caller.
                Gpx.Load(filename, MainTab.CurrentTime.TotalMilliseconds, Globals.CalculateAll);
                // Duplicates are removed before the checks below, so the image and point counts
                // run on the track that RemoveDuplicateTracks leaves.
                RemoveDoubleTracks();
                // A null namespace manager skips all view and calculation checks, but the load
                // event below is still raised.
                if (Gpx.GpxXmlNamespaceManager != null)
                {
                    if (Gpx.ContainsVideo)
                        LoadGpxViewPending = true;
                    // The image limit drops by one when Globals.GpxFiles is not empty: with
                    // MaxGpxImages 10, more than 9 images set the pending flag if other GPX files
                    // are loaded, and more than 10 otherwise. This method only ever sets the flag,
                    // never clears it.
                    if (Gpx.ParseGpx("/gpx/trk/trkseg/trkpt/extensions/evlerix:image/evlerix:file/text()").Count > (Globals.GpxFiles.Count > 0 ? Globals.MaxGpxImages - 1 : Globals.MaxGpxImages))
                        LoadGpxViewPending = true;
                    XmlNode gpxNode = Gpx.SelectSingleNode("/gpx/trk/trkseg");
                    if (gpxNode != null && gpxNode.ChildNodes.Count > Globals.PointsCalculationForAllValues)
                    {
                        Gpx.CalculateAllValues();
                    }
                }
                // Raised only after a load that did not throw; an exception earlier skips the
                // event and goes to the message box.
                GlobalEvents.OnLoadGpxFile(new GlobalEvents.LoadFileEventArgs(Gpx.Filename));
            }
            catch (Exception ex)
            {
                success = false;
                MessageBox.Show(ex.Message, Globals.Instance.GetResourceSystemString("ErrorMessageBoxTitle"));
            }
            return success;
        }

        /// <summary>
        /// Load multiple GPX files by storing all points.
        /// </summary>
        /// <param name="filenames">List of GPX filenames</param>
        public static void LoadGpx(string[] filenames)
        {
            // Unlike the single-file overload, errors go back to the caller instead of being shown
            // in a message box.
            try
            {
                // One parser serves all files: each .gpx file is loaded into this same Gpx
                // instance in turn, and duplicates are removed after each one.
                Gpx = new GpxXmlParser();
                Gpx.ReportLoadProgress += Gpx_ReportLoadProgress;

                // Kept as object and later assigned to Gpx.Filename and Gpx.TripName; both lists
                // are created together on the first .gpx file and stay null if none is found.
                object gpxFilenames = null;
                object tripName = null;

                foreach (string filename in filenames)
                {
                    // Null, empty and non-.gpx entries are skipped silently; the extension is
                    // compared case-insensitively, so ".GPX" also counts.
                    if (filename != null && filename.Length > 0)
                    {
                        if (string.Equals(Path.GetExtension(filename), ".gpx", StringComparison.OrdinalIgnoreCase))
                        {
                            Gpx.Load(filename, MainTab.CurrentTime.TotalMilliseconds, Globals.CalculateAll);
                            RemoveDoubleTracks();
                            if (Gpx.GpxXmlNamespaceManager != null)
                            {
                                if (Gpx.ContainsVideo)
                                    LoadGpxViewPending = true;
                                // Here the image limit is MaxGpxImages whatever other files are
                                // loaded, and the XPath selects the file elements rather than
                                // their text nodes.
                                if (Gpx.ParseGpx("/gpx/trk/trkseg/trkpt/extensions/evlerix:image/evlerix:file").Count > Globals.MaxGpxImages)
                                    LoadGpxViewPending = true;
                                XmlNode gpxNode = Gpx.SelectSingleNode("/gpx/trk/trkseg");
                                if (gpxNode != null && gpxNode.ChildNodes.Count > Globals.PointsCalculationForAllValues)
                                {
                                    Gpx.CalculateAllValues();
                                }
                            }

                            if (gpxFilenames == null)
                            {
                                gpxFilenames = new List<string>();
                                tripName = new List<string>();
                            }
                            ((List<string>)gpxFilenames).Add(filename);
                            ((List<string>)tripName).Add(Path.GetFileNameWithoutExtension(filename));
                        }
                    }
                }

                // With no .gpx file among the names, Filename and TripName are not assigned and no
                // load event is raised.
                if (gpxFilenames != null)
                {
                    Gpx.Filename = gpxFilenames;
                    Gpx.TripName = tripName;
                    GlobalEvents.OnLoadGpxFile(new GlobalEvents.LoadFileEventArgs(Gpx.Filename));
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Called by both filename overloads right after each Load, passing the current playback
        /// time in milliseconds.
        /// </summary>
        static void RemoveDoubleTracks()
        {
            double currentTime = MainTab.CurrentTime.TotalMilliseconds;
            Gpx.RemoveDuplicateTracks(currentTime);
        }

        /// <summary>
        /// Load the next wizard screen and do all checks if movement is allowed.
        /// </summary>
        /// <param name="control">The current screen instance (UserControl)</param>
        public static void NextStep(UserControl control)
        {
            // A control whose type is not in WizardScreens gives -1, so the screen at index 0 is
            // loaded next, just as from the first screen.
            int currentIndex = WizardControl.WizardScreens.IndexOf(((IWizardUserControl)control).ControlType);
            IWizardUserControl _lastControl = (IWizardUserControl)control;
            // Every screen but the last must pass CheckScreen before moving on; the last skips
            // validation and finishes the wizard. With three screens, indexes 0 and 1 advance and
            // index 2 finishes.
            if (currentIndex < WizardControl.WizardScreens.Count - 1)
            {
                bool valid = _lastControl.CheckScreen();
                if (valid)
                {
                    MainTab.SetBackButtonState(true);
                    LoadNextControl(control, WizardControl.WizardScreens[currentIndex + 1]);
                }
            }
            else
            {
                // The save comes before Reset, because Reset can call Globals.NewActiveTrip and
                // replace the trip that is being saved.
                UnloadUserControl(control);
                SaveTrip();
                Reset();
            }
        }

        public static void SaveTrip()
        {
            // Only when SaveTrip reports true is the data context sent to Service.AddTrip; the
            // save event is raised only if GlobalEvents.IsTripSaved is still false.
            if ((bool)Globals.ActiveTrip.SaveTrip())
            {
                Service.AddTrip(Globals.ActiveTrip.DataContext);
                if (!GlobalEvents.IsTripSaved)
                    GlobalEvents.OnSaveTrip(new GlobalEvents.SaveTripEventArgs(Globals.ActiveTrip.GetID()));
            }
        }

        public static void PreviousStep()
        {
            // Reads the current screen from MainTab.CurrentControl rather than a parameter; from
            // any screen after the first it loads the previous entry in WizardScreens.
            if (WizardControl.WizardScreens.IndexOf(((IWizardUserControl)MainTab.CurrentControl).ControlType) > 0)
                LoadNextControl((UserControl)MainTab.CurrentControl, WizardControl.WizardScreens[WizardControl.WizardScreens.IndexOf(((IWizardUserControl)MainTab.CurrentControl).ControlType) - 1]);
            else
            {
                // From the first screen, or from one not in the list, it returns to SelectMode and
                // drops the screen list, so WizardScreens is null until it is set again.
                LoadNextControl((UserControl)MainTab.CurrentControl, WizardScreenEnum.SelectMode);
                WizardScreens = null;
            }
        }

        /// <summary>
        /// Reset the wizard to it's default settings.
        /// </summary>
        /// <returns>Whether or not reset has been done.</returns>
        public static bool Reset(bool keepSelectScreen)
        {
            TripTab tripTab = null;
            SiteBrowser.Browser browser = null;
            // Reset proceeds when there is no active trip, when the trip has changes or is new, or
            // when IsSaved is null or false; only a saved, unchanged, existing trip takes the else
            // branch, which points the browser at MainTab.HomeURL and returns false.
            if (Globals.ActiveTrip == null || Globals.ActiveTrip.DataContext.HasChanges() || Globals.ActiveTrip.DataContext.NewTrip == true || !IsSaved.HasValue || ((bool)IsSaved) == false)
            {
                // The cache is deleted only when IsSaved is explicitly false; a null IsSaved
                // resets without touching it.
                if (IsSaved.HasValue && ((bool)IsSaved) == false)
                    DeleteCache();


                // keepSelectScreen keeps a non-empty screen list; otherwise the list restarts with
                // SelectMode alone. LoadUserControl passes true, so loading a screen does not
                // discard the planned sequence.
                if (!keepSelectScreen || _wizardScreens == null || _wizardScreens.Count == 0)
                    WizardScreens = new List<WizardScreenEnum> { WizardScreenEnum.SelectMode };

                // Only the first Browser and the first TripTab found are handled, the same windows
                // LoadUserControl and UnloadUserControl work on.
                foreach (IWindow window in Globals.Windows)
                {
                    if (window is SiteBrowser.Browser && browser == null)
                    {
                        browser = (SiteBrowser.Browser)window;
                        foreach (object objControl in ((SiteBrowser.Browser)window).ocMainContent.Children)
                        {
                            // A failure to clear a child's DataContext, such as a cast error for a
                            // child that is not a UserControl, is ignored and the loop goes on.
                            try
                            {
                                ((UserControl)objControl).DataContext = null;
                            }
                            catch { }
                        }
                    }
                    else if (window is TripTab && tripTab == null)
                    {
                        tripTab = (TripTab)window;
                        foreach (object control in ((TripTab)window).spWizard.Children)
                        {
                            // Check for wizard screen (no length/pace indication)
                            if (control is IWizardUserControl && control != null)
                            {
                                // Wizard screens other than SelectMode keep their DataContext;
                                // SelectMode and every other UserControl are cleared.
                                if (((IWizardUserControl)control).ControlType != WizardScreenEnum.SelectMode)
                                    continue;
                            }

                            if (control is UserControl)
                                ((UserControl)control).DataContext = null;
                        }
                    }
                }
                if (tripTab != null)
                    tripTab.ocMediaProgress.Value = 0;
                if (browser != null)
                    browser.ocMediaProgress.Value = 0;
                // From here on the wizard holds a fresh trip and parser, and IsSaved is false, so
                // a later Reset or Cancel treats the state as unsaved work.
                IsSaved = false;
                Globals.NewActiveTrip(false);
                // This parser gets no progress handler; ReportLoadProgress relays events again
                // only after a LoadGpx overload replaces it.
                Gpx = new GpxXmlParser();
                ProgressBar progressBar1 = Status.GetProgressBar("progressBar1");
                if(progressBar1 != null)
                    progressBar1.Value = 0;
                GlobalEvents.OnShowGpxTrack(new GlobalEvents.ShowGpxTrackEventArgs(Globals.TripID, true, false, Globals.CalculateAll));
                GlobalEvents.OnDeleteActiveTrip(new GlobalEvents.DeleteActiveTripEventArgs(true, true));
                StaticMap.Reset();

                return true;
            }
            else
            {
                browser = Globals.Windows.OfType<SiteBrowser.Browser>().FirstOrDefault();
                if (browser != null)
                    browser.txtUrl.Text = MainTab.HomeURL;
                return false;
            }
        }

        /// <summary>
        /// Full reset that also restarts the screen list at SelectMode.
        /// </summary>
        public static void Reset()
        {
            Reset(false);
        }

        /// <summary>
        /// Loads the next wizard screen.
        /// </summary>
        /// <param name="currentControl">The current screen instance (UserControl).</param>
        /// <param name="nextControl">The next screen instance (UserControl).</param>
        public static void LoadNextControl(UserControl currentControl, WizardScreenEnum nextControl)
        {
            // The old screen is removed before the new one is created; the new one is then added
            // through LoadUserControl(control), which first resets with keepSelectScreen true.
            UnloadUserControl(currentControl);
            // The type name is the assembly name, a dot and the enum name, so SelectMode resolves
            // to AssemblyName.SelectMode; CreateInstance gives null when no such type exists.
            UserControl control = (UserControl)Assembly.GetExecutingAssembly().CreateInstance(Assembly.GetExecutingAssembly().GetName().Name + "." + nextControl.ToString());
            LoadUserControl(control);
        }

        private static void DeleteCache()
        {
            // Works only if an uploads folder exists under Globals.Directory\media; at the end
            // that folder is renamed to .cache unless .cache already exists, in which case uploads
            // stays as it is.
            if (Directory.Exists(Globals.Directory + @"\media\uploads"))
            {
                // Files are copied only when there is no active trip and Worker has a non-null
                // createMedia task.
                if (Globals.ActiveTrip == null && Worker.Tasks.ContainsKey("createMedia") && Worker.Tasks["createMedia"] != null)
                {
                    // The settings currentID and silverID bound a range of file numbers, and a
                    // silverID of 0 skips the loop; with currentID 3 and silverID 6, files 3, 4
                    // and 5 are copied into uploads as .mp3.
                    int currentID = int.Parse(Globals.GetSetting("currentID", "0"));
                    int silverID = int.Parse(Globals.GetSetting("silverID", "0"));

                    if (silverID > 0)
                    {
                        while (currentID < silverID)
                        {
                            // When RemoveID3FromMp3 returns non-null, the .mp3 from media is
                            // copied; otherwise the .wav already in uploads is copied under the
                            // .mp3 name. File.Copy without overwrite throws if the target file
                            // already exists.
                            if (Globals.RemoveID3FromMp3(Globals.Directory + @"\media\" + currentID + ".mp3") != null)
                                File.Copy(Globals.Directory + @"\media\" + currentID + ".mp3", Globals.Directory + @"\media\uploads\" + currentID + ".mp3");
                            else
                                File.Copy(Globals.Directory + @"\media\uploads\" + currentID + ".wav", Globals.Directory + @"\media\uploads\" + currentID + ".mp3");
                            ++currentID;
                        }
                    }
                    // silverID is set back to 0 whether or not any file was copied.
                    Globals.AddSetting("silverID", "0");
                }
                if (!Directory.Exists(Globals.Directory + @"\media\.cache"))
                    Directory.Move(Globals.Directory + @"\media\uploads", Globals.Directory + @"\media\.cache");
            }
        }

        /// <summary>
        /// Load the next wizard screen.
        /// </summary>
        /// <param name="control">The user control instance UserControl).</param>
        public static void LoadUserControl(FrameworkElement control)
        {
            // The default overload resets the wizard state, keeping the screen list, before
            // showing the control.
            LoadUserControl(control, true);
        }

        /// <summary>
        /// Load the next wizard screen.
        /// </summary>
        /// <param name="control">The user control instance (UserControl).</param>
        /// <param name="reset">Whether to reset the current control.</param>
        public static void LoadUserControl(FrameworkElement control, bool reset)
        {
            TripTab tripTab = null;
            SiteBrowser.Browser browser = null;

            // Reset(true) runs before the swap, so loading any screen also clears the trip unless
            // it is saved, unchanged and not new.
            if (reset)
                Reset(true);

            // Two passes: the first empties the wizard area of the first Browser and the first
            // TripTab, and the second adds the control; both locals are nulled in between so the
            // second pass finds the same windows.
            foreach (IWindow window in Globals.Windows)
            {
                if (window is SiteBrowser.Browser && browser == null)
                {
                    browser = (SiteBrowser.Browser)window;
                    browser.ocMainContent.Children.Clear();
                }
                else if (window is TripTab && tripTab == null)
                {
                    tripTab = (TripTab)window;
                    // Children are removed from the end backwards, so each removal leaves the
                    // indexes still to visit unchanged.
                    for (int i = tripTab.spWizard.Children.Count - 1; i >= 0; i--)
                        tripTab.spWizard.Children.RemoveAt(i);
                }
            }

            tripTab = null;
            browser = null;
            
            foreach (IWindow window in Globals.Windows)
            {
                if (window is SiteBrowser.Browser && browser == null)
                {
                    browser = (SiteBrowser.Browser)window;
                    browser.ocMainContent.Children.Add(control);
                }
                else if (window is TripTab && tripTab == null)
                {
                    tripTab = (TripTab)window;
                    tripTab.spWizard.Children.Add(control);
                }
            }
        }

        /// <summary>
        /// Unloads the current wizard screen.
        /// </summary>
        /// <param name="control">The current screen object (UserControl)</param>
        public static void UnloadUserControl(UserControl control)
        {
            TripTab tripTab = null;
            SiteBrowser.Browser browser = null;

            // Removes the control from the first Browser and the first TripTab only, the same
            // windows LoadUserControl fills.
            foreach (IWindow window in Globals.Windows)
            {
                if (window is SiteBrowser.Browser && browser == null)
                {
                    browser = (SiteBrowser.Browser)window;
                    browser.ocMainContent.Children.Remove(control);
                }
                else if (window is TripTab && tripTab == null)
                {
                    tripTab = (TripTab)window;
                    tripTab.spWizard.Children.Remove(control);
                }
            }
        }

        /// <summary>
        /// Whether a cached trip view exists.
        /// </summary>
        /// <param name="tripId">ID of trip to get the cache from.</param>
        /// <returns></returns>
        public static bool CacheAvailable(int tripId)
        {
            return Globals.CacheAvailable(tripId);
        }

        /// <summary>
        /// Load trip by id.
        /// </summary>
        /// <param name="tripId">Trip ID</param>
        /// <param name="loadGpx">Whether to show map.</param>
        public static void LoadTrip(int tripId, bool loadGpx)
        {
            // Short form with no recalculation and a null trip name.
            LoadTrip(tripId, false, loadGpx, null);
        }

        /// <summary>
        /// Load trip by id.
        /// </summary>
        /// <param name="tripId">Trip ID</param>
        /// <param name="recalc">Whether to recalculate trip data.</param>
        /// <param name="loadGpx">Whether to show map.</param>
        public static void LoadTrip(int tripId, bool recalc, bool loadGpx, string tripName)
        {
            DataSet ds;
            // The VisualScopeIndicator covers only the service call and is disposed as soon as the
            // data set arrives.
            using (new VisualScopeIndicator())
            {
                ds = Service.GetTrip(tripId);
            }
            // A null or empty result leaves Globals.ActiveTrip unchanged; otherwise the first
            // table builds the new trip.
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                Globals.ActiveTrip = new Tracker.BusinessLayer.Trip(ds.Tables[0]);
                // Marking the trip as not new means Reset does not reset it just for being new;
                // recalc is passed to RecalculateLengthAndPace.
                Globals.ActiveTrip.DataContext.NewTrip = false;
                Globals.ActiveTrip.RecalculateLengthAndPace = recalc;
            }
            // With no GPX file loaded the trip counts as saved, so a following Reset keeps it if
            // it is unchanged and Cancel goes straight to the start screen.
            if (Gpx.Filename == null)
                WizardControl.IsSaved = true;

            if (loadGpx)
                GlobalEvents.OnShowGpxTrack(new GlobalEvents.ShowGpxTrackEventArgs(tripId, false));
        }

        /// <summary>
        /// Builds map text from map.template in the working directory, filling its placeholders
        /// with the window size, track colour, detail level, server number and the pixel offset of
        /// the first track point found on a loaded tile. %top% takes actualHeight and %left% takes
        /// actualWidth, both truncated to whole pixels.
        /// </summary>
        public static string GetKml(double actualHeight, double actualWidth)
        {
            Double left = 0d;
            Double top = 0d;

            XmlNodeList gpxNodes = Gpx.ParseGpx("/gpx/trk/trkseg/trkpt");
            double counter = 0.0d;
            List<Rect> blockedRects = new List<Rect>();
            if (gpxNodes != null)
            {
                bool first = true;
                bool gotFirst = false;

                // Each point is mapped to a tile reference at the map detail level, floored at 0;
                // points whose tile or bitmap is not loaded do not count for positioning.
                foreach (XmlNode gpxNode in gpxNodes)
                {
                    double lat = Double.Parse(gpxNode.Attributes.GetNamedItem("lat").Value, CultureInfo.InvariantCulture.NumberFormat);
                    double lon = Double.Parse(gpxNode.Attributes.GetNamedItem("lon").Value, CultureInfo.InvariantCulture.NumberFormat);

                    TileRef b = Tools.GetMapBlockPosition(lon, lat, Math.Max(0, Globals.Settings.Map.DetailLevel));

                    Tracker.BusinessLayer.Tile t = MainTab.TileBrowser.GetTile(b.Level, b.TileX, b.TileY);

                    if (t != null && t.Bitmap != null)
                    {
                        // The offset is the bitmap size times the difference between the block and
                        // tile positions, e.g. a 256-pixel width with PixelX 10.25 and TileX 10
                        // gives 64.
                        Double relativeLeft = t.Bitmap.PixelWidth * (b.PixelX - t.TileX);
                        Double relativeTop = t.Bitmap.PixelHeight * (b.PixelY - t.TileY);

                        // Only the first drawable point sets left and top, which later fill %x%
                        // and %y%.
                        if (first)
                        {
                            left = relativeLeft;
                            top = relativeTop;
                            first = false;
                            gotFirst = true;
                        }
                        // Each 5-by-5 rectangle is kept only if it overlaps none of the rectangles
                        // already kept.
                        Rect drawingRect = new Rect(relativeLeft, relativeTop, 5.0d, 5.0d);
                        bool overlaps = false;
                        foreach (Rect blockedRect in blockedRects)
                        {
                            if (BusinessLayer.Tools.DoRectsOverlap(blockedRect, drawingRect))
                            {
                                overlaps = true;
                                break;
                            }
                        }
                        if (!overlaps)
                            blockedRects.Add(drawingRect);
                    }
                    // Until a first point has been placed, the loop stops once counter passes the
                    // current playback time; after that it runs through all points.
                    if (gotFirst ? false : counter > MainTab.CurrentTime.TotalMilliseconds)
                        break;
                    // For each point visited, counter grows by the time difference times the point
                    // count; MainTab.CalculateAll picks the difference, so a difference of 2 with
                    // 100 points adds 200 per point.
                    counter += (MainTab.CalculateAll ? Globals.PointTimeDifference : Globals.PointPerTimeDifference) * gpxNodes.Count;
                }
            }

            // Colour is hex with a full-alpha prefix: red 255, green 128 and blue 0 give FFFF8000.
            String kmlColor = "FF" + String.Format("{0:X2}{1:X2}{2:X2}", Globals.Settings.Map.Colour["Red"], Globals.Settings.Map.Colour["Green"], Globals.Settings.Map.Colour["Blue"]);

            String kmlTemplateFile = Directory.GetCurrentDirectory() + @"\map.template";
            String kmlTemplate ="";
            String kmlText = "";
            String left_p = left.ToString(CultureInfo.InvariantCulture);
            String top_p = top.ToString(CultureInfo.InvariantCulture);

            using (StreamReader reader = new StreamReader(kmlTemplateFile))
            {
                kmlTemplate = reader.ReadToEnd();
                reader.Close();
            }

            kmlText = kmlTemplate
                        .Replace("%top%",((int)actualHeight).ToString() + "px")
                        .Replace("%left%",((int)actualWidth).ToString() + "px")
                        .Replace("%colour%", kmlColor)
                        .Replace("%kml_detail_level%", Globals.Settings.Map.DetailLevel.ToString())
                        .Replace("%kml_server_id%", Globals.Settings.Map.ImageServerNumber.ToString());

            // left and top stay 0 when no point was drawn; a NaN offset leaves its %x% or %y%
            // placeholder in the text.
            if (top_p!="NaN")
                kmlText = kmlText.Replace("%y%", top_p);
            if (left_p!="NaN")
                kmlText = kmlText.Replace("%x%", left_p);

            return kmlText;
        }

        public static void Cancel()
        {
            TripTab tripTab = null;
            // Only unsaved work (IsSaved false) leads to the save prompt, and only while the first
            // TripTab's parent Main window is visible; that window is hidden while the dialog is
            // open.
            if (IsSaved.HasValue && !(bool)IsSaved)
            {
                foreach (IWindow window in Globals.Windows)
                    if (window is TripTab && tripTab == null)
                        tripTab = (TripTab)window;

                if (tripTab != null && ((Main)tripTab.Parent).IsVisible)
                {
                    ((Main)tripTab.Parent).Hide();
                    SaveTripMessageBox msg = new SaveTripMessageBox();
                    msg.Owner = Globals.Instance;
                    MessageBoxResultCancel result = msg.ShowDialog();

                    // Any result other than Yes or No leaves IsSaved false. The hidden window is
                    // then marked as allowed to exit and shown again at the wizard's screen.
                    switch (result)
                    {
                        case MessageBoxResultCancel.No:
                            IsSaved = true;
                            break;
                        // Yes saves through SaveTrip first; both Yes and No set IsSaved true,
                        // which leads below to the start screen and the tab's closing event.
                        case MessageBoxResultCancel.Yes:
                            SaveTrip();
                            IsSaved = true;
                            break;
                    }
                }
                // With IsSaved true the start screen is shown and the trip tab's closing is
                // announced.
                if (WizardControl.IsSaved.HasValue && WizardControl.IsSaved == true)
                {
                    GlobalEvents.OnShowStartScreen(new GlobalEvents.ShowStartScreenEventArgs());
                    GlobalEvents.OnWindowClosing(new GlobalEvents.WindowClosingEventArgs(tripTab, true));
                }
                else
                {
                    if (tripTab != null && ((Main)tripTab.Parent).IsVisible == false)
                    {
                        ((Main)tripTab.Parent).AllowExit = true;
                        ((Main)tripTab.Parent).Show();
                    }
                }
            }
            else if (IsSaved.HasValue && (bool)IsSaved)
                GlobalEvents.OnShowStartScreen(new GlobalEvents.ShowStartScreenEventArgs());

            // Runs whether or not a prompt was shown: with no windows left, or only an
            // XmlDataViewer, the trip window is closed, the ActiveTrip setting is deleted if the
            // loading setting is 0, and the app returns to online mode on the start screen.
            if (Globals.Windows.Count == 0 || (Globals.Windows.Count == 1 && Globals.Windows[0] is XmlDataViewer))
            {
                if (tripTab != null)
                {
                    ((Main)tripTab.Parent).Close();
                    if (Globals.Settings.Loading.ActiveTrip == 0)
                        Globals.DeleteSetting("ActiveTrip");
                    Globals.ActiveTrip = null;
                }
                if (Globals.Settings.Loading.ActiveTrip == 0)
                    Globals.DeleteSetting("ActiveTrip");
                Globals.OnlineMode = true;
                Globals.LoadXML = null;
                GlobalEvents.OnShowStartScreen(new GlobalEvents.ShowStartScreenEventArgs());
            }
        }
    }
}
