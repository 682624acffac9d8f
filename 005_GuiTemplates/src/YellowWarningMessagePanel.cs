/*
 * Top-docked yellow banner that keeps a list of distinct warning texts and shows one at a time,
 * with wrapping Next and Previous links and a "[ n / m ]" counter once two or more exist.
 * setWarningMessageThreadSafe drops empty or already-seen texts and marshals onto the UI thread,
 * where the WarningMessage setter appends the text, selects it and refreshes the display. Texts
 * stay in seenMessages until Clear, so a removed or closed warning cannot return through the
 * thread-safe path before then. Clicking the message raises boxClicked; the close link hides the
 * banner and flags each message Dismissed.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using EnvironmentVariables;

namespace GuiTemplates
{
    public class YellowWarningMessagePanel : BorderlessPanel
    {

        public delegate void MessageBoxCicked(object sender);
        public event MessageBoxCicked boxClicked;
        private Telerik.WinControls.UI.RadLabel warningMessageLabel;
        private Telerik.WinControls.UI.RadLabel warningMessageCloseLink;

        LinkLabelTemplate nextLink;
        LinkLabelTemplate previousLink;

        /// <summary>
        /// Ordered warnings; currentlySelectedIndex points into this list.
        /// </summary>
        List<YellowLabelMessage> previousWarnings = new List<YellowLabelMessage>();

        /// <summary>
        /// Every text set since the last Clear; it is a concurrent bag because
        /// setWarningMessageThreadSafe checks it off the UI thread.
        /// </summary>
        ConcurrentBag<String> seenMessages = new ConcurrentBag<string>();

        /// <summary>
        /// -1 until the first message; any out-of-range index makes refreshMessageDisplay hide the
        /// banner.
        /// </summary>
        int currentlySelectedIndex = -1;

        public YellowWarningMessagePanel()
        {

            warningMessageLabel = new Telerik.WinControls.UI.RadLabel();
            warningMessageCloseLink = new Telerik.WinControls.UI.RadLabel();
            nextLink = new LinkLabelTemplate("Next");
            previousLink = new LinkLabelTemplate("Previous");

            this.Dock = System.Windows.Forms.DockStyle.Top;
            this.Height = 30;
            this.Padding = new System.Windows.Forms.Padding(1, 1, 1, 1);
            this.warningMessageLabel.Text = "";
            this.warningMessageLabel.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.warningMessageLabel.ImageAlignment = System.Drawing.ContentAlignment.MiddleRight;
            this.warningMessageLabel.TextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            this.warningMessageLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.warningMessageLabel.Font = new System.Drawing.Font(this.warningMessageLabel.Font, System.Drawing.FontStyle.Bold);
            this.warningMessageLabel.AutoSize = false;
            this.warningMessageLabel.Image = (Properties.Resources.gen_warning.ToBitmap()).Resize(16, 16);
            this.warningMessageLabel.LabelElement.LabelImage.Margin = new System.Windows.Forms.Padding(2, -2, 4, 0);
            this.warningMessageLabel.Height = 20;
            this.previousLink.Visible = false;
            this.previousLink.Dock = System.Windows.Forms.DockStyle.Left;
            this.nextLink.Visible = false;
            this.nextLink.Dock = System.Windows.Forms.DockStyle.Right;

            this.nextLink.Click += NextLink_Click;
            this.previousLink.Click += PreviousLink_Click;

            this.warningMessageCloseLink.Margin = new System.Windows.Forms.Padding(2, 6, 2, 2);
            this.warningMessageCloseLink.TextAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.warningMessageCloseLink.AutoSize = false;
            this.warningMessageCloseLink.Font = new System.Drawing.Font(this.warningMessageCloseLink.Font, System.Drawing.FontStyle.Bold);
            this.warningMessageCloseLink.Cursor = System.Windows.Forms.Cursors.Hand;
            this.warningMessageCloseLink.Click += warningMessageCloseLink_Click;
            this.warningMessageCloseLink.Text = "x";
            this.warningMessageCloseLink.Width = 15;
            this.warningMessageCloseLink.Dock = System.Windows.Forms.DockStyle.Right;
            this.warningMessageLabel.Click += warningMessageLabel_Click;
            this.warningMessageLabel.TextWrap = false;
            this.warningMessageLabel.Width = 2000;

            this.BackColor = System.Drawing.Color.LightYellow;

            // Hidden until refreshMessageDisplay has a message to select.
            this.Visible = false;


            // Controls added later dock first, so the label added first fills whatever space the
            // Left, Right and close-link docks leave.
            this.Controls.Add(this.warningMessageLabel);
            this.Controls.Add(previousLink);
            this.Controls.Add(nextLink);

            this.Controls.Add(this.warningMessageCloseLink);
        }

        /// <summary>
        /// Replaces the bag instead of emptying it, so after Clear the same texts are accepted
        /// again. The selected index is left as is; the next added message sets it to 0.
        /// </summary>
        public void Clear()
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new Action(Clear));
                return;
            }

            seenMessages = new ConcurrentBag<string>();
            previousWarnings.Clear();
            Visible = false;
        }

        /// <summary>
        /// Wraps from the first message to the last: index 0 of 3 becomes 2. With an empty list the
        /// index ends at -1 and the banner hides.
        /// </summary>
        private void PreviousLink_Click(object sender, EventArgs e)
        {
            currentlySelectedIndex--;
            if (currentlySelectedIndex < 0)
            {
                currentlySelectedIndex = previousWarnings.Count - 1;
            }
            refreshMessageDisplay();
        }

        /// <summary>
        /// Wraps from the last message to the first: index 2 of 3 becomes 0.
        /// </summary>
        private void NextLink_Click(object sender, EventArgs e)
        {
            currentlySelectedIndex++;
            if (currentlySelectedIndex >= previousWarnings.Count)
            {
                currentlySelectedIndex = 0;
            }
            refreshMessageDisplay();
        }

        private void warningMessageLabel_Click(object sender, EventArgs e)
        {
            if (boxClicked != null)
            {
                boxClicked(this);
            }
        }

        /// <summary>
        /// Messages stay in the list, so the next added message shows the banner again with all
        /// earlier ones still counted.
        /// </summary>
        private void warningMessageCloseLink_Click(object sender, EventArgs e)
        {
            this.Visible = false;
            foreach(var m in this.previousWarnings)
            {
                m.Dismissed = true;
            }
        }

        /// <summary>
        /// Shows the selected message with the counter, or hides the whole banner when the index is
        /// outside the list.
        /// </summary>
        private void refreshMessageDisplay()
        {
            if (currentlySelectedIndex >= 0 && currentlySelectedIndex < previousWarnings.Count)
            {
                this.Visible = true;
                var messageCount = "";
                // Next/Previous are only shown while there are two or more messages, e.g. index 1
                // of 3 shows " - [ 2 / 3 ]".
                nextLink.Visible = previousWarnings.Count > 1;
                previousLink.Visible = previousWarnings.Count > 1;
                if (previousWarnings.Count > 1)
                {
                    messageCount = " - [ " + (currentlySelectedIndex + 1) + " / " + previousWarnings.Count + " ]";
                }

                this.warningMessageLabel.Text = previousWarnings[currentlySelectedIndex].Message + messageCount;
            }
            else
            {
                Visible = false;
            }
        }

        /// <summary>
        /// Seen texts are ignored even after removal or close, until Clear. If two threads pass the
        /// bag check with the same text, the previousWarnings check in the setter, which runs on
        /// the UI thread, still keeps one entry.
        /// </summary>
        public void setWarningMessageThreadSafe(string message)
        {
            if (string.IsNullOrEmpty(message))
                return;
            if (seenMessages.Contains(message))
                return;
            seenMessages.Add(message);
            setWarningMessage(message);
        }


        /// <summary>
        /// Invoke blocks the caller until the UI thread has applied the message.
        /// </summary>
        private void setWarningMessage(string message)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new Action<string>(setWarningMessage), new object[] { message });
                return;
            }

            WarningMessage = message;

        }

        /// <summary>
        /// Removes every entry whose text equals the given one by ordinal comparison but keeps the
        /// selected index. The index may then point at another message or past the end, which hides
        /// the banner.
        /// </summary>
        public void removeWarningMessage(string message)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new Action<string>(removeWarningMessage), new object[] { message });
                return;
            }

            previousWarnings = previousWarnings.Where(m => !m.Message.Equals(message)).ToList();
            refreshMessageDisplay();

        }

        /// <summary>
        /// Equality and hash use only the text, so List.Contains in the setter treats a repeated
        /// text as a duplicate whatever its Dismissed flag.
        /// </summary>
        private class YellowLabelMessage
        {
            bool dismissed = false;
            readonly String message;
            public YellowLabelMessage(String message)
            {
                this.message = message;
            }

            public override string ToString()
            {
                return message;
            }

            public bool Dismissed
            {
                get
                {
                    return dismissed;
                }
                set
                {
                    dismissed = value;
                }
            }


            public override bool Equals(object obj)
            {
                if (!(obj is YellowLabelMessage))
                    return false;

                return this.message.Equals(((YellowLabelMessage)obj).message);
            }

            public string Message
            {
                get
                {
                    return message;
                }
            }

            public override int GetHashCode()
            {
                return message.GetHashCode();
            }
        }


        /// <summary>
        /// The getter returns "" when nothing is selected. The setter must run on the UI thread and
        /// records the text as seen. Only a text not yet listed is appended, selected and
        /// displayed, so setting an existing text neither reselects nor shows it.
        /// </summary>
        public string WarningMessage
        {
            get
            {
                if (currentlySelectedIndex >= 0 && currentlySelectedIndex < previousWarnings.Count)
                {
                    return previousWarnings[currentlySelectedIndex].Message;
                }
                return "";
            }
            set
            {
                if (!string.IsNullOrEmpty(value))
                {
                    var newMessage = new YellowLabelMessage(value);
                    seenMessages.Add(value);
                    if (!previousWarnings.Contains(newMessage))
                    {
                        // Index of the entry about to be added: with 2 listed the new one is index
                        // 2, shown as "[ 3 / 3 ]".
                        currentlySelectedIndex = previousWarnings.Count;
                        previousWarnings.Add(newMessage);
                        refreshMessageDisplay();
                    }
                }
            }
        }
    }
}
