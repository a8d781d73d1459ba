/*
 * A WPF panel for one text option of a format. It shows a label and an input box prefilled with
 * the default or a given value, and ticks its checkbox once the user's text differs from the
 * default. GetValue turns a ticked panel into a name="value" fragment, with the value made fit to
 * sit inside the quotes. An unticked panel gives an empty string. The help icon passes the stored
 * help text on.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using PrileZa.WPF.Localization;

namespace FileTransfer.Controls
{
    /// <summary>
    /// Interaction logic for OptionPanelString.xaml
    /// </summary>
    public partial class OptionPanelString : UserControl, IOptionsControl
    {
        private string _name;
        private string _help;
        /// <summary>
        /// Cleared by the first TextChanged, so the constructor's own text load does not tick the
        /// box.
        /// </summary>
        private bool firstTimeSet = true;
        private string _defaultValue;

        public OptionPanelString(string name, string label, string defaultValue, string help)
        {
            InitializeComponent();
            descr.Text = label;
            input.Text = defaultValue;
            _name = name;
            _help = help;
            _defaultValue = defaultValue;
        }

        public OptionPanelString(string name, string label, string defaultValue, string help, string value) : this(name, label, defaultValue, help)
        {
            input.Text = value;
        }

        /// <summary>
        /// Example: name "gpxver" and text 1.1 give gpxver="1.1".
        /// </summary>
        public string GetValue()
        {
            if (select.IsChecked.Value)
                return string.Format("{0}=\"{1}\"", _name, QuoteSafe(input.Text));
            else
                return string.Empty;
        }

        /// <summary>
        /// Strips every double quote, then doubles any trailing backslashes, e.g. `C:\maps\`
        /// becomes `C:\maps\\`, so the closing quote added by GetValue is not read as escaped.
        /// </summary>
        private static string QuoteSafe(string value)
        {
            if (value == null)
                return string.Empty;
            string text = value.Replace("\"", string.Empty);
            int trailing = text.Length - text.TrimEnd('\\').Length;
            return text + new string('\\', trailing);
        }

        private void Image_MouseLeftButtonDown(object sender,
            MouseButtonEventArgs e)
        {
            OptionsControlBase.GetHelp(_help);
        }

        private void input_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (firstTimeSet)
            {
                firstTimeSet = false;
                return;
            }
            // From here on the box is ticked exactly when the text is not the default, so retyping
            // the default unticks it.
            if (input.Text == _defaultValue)
                select.IsChecked = false;
            else
                select.IsChecked = true;
        }
    }
}
