/*
 * Remembers the last folder used for each caller key across open, save and folder dialogs, and
 * keeps these folders in a key=value text file at DialogDBPath. Each key is the caller's key,
 * cleaned by generateKey and prefixed with open_, save_ or folder_, so the three dialog kinds
 * never share an entry. Open and save dialogs record the chosen file's folder in their FileOk
 * handler, and the folder browser records after OK. Every change rewrites the whole file through
 * CommitDB. CenterWinDialog moves the folder browser to the middle of its owner.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.IO;
using System.Drawing;

namespace System.Windows.Forms
{
    public class SmartFileDialog
    {
        /// <summary>
        /// Loaded once, on the first access of DialogDB; later changes to DialogDBPath do not
        /// reload it.
        /// </summary>
        private static Dictionary<string, string> _dialogDB;
        public static Dictionary<string, string> DialogDB
        {
            get
            {
                if (_dialogDB == null)
                {
                    _dialogDB = new Dictionary<string, string>();
                    if (DialogDBPath != null && File.Exists(DialogDBPath))
                    {
                        // A null path or a missing file gives an empty table, and a read error
                        // keeps the entries read before it.
                        try
                        {
                            string line = "";
                            StreamReader sr = new StreamReader(DialogDBPath);
                            while ((line = sr.ReadLine()) != null)
                            {
                                string[] parts = line.Split('=');
                                // Lines with no '=' or with more than one are skipped;
                                // "open_x=C:\Data" gives key open_x and value C:\Data. A repeated
                                // key keeps its last value.
                                if (parts.Length == 2)
                                {
                                    _dialogDB[parts[0]] = parts[1];
                                }
                            }
                            sr.Close();

                        }
                        catch { }
                    }
                }
                return _dialogDB;
            }
        }

        // usage:
        // SmartFileDialog.DialogDBPath = "..\\init.smart.txt"
        public static String DialogDBPath = null;


        /// <summary>
        /// Returns an unshown dialog that starts in the remembered folder; the folder is recorded
        /// only if the user confirms a file.
        /// </summary>
        public static OpenFileDialog getOpenFileDialog(object key)
        {
            String key2 = "open_" + generateKey(key);
            OpenFileDialog d = new OpenFileDialog();
            InitFileDialog(d, key2);
            return d;
        }

        public static SaveFileDialog getSaveFileDialog(object key)
        {
            String key2 = "save_" + generateKey(key);
            SaveFileDialog d = new SaveFileDialog();
            InitFileDialog(d, key2);
            return d;
        }

        /// <summary>
        /// With no owner the dialog is shown without centering, since CenterWinDialog acts only on
        /// a non-null owner.
        /// </summary>
        public static DialogResult getFolderBrowserDialog(object key, out string path, string description = "", bool showNewFolderButton = true)
        {
            return getFolderBrowserDialog(null, key, out path, description, showNewFolderButton);
        }
        public static DialogResult getFolderBrowserDialog(Form owner, object key, out string path, string description = "", bool showNewFolderButton = true)
        {

            String key2 = "folder_" + generateKey(key);
            FolderBrowserDialog d = new FolderBrowserDialog();
            // A remembered folder that no longer exists is ignored, and the dialog opens at its
            // default.
            if (DialogDB.ContainsKey(key2) && Directory.Exists(DialogDB[key2]))
            {
                d.SelectedPath = DialogDB[key2];
            }
            path = "";
            d.Description = description;
            d.ShowNewFolderButton = showNewFolderButton;
            DialogResult result = DialogResult.None;
            // This is created before ShowDialog, so its BeginInvoke calls run once the dialog's
            // modal loop pumps messages. Leaving the using block stops any further search.
            using (var dlg = new CenterWinDialog(owner))
            {
                if (owner != null) result = d.ShowDialog(owner);
                else result = d.ShowDialog();
            }
            if (result == DialogResult.OK)
            {
                path = d.SelectedPath;
                // Only an existing folder is saved, with forward slashes turned into backslashes.
                // After OK, path is returned either way; otherwise it stays empty.
                if (Directory.Exists(path))
                {
                    DialogDB[key2] = path.Replace("/", "\\");
                    CommitDB();
                }
            }
            d.Dispose();
            return result;
        }


        private static void InitFileDialog(FileDialog dialog, String key)
        {
            // RestoreDirectory puts the process's current directory back after the dialog, and the
            // key travels in Tag for d_FileOk.
            dialog.RestoreDirectory = true;
            dialog.FileOk += new System.ComponentModel.CancelEventHandler(d_FileOk);
            dialog.Tag = key;
            if (DialogDB.ContainsKey(key) && Directory.Exists(DialogDB[key]))
            {
                dialog.InitialDirectory = DialogDB[key];
            }
        }

        private static void d_FileOk(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (sender is FileDialog)
            {
                // The folder of FileName is stored; with several files selected, that is the first
                // file's folder. The handler then unhooks itself, so a dialog shown a second time
                // records nothing.
                FileInfo info = new FileInfo(((FileDialog)sender).FileName);
                DialogDB[((FileDialog)sender).Tag.ToString()] = info.Directory.FullName.Replace("/", "\\");
                CommitDB();
                ((FileDialog)sender).FileOk -= d_FileOk;
            }
        }

        private static string generateKey(object k)
        {
            // Strips line breaks and '=' so the key fits on one key=value line; "a=b\r\n" becomes
            // "ab". A null key throws.
            return k.ToString().Replace("\n", "").Replace("\r", "").Replace("=", "");
        }

        #region storing

        private static void CommitDB()
        {
            // With no path the table lives only in memory. Write errors are swallowed, and the
            // in-memory table is left as it is.
            if (DialogDBPath != null)
            {
                try
                {
                    StreamWriter sw = new StreamWriter(DialogDBPath);
                    foreach (var item in DialogDB)
                    {
                        sw.WriteLine(item.Key + "=" + item.Value);
                    }
                    sw.Close();

                }
                catch { }
            }
        }

        #endregion storing

        #region WindowHandleGauging

        /// <summary>
        /// Searches this thread's windows for the dialog and centers it over the owner, trying up
        /// to 10 times through the owner's message queue.
        /// </summary>
        internal class CenterWinDialog : IDisposable
        {
            private int mTries = 0;
            private Form mOwner;

            public CenterWinDialog(Form owner)
            {
                mOwner = owner;
                if (owner != null) owner.BeginInvoke(new MethodInvoker(findDialog));
            }

            // Find the dialog window, enumerate all windows of our thread
            private void findDialog()
            {
                // Checked too many times?
                if (mTries < 0) return;
                // Enumerate windows to find the dialog
                EnumThreadWndProc callback = new EnumThreadWndProc(checkWindow);
                if (EnumThreadWindows(GetCurrentThreadId(), callback, IntPtr.Zero))
                {
                    // EnumThreadWindows returns true when checkWindow never stopped it, meaning no
                    // dialog was found yet. The search is then queued again, for at most 10 runs
                    // in all.
                    if (++mTries < 10) mOwner.BeginInvoke(new MethodInvoker(findDialog));
                }
            }
            private bool checkWindow(IntPtr hWnd, IntPtr lp)
            {
                // Checks if <hWnd> is a dialog
                StringBuilder sb = new StringBuilder(260);
                GetClassName(hWnd, sb, sb.Capacity);
                // Windows of any other class are skipped, and the enumeration continues.
                if (sb.ToString() != "#32770") return true;
                // Got it, now move dialog to the middle of the parent
                Rectangle frmRect = new Rectangle(mOwner.Location, mOwner.Size);
                RECT dlgRect;
                GetWindowRect(hWnd, out dlgRect);
                // Centers by the size difference. An owner at (100,100) sized 800x600 and a
                // 400x300 dialog give (100 + 400/2, 100 + 300/2) = (300, 250). Returning false
                // ends the enumeration.
                MoveWindow(hWnd, frmRect.Left + (frmRect.Width - dlgRect.Right + dlgRect.Left) / 2,
                    frmRect.Top + (frmRect.Height - dlgRect.Bottom + dlgRect.Top) / 2,
                    dlgRect.Right - dlgRect.Left, dlgRect.Bottom - dlgRect.Top, true);
                return false;
            }
            public void Dispose()
            {
                // A negative count makes any findDialog still queued return at once.
                mTries = -1;
            }

            // P/Invoke declarations
            private struct RECT
            {
                public int Left, Top, Right, Bottom;
            }
            private delegate bool EnumThreadWndProc(IntPtr hWnd, IntPtr lp);
            [DllImport("user32.dll")]
            private static extern bool EnumThreadWindows(int tid, EnumThreadWndProc callback, IntPtr lp);
            [DllImport("kernel32.dll")]
            private static extern int GetCurrentThreadId();
            [DllImport("user32.dll")]
            private static extern int GetClassName(IntPtr hWnd, StringBuilder buffer, int buflen);
            [DllImport("user32.dll")]
            private static extern bool GetWindowRect(IntPtr hWnd, out RECT rc);
            [DllImport("user32.dll")]
            private static extern bool MoveWindow(IntPtr hWnd, int x, int y, int w, int h, bool repaint);
        }
        #endregion

    }
}
