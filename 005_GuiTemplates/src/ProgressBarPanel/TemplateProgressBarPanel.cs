/*
 * Shows a progress bar inside a panel and drives it from a BackgroundWorker, while an
 * IBackgroundWorkerProtocol given at construction supplies the work, the initialization message
 * and the completion handling. startProcess attaches this control's handlers to the worker, shows
 * the initialization message and starts the run. Progress and completion events then update the
 * bar through updateExportStatus, which moves onto the UI thread when needed.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace GuiTemplates.ProgressBarPanel
{
    public partial class TemplateProgressBarPanel : UserControl
    {
        private IBackgroundWorkerProtocol workerProtocol;

        public TemplateProgressBarPanel(IBackgroundWorkerProtocol worker)
        {
            InitializeComponent();
            workerProtocol = worker;
        }
        public void startProcess(BackgroundWorker worker, Object workProduct)
        {
            // ReportProgress and CancelAsync throw unless these flags are on, so they are set
            // before RunWorkerAsync.
            worker.WorkerReportsProgress = true;
            worker.WorkerSupportsCancellation = true;
            // Attach the events
            worker.DoWork += worker_DoWork;
            worker.RunWorkerCompleted += worker_RunWorkerCompleted;
            worker.ProgressChanged += worker_ProgressChanged;
            // Start Process
            updateExportStatus(0);
            worker.RunWorkerAsync(workProduct);
        }

        private void worker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            workerProtocol.progressChanged();
            updateExportStatus(e.ProgressPercentage, false);
        }

        private void worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // A cancelled run leaves the bar as it is and skips onWorkCompleted.
            if (!e.Cancelled) // only when the background process is done
            {
                // Passing 100 hides both the bar and the panel and resets Value1 to 0.
                updateExportStatus(100, false);
                workerProtocol.onWorkCompleted(sender, e);            
            }
        }

        /// <summary>
        /// Runs on the worker thread. An exception from doWork goes on to the worker, which hands
        /// it to onWorkCompleted as the error.
        /// </summary>
        private void worker_DoWork(object sender, DoWorkEventArgs e)
        {
            BackgroundWorker bw = sender as BackgroundWorker;
            try
            {
                // e.Cancel is set before doWork is called, so doWork still runs and can read it.
                if (bw.CancellationPending)
                {

                    e.Cancel = true;

                }
                workerProtocol.doWork(sender, e);
            } catch (Exception)
            {
                throw;
            }

        }

        private void updateExportStatus(int p, bool displayInitMessage = true)
        {
            if (this.InvokeRequired)
            {
                // BeginInvoke posts the call and does not wait for it to finish.
                this.BeginInvoke(new Action<int, bool>(updateExportStatus), p, displayInitMessage);
            }
            else
            {
                if (displayInitMessage)
                {
                   progressBarTemplate1.Text = workerProtocol.getInitializationMessage();
                }
                else
                {
                    // The value is clamped to 0 to 100, so 130 becomes 100 and -5 becomes 0.
                    progressBarTemplate1.Value1 = Math.Max(0,Math.Min(100,p));
                }
                // This test uses the unclamped p, so any value of 100 or more hides the bar.
                if (p >= 100)
                {
                    progressBarTemplate1.Value1 = 0;
                    progressBarTemplate1.Visible = false;
                    borderlessPanel1.Visible = false;
                }
                else
                {
                    borderlessPanel1.Visible = true;
                    progressBarTemplate1.Visible = true;
                }
            }
        }
    }
}
