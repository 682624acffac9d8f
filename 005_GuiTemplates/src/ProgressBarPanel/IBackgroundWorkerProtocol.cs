using System.ComponentModel;

namespace GuiTemplates.ProgressBarPanel
{
    /// <summary>
    /// Implement this interface to make your own work for GuiTemplates.ProgressBarPanel.ProgressBarPanelManager
    /// </summary>
    public interface IBackgroundWorkerProtocol
    {
        /// <summary>
        /// Runs on the worker thread, so it must not touch controls directly.
        /// </summary>
        void doWork(object sender, DoWorkEventArgs e);
        void progressChanged();
        /// <summary>
        /// Called when the work ends; e carries any error or cancellation.
        /// </summary>
        void onWorkCompleted(object sender, RunWorkerCompletedEventArgs e);
        /// <summary>
        /// Text shown while the work is starting.
        /// </summary>
        string getInitializationMessage();
    }
}
