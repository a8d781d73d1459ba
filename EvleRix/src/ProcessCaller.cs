using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Threading;

namespace Tracker
{
    public delegate void DataReceivedHandler(object sender, DataReceivedEventArgs e);

    /// <summary>
    /// A piece of a program's output, as it came, line breaks kept.
    /// </summary>
    public class DataReceivedEventArgs : EventArgs
    {
        public string Text;

        public DataReceivedEventArgs(string text)
        {
            Text = text;
        }
    }

    /// <summary>
    /// Runs a program in the background and hands on its standard output and error as they come,
    /// then raises Completed once, after all output.
    /// </summary>
    public class ProcessCaller
    {
        private readonly SynchronizationContext context;
        private readonly object raising = new object();

        public string FileName { get; set; }
        public string Arguments { get; set; }

        public event DataReceivedHandler StdOutReceived;
        public event DataReceivedHandler StdErrReceived;
        public event RunWorkerCompletedEventHandler Completed;

        /// <summary>
        /// With onCallersThread the events are raised on the creating thread's synchronization
        /// context (the UI thread), if it has one; otherwise on a background thread, so a caller
        /// may block its own thread until Completed.
        /// </summary>
        public ProcessCaller(bool onCallersThread)
        {
            context = onCallersThread ? SynchronizationContext.Current : null;
        }

        public void Start()
        {
            Thread thread = new Thread(Run);
            thread.IsBackground = true;
            thread.Start();
        }

        private void Run()
        {
            Exception error = null;
            try
            {
                using (Process process = new Process())
                {
                    process.StartInfo = new ProcessStartInfo(FileName, Arguments);
                    process.StartInfo.UseShellExecute = false;
                    process.StartInfo.CreateNoWindow = true;
                    process.StartInfo.RedirectStandardOutput = true;
                    process.StartInfo.RedirectStandardError = true;
                    process.Start();
                    Thread errors = new Thread(() => Pump(process.StandardError, false));
                    errors.Start();
                    Pump(process.StandardOutput, true);
                    errors.Join();
                    process.WaitForExit();
                }
            }
            catch (Exception ex)
            {
                error = ex;
            }
            Raise(() => { if (Completed != null) Completed(this, new RunWorkerCompletedEventArgs(null, error, false)); });
        }

        private void Pump(StreamReader reader, bool standardOutput)
        {
            char[] buffer = new char[4096];
            int read;
            while ((read = reader.Read(buffer, 0, buffer.Length)) > 0)
            {
                DataReceivedEventArgs e = new DataReceivedEventArgs(new string(buffer, 0, read));
                Raise(() =>
                {
                    DataReceivedHandler handler = standardOutput ? StdOutReceived : StdErrReceived;
                    if (handler != null) handler(this, e);
                });
            }
        }

        private void Raise(Action raise)
        {
            if (context != null)
                context.Post(delegate { raise(); }, null);
            else
                lock (raising)
                    raise();
        }
    }
}
