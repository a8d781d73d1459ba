/*
 * Code-behind for a window whose constructor only loads its XAML-defined content.
 */
using System.Windows;
using System.Windows.Controls;

namespace MediaPlayer
{
    public partial class MainWindow : Window
    {
        public MainWindow()
        {
            InitializeComponent();
        }
    }
}
