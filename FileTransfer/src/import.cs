/*
 * A WPF import view where the user picks a GPSBabel input format, its options and files, and gets
 * back either the raw file paths or converted GPX. The two-argument constructor loads the
 * "filetypes" provider, creates a GpsBabel for the given path and subscribes to its completion
 * event. The wait cursor set there is cleared in that handler. A GetFormats result replaces the
 * format list and reselects the saved format, and that selection rebuilds the option panels. Start
 * either passes the chosen paths straight out for gpx or builds a command line for ConvertFormat,
 * whose ExecuteFileConversion result is raised as FileTransferOutput.
 */
using System;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Text.RegularExpressions;
using System.Xml;
using System.Xml.XPath;
using Microsoft.Win32;
using PrileZa.WPF.Localization;
using FileTransfer.Integration;
using FileTransfer.Controls;

namespace FileTransfer
{
    /// <summary>
    /// Interaction logic for Import.xaml
    /// </summary>
    public partial class Import : UserControl
    {
        /// <summary>
        /// Appended last to every conversion. It requests GPX 1.1 written to "-", standard output,
        /// rather than to a file.
        /// </summary>
        private const string OUTPUTGPX = " -o gpx,gpxver=1.1 -F -";
        public event EventHandler FileTransferCancelled;
        /// <summary>
        /// The sender carries the payload: a string[] of paths for gpx input, or the converted
        /// XmlDocument otherwise.
        /// </summary>
        public event EventHandler FileTransferOutput;
        /// <summary>
        /// Static, so it is shared by all instances, and each two-argument construction overwrites
        /// it.
        /// </summary>
        public static bool ThemeLoaded = false;

        XmlDataProvider xdp;
        private string _path;
        private string _name;
        private string[] _filenames;
        GpsBabel gpsBabel;

        public Import()
        {
            InitializeComponent();
        }

        public Import
            (string path, bool themeLoaded) : this() 
        {
            ThemeLoaded = themeLoaded;
            Mouse.OverrideCursor = Cursors.Wait;
            // If the resource is missing, no GpsBabel is created or subscribed.
            xdp = TryFindResource("filetypes") as XmlDataProvider;
            if (xdp != null)
            {
                _path = path;
                gpsBabel = new GpsBabel(_path);
                gpsBabel.OptionsProcessingCompleted += new GpsBabel.GpsBabelEventHandler(gpsBabel_OptionsProcessingCompleted);
            }
        }

        void gpsBabel_OptionsProcessingCompleted(XmlDocument output, GpsBabelCommands command)
        {
            if (command == GpsBabelCommands.GetFormats)
            {
                // A null format list keeps the provider's existing document, which is still
                // searched below.
                if (output != null)
                    xdp.Document = output;
                // The first format whose name element matches the saved name is selected, which
                // raises the selection handler and builds its panels.
                if (!String.IsNullOrEmpty(FileTransfer.Properties.Settings.Default.LastSelected))
                    foreach (XmlNode node in xdp.Document.FirstChild.ChildNodes)
                        if (node["name"].InnerText == FileTransfer.Properties.Settings.Default.LastSelected)
                        {
                            fileType.SelectedItem = node;
                            break;
                        }
            }
            else if (command ==
            GpsBabelCommands.ExecuteFileConversion)
            {
                // A null document means the conversion produced no readable GPX.
                if (output == null)
                {
                    MessageBox.Show(
                        LocalizedObjectOperation.LocText(
                        "FileTransfer_InvalidGpx"),
                        LocalizedObjectOperation.LocText(
                        "FileTransfer_InvalidGpx_Title"), MessageBoxButton.OK, MessageBoxImage.Error);
                }
                else
                    FileTransferOutput(output, null);
            }
            
            // Reached for both commands, so every completion clears the wait cursor.
            Mouse.OverrideCursor = null;
        }

        /// <summary>
        /// Panels are cleared first so that options from the previous format never remain.
        /// </summary>
        private void ComboBox_SelectionChanged(object sender,
            SelectionChangedEventArgs e)
        {
            optionStack.Children.Clear();
            XmlElement selected = fileType.SelectedItem as XmlElement;
            _name = selected.GetElementsByTagName("name")[0].InnerText;
            // gpx input needs no conversion options. It is also never saved as LastSelected,
            // because that happens only in the else branch.
            if (_name == "gpx")
                optionsPanel.Visibility = Visibility.Hidden;
            else
            {
                XPathNavigator nav = selected.CreateNavigator();
                XPathNodeIterator options = nav.Select("options/option");
                
                FileTransfer.Properties.Settings.Default.LastSelected = _name;

                
                if (options.Count > 0)
                {
                    optionsPanel.Visibility = Visibility.Visible;
                    while (options.MoveNext())
                    {
                        string name = options.Current.GetAttribute("name", string.Empty);
                        string descr = options.Current.GetAttribute("descr", string.Empty);
                        string deft = options.Current.GetAttribute("default", string.Empty);
                        string min = options.Current.GetAttribute("min", string.Empty);
                        string max = options.Current.GetAttribute("max", string.Empty);
                        string help = options.Current.GetAttribute("help", string.Empty);
                        
                        // Options whose help mentions fmt_custom get no panel.
                        if (!help.Contains("fmt_custom"))
                        {
                            // The type attribute picks the panel class. Unknown types are only
                            // written to the console and get no panel.
                            switch (options.Current.GetAttribute("type", string.Empty))
                            {
                                case "string":
                                    UserControl panel = null;
                                    // gpxver starts at 1.1 instead of the format's default.
                                    if (name == "gpxver")
                                        panel = new OptionPanelString(name, descr, deft, help, "1.1");
                                    else
                                        panel = new OptionPanelString(name, descr, deft, help);
                                    optionStack.Children.Add(panel);
                                    break;
                                case "boolean":
                                    optionStack.Children.Add(new OptionPanelBool(name, descr, deft, help));
                                    break;
                                case "integer":
                                    optionStack.Children.Add(new OptionPanelInteger(name, descr, deft, min, max, help));
                                    break;
                                case "float":
                                    optionStack.Children.Add(new OptionPanelFloat(name, descr, deft, min, max, help));
                                    break;
                                default:
                                    Console.WriteLine(options.Current.GetAttribute("type", string.Empty));
                                    break;
                            }
                        }
                    }
                }
                else
                    optionsPanel.Visibility = Visibility.Hidden;
            }
        }

