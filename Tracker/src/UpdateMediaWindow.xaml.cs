/*
 * Window whose button closes it and then raises ReadyForUpdate; closing it by any means clears the
 * glass colour cache for every Colors.GlassColor value.
 */
using System;
using System.Windows;
using System.ComponentModel;
using Tracker.Controls;

namespace Tracker
{
    /// <summary>
    /// Interaction logic for UpdateMediaWindow.xaml
    /// </summary>
    public partial class UpdateMediaWindow : Window
    {
        public event EventHandler ReadyForUpdate;

        public UpdateMediaWindow()
        {
            InitializeComponent();            
        }

        private void GlassImageButton_Click(object sender, RoutedEventArgs e)
        {
            // Close runs Window_Closing first, so the cache is already cleared when ReadyForUpdate
            // handlers run.
            this.Close();
            if (ReadyForUpdate != null)
                ReadyForUpdate(this, new EventArgs());
        }

        private void Window_Closing(object sender, CancelEventArgs e)
        {
            foreach (var value in Enum.GetValues(typeof(Colors.GlassColor)))
                Colors.ClearGlassColorCache((Colors.GlassColor)value);
        }
    }
}
