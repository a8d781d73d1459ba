/*
 * Lets the user pick a file format, fill in that format's options and choose files, then passes
 * the files on either unchanged or as GPX converted by GPSBabel. Building GpsBabel in the
 * constructor starts the format query. Its completion fills the format list and reselects the last
 * format, and that selection builds one option panel per option. Start either raises
 * FileTransferOutput at once with the file names, for gpx, or runs a conversion whose parsed
 * document is raised later from the completion handler, which also clears the wait cursor.
 */
using System;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Xml;
using FileTransfer.Integration;
using PrileZa;
using PrileZa.WPF.Localization;
using System.Text.RegularExpressions;
using System.Xml.XPath;
using FileTransfer.Controls;

namespace FileTransfer
{
    /// <summary>
    /// Interaction logic for Export.xaml
    /// </summary>
    public partial class Export : UserControl
    {
        /// <summary>
        /// Appended last to every conversion: it writes GPX 1.1 to "-", standard output, which
        /// GpsBabel collects and parses into the document passed to FileTransferOutput.
        /// </summary>
        private const string OUTPUTGPX = " -o gpx,gpxver=1.1 -F -";
        public static bool ThemeLoaded; 

        // Events
        public event EventHandler FileTransferCancelled;
        /// <summary>
        /// The sender is the string array of chosen paths when the format is gpx, and the converted
        /// XmlDocument otherwise. The event args are null in both cases.
        /// </summary>
        public event EventHandler FileTransferOutput;

        // Locals
        private System.Windows.Data.XmlDataProvider xdp;
        private string _path = null;
        private string _name = null;
        private string[] _filenames = null;
        private GpsBabel gpsBabel;

        public Export()
        {
            this.InitializeComponent();
        }

        public Export(string path, bool themeLoaded) : this()
        {
            ThemeLoaded = themeLoaded;

            // Cleared only in gpsBabel_OptionsProcessingCompleted, after the format list or a
            // conversion comes back.
            Mouse.OverrideCursor = Cursors.Wait;

            // Without the filetypes resource, neither the path nor GpsBabel is set up, so no
            // format query starts.
            xdp = this.TryFindResource("filetypes") as System.Windows.Data.XmlDataProvider;
            if (xdp != null)
            {
                _path = path;
                gpsBabel = new GpsBabel(_path);
                gpsBabel.OptionsProcessingCompleted += new GpsBabel.GpsBabelEventHandler(gpsBabel_OptionsProcessingCompleted);
            }
        }

        private void gpsBabel_OptionsProcessingCompleted(XmlDocument output, GpsBabelCommands command)
        {
            if (command == GpsBabelCommands.GetFormats)
            {
                if (output != null)
                {
                    // Data is ready load the document into the treeview
                    xdp.Document = output;
                }

                // Matches the saved name against each format's name child under the formats root;
                // the default setting is gpx. Setting SelectedItem raises
                // ComboBox_SelectionChanged, which builds that format's options.
                if (!String.IsNullOrEmpty(Properties.Settings.Default.LastSelected))
                {
                    foreach (XmlNode node in xdp.Document.FirstChild.ChildNodes)
                    {
                        if (node["name"].InnerText == Properties.Settings.Default.LastSelected)
                        {
                            fileType.SelectedItem = node;
                            break;
                        }
                    }
                }
            }

            if (command == GpsBabelCommands.ExecuteFileConversion)
            {
                // A null document means GPSBabel's output did not parse as XML, which also happens
                // when anything was written to its error stream.
                if (output == null)
                {
                    System.Windows.MessageBox.Show(LocalizedObjectOperation.LocText("FileTransfer_InvalidGpx"), 
                        LocalizedObjectOperation.LocText("FileTransfer_InvalidGpx_Title"), 
                        MessageBoxButton.OK, 
                        MessageBoxImage.Error);
                }
                else
                {
                    FileTransferOutput(output, null);
                }
            }

            Mouse.OverrideCursor = null;
        }

        private void ComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            optionStack.Children.Clear();

            XmlElement element = (fileType.SelectedItem as XmlElement);
            _name = element.GetElementsByTagName("name")[0].InnerText;
            // The gpx format needs no conversion and no options. Returning here also skips the
            // setting below, so LastSelected keeps the previous non-gpx format.
            if (_name == "gpx")
            {
                optionsPanel.Visibility = Visibility.Collapsed;
                return;
            }
            
            XPathNavigator nav = element.CreateNavigator();
            // Each option element carries its values as attributes written by
            // GpsBabel.ProcessFormats.
            XPathNodeIterator optionIterator = nav.Select("options/option");

            Properties.Settings.Default.LastSelected = _name;

