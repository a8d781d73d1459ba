/*
 * Wraps a MediaElement with play, pause, stop and rewind buttons, a volume slider, a position
 * slider in milliseconds and a time label. Setting FileName calls PlayFile, which loads the source
 * and goes through playButton_Click to Play, starting the media and a one-second DispatcherTimer.
 * Each tick copies a changed media position to the slider and raises OnPositionChanged, while
 * slider moves made by the user seek the media. Two flags keep these paths apart:
 * dontRaiseMediaWindowEvent marks slider moves made by code, and IsSliderCaptured holds seeking
 * back until a drag ends.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Shapes;

namespace Media_glass
{
    /// <summary>
    /// Interaction logic for MediaPlayerControl.xaml
    /// </summary>
    /// 
    public partial class MediaPlayerControl : UserControl
    {

        /// <summary>
        /// Carries a time in milliseconds: the duration for OnMediaOpened, the current position for
        /// OnPositionChanged.
        /// </summary>
        public delegate void MediaOpenedHandler(double milliseconds);

        public event EventHandler ResizeRequest;

        string filename = null;
        public string FileName
        {
            get { return filename; }
            // Setting the property starts playback at once, even when the same name is set again.
            set
            {
                filename = value;
                PlayFile(FileName);
            }
        }

        public MediaPlayerControl()
        {
            InitializeComponent();
            timer.Interval = new TimeSpan(0, 0, 1);
            timer.Tick += new EventHandler(timer_Tick);
        }


        #region play, pause, stop, volume
        /// <summary>
        /// Write-only switch: true shows pause and hides play, false the reverse, so after each set
        /// exactly one of the two is visible.
        /// </summary>
        private bool PlayedNowPauseIsVisible
        {
            set
            {
                if (value == true)
                {
                    pauseButton.Visibility = Visibility.Visible;
                    playButton.Visibility = Visibility.Hidden;
                }
                else
                {
                    pauseButton.Visibility = Visibility.Hidden;
                    playButton.Visibility = Visibility.Visible;
                }
            }
        }


        public void playButton_Click(object sender, RoutedEventArgs e)
        {
            if (FileName != null)
            {
                Play();
                PlayedNowPauseIsVisible = true;
            }
        }


        private void stopButton_Click(object sender, RoutedEventArgs e)
        {
            if (FileName != null)
            {
                Stop();
            }
            PlayedNowPauseIsVisible = false;
        }


        private void volumeSlider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            if (FileName != null)
            {
                mediaElement.Volume = volumeSlider.Value;
            }
        }


        public void pauseButton_Click(object sender, RoutedEventArgs e)
        {
            Pause();
            PlayedNowPauseIsVisible = false;
        }

        #endregion


        #region  slider & media length




        /// <summary>
        /// True while the user holds the position thumb; ticks then leave the slider alone and
        /// seeking waits for the release.
        /// </summary>
        bool IsSliderCaptured = false;
        /// <summary>
        /// True only while code sets the slider to the media position, so that ValueChanged does
        /// not seek back to that same position.
        /// </summary>
        bool dontRaiseMediaWindowEvent = false;

        private void positionSlider_LostMouseCapture(object sender, MouseEventArgs e)
        {
            IsSliderCaptured = false;
            if (FileName != null)
            {
                SeekTo((int)positionSlider.Value);
            }
        }

        private void positionSlider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // Seeks only for user moves that are not drags; a drag seeks once, in
            // LostMouseCapture.
            if (!dontRaiseMediaWindowEvent && !IsSliderCaptured && FileName != null)
                SeekTo((int)positionSlider.Value);

            // Whole seconds only: a value of 75500 ms gives 75 s, shown as 00:01:15.
            TimeSpan position = new TimeSpan(0, 0, (int)(positionSlider.Value / 1000));
            TimeSpan length = new TimeSpan(0, 0, (int)(positionSlider.Maximum / 1000));

            timeLabel.Content = String.Format("{0} / {1}", position, length);

            Rectangle playedPart = (Rectangle)positionSlider.Template.FindName("playedPart", positionSlider);

            if (playedPart != null)
            {
                // Scales the value to pixels: with width 300, range 0 to 60000 and value 15000,
                // the played part is 300 / 60000 * 15000 = 75 wide.
                playedPart.Width = positionSlider.ActualWidth / (positionSlider.Maximum - positionSlider.Minimum) * positionSlider.Value;
            }
        }

        private void positionSlider_GotMouseCapture(object sender, MouseEventArgs e)
        {
            IsSliderCaptured = true;
        }


        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {

        }

        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            
        }



        #endregion

        #region play

        private void mediaElement_MediaOpened(object sender, RoutedEventArgs e)
        {
            // Scrubbing lets a paused video show the frame at a new position; PlayFile turns it
            // off before each new source.
            if (mediaElement.HasVideo)
                mediaElement.ScrubbingEnabled = true;
            // A still image has no duration: its slider ends at 0.
            positionSlider.Maximum = mediaElement.NaturalDuration.HasTimeSpan ? mediaElement.NaturalDuration.TimeSpan.TotalMilliseconds : 0;
            if (ResizeRequest != null) ResizeRequest(this, EventArgs.Empty);
            // The host receives the duration in milliseconds, the same value as the slider
            // maximum.
            if (OnMediaOpened != null) OnMediaOpened(positionSlider.Maximum);

        }
        /// <summary>
        /// Whether a medium is playing: the position timer runs while it does.
        /// </summary>
        public bool IsPlaying
        {
            get { return timer.IsEnabled; }
        }

        public bool ScrubbingEnabled
        {
            set { mediaElement.ScrubbingEnabled = value; }
        }

        private void mediaElement_MediaFailed(object sender, ExceptionRoutedEventArgs e)
        {
            // The file cannot be played: the player stops and says why.
            timer.Stop();
            PlayedNowPauseIsVisible = false;
            MessageBox.Show(e.ErrorException.Message, filename, MessageBoxButton.OK, MessageBoxImage.Error);
        }



        public void Play()
        {
            mediaElement.Play();
            timer.Start();
            oldPosition = mediaElement.Position;
        }

        public void Pause()
        {
            mediaElement.Pause();
            timer.Stop();
        }


        public void Stop()
        {
            mediaElement.Stop();
            // Moves the slider to the position left after stopping without triggering a seek,
            // unless the user is dragging.
            if (!IsSliderCaptured)
            {
                dontRaiseMediaWindowEvent = true;
                positionSlider.Value = mediaElement.Position.TotalMilliseconds;
                dontRaiseMediaWindowEvent = false;
            }

            timer.Stop();
        }

        #endregion

        #region breakpoints

        public void SeekTo(int milliseconds)
        {
            // The five-argument TimeSpan takes days, hours, minutes, seconds and milliseconds, so
            // 90500 gives 1 min 30.5 s.
            mediaElement.Position = new TimeSpan(0, 0, 0, 0, milliseconds);
        }

        public event MediaOpenedHandler OnMediaOpened;

        public event MediaOpenedHandler OnPositionChanged;
        public event EventHandler OnMediaEnded;

        TimeSpan oldPosition;
        System.Windows.Threading.DispatcherTimer timer = new System.Windows.Threading.DispatcherTimer();

        private void timer_Tick(object sender, EventArgs e)
        {
            // The slider moves, and OnPositionChanged is raised, only when the position has moved.
            if (mediaElement.Position != oldPosition)
            {
                // While the user drags, oldPosition and OnPositionChanged still follow the media;
                // only the slider stays put.
                if (!IsSliderCaptured)
                {
                    dontRaiseMediaWindowEvent = true;
                    positionSlider.Value = mediaElement.Position.TotalMilliseconds;
                    dontRaiseMediaWindowEvent = false;
                }
                oldPosition = mediaElement.Position;
                if (OnPositionChanged != null) OnPositionChanged(oldPosition.TotalMilliseconds);
            }
        }

        private void mediaElement_MediaEnded(object sender, RoutedEventArgs e)
        {
            // Stop also stops the timer, so IsPlaying is already false when the host hears
            // OnMediaEnded.
            Stop();
            PlayedNowPauseIsVisible = false;
            if (OnMediaEnded != null) OnMediaEnded(this, EventArgs.Empty);
        }
        #endregion



        public void Resize(double ActualWidth, double ActualHeight)
        {
        }


        private void Button_Click(object sender, RoutedEventArgs e)
        {
            RewindToStart();
        }

        private void RewindToStart()
        {
            // Setting the slider fires ValueChanged, which does the seek to 0 when a file is
            // loaded.
            positionSlider.Value = 0;
        }

        /// <summary>
        /// Create new file having obtained the name and type
        /// types supported: ".tiff", ".jpg", ".jpeg", ".png", ".bmp", ".gif", "wmv", "avi".
        /// </summary>
        public void PlayFile(string fileName)
        {
            // Scrubbing is turned off for a first source or a different path; reloading the same
            // path keeps the current setting.
            if ((mediaElement.Source != null) && (mediaElement.Source.LocalPath != fileName))
                ScrubbingEnabled = false;
            if (mediaElement.Source == null)
                ScrubbingEnabled = false;

            mediaElement.Source = new Uri(@fileName);
            mediaElement.Volume = volumeSlider.Value;
            // Reuses the play click so that playback and button visibility change together.
            playButton_Click(null, null);
        }



    }
}