        private void btnBrowse_Click(object sender, RoutedEventArgs e)
        {
            OpenFileDialog fd = new OpenFileDialog();
            XPathNavigator nav = (fileType.SelectedItem as XmlElement).CreateNavigator();
            XPathNodeIterator formatName = nav.Select("name");
            formatName.MoveNext();
            XPathNodeIterator description = nav.Select("description");
            description.MoveNext();
            // The filter has three parts: the description, then the pattern pair from GpsBabel,
            // then All with *.*. If GetFileDialogFilter returned "*.gdb" and the description were
            // "MapSource", the result would be "MapSource|*.gdb|All|*.*", with localized text for
            // All.
            fd.Filter = description.Current.Value +
                "|" +
                gpsBabel.GetFileDialogFilter(formatName.Current.Value)
                + "|" + LocalizedObjectOperation.LocText("FileTransfer_BrowseAll") + "|*.*";
            fd.Title = LocalizedObjectOperation.LocText("FileTransfer_Browse");
            fd.Multiselect = true;
            if (fd.ShowDialog().Value)
            {
                StringBuilder sb = new StringBuilder();
                foreach (string file in fd.FileNames)
                {
                    // Each path is quoted and space-separated so btnStart_Click can split the list
                    // again, even for paths containing spaces.
                    sb.Append("\"" + file + "\" ");
                }
                filename.Text = sb.ToString();
            }
        }

        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            // The handler is removed with a new delegate because delegates compare equal by target
            // and method. The references are then dropped.
            gpsBabel.OptionsProcessingCompleted -= new GpsBabel.GpsBabelEventHandler(gpsBabel_OptionsProcessingCompleted);
            xdp = null;
            gpsBabel = null;
        }

        private void btnStart_Click(object sender, RoutedEventArgs e)
        {
            
            if (String.IsNullOrEmpty(filename.Text))
            {
                MessageBox.Show(
                LocalizedObjectOperation.LocText(
                "FileTransfer_NoFileSelected"),
                LocalizedObjectOperation.LocText(
                "FileTransfer_NoFileSelected_Title"), MessageBoxButton.OK, MessageBoxImage.Exclamation);
                return;
            }

            // The lazy match takes each quoted run, e.g. `"a b.gpx" "c.gpx" ` yields a b.gpx and
            // c.gpx. Text with no quotes yields no paths.
            Regex r = new Regex("\"(.*?)\"");
            MatchCollection mc = r.Matches(filename.Text);
            string[] filenames = new string[mc.Count];
            for (int i = 0; i < mc.Count; i++)
            {
                Console.WriteLine(mc[i].Groups[1].Value);
                filenames[i] = mc[i].Groups[1].Value;
            }

            // gpx files go out unconverted as the string[] sender, and nothing is raised if there
            // is no subscriber.
            if (_name == "gpx")
            {
                if (FileTransferOutput != null)
                    FileTransferOutput(filenames, null);
                return;
            }
            StringBuilder parameters = new StringBuilder();

            // -r, -w and -t are added only when their boxes are ticked.
            if (cbRoutes.IsChecked.Value) parameters.Append(" -r");
            if (cbWaypoints.IsChecked.Value) parameters.Append(" -w");
            if (cbTracks.IsChecked.Value) parameters.Append(" -t");
            // Panel fragments are joined to the input type with commas. For example, a
            // waypoints-only gdb import with one ticked string panel and one file builds ` -w -i
            // gdb,name="v" -f "a.gdb" -o gpx,gpxver=1.1 -F -`.
            parameters.Append(" -i " + _name);
            string param = "";
            // Every child is cast to IOptionsControl, so each panel type added above must
            // implement it. Unticked panels return empty and are skipped.
            foreach (IOptionsControl panel in optionStack.Children)
            {
                param = panel.GetValue();
                if (!String.IsNullOrEmpty(param))
                    parameters.Append("," + param);
            }

            foreach (string file in filenames)
            {
                parameters.Append(" -f \"" + file + "\"");
            }

            parameters.Append(OUTPUTGPX);
            
            // The result arrives later through the completion handler with ExecuteFileConversion,
            // which also resets the cursor.
            gpsBabel.ConvertFormat(parameters.ToString());
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // Cancelling only raises the event with null arguments and leaves closing the view to
            // the subscriber.
            FileTransferCancelled(null, null);
        }
    }
}
