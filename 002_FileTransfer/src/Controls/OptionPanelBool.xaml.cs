using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using PrileZa;
using PrileZa.WPF;

namespace FileTransfer.Controls
{
    /// <summary>
    /// Interaction logic for OptionPanelBool.xaml
    /// </summary>
    public partial class OptionPanelBool : System.Windows.Controls.UserControl, IOptionsControl
    {

        private string _name;
        private string _help;

        public OptionPanelBool(string name, string label, string defaultValue, string help)
        {
            InitializeComponent();
            this.descr.Text = label;
            // Only the text "1" gives a true default. Anything else, including empty, starts
            // unchecked.
            this.input.IsChecked = (defaultValue == "1");

            _name = name;
            _help = help;
        }

        #region IOptionsControl Members
        /// <summary>
        /// When ticked, returns "name=1" or "name=0". Unlike the numeric panels, nothing ticks
        /// select automatically.
        /// </summary>
        public string GetValue()
        {
            if (this.select.IsChecked.Value)
            {
                return String.Format("{0}={1}", _name, this.input.IsChecked.Value ? "1" : "0");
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
