/*
 * The last step of a flow. Its close button reports the finished screen, stored in sender, back to
 * the application through FlowDocCallback.
 */
using System.Windows;
using System.Windows.Controls;

namespace Tracker
{
    /// <summary>
    /// Interaction logic for Finished.xaml
    /// </summary>
    public partial class Finished : UserControl
    {
        /// <summary>
        /// The screen whose flow is finished.
        /// </summary>
        public object sender;

        public Finished()
        {
            InitializeComponent();

        }

        // close button
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            MyTracker.Instance.Appl.FlowDocCallback(this.sender);
            // Only a finished preparation screen, matched by its ToString text, is checked
            // further. More than one recorded error then brings a warning.
            if (this.sender.ToString() == "Tracker.Preparing")
            {
                if (Recovery.ErrorCount > 1)
                    System.Windows.Forms.MessageBox.Show("No point or locations. Preparation aborted.", "7-Zip Tracker Information", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
                return;
            }
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
        }


    }
}
