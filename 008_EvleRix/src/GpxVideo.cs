using System;
using System.ComponentModel;
using System.Threading;
using System.IO;
using Tracker;
using System.Drawing;
using System.Drawing.Imaging;

namespace EvleRix
{
    public class GpxVideo
    {
        private bool _processRunning;
        private string _output;
        private string _fullFilename;
        private ProcessCaller _processCaller;
        private Image _image;

        public Image Image
        {
            get { return _image; }
        }
        
        public GpxVideo()
        {
        }

        public void GetFrameFromVideo(string ffmpegPath, string datapath,string input)
        {
            // Swaps the extension for .jpg, then keeps only the file name so the frame lands in
            // datapath\tempfiles. An input with no dot makes LastIndexOf return -1 and Substring
            // throw.
            _output = input.Substring(0, input.LastIndexOf(".")) + ".jpg";
            _output = datapath + "\\tempfiles\\" + _output.Substring(_output.LastIndexOf("\\") + 1);
            _fullFilename = input;

            _processCaller = new ProcessCaller(false);

            _processCaller.FileName = ffmpegPath + "\\ffmpeg.exe";
            // -y overwrites an old frame of the same name, so a stale picture is replaced rather
            // than reused.
            _processCaller.Arguments = String.Format(" -an -y  -i \"{0}\" -t 0.001 -deinterlace -f image2 \"{1}\" ",
                input, _output);
            _processCaller.StdErrReceived += new DataReceivedHandler(processCaller_StdErrReceived);
            _processCaller.Completed += new RunWorkerCompletedEventHandler(processCaller_Completed);

            _processRunning = true;
            _processCaller.Start();
            // Blocks the caller until the Completed handler clears this flag; the wait wakes every
            // 500 ms to re-check it, since nothing pulses the monitor.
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
                // Image.FromFile keeps the file locked while the image lives.
                _image = System.Drawing.Image.FromFile(_output);
            }
            _processCaller.Completed -= new RunWorkerCompletedEventHandler(processCaller_Completed);
            _processCaller = null;
            _processRunning = false;
        }

        void processCaller_StdErrReceived(object sender, DataReceivedEventArgs e)
        {
        }
    }
}
