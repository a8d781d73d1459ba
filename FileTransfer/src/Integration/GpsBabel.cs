/*
 * Runs the gpsbabel program in the given folder and turns its output into XML for Export. The
 * constructor starts a format query at once, and ConvertFormat starts a conversion. Both share one
 * output buffer, process caller and command field. The stdout and stderr handlers fill the buffer.
 * processCaller_Completed dispatches on the command and raises OptionsProcessingCompleted with
 * either the format list or the parsed GPX. Only one run is tracked at a time: starting another
 * before Completed replaces all three fields.
 */
using System;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Schema;
using System.Xml.XPath;
using System.ComponentModel;
using Tracker;

namespace FileTransfer.Integration
{
    class GpsBabel
    {
        string _path = null; // path to gpsbabel.exe

        // Output 
        StringBuilder babelOutput;
        /// <summary>
        /// The format list built by ProcessFormats. It is null until ProcessFormats runs, and
        /// GetFileDialogFilter reads it.
        /// </summary>
        XmlDocument options = null;
        
        ProcessCaller processCaller = null;
        /// <summary>
        /// Records which run is in progress, so ProcessOutput knows how to read the buffer.
        /// </summary>
        GpsBabelCommands command;
        public event GpsBabelEventHandler OptionsProcessingCompleted;

        public XmlDocument Options
        {
            get { return options; }
        }

        public GpsBabel(string path)
        {
            _path = path;

            // The query starts inside the constructor, so OptionsProcessingCompleted reaches only
            // handlers subscribed by the time the run completes.
            GetFormats();
        }

        /// <summary>
        /// Uses only the first ext of the named format: ext gpx gives *.gpx, while an empty ext or
        /// an unknown name gives *.*.
        /// </summary>
        public string GetFileDialogFilter(string name)
        {
            XPathNavigator nav = options.CreateNavigator();
            XPathNodeIterator iterator = nav.Select("//format[name='" + name + "']/ext");
            while (iterator.MoveNext())
            {
                string s = iterator.Current.Value;
                if (!String.IsNullOrEmpty(s))
                {
                    return "*." + s;
                }
                else
                {
                    return "*.*";
                }
            }
            return "*.*";
        }

        private void GetFormats()
        {
            babelOutput = new System.Text.StringBuilder();
            processCaller = new ProcessCaller(true);
            processCaller.FileName = _path + "\\gpsbabel.exe";
            // The output of this run is parsed by ProcessFormats once it completes.
            processCaller.Arguments = "-^3";
            processCaller.StdErrReceived += new DataReceivedHandler(writeErrorInfo);
            processCaller.StdOutReceived += new DataReceivedHandler(writeStreamInfo);
            processCaller.Completed += new RunWorkerCompletedEventHandler(processCaller_Completed);
            // Must be set before the run completes, since processCaller_Completed dispatches on
            // it.
            command = GpsBabelCommands.GetFormats;
            processCaller.Start();
        }

        public void ConvertFormat(string arguments)
        {
            babelOutput =  new System.Text.StringBuilder();
            processCaller =  new ProcessCaller(true);
            processCaller.FileName = _path + "\\gpsbabel.exe";
            processCaller.Arguments = arguments;
            processCaller.StdErrReceived+=new DataReceivedHandler(writeErrorInfo);
            processCaller.StdOutReceived+=new DataReceivedHandler(writeStreamInfo);
            processCaller.Completed+=new RunWorkerCompletedEventHandler(processCaller_Completed);
            command = GpsBabelCommands.ExecuteFileConversion;
            processCaller.Start();
        }

        /// <summary>
        /// Called from processCaller_Completed while babelOutput still holds the run's text. A
        /// command outside the two cases does nothing.
        /// </summary>
        public void ProcessOutput()
        {
            switch (command)
            {
                case GpsBabelCommands.ExecuteFileConversion:
                    ProcessFileConversion();
                    break;

                case GpsBabelCommands.GetFormats:
                    ProcessFormats();
                    break;
            }

        }

        private void ProcessFileConversion()
        {
            XmlDocument doc = new XmlDocument();
            try
            {
                // Any text that is not one well-formed XML document, such as text starting with
                // the ERROR! marker from writeErrorInfo, becomes a null document for the handler.
                doc.LoadXml(babelOutput.ToString());
            }
            catch (XmlException)
            {
                doc = null;
            }
            if (OptionsProcessingCompleted != null)
            {
                OptionsProcessingCompleted(doc,command);
            }
        }

