using System;
using System.ComponentModel;
using System.Windows.Forms;

using System.Threading.Tasks;

using System.Net;
using System.IO;

namespace GuiTemplates
{
    public partial class GenericWebDownloadForm : Form
    {
        private string url;
        private long contentLength;
        private string temporaryDestination;
        private WebClient client;

        public event EventHandler<Stream> ServerResponded;

        public event EventHandler ServerTimeout;

        /// <summary>
        /// Only reached through the url constructor.
        /// </summary>
        private GenericWebDownloadForm()
        {
            InitializeComponent();
        }

        public GenericWebDownloadForm(string url)
            : this()
        {
            this.url = url;
            // The download starts only once the form is shown, so there is a window handle for
            // Invoke to marshal progress and messages onto.
            this.Shown += GenericWebDownloadForm_Shown;
            this.cancelLink.Click += cancelLink_Click;
            this.Message = "Connecting to server...\n" + url;
        }

        private void GenericWebDownloadForm_Shown(object sender, EventArgs e)
        {
            // Runs off the UI thread. All control updates go through Invoke.
            Task.Factory.StartNew(() => start());
        }

        private void cancelLink_Click(object sender, EventArgs e)
        {
            client?.CancelAsync();
        }

        public string Message { get { return this.messageBox.Text; } set { setMessage(value); } }

        private void setMessage(string message)
        {
            // Called from the background task and from WebClient events, so it re-enters itself on
            // the UI thread.
            if (this.InvokeRequired)
            {
                this.Invoke(new Action<string>(setMessage), message);
                return;
            }

            this.messageBox.Text = message;
        }

        private void start()
        {
            client = new WebClient();
            try
            {
                client.DownloadProgressChanged += client_DownloadProgressChanged;
                client.DownloadFileCompleted += client_DownloadFileCompleted;    
                // GetTempFileName creates an empty file, and the download then writes into it.
                temporaryDestination = System.IO.Path.GetTempFileName();

                this.Message = "Downloading...\n" + url;
                client.DownloadFileAsync(new Uri(url), temporaryDestination);
            }
            catch (WebException)
            {
            }
        }

        private void client_DownloadFileCompleted(object sender, AsyncCompletedEventArgs e)
        {
            // Subscribers get an open read-only stream on the temporary file and must close it.
            // A failed or cancelled download (no answer, error status, Cancel) raises
            // ServerTimeout instead. The form disposes itself right after. WebClient raises this on
            // a pool thread (the download starts off the UI thread), so it re-enters on the UI thread.
            if (this.InvokeRequired)
            {
                this.Invoke(new Action<object, AsyncCompletedEventArgs>(client_DownloadFileCompleted), sender, e);
                return;
            }
            if (e.Error != null)
            {
                if (this.ServerTimeout != null)
                {
                    this.ServerTimeout(this, EventArgs.Empty);
                }
            }
            else
            {
                OnServerResponded(new FileStream(temporaryDestination, System.IO.FileMode.Open, FileAccess.Read, FileShare.Read));
            }
            this.Dispose();
        }
        private void client_DownloadProgressChanged(object sender, System.Net.DownloadProgressChangedEventArgs e)
        {
            // Sizes are in KiB, for example 5,242,880 bytes gives 5120.
            updateProgress((int)(e.BytesReceived / 1024), (int)(e.TotalBytesToReceive / 1024));
        }

        private void monitoredStream_IsEOF(object sender, EventArgs e)
        {
            this.Dispose();
        }

        private void monitoredStream_BytesProcessed(object sender, long e)
        {
            updateProgress((int)(e / 1024), (int)(contentLength / 1024));
        }

        private void updateProgress(int done, int total)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new Action<int, int>(updateProgress), done, total);
                return;
            }

            // Maximum is set before Value1, so the value is not checked against an older, smaller
            // maximum. An unknown total (no content length, -1 bytes) leaves the bar empty.
            this.progressBar.Maximum = total;
            this.progressBar.Value1 = Math.Min(done, total);
        }

        private void OnServerResponded(Stream stream)
        {
            if (this.ServerResponded != null)
            {
                this.ServerResponded(this, stream);
            }
        }
    }
}
