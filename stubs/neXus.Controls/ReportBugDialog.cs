// Stand-in for neXus.Controls.ReportBugDialog, a bug-report library that is outside code: it
// writes the report to a file in the user's temp folder instead of showing a dialog and sending it.
using System;
using System.IO;

namespace neXus.Controls
{
    public static class ReportBugDialog
    {
        /// <summary>
        /// Writes the version and the exception to bugreports/bug-&lt;time&gt;.txt in the temp folder.
        /// </summary>
        public static string ReportBug(bool showDialog, Version version, Exception exception)
        {
            string folder = Path.Combine(Path.GetTempPath(), "bugreports");
            Directory.CreateDirectory(folder);
            string file = Path.Combine(folder, "bug-" + DateTime.Now.ToString("yyyyMMddHHmmssfff") + ".txt");
            File.WriteAllText(file, "Version " + version + Environment.NewLine + exception);
            return file;
        }
    }
}
