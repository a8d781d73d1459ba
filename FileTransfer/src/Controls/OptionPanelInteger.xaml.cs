/*
 * Shows one integer option of a format as a tick box and a number input, and turns it into a
 * GPSBabel option string. The constructor applies the range and default from the option's text
 * attributes. After that, editing the number ticks or unticks the box. GetValue reads the box and
 * the number when Export builds the command line.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace FileTransfer.Controls
{
    /// <summary>
    /// Interaction logic for OptionPanelInteger.xaml
    /// </summary>
    public partial class OptionPanelInteger : System.Windows.Controls.UserControl, IOptionsControl
    {
        private string _name;
        private string _help;
        /// <summary>
        /// Stays -99999 when the option has no default, so then any other value ticks the option.
        /// </summary>
        private int _defaultValue = -99999;
        private bool firstTimeSet = true;

        /// <summary>
        /// Text that Convert.ToInt32 cannot read, such as "1.5", is logged and left unset. Only
        /// FormatException is caught, so a number beyond the int range throws out of the
        /// constructor.
        /// </summary>
        public OptionPanelInteger(string name, string label, string defaultValue, string min, string max, string help)
        {
            InitializeComponent();
            this.descr.Text = label;
            try
            {
                if (!string.IsNullOrEmpty(min))
                {
                    this.input.Minimum = Convert.ToInt32(min);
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
                    this.input.Maximum = Convert.ToInt32(max);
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
                    _defaultValue = Convert.ToInt32(defaultValue);
                    this.input.Value = Convert.ToInt32(defaultValue);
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

        #region IOptionsControl Members
        /// <summary>
        /// Only a ticked option contributes, as "name=value", for example "count=5". An unticked
        /// one gives an empty string, which Export leaves out of the command line.
        /// </summary>
        public string GetValue()
        {
            if (this.select.IsChecked.Value)
            {
                return String.Format("{0}={1}", _name, this.input.Value);
            }
            return String.Empty;
        }

        #endregion

        private void Image_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            OptionsControlBase.GetHelp(_help);
        }

        /// <summary>
        /// Changes while the constructor sets the range and default are ignored. After that, the
        /// option is ticked whenever the value differs from the default and unticked when it
        /// returns to it. Convert.ToInt32 rounds to even, so 2.5 compares as 2.
        /// </summary>
        private void input_ValueChanged(object sender, RoutedPropertyChangedEventArgs<decimal> e)
        {
            if (firstTimeSet)
                return;
            if (_defaultValue == Convert.ToInt32(input.Value))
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
