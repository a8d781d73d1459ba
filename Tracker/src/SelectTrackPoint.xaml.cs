/*
 * Double-clicking the list with an item selected sets DialogResult to true, which requires the
 * window to have been opened with ShowDialog, and then closes it.
 */
using System.Windows;
using System.Windows.Input;

namespace Tracker {
    /// <summary>
    /// Interaction logic for SelectTrackPoint.xaml
    /// </summary>
    public partial class SelectTrackPoint: Window {
        public SelectTrackPoint() {
            InitializeComponent();
        }

        private void pointSelector_MouseDoubleClick(object sender, MouseButtonEventArgs e) {
            if (pointSelector.SelectedIndex >= 0) {
                DialogResult = true;
                Close();
            }
        }
    }
}
