/*
 * Shows an error report in a modal window and lets the user send it to the web service, dismiss
 * it, or ask for the program to close. The dialog result is true only for the close button, and
 * that tells the caller which was chosen.
 */
#region

using System;
using System.Text;
using System.Windows;

#endregion

namespace Tracker
{
    /// <summary>
    ///   Interaction logic for CustomError.xaml
    /// </summary>
    public partial class CustomError : Window
    {
        /// <summary>
        /// The report text as shown, kept so Send posts exactly what the user saw.
        /// </summary>
        private String _error;

        public CustomError(StringBuilder sb)
        {
            InitializeComponent();

            this._error = sb.ToString();
            errorText.Text = _error;
        }

        /// <summary>
        /// Posts the report to the web service, then closes like "don't send".
        /// </summary>
        private void btnSend_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                new TrackerService.TrackerServices().PostClientReport("Error", _error, Environment.UserName);
            }
            catch (Exception x)
            {
                // A failed post only shows its message, and the window still closes.
                MessageBox.Show(this, x.Message, Title);
            }
            this.DialogResult = false;
        }

        private void btnNoSend_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;            
        }

        private void LinkLabel_Click(object sender, RoutedEventArgs e)
        {
        }

        private void btnCloseApp_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = true;
        }
    }
}
