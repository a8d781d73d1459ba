/*
 * Turns an unhandled exception into a text report and shows it in the CustomError window, unless a
 * debugger is attached or the bug-reporting setting is off. ReportError checks those first, builds
 * the report with Report, passes the exception to the bug dialog, then calls Show. Show ends the
 * application only when the user chose to close it.
 */
namespace Tracker
{
    #region

    using System;
    using System.Windows;
    using System.Text;
    using System.Diagnostics;
    using System.Reflection;

    #endregion

    public class CustomErrorTrapper
    {
        public static void ReportError(Exception exception, bool force)
        {
            if (Debugger.IsAttached || Settings.Instance.ReportBuggesToCustomers == false)
            {
                return;
            }

            // An exception that was never thrown has no stack trace; such an exception, or a null
            // one, ends the application with no report.
            if ((exception != null) && (exception.StackTrace != null))
            {
                var report = Report(exception);

                neXus.Controls.ReportBugDialog.ReportBug(true, Assembly.GetEntryAssembly().GetName().Version, exception);
                Show(report);
            }
            else
            {
                Application.Current.Shutdown();
            }
        }

        /// <summary>
        /// The report: what the user is told, then the exception's message and stack trace.
        /// </summary>
        internal static StringBuilder Report(Exception exception)
        {
            var _strings = new Strings();
            var sb = new StringBuilder();
            sb.Append(_strings.TrackerProbablyInformation).Append(Environment.NewLine).Append(Environment.NewLine);

            sb.Append("-----------------EXCEPTION-----------------")
                .Append(Environment.NewLine)
                .Append(exception.Message).Append(Environment.NewLine)
                .Append(exception.StackTrace.ToString()).Append(Environment.NewLine)
                .Append("-------------------------------------------")
                .Append(Environment.NewLine);
            return sb;
        }

        /// <summary>
        /// Shows the report; the user may send it, and may close the program.
        /// </summary>
        private static void Show(StringBuilder sb)
        {
            // Only the close button sets the result true; Send and don't-send leave the program
            // running.
            if (new CustomError(sb).ShowDialog() == true)
                Application.Current.Shutdown();
        }
    }
}
