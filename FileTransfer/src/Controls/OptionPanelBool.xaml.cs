using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace FileTransfer.Controls
{
    /// <summary>
    /// Interaction logic for OptionPanelBool.xaml
    /// </summary>
    public partial class OptionPanelBool : System.Windows.Controls.UserControl, IOptionsControl
    {

        private string _name;
        private string _help;
        private bool? _defaultvalue;

        public OptionPanelBool(string name, string label, string defaultValue, string help)
        {
            InitializeComponent();
            this.descr.Text = label;
            // Only "Y" or "1" count as on. Any other default, including empty, starts unticked.
            if (defaultValue == "Y" || defaultValue == "1")
                _defaultvalue = true;
            else
                _defaultvalue = false;
            this.select.IsChecked = _defaultvalue;

            _name = name;
            _help = help;
        }

        #region IOptionsControl Members
        /// <summary>
        /// A ticked flag is passed as its bare name, with no value. Unticking a flag that is on by
        /// default passes "name=0", so that it is switched off; otherwise nothing is passed.
        /// </summary>
        public string GetValue()
        {
            if (this.select.IsChecked.Value)
            {
                return _name;
            }
            if (_defaultvalue == true)
            {
                return String.Format("{0}={1}", _name, "0");
            }
            return String.Empty;
        }

        #endregion

        private void Image_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            OptionsControlBase.GetHelp(_help);
        }
    }
}