            if (optionIterator.Count > 0)
            {
                optionsPanel.Visibility = Visibility.Visible;
                while (optionIterator.MoveNext())
                {
                    string name = optionIterator.Current.GetAttribute("name", String.Empty);
                    string label = optionIterator.Current.GetAttribute("descr", String.Empty);
                    string defaultvalue = optionIterator.Current.GetAttribute("default", String.Empty);
                    string min = optionIterator.Current.GetAttribute("min", String.Empty);
                    string max = optionIterator.Current.GetAttribute("max", String.Empty);
                    string help = optionIterator.Current.GetAttribute("help", String.Empty);

                    // Options whose help text contains fmt_custom get no panel, so they never
                    // reach the command line.
                    if (!help.Contains("fmt_custom"))
                    {
                        switch (optionIterator.Current.GetAttribute("type", String.Empty))
                        {
                            case "string":
                                OptionPanelString ops = null;
                                if (name == "gpxver")
                                {
                                    ops = new OptionPanelString(name, label, defaultvalue, help, "1.1");
                                }
                                else
                                {
                                    ops = new OptionPanelString(name, label, defaultvalue, help);
                                }
                                optionStack.Children.Add(ops);
                                break;
                            case "boolean":
                                optionStack.Children.Add(new OptionPanelBool(name, label, defaultvalue, help));
                                break;
                            case "integer":
                                optionStack.Children.Add(new OptionPanelInteger(name, label, defaultvalue, min, max, help));
                                break;
                            case "float":
                                optionStack.Children.Add(new OptionPanelFloat(name, label, defaultvalue, min, max, help));
                                break;
                            default:
                                // Any other type is only logged, and the option gets no panel.
                                Console.WriteLine(optionIterator.Current.GetAttribute("type", String.Empty));
                                break;
                        }
                    }
                }
            }
            else
            {
                optionsPanel.Visibility = Visibility.Collapsed;
            }
        }

        private void btnBrowse_Click(object sender, RoutedEventArgs e)
        {
            Microsoft.Win32.OpenFileDialog dlg = new Microsoft.Win32.OpenFileDialog();

            XPathNavigator nav = (fileType.SelectedItem as XmlElement).CreateNavigator();
            XPathNodeIterator formatName = nav.Select("name");
            formatName.MoveNext();
            XPathNodeIterator description = nav.Select("description");
            description.MoveNext();

            // Filter entries come in label|pattern pairs. A format described as "GPX XML" with ext
            // gpx gives GPX XML|*.gpx|<all files text>|*.*.
            dlg.Filter = description.Current.Value + "|" + gpsBabel.GetFileDialogFilter(formatName.Current.Value) + "|" + LocalizedObjectOperation.LocText("FileTransfer_BrowseAll") + "|*.*";
            dlg.Title = LocalizedObjectOperation.LocText("FileTransfer_Browse");
            dlg.Multiselect = true;

            if (dlg.ShowDialog().Value)
            {
                StringBuilder sb = new StringBuilder();
                // Each path is wrapped in quotes and followed by a space, as in "a.gpx" "b.gpx" ,
                // which is the form the regex in btnStart_Click splits back into names.
                foreach (string s in dlg.FileNames)
                {
                    sb.Append("\"" + s + "\" ");
                }
                filename.Text = sb.ToString();
            }
        }

        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            // Removing a new delegate works because delegates compare equal by target and method,
            // so this drops the one added in the constructor.
            gpsBabel.OptionsProcessingCompleted -= new GpsBabel.GpsBabelEventHandler(gpsBabel_OptionsProcessingCompleted);
            xdp = null;
            gpsBabel = null;
        }

        private void btnStart_Click(object sender, RoutedEventArgs e)
        {
            if (String.IsNullOrEmpty(filename.Text))
            {
                System.Windows.MessageBox.Show(LocalizedObjectOperation.LocText("FileTransfer_NoFileSelected"), 
                    LocalizedObjectOperation.LocText("FileTransfer_NoFileSelected_Title"),
                    MessageBoxButton.OK,
                    MessageBoxImage.Warning);
                return;
            }

            // Takes the text between each pair of quotes. Unquoted text yields no entries, so
            // filenames can be empty even when the box is not.
            MatchCollection matches = Regex.Matches(filename.Text, "\"(.*?)\"");
            string[] filenames = new string[matches.Count];
            for (int i = 0; i < matches.Count; i++)
            {
                Console.WriteLine(matches[i].Groups[1].Value);
                filenames[i] = matches[i].Groups[1].Value;
            }


            // Files in gpx format skip GPSBabel: the paths go straight out through
            // FileTransferOutput, raised here rather than from the completion handler.
            if (_name == "gpx")
            {
                if (FileTransferOutput != null)
                {
                    FileTransferOutput(filenames, null);
                }
            }
            else
            {
                StringBuilder sb = new StringBuilder();
                // Argument order is: selection flags, then "-i" with the format name and
                // comma-joined options, then one "-f" per file, then the GPX tail. For example: "
                // -r -w -t -i fmt,opt=1 -f "a.x" -o gpx,gpxver=1.1 -F -".
                if (cbRoutes.IsChecked.Value)
                    sb.Append(" -r");
                if (cbWaypoints.IsChecked.Value)
                    sb.Append(" -w");
                sb.Append(" -t");  // always get tracks

                // _name is the format last chosen in ComboBox_SelectionChanged.
                sb.Append(" -i " + _name);
                
                // The foreach casts every child to IOptionsControl, so each panel added to
                // optionStack must implement it. Empty values are skipped, for example a boolean
                // option that is off by default and stays unticked.
                foreach (IOptionsControl opc in optionStack.Children)
                {
                    string s = opc.GetValue();
                    if (!String.IsNullOrEmpty(s))
                    {
                        sb.Append("," + s);
                    }
                }

                foreach (string file in filenames)
                {
                    sb.Append(" -f \"" + file + "\"");
                }

                sb.Append(Export.OUTPUTGPX);

                // The result arrives later in gpsBabel_OptionsProcessingCompleted, with the
                // command ExecuteFileConversion.
                gpsBabel.ConvertFormat(sb.ToString());
            }

        }
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
        }
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            FileTransferCancelled(null, null);
        }


    }
}
