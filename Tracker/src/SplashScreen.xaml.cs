using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace Tracker
{
    /// <summary>
    /// Interaction logic for SplashScreen.xaml
    /// </summary>
    public partial class SplashScreen : UserControl
    {
             public SplashScreen()
        {
            // The control starts hidden, and Splash_Loaded shows it with its MainGrid.
            this.Visibility = Visibility.Hidden;
            InitializeComponent();
        }

        private void Splash_Loaded(object sender, RoutedEventArgs e)
        {
           this.Visibility = Visibility.Visible;
           MainGrid.Visibility = Visibility.Visible;
        }

        void s_Completed(object sender, EventArgs e)
        {
            Unload();
        }

        /// <summary>
        /// Assumes the parent is a Grid, or the cast throws.
        /// </summary>
        public void Unload()
        {
            ((Grid)this.Parent).Children.Remove(this);
        }
    }
}
