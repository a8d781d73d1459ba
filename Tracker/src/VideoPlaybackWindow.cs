/*
 * Window that plays a video through its VideoWindow media element, keeping the video path in the
 * Video dependency property and passing play, pause and mute straight to that element.
 */
using System;
using System.Windows.Controls;
using System.Windows;
using System.IO;
using System.Resources;
using Microsoft.Win32;
using evlerix.Tools;
using System.Windows.Threading;
using Google.GData.YouTube;
using Google.GData.Client;
using Google.YouTube;
using Tracker.BusinessLayer;
using System.Web.Services.Protocols;
using GpsTransfer;
using Tracker.DataLayer;
using File = System.IO.File;

namespace Tracker
{
    public partial class VideoPlaybackWindow : System.Windows.Window
    {
        /// <summary>
        /// Registered as a dependency property so XAML can bind the video path; the Video wrapper
        /// below only reads and writes this store.
        /// </summary>
        public static readonly DependencyProperty VideoProperty = DependencyProperty.Register("Video", typeof(string), typeof(VideoPlaybackWindow));

        public string Video
        {
            get { return (string)GetValue(VideoProperty); }
            set { SetValue(VideoProperty, value); }
        }

        public VideoPlaybackWindow()
        {
            this.InitializeComponent();
        }

        private void mediaPlay(object sender, EventArgs e)
        {
            VideoWindow.Play();
        }

        private void mediaPause(object sender, EventArgs e)
        {
            VideoWindow.Pause();
        }

        /// <summary>
        /// Toggles rather than sets, so each call flips the current mute state.
        /// </summary>
        private void mediaMute(object sender, EventArgs e)
        {
            VideoWindow.IsMuted = !VideoWindow.IsMuted;
        }
    }
}
