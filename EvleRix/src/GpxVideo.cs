/*
 * Runs ffmpeg as a separate process either to save one frame of a video as a JPEG in the data
 * path's tempfiles folder or to read the video's length from ffmpeg's stderr text. Both public
 * methods go through Run, which blocks the caller until the Completed handler clears the running
 * flag. The handler then loads the output JPEG as Image if that file exists. Output path, stderr
 * buffer and image sit in instance fields, so each call replaces what the previous one left.
 */
using System;
using System.ComponentModel;
using System.Threading;
using System.IO;
using Tracker;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;

namespace EvleRix
{
    public class GpxVideo
    {
        private bool _processRunning;
        private string _output;
        private string _fullFilename;
        private ProcessCaller _processCaller;
        private Image _image;
        private readonly StringBuilder _errors = new StringBuilder();

        public Image Image
        {
            get { return _image; }
        }
        
        public GpxVideo()
        {
        }

        public void GetFrameFromVideo(string ffmpegPath, string datapath,string input)
        {
            // Swaps the extension, so "C:\v\clip.mp4" becomes "C:\v\clip.jpg"; the next line keeps
            // only "clip.jpg" and puts it under datapath\tempfiles.
            _output = input.Substring(0, input.LastIndexOf(".")) + ".jpg";
            _output = datapath + "\\tempfiles\\" + _output.Substring(_output.LastIndexOf("\\") + 1);
            _fullFilename = input;

            // -t 0.001 stops output almost at once, giving a single frame; -y overwrites a JPEG
            // left from an earlier run; -an drops audio.
            Run(ffmpegPath, String.Format(" -an -y  -i \"{0}\" -t 0.001 -deinterlace -f image2 \"{1}\" ",
                input, _output));
        }

        /// <summary>
        /// The video's length as ffmpeg reads it from the file; zero when ffmpeg tells none.
        /// </summary>
        public TimeSpan GetDuration(string ffmpegPath, string input)
        {
            // An empty path never exists, so the completion handler loads no image for this run.
            _output = string.Empty;
            Run(ffmpegPath, String.Format(" -i \"{0}\" ", input));
            // With only -i, ffmpeg prints stream details to stderr, such as "Duration:
            // 00:01:23.45", which parses to 1 min 23.45 s.
            Match duration = Regex.Match(_errors.ToString(), @"Duration: (\d+:\d+:\d+(\.\d+)?)");
            return duration.Success ? TimeSpan.Parse(duration.Groups[1].Value, CultureInfo.InvariantCulture) : TimeSpan.Zero;
        }

        private void Run(string ffmpegPath, string arguments)
        {
            // Clearing the buffer keeps GetDuration from matching text from an earlier run.
            _errors.Length = 0;
            _processCaller = new ProcessCaller(false);

            _processCaller.FileName = ffmpegPath + "\\ffmpeg.exe";
            _processCaller.Arguments = arguments;
            _processCaller.StdErrReceived += new DataReceivedHandler(processCaller_StdErrReceived);
            _processCaller.Completed += new RunWorkerCompletedEventHandler(processCaller_Completed);

            _processRunning = true;
            _processCaller.Start();
            // The wait times out every 500 ms, so the flag set by the completion handler is
            // checked at least that often.
            while (_processRunning)
            {
                lock (this)
                {
                    Monitor.Wait(this, 500);
                }
            }
        }

        private void processCaller_Completed(object sender, RunWorkerCompletedEventArgs e)
        {
            if (File.Exists(_output))
            {
                // Image.FromFile keeps the file locked while the image lives. An empty or broken
                // frame (GDI+ reports it as out of memory) gives no image, as a missing one does.
                try
                {
                    _image = System.Drawing.Image.FromFile(_output);
                }
                catch (OutOfMemoryException)
                {
                }
            }
            _processCaller.Completed -= new RunWorkerCompletedEventHandler(processCaller_Completed);
            _processCaller = null;
            // Cleared last, so Image is already set when Run returns.
            _processRunning = false;
        }

        void processCaller_StdErrReceived(object sender, DataReceivedEventArgs e)
        {
            _errors.Append(e.Text);
        }
    }
}
