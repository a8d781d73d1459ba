using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace FileTransfer.Controls
{
    /// <summary>
    /// Interaction logic for OptionPanelFloat.xaml
    /// </summary>
    public partial class OptionPanelFloat : System.Windows.Controls.UserControl, IOptionsControl
    {
        private string _name;
        private string _help;
        /// <summary>
        /// Sentinel for "no default parsed". It stays in place when the default text is empty or
        /// invalid.
        /// </summary>
        private decimal _defaultValue = -99999;
        private bool firstTimeSet = true;

        /// <summary>
        /// Numbers are parsed with the invariant format, as GPSBabel writes them. Text that fails
        /// is logged and left unset. Only FormatException is caught, so an out-of-range value
        /// throws out of the constructor.
        /// </summary>
        public OptionPanelFloat(string name, string label, string defaultValue, string min, string max, string help)
        {
            InitializeComponent();
            this.descr.Text = label;
            
            try
            {
                if (!string.IsNullOrEmpty(min))
                {
                    this.input.Minimum = decimal.Parse(min, CultureInfo.InvariantCulture);
                }
            }
            catch (FormatException)
            {
                Console.WriteLine("ERROR in min of " + name);
            }

            try
            {
                if (!string.IsNullOrEmpty(max))
                {
                    this.input.Maximum = decimal.Parse(max, CultureInfo.InvariantCulture);
                }
            }
            catch (FormatException)
            {
                Console.WriteLine("ERROR in max of " + name);
            }

            try
            {
                if (!string.IsNullOrEmpty(defaultValue))
                {
                    _defaultValue = decimal.Parse(defaultValue, CultureInfo.InvariantCulture);
                    this.input.Value = decimal.Parse(defaultValue, CultureInfo.InvariantCulture);
                }
            }
            catch (FormatException)
            {
                Console.WriteLine("ERROR in default of " + name);
            }

            _name = name;
            _help = help;
            firstTimeSet = false;
        }

        private void Image_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            OptionsControlBase.GetHelp(_help);
        }

        #region IOptionsControl Members
        /// <summary>
        /// Only a ticked option contributes, as "name=value", with a decimal point whatever the culture.
        /// </summary>
        public string GetValue()
        {
            if (this.select.IsChecked.Value)
            {
                return String.Format("{0}={1}", _name, this.input.Value.ToString(CultureInfo.InvariantCulture));
            }
            return String.Empty;
        }

        #endregion

        /// <summary>
        /// Changes while the constructor sets the range and default are ignored. After that, the
        /// option is ticked whenever the value differs from the default and unticked when it
        /// matches again.
        /// </summary>
        private void input_ValueChanged(object sender, RoutedPropertyChangedEventArgs<decimal> e)
        {
            if (firstTimeSet)
                return;
            if (_defaultValue == input.Value)
            {
                select.IsChecked = false;
            }
            else
            {
                select.IsChecked = true;
            }
        }
    }
}
