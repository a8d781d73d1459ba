using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using PrileZa.WPF.Localization;

namespace FileTransfer.Controls
{
    /// <summary>
    /// Interaction logic for OptionPanelBool.xaml
    /// </summary>
    public partial class OptionPanelBool : UserControl, IOptionsControl
    {
        private string _name;
        private string _help;
        private bool? _defaultvalue;

        public OptionPanelBool(string name, string label, string defaultValue, string help)
        {
            InitializeComponent();
            descr.Text = label;
            _name = name;
            // Only "Y" or "1" count as on. Any other default, including empty, starts unticked.
            if (defaultValue == "Y" || defaultValue == "1")
                _defaultvalue = true;
            else
                _defaultvalue = false;
            select.IsChecked = _defaultvalue;
            _help = help;
        }

        public string GetValue()
        {
            // A ticked flag is passed as its bare name, with no value.
            if (select.IsChecked.Value)
                return string.Format("{0}", _name);
            else
                return string.Empty;
        }

        private void Image_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            OptionsControlBase.GetHelp(_help);
        }

        private void input_Click(object sender, RoutedEventArgs e)
        {
            
        }
    }
}