        /// <summary>
        /// Line layout. A "serial" or "file" line starts a format: [1] capability flags, [2] name,
        /// [3] ext, [4] description. An "option" line adds to the current options element: [2]
        /// name, [3] descr, [4] type, [5] default, [6] min, [7] max, [8] help. A line with an empty
        /// first column adds help to the current format. Any other first column clears the current
        /// format and its options, so help and option lines after it are dropped.
        /// </summary>
        private void ProcessFormats()
        {
            char[] sep;
            string[] lines;
            XmlNode root, format, node;
            string[] parts;
            char[] charArray;

            // Splitting on both CR and LF with empty entries removed handles CRLF and LF line
            // endings and skips blank lines.
            sep = new char[2] {'\r','\n'} ;
            lines = babelOutput.ToString().Split(sep, StringSplitOptions.RemoveEmptyEntries);
            options = new XmlDocument();

            root = options.CreateElement("formats");
            format = null;
            node = null;

            foreach (string s in lines)
            {
                parts = s.Split('\t');

                // Example: a file line with flags rw---- gives waypointRead and waypointWrite
                // true, and the four track and route attributes false.
                if (parts[0] == "serial" || parts[0] == "file")
                {
                    // Resetting node makes the next option line open a new options element under
                    // this format.
                    node = null;
                    format = options.CreateElement("format");
                    format.Attributes.Append(createAttribute("type", parts[0]));
                    format.AppendChild(createElement("name", parts[2]));
                    format.AppendChild(createElement("ext", parts[3]));
                    format.AppendChild(createElement("description", parts[4]));
                    charArray = parts[1].ToCharArray();
                    format.Attributes.Append(createAttribute("waypointRead", charArray[0].ToString(), true));
                    format.Attributes.Append(createAttribute("waypointWrite", charArray[1].ToString(), true));
                    format.Attributes.Append(createAttribute("trackRead", charArray[2].ToString(), true));
                    format.Attributes.Append(createAttribute("trackWrite", charArray[3].ToString(), true));
                    format.Attributes.Append(createAttribute("routeRead", charArray[4].ToString(), true));
                    format.Attributes.Append(createAttribute("routeWrite", charArray[5].ToString(), true));
                    root.AppendChild(format);
                }
                else if (parts[0] == "option")
                {
                    // Option lines that come before any format build an options element that is
                    // never attached, so those options are dropped.
                    if (node == null)
                    {
                        node = options.CreateElement("options");
                        if (format != null)
                        {
                            format.AppendChild(node);
                        }
                    }

                    XmlNode option = options.CreateElement("option");
                    option.Attributes.Append(createAttribute("name",parts[2]));
                    option.Attributes.Append(createAttribute("descr", parts[3]));
                    option.Attributes.Append(createAttribute("type", parts[4]));
                    option.Attributes.Append(createAttribute("default", parts[5]));
                    option.Attributes.Append(createAttribute("min", parts[6]));
                    option.Attributes.Append(createAttribute("max", parts[7]));
                    option.Attributes.Append(createAttribute("help", parts[8]));
                    if (node != null)
                    {
                        node.AppendChild(option);
                    }
                }
                else 
                {
                    if (String.IsNullOrEmpty(parts[0]))
                    {
                        if (format != null)
                        {
                            format.AppendChild(createElement("help", parts[1]));
                        }
                    }
                    else
                    {
                        format = null;
                        node = null;
                        Console.WriteLine("import of element " + parts[0] + " skipped");
                    }
                }

            }


            // The formats root is the document's only child, which Export reads as FirstChild.
            options.AppendChild(root);

            if (OptionsProcessingCompleted != null)
            {
                OptionsProcessingCompleted(options,command);
            }
        }

        private XmlNode createElement(string name, string value)
        {
            XmlNode xn = options.CreateElement(name);
            xn.InnerText = value;
            return xn;
        }
        private XmlAttribute createAttribute(string name,string value)
        {
            return createAttribute(name,value,false);
        }

        /// <summary>
        /// For capability flags, "-" means false and any other character means true; otherwise the
        /// text is stored as given.
        /// </summary>
        private XmlAttribute createAttribute(string name, string value, bool capability)
        {
            XmlAttribute xa = options.CreateAttribute(name);
            if (capability)
            {
                xa.InnerText = value == "-" ? "false" : "true";
            }
            else
            {
                xa.InnerText = value;
            }
            return xa;
        }

        /// <summary>
        /// The handlers are unhooked before ProcessOutput, and the buffer is cleared only after it,
        /// because the processing reads babelOutput.
        /// </summary>
        void processCaller_Completed(object sender, RunWorkerCompletedEventArgs e)
        {
            processCaller.StdErrReceived -= new DataReceivedHandler(writeErrorInfo);
            processCaller.StdOutReceived -= new DataReceivedHandler(writeStreamInfo);
            processCaller.Completed -= new RunWorkerCompletedEventHandler(processCaller_Completed);

            processCaller = null;

            ProcessOutput();

            babelOutput.Length = 0;
            babelOutput = null;
        }

        /// <summary>
        /// Any stderr data discards what was collected and leaves the ERROR! marker. Later stdout
        /// is appended after it, so a conversion's output no longer parses as XML.
        /// </summary>
        void writeErrorInfo(object sender, DataReceivedEventArgs e)
        {
            babelOutput.Length = 0;
            babelOutput.Append("ERROR!");
        }

        void writeStreamInfo(object sender, DataReceivedEventArgs e)
        {
            babelOutput.Append(e.Text);
        }

        /// <summary>
        /// Export handles both commands through this one event and tells them apart by the command
        /// argument.
        /// </summary>
        public delegate void GpsBabelEventHandler(XmlDocument output, GpsBabelCommands command);
    }

}
