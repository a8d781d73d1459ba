/*
 * Shows every country in Conf.GeoNamesMyMap.Countries as a 32 by 32 flag with its code and name in
 * spCountries, and writes the chosen code into the host window's txtCountryCode box. Typing a code
 * into cbCountries selects the matching row and scrolls to it. A click on a selected row, or
 * cancel, closes the form. Rows are added in array order, and each row's Tag holds its index, so
 * row i and Countries[i] always match.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace Tracker
{
    /// <summary>
    /// Interaction logic for CountryForm.xaml
    /// </summary>
    public partial class CountryForm : UserControl
    {
        Window parent;
       
       
            public CountryForm()
        {
            InitializeComponent();

        }

        // country selected
        public event EventHandler FlagSelected;

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Kept for the click handler, which casts it to Main to write the chosen code.
            parent = Window.GetWindow(this);

            // initialise panel
            int flagHeight = 32;
            int flagWidth = 32;

            for (int i = 0; i < Conf.GeoNamesMyMap.Countries.Length; i++)
            {
                ListViewItem item = new ListViewItem();
                TextBlock label = new TextBlock(new System.Windows.Documents.Run(Conf.GeoNamesMyMap.Countries[i].Code + " " + Conf.GeoNamesMyMap.Countries[i].Name));

                // Each country's Flag bytes are decoded through a memory stream into the image
                // that sits above the label.
                System.IO.Stream flag = new System.IO.MemoryStream(Conf.GeoNamesMyMap.Countries[i].Flag);

                System.Windows.Controls.Image image = new System.Windows.Controls.Image();
                image.Source = BitmapFrame.Create(flag);

                image.Width = flagWidth;
                image.Height = flagHeight;
                System.Windows.Controls.StackPanel panel = new StackPanel();
                panel.Children.Add(image);
                panel.Children.Add(label);
 
                item.Content = panel;
                // The click handler uses this index to find the country again.
                item.Tag = i;
                item.MouseEnter += new MouseEventHandler(item_MouseEnter);
                item.MouseLeave += new MouseEventHandler(item_MouseLeave);
                item.Padding = new Thickness(2);
                item.BorderThickness = new Thickness(1, 0, 0, 0);
                // The new item has no Height set, so this copies the WPF default NaN, which leaves
                // the list sized automatically.
                this.spCountries.Height = item.Height;
                this.spCountries.Items.Add(item);
            }

        }



        private void TextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Codes are compared after upper-casing, so "de" matches a country coded "DE". Only
            // the first match is selected.
            string code = this.cbCountries.Text.ToUpper();
            for (int i = 0; i < Conf.GeoNamesMyMap.Countries.Length; i++)
            {
                if (Conf.GeoNamesMyMap.Countries[i].Code == code)
                {
                    // Relies on Items[i] being the row that Window_Loaded built for Countries[i].
                    ListViewItem item = (ListViewItem)this.spCountries.Items[i];
                    item.Tag = i;
                    item.IsSelected = true;
                    item.BringIntoView();
                    break;
                }
            }

        }


       void item_MouseLeave(object sender, MouseEventArgs e)
       {
           ((ListViewItem)sender).Foreground = new SolidColorBrush(Colors.LightGray);
       }

       void item_MouseEnter(object sender, MouseEventArgs e)
       {
           ((ListViewItem)sender).Foreground = new SolidColorBrush(Colors.White);
       }

   /// <summary>
   /// Does nothing until an item is selected. The code is copied and the form closed before
   /// FlagSelected is raised.
   /// </summary>
   private void spCountries_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
   {
       if (this.spCountries.SelectedValue == null)
           return;
       ((Main)parent).txtCountryCode.Text = Conf.GeoNamesMyMap.Countries[(int)((ListViewItem)(this.spCountries.SelectedValue)).Tag].Code;
       Close();

       // FlagSelected gets the mouse event's original sender and empty arguments. With no
       // subscriber, closing is the only effect.
       if (this.FlagSelected != null)
           this.FlagSelected(sender, new EventArgs());
   }

   private void btnCancel_Click(object sender, RoutedEventArgs e)
   {
       Close();
   }

   private void Close()
   {
       this.Visibility = Visibility.Hidden;

        // close popup 
        Grid grid = (Grid) this.Parent;
        // Removing itself requires the control to sit directly in a Grid; any other parent makes
        // the cast throw.
        grid.Children.Remove(this);
   }

    }

}
