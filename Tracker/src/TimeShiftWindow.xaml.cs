/*
 * Dialog that works out a time shift in hours, either from a picked time zone or from entered
 * hours, minutes and seconds, depending on Menu's selected index. The confirm button stores the
 * result in Hours, raises ReadyForUpdate and closes the window. Closing clears the glass colour
 * cache. On load, the window takes its skin dictionary and button images from the active skin.
 */
using System;
using System.Windows;
using System.ComponentModel;
using Tracker.Controls;
using Configuration;
using LocalizeExtension;
using System.Windows.Controls;

namespace Tracker
{
    /// <summary>
    /// TimeShiftWindow.xaml
    /// </summary>
    public partial class TimeShiftWindow : Window
    {
        public double Hours { get; set; }        
        public event EventHandler ReadyForUpdate;
        private double timeShift;

        public TimeShiftWindow()
        {
            InitializeComponent();            
        }

        private void TimeShiftControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Replaces the first merged dictionary, so the XAML must declare at least one.
            this.Resources.MergedDictionaries[0].Source = new Uri(AppSettings.ActiveSkin.GlassUris["Skin"], UriKind.RelativeOrAbsolute);
            TimeShiftCamera.Image = AppSettings.ActiveSkin.GlassUris["TimeShiftCamera"];
            TimeShiftCustom.Image = AppSettings.ActiveSkin.GlassUris["TimeShiftCustom"];

            TimeShiftControl.SetupTimePeriods(false);
        }

        private void GlassImageButton_Click(object sender, RoutedEventArgs e)
        {
            if (Menu.SelectedIndex == 0)
            {
                if (TimeShiftControl.PickerHost.SelectedObject == null)
                    return;

                // The picked item's Value is the zone id passed to TZConvert; if the lookup fails,
                // the user is told and the window stays open.
                int tzid = ((PickerItem)TimeShiftControl.PickerHost.SelectedObject).Value;
                TimeZoneInfo tzo, tdo = TimeZoneInfo.Local;

                try
                {
                    tzo = TZConvert.GetTimeZoneInfo(tzid);
                }
                catch (Exception x)
                {
                    AppSettings.UserNotification(LocalizationData.GetLocalizedString("Timeshift3") + ":\n" + x.Message);
                    return;
                }
                timeShift = Location.TimeZones.GetTimeZoneDifference(TimeShiftControl.Fragments, TimeShiftControl.Tzo, tzo, TimeShiftControl.Tdo, tdo);
            }
            if (Menu.SelectedIndex == 1)
            {
                // e.g. 1 h 30 min 0 s gives 1.5, and -1.5 when Posneg is unchecked.
                timeShift = new TimeSpan(TimeShiftControl.TsHours.Value, TimeShiftControl.TsMinutes.Value, TimeShiftControl.TsSeconds.Value).TotalHours;
                if (!TimeShiftControl.Posneg.IsChecked.Value)
                    timeShift = -timeShift;
            }
            // For any other Menu index, timeShift keeps its last value, which is 0 on first use.
            this.Hours = timeShift;
            if (ReadyForUpdate != null)
                ReadyForUpdate(this, new EventArgs());
            this.Close();
        }

        private void Window_Closing(object sender, CancelEventArgs e)
        {
            foreach (var value in Enum.GetValues(typeof(Colors.GlassColor)))
                Colors.ClearGlassColorCache((Colors.GlassColor)value);
        }

        private void Window_Activated(object sender, EventArgs e)
        {
            TimeShiftControl.ConvertButton.Style = (Style)FindResource("GlassyButton");
            TimeShiftControl.CancelButton.Style = (Style)FindResource("GlassyButton");
        }
    }
}
