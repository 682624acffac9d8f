/*
 * Runs xUnit tests that open the library's dialogs and popups the way a caller would and work them
 * the way a user would. Modal forms run through Dialog, which hooks Shown so the test's actions
 * happen inside ShowDialog's message loop and its result can be checked. Modeless forms are shown
 * and pumped with Application.DoEvents until an expected event or disposal happens, with each wait
 * bounded by a loop count. Link, Click and LinkClick find link labels by their text and call their
 * protected handlers. Download serves bytes through Gui.Serve and checks which thread the form's
 * outcome events arrive on.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using AutoUpdater;
using GuiTemplates;
using LoginUiTest.LoginUi;
using Telerik.WinControls.UI;
using Xunit;


namespace Tests.GuiTemplates
{
    /// <summary>Drives the library's dialogs as a caller opens them and a user works them.</summary>
    [Collection("GuiTemplatesScreens")]
    public class ScreensDialogsTests
    {
        internal static LinkLabel Link(Control form, string text)
        {
            // First throws when no link has that text, so a renamed button fails the test at once.
            return Gui.All<LinkLabel>(form).First(l => l.Text == text);
        }

        internal static void Click(Control c)
        {
            Gui.Raise(c, "OnClick", EventArgs.Empty);
        }

        internal static void LinkClick(LinkLabel l)
        {
            // Some dialogs act on LinkClicked rather than Click, so this raises it with the
            // label's first link.
            Gui.Raise(l, "OnLinkClicked", new LinkLabelLinkClickedEventArgs(l.Links[0]));
        }

        /// <summary>Shows the form modally, runs act once it is on screen, and gives the result.</summary>
        internal static DialogResult Dialog(Form form, Action act)
        {
            // Shown fires after the form first appears, so act runs inside ShowDialog's modal
            // loop. act must leave the form closed, or ShowDialog never returns.
            form.Shown += (s, e) => act();
            return form.ShowDialog();
        }

        [Fact]
        public void TextInputRefusesEditsOutsideThePatternAndTurnsSpacesIntoUnderscores()
        {
            // Spaces become underscores, so "a b" turns into "a_b". "a_b!" breaks the pattern and
            // is refused, leaving "a_b".
            SimpleTextInputForm form = new SimpleTextInputForm("New Folder", "a", new Regex("[A-Za-z0-9_]*"), true);
            RadTextBox box = Gui.All<RadTextBox>(form).Single();
            Assert.Equal(DialogResult.OK, Dialog(form, () =>
            {
                box.Text = "a b";
                box.Text = "a_b!";
                Click(Link(form, "OK"));
            }));
            Assert.Equal("a_b", form.getUserInputText());
        }

        [Theory]
        [InlineData(Keys.Return, DialogResult.OK)]
        [InlineData(Keys.Escape, DialogResult.Cancel)]
        public void TextInputKeys(Keys key, DialogResult expected)
        {
            SimpleTextInputForm form = new SimpleTextInputForm("Name", "run1", null, true);
            RadTextBox box = Gui.All<RadTextBox>(form).Single();
            // Return confirms the box with OK and Escape cancels it.
            Assert.Equal(expected, Dialog(form, () => Gui.Raise(box, "OnKeyDown", new KeyEventArgs(key))));
        }

        [Theory]
        [InlineData(false, DialogResult.Cancel)]
        [InlineData(true, DialogResult.OK)]
        public void TextInputOkTakesEmptyTextOnlyWhenAllowed(bool allowEmpty, DialogResult expected)
        {
            // With empty text, OK closes the form only if AllowEmpty is set. Otherwise the form
            // stays visible and Cancel ends the loop.
            SimpleTextInputForm form = new SimpleTextInputForm("Name", "", null, true) { AllowEmpty = allowEmpty };
            Assert.Equal(expected, Dialog(form, () =>
            {
                Click(Link(form, "OK"));
                if (form.Visible)
                    Click(Link(form, "Cancel"));
            }));
        }

        [Fact]
        public void TextInputWithAMessageShowsAUsableBox()
        {
            SimpleTextInputForm form = new SimpleTextInputForm("Rename", "old", "Enter the new name:", new Regex(@"[\w-]+"), true, true);
            RadTextBox box = Gui.All<RadTextBox>(form).Single();
            Rectangle shown = Rectangle.Empty;
            Assert.Equal(DialogResult.OK, Dialog(form, () =>
            {
                // Only the part of the box inside its parent's client area counts. Its height must
                // reach the box's preferred height, so the box is not clipped.
                shown = Rectangle.Intersect(box.Bounds, box.Parent.ClientRectangle);
                box.Text = "new";
                Click(Link(form, "OK"));
            }));
            Assert.True(shown.Height >= box.PreferredHeight, shown.Height + " px shown");
            Assert.Equal("new", form.getUserInputText());
        }

        [Fact]
        public void TextInputWithAMessageAndNoLabelShowsTheMessageAboveAUsableBox()
        {
            // The three-line message goes into a read-only box, which is how it is told apart from
            // the editable input box.
            SimpleTextInputForm form = new SimpleTextInputForm("Rename", "old", "First line\nSecond line\nEnter the new name:", new Regex(@"[\w-]+"), true);
            RadTextBox message = Gui.All<RadTextBox>(form).Single(b => b.ReadOnly), box = Gui.All<RadTextBox>(form).Single(b => !b.ReadOnly);
            Rectangle shown = Rectangle.Empty, above = Rectangle.Empty;
            Assert.Equal(DialogResult.OK, Dialog(form, () =>
            {
                // Both rectangles are turned into screen coordinates because the two boxes may sit
                // in different parents.
                shown = box.Parent.RectangleToScreen(Rectangle.Intersect(box.Bounds, box.Parent.ClientRectangle));
                above = message.Parent.RectangleToScreen(message.Bounds);
                box.Text = "older-1";
                Click(Link(form, "OK"));
            }));
            Assert.True(above.Bottom <= shown.Top, above + " over " + shown);
            Assert.True(shown.Height >= box.PreferredHeight, shown.Height + " px shown");
            Assert.Equal("older-1", form.getUserInputText());
        }

        [Fact]
        public void TextInputRefusedEnterLeavesTheText()
        {
            SimpleTextInputForm form = new SimpleTextInputForm("Name", "", new Regex("[A-Za-z0-9_]*"), true, true);
            Dialog(form, () =>
            {
                // The first Enter, with empty text, is refused and must not clear or close
                // anything. Typing goes on to "abc" and then a second Enter follows.
                Gui.Type(Gui.All<RadTextBox>(form).Single(), "\rabc\r");
                if (form.Visible)
                    Click(Link(form, "Cancel"));
            });
            Assert.Equal("abc", form.getUserInputText());
        }

        [Fact]
        public void ReorderSortsByTheOfferedOrderAndHandsBackTheCallersObjects()
        {
            // Each item carries its shown name, an uppercase original object and a second line
            // with "run" replaced by "file". For example, "run C" gets "RUN C" and "file C".
            List<ReorderRunsForm.OrderingItem> items = new[] { "run C", "run A", "run B" }
                .Select(n => new ReorderRunsForm.OrderingItem(n, n.ToUpper(), n.Replace("run", "file"))).ToList();
            ReorderRunsForm form = new ReorderRunsForm(items, new IComparer<ReorderRunsForm.OrderingItem>[] { new ReorderRunsForm.NameOrder() });
            Assert.False(string.IsNullOrEmpty(form.MessageText)); // the text from the form's own resources
            // The sort menu is private, so it is read by reflection to click its entry.
            RadContextMenu menu = (RadContextMenu)typeof(ReorderRunsForm).GetField("orderByMenu", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(form);
            Assert.Equal(DialogResult.OK, Dialog(form, () =>
            {
                Assert.Equal("run C\nfile C", Gui.All<TreeView>(form).Single().Nodes[0].Text); // the second line shows
                Assert.Equal("Sort by Name", menu.Items[0].Text);
                // Sorting by name puts run A, run B, run C first. Apply then hands back the
                // caller's own objects in that order.
                menu.Items[0].PerformClick();
                LinkClick(Link(form, "Apply"));
            }));
            Assert.Equal(new object[] { "RUN A", "RUN B", "RUN C" }, form.getOrderedNodes().Select(x => x.OriginalObject));
        }

        [Fact]
        public void FloatRangeGivesBothBoundaries()
        {
            FloatRangeSelectionDialog dialog = new FloatRangeSelectionDialog();
            Assert.Equal(DialogResult.OK, Dialog(dialog, () =>
            {
                // The lower box takes "1,5" and it comes back as 1.5, so a comma is read as the
                // decimal sign there.
                Gui.All<RadTextBox>(dialog).Single().Text = "1,5";
                Gui.All<RadTextBoxControl>(dialog).Single().Text = "7.25";
                LinkClick(Link(dialog, "OK"));
            }));
            Assert.Equal(1.5, dialog.LowerBoundary);
            Assert.Equal(7.25, dialog.UpperBoundary);
        }

        [Fact]
        public void FloatRangeRefusesATextThatIsNoNumber()
        {
            FloatRangeSelectionDialog dialog = new FloatRangeSelectionDialog();
            List<string> boxes = null;
            bool stayedOpen = false;
            Assert.Equal(DialogResult.Cancel, Dialog(dialog, () =>
            {
                Gui.All<RadTextBoxControl>(dialog).Single().Text = "abc";
                // OK with "abc" in the upper box must report exactly one "Invalid Input" and keep
                // the dialog open. Cancel then closes it.
                boxes = Gui.Answer(() => LinkClick(Link(dialog, "OK")));
                stayedOpen = dialog.Visible;
                LinkClick(Link(dialog, "Cancel"));
            }));
            Assert.Equal(new[] { "Invalid Input" }, boxes);
            Assert.True(stayedOpen);
        }

        [Fact]
        public void RangeSelectionGivesTheChosenRangeAndItsCorrectedValues()
        {
            // The last argument, 0.5, scales the chosen range. Start 10 and end 84 give corrected
            // values 10 × 0.5 = 5 and 84 × 0.5 = 42.
            RangeSelectionDialog dialog = new RangeSelectionDialog(0, 100, 20, 60, 0.5);
            Assert.Equal(DialogResult.OK, Dialog(dialog, () =>
            {
                TrackBarRange range = Gui.All<RadTrackBar>(dialog).Single().Ranges[0];
                range.Start = 10;
                range.End = 84;
                Click(Link(dialog, "OK"));
            }));
            Assert.Equal(new[] { 10.0, 84, 5, 42 }, new[] { dialog.RangeStart, dialog.RangeEnd, dialog.RangeStartCorrected, dialog.RangeEndCorrected });
        }

        /// <summary>
        /// Shows a download form for url, with cancel clicks Cancel after 0.5 s, and waits (at most 20 s) for its outcome,
        /// which the form must hand over on the UI thread.
        /// </summary>
        private static string Download(string url, bool cancel = false)
        {
            string outcome = null;
            // The calling thread is recorded so each handler can tell whether the form raised it
            // on that thread. If not, the outcome becomes a text no test expects.
            Thread ui = Thread.CurrentThread;
            GenericWebDownloadForm form = new GenericWebDownloadForm(url);
            form.ServerResponded += (s, stream) =>
            {
                using (stream)
                    outcome = Thread.CurrentThread == ui ? new StreamReader(stream).ReadToEnd() : "off the UI thread";
            };
            form.ServerTimeout += (s, e) => outcome = Thread.CurrentThread == ui ? "timeout" : "off the UI thread";
            form.Show();
            // The loop stops at the first outcome. Each pass pumps messages, so the form's events
            // can be delivered on this thread, and then sleeps 50 ms. Cancel is clicked on pass
            // 10.
            for (int i = 0; i < 100 && outcome == null; i++)
            {
                Application.DoEvents();
                if (cancel && i == 10)
                    Click(Link(form, "Cancel"));
                Thread.Sleep(50);
            }
            return outcome;
        }

        [Fact]
        public void DownloadHandsOverTheFileTheServerSent()
        {
            // Byte i is 'a' + i % 26. Index 23 is 'x', then y and z, and indexes 26 and 27 wrap
            // round to 'a' and 'b'.
            string url = Gui.Serve(new byte[70000].Select((b, i) => (byte)('a' + i % 26)).ToArray());
            string text = Download(url + "file");
            Assert.Equal(70000, text.Length);
            Assert.Equal("xyzab", text.Substring(23, 5));
        }

        [Fact]
        public void DownloadOfAMissingFileRaisesServerTimeout()
        {
            // Asking for a path the server does not have must end in ServerTimeout rather than
            // ServerResponded.
            Assert.Equal("timeout", Download(Gui.Serve(new byte[0]) + "missing"));
        }

        [Fact]
        public void DownloadCancelEndsItWithServerTimeout()
        {
            // The server waits 2000 ms before answering, so Cancel at about half a second comes
            // first and must also end with ServerTimeout.
            Assert.Equal("timeout", Download(Gui.Serve(new byte[10], delay: 2000) + "file", true));
        }

        [Fact]
        public void ExceptionPopupShowsBothExceptionsAndTerminateAborts()
        {
            Exception error;
            try
            {
                // The exception is thrown and caught so that it carries a stack trace and an inner
                // IOException, as a real failure would.
                throw new InvalidOperationException("outer", new IOException("disk gone"));
            }
            catch (Exception e)
            {
                error = e;
            }
            TELVOTROExceptionPopupForm form = new TELVOTROExceptionPopupForm(error, "Demo", "1.2", "support@localhost");
            form.Show();
            Application.DoEvents();
            // The text is read before Terminate is clicked, because that click disposes the form.
            string text = Gui.All<RadTextBox>(form).Single().Text;
            // The link is labelled with the application name passed in, here "Demo". It must set
            // Abort and dispose the form.
            Click(Link(form, "Terminate Demo"));
            Assert.Equal(DialogResult.Abort, form.DialogResult);
            Assert.StartsWith("Demo [1.2] - Error Message:", text);
            Assert.Contains("outer", text);
            Assert.Contains("IOException: disk gone", text);
            Assert.True(form.IsDisposed);
        }

        [Fact]
        public void ErrorMessageBoxShowsTheMessageAndOkCloses()
        {
            TelvotroErrorMessageBox box = new TelvotroErrorMessageBox("The file could not be read.", "Error", SystemIcons.Error);
            box.Show();
            Application.DoEvents();
            Assert.Equal("The file could not be read.", Gui.All<RadLabel>(box).Single().Text);
            // The box was opened with Show, so closing it through OK also disposes it.
            Click(Link(box, "OK"));
            Assert.True(box.IsDisposed);
        }

        [Fact]
        public void DependencyPopupShowsPlainTextAndGoesWhenItLosesFocus()
        {
            DependencyFormTemplate popup = new DependencyFormTemplate("Key: ABCD-1234", false);
            popup.Show();
            Application.DoEvents();
            Assert.Equal("Key: ABCD-1234", Gui.All<MultiLineTextEditorTemplate>(popup).Single().Text);
            // Losing activation alone must close and dispose the popup.
            Gui.Raise(popup, "OnDeactivate", EventArgs.Empty);
            Assert.True(popup.IsDisposed);
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void NotificationClickClosesOnlyWhenSomeoneListens(bool listen)
        {
            SimpleNotificationPopup popup = new SimpleNotificationPopup("Update Available", "Version 2 is out.");
            int clicks = 0;
            if (listen)
                popup.NotificationClick += (s, e) => clicks++;
            popup.Show();
            Application.DoEvents();
            Assert.Contains("Version 2 is out.", Gui.All<Label>(popup).Select(l => l.Text));
            // Clicking the label closes the popup only when NotificationClick has a subscriber.
            // Without one the popup stays and is disposed at the end of the test.
            Click(Gui.All<Label>(popup).First());
            Assert.Equal(listen ? 1 : 0, clicks);
            Assert.Equal(listen, popup.IsDisposed);
            popup.Dispose();
        }

        [Fact]
        public void NotificationGoesAfterItsDelay()
        {
            // With a 1 s delay, the loop of up to 40 × 50 ms gives it about 2 s to dispose itself.
            SimpleNotificationPopup popup = new SimpleNotificationPopup("Update Available", "x") { DelayInSeconds = 1 };
            popup.Show();
            for (int i = 0; i < 40 && !popup.IsDisposed; i++)
            {
                Application.DoEvents();
                Thread.Sleep(50);
            }
            Assert.True(popup.IsDisposed);
        }

        [Fact]
        public void SplashLoadsThenHandsOverToTheMainFormAndStaysHidden()
        {
            SplashScreenTemplate splash = new SplashScreenTemplate(new Bitmap(20, 20), 1);
            List<string> events = new List<string>();
            splash.DoLoadingOfMainForm += (s, e) => events.Add("load");
            splash.ShowMainForm += (s, e) => events.Add("main");
            splash.Show();
            // The loop gives up to 60 × 50 ms for both events, which must come in the order load,
            // then main.
            for (int i = 0; i < 60 && events.Count < 2; i++)
            {
                Application.DoEvents();
                Thread.Sleep(50);
            }
            Assert.Equal(new[] { "load", "main" }, events);
            // Once the main form has taken over, a second Show must not make the splash visible
            // again.
            splash.Show();
            Assert.False(splash.Visible);
            splash.Dispose();
        }

        [Fact]
        public void LoginOkRaisesTheEventWithTheCredentialsAndCloses()
        {
            BasicLoginPromptForm form = new BasicLoginPromptForm();
            string seen = null;
            // The credentials are read inside the handler, so they reflect the form at the moment
            // the event fires.
            form.onLoginOkClicked += (s, e) => seen = form.UserName + "/" + form.Password;
            Dialog(form, () =>
            {
                RadTextBox[] boxes = Gui.All<RadTextBox>(form).ToArray();
                boxes[0].Text = "alice";
                boxes[1].Text = "s3cret";
                Click(Link(form, "OK"));
            });
            Assert.Equal("alice/s3cret", seen);
        }

        [Fact]
        public void NetworkLoginConnectsToAReachablePath()
        {
            // The temp directory is reachable, so OK must connect and expose the same connector it
            // passed to onConnectionEstablished.
            NetworkPathLoginPromptForm form = new NetworkPathLoginPromptForm(Path.GetTempPath());
            global::EnvironmentVariables.Network.NetworkPathConnector established = null;
            form.onConnectionEstablished += c => established = c;
            Dialog(form, () => Click(Link(form, "OK")));
            Assert.NotNull(established);
            Assert.Same(established, form.Connection);
        }

        [Fact]
        public void NetworkLoginReportsAnUnreachablePathOnceAndStaysOpen()
        {
            // The random name makes sure the path does not exist.
            NetworkPathLoginPromptForm form = new NetworkPathLoginPromptForm(Path.Combine(Path.GetTempPath(), "no-such-share-" + Guid.NewGuid()));
            List<string> boxes = null;
            bool stayedOpen = false;
            Dialog(form, () =>
            {
                boxes = Gui.Answer(() =>
                {
                    // BeginInvoke queues a second OK that runs while the first one's message box
                    // pumps messages. Only one "Failed to connect" may appear, and no connection
                    // may be kept.
                    form.BeginInvoke(new Action(() => Click(Link(form, "OK")))); // a second OK, waiting while the first one runs
                    Click(Link(form, "OK"));
                });
                stayedOpen = form.Visible;
                // The form stays open after the failure, so it is closed here to let ShowDialog
                // return.
                form.Close();
            });
            Assert.Equal(new[] { "Failed to connect" }, boxes);
            Assert.True(stayedOpen);
            Assert.Null(form.Connection);
        }
    }
}
