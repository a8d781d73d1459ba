/*
 * Window offering a choice between two applications; each button handler only forwards to the
 * matching Globals open method, which does the launching.
 */
using evlerix.Tools;
using System.Windows;
using System.Windows.Controls;

namespace Tracker
{
	public partial class ChooseApplication : Window
	{
        public ChooseApplication()
        {
            this.InitializeComponent();
        }

        private void btnEvlerix_Click(object sender, RoutedEventArgs e)
        {
            Globals.OpenEvlerix();
        }

        private void btnSailTail_Click(object sender, RoutedEventArgs e)
        {
            Globals.OpenSailTail();
        }
	}
}
