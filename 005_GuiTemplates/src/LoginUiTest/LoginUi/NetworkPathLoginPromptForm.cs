/*
 * A login prompt that, on OK, tries to connect to networkPath with the entered credentials through
 * NetworkPathConnector. All the work runs in the before hook, and the after hook is emptied, so a
 * failed attempt leaves the form open for another try. On success the connector is kept in
 * Connection, an optional success box is shown, onConnectionEstablished is raised and the form
 * closes. The base onLoginOkClicked event is still raised after each attempt, whether it succeeded
 * or not.
 */
using EnvironmentVariables.Network;
using System.ComponentModel;
using System.Windows.Forms;
using Telerik.WinControls;

namespace LoginUiTest.LoginUi
{
    public class NetworkPathLoginPromptForm : BasicLoginPromptForm
    {
        public delegate void OnConnectionEstablished(NetworkPathConnector connection);
        public event OnConnectionEstablished onConnectionEstablished;

        public NetworkPathConnector Connection
        {
            get;
            private set;
        }

        private string networkPath;

        private bool showSuccessMessage;

        private string successMessageText = DEFAULT_SUCCESS_MESSAGE;

        public const string DEFAULT_SUCCESS_MESSAGE = "Connection established!";

        /// <summary>
        /// A null message keeps DEFAULT_SUCCESS_MESSAGE.
        /// </summary>
        public NetworkPathLoginPromptForm(string networkPath, bool showSuccessMessage = false, string nonDefaultSuccessMessageText = null)
        {
            InitializeComponent();
            this.networkPath = networkPath;
            this.showSuccessMessage = showSuccessMessage;
            if (nonDefaultSuccessMessageText != null)
            {
                successMessageText = nonDefaultSuccessMessageText;
            }
        }

        /// <summary>
        /// This does not close the form, so only connectionSuccess closes it.
        /// </summary>
        protected override void doButtonOkActionAfterEvent()
        {
            return;
        }

        protected override void doButtonOkActionBeforeEvent()
        {
            this.Cursor = Cursors.WaitCursor;
            // Lets the wait cursor paint before the connect call blocks. Other queued input is
            // also handled here; a second OK among it is ignored by the base form.
            Application.DoEvents();
            // A fresh connector is made for each attempt, and only a successful one is stored in
            // Connection.
            NetworkPathConnector conn = new NetworkPathConnector();
            if (tryConnect(ref conn))
            {
                connectionSuccess(ref conn);
            }
            else
            {
                // On failure the box shows the connector's LastError code and LastErrorMessage,
                // and the form stays open with its fields unchanged.
                this.Cursor = Cursors.Default;
                RadMessageBox.Show(this, "Failed to connect.\n\n System Error Message " + conn.LastError.ToString() + ": " + conn.LastErrorMessage, "Failed to connect", MessageBoxButtons.OK, Telerik.WinControls.RadMessageIcon.Error);
            }
            this.Cursor = Cursors.Default;
        }

        private bool tryConnect(ref NetworkPathConnector conn)
        {
            return conn.NetUseWithCredentials(networkPath, UserName, string.Empty, Password);
        }

        /// <summary>
        /// Connection is set before the message box and the event, so a handler of
        /// onConnectionEstablished also finds it on the property.
        /// </summary>
        private void connectionSuccess(ref NetworkPathConnector conn)
        {
            Connection = conn;
            if (showSuccessMessage)
            {
                RadMessageBox.Show(
                    successMessageText,
                    "Success!", MessageBoxButtons.OK, Telerik.WinControls.RadMessageIcon.Info);
            }
            if (onConnectionEstablished != null)
            {
                onConnectionEstablished(Connection);
            }
            Close();
        }
        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
        }
        #endregion
    }
}
