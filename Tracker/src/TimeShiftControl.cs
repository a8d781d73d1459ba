using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace Tracker
{
    /// <summary>
    /// A choice with a number behind it.
    /// </summary>
    public class PickerItem
    {
        public int Value { get; set; }
        public string Text { get; set; }

        public override string ToString()
        {
            return Text;
        }
    }

    /// <summary>
    /// A list to pick from; its selection is the picked object.
    /// </summary>
    public class Picker : ComboBox
    {
        public object SelectedObject
        {
            get { return SelectedItem; }
        }
    }

    /// <summary>
    /// A box for a whole number.
    /// </summary>
    public class IntBox : TextBox
    {
        public int Value
        {
            get { int value; return int.TryParse(Text, out value) ? value : 0; }
        }
    }

    /// <summary>
    /// The time zones by number: the number is the zone's place in the system's list.
    /// </summary>
    public static class TZConvert
    {
        public static TimeZoneInfo GetTimeZoneInfo(int id)
        {
            return TimeZoneInfo.GetSystemTimeZones()[id];
        }
    }

    /// <summary>
    /// The input of the time shift dialog: the camera's time zone, or a fixed shift.
    /// </summary>
    public class TimeShiftControl : UserControl
    {
        public readonly Picker PickerHost = new Picker { Margin = new Thickness(2) };
        public readonly IntBox TsHours = new IntBox { Width = 40, Text = "0" };
        public readonly IntBox TsMinutes = new IntBox { Width = 40, Text = "0" };
        public readonly IntBox TsSeconds = new IntBox { Width = 40, Text = "0" };
        public readonly CheckBox Posneg = new CheckBox { Content = "+", IsChecked = true, VerticalAlignment = VerticalAlignment.Center };
        public readonly Button ConvertButton = new Button { Content = "OK" };
        public readonly Button CancelButton = new Button { Content = "Cancel" };

        /// <summary>
        /// The moment the shift is worked out for; daylight saving depends on it.
        /// </summary>
        public DateTime Fragments { get; set; } = DateTime.Now;

        /// <summary>
        /// The zones the photo times and the shown times are in now.
        /// </summary>
        public TimeZoneInfo Tzo { get; set; } = TimeZoneInfo.Local;
        public TimeZoneInfo Tdo { get; set; } = TimeZoneInfo.Local;

        public TimeShiftControl()
        {
            // Cancel closes the dialog; Convert reaches the dialog as a button click.
            CancelButton.Click += (sender, e) => { Window.GetWindow(this).Close(); e.Handled = true; };
            Posneg.Click += (sender, e) => e.Handled = true;
            StackPanel custom = new StackPanel { Orientation = Orientation.Horizontal, Margin = new Thickness(2) };
            foreach (UIElement element in new UIElement[] { Posneg, TsHours, new Label { Content = ":" }, TsMinutes, new Label { Content = ":" }, TsSeconds })
                custom.Children.Add(element);
            StackPanel buttons = new StackPanel { Orientation = Orientation.Horizontal, HorizontalAlignment = HorizontalAlignment.Right };
            buttons.Children.Add(ConvertButton);
            buttons.Children.Add(CancelButton);
            Content = new StackPanel { Children = { PickerHost, custom, buttons } };
        }

        /// <summary>
        /// Fills the zone list; with current, the local zone is chosen.
        /// </summary>
        public void SetupTimePeriods(bool current)
        {
            PickerHost.ItemsSource = TimeZoneInfo.GetSystemTimeZones().Select((zone, i) => new PickerItem { Value = i, Text = zone.DisplayName }).ToList();
            if (current)
                PickerHost.SelectedIndex = TimeZoneInfo.GetSystemTimeZones().IndexOf(TimeZoneInfo.Local);
        }
    }
}

namespace Location
{
    public static class TimeZones
    {
        /// <summary>
        /// Hours to add to the photos' times: how far the shown zone moves, less how far the
        /// camera's zone moves, at that moment. A camera on Tokyo time shown in UTC gives -9.
        /// </summary>
        public static double GetTimeZoneDifference(DateTime at, TimeZoneInfo cameraWas, TimeZoneInfo cameraIs, TimeZoneInfo shownWas, TimeZoneInfo shownIs)
        {
            return ((shownIs.GetUtcOffset(at) - shownWas.GetUtcOffset(at)) - (cameraIs.GetUtcOffset(at) - cameraWas.GetUtcOffset(at))).TotalHours;
        }
    }
}
