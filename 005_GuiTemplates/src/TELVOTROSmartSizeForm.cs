/*
 * RadForm that remembers its client size and maximized state under a key and restores them when a
 * form with that key creates its handle. The key is the id passed to the constructor or, if none,
 * the form's Text at first use. A nested singleton manager holds every entry in a dictionary and
 * rewrites its whole file on each change; FormClosing saves through it and CreateHandle reads from
 * it. setSmartFormDBPath replaces the singleton with one loaded from another file.
 */
using CachingFramework;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace GuiTemplates
{
    /// <summary>
    /// This is a inherited Form that will change its size, alongside with max/maximize state based on its last used state ( manually changed by the user prior to closing )
    /// </summary>
    public class TELVOTROSmartSizeForm : Telerik.WinControls.UI.RadForm  {
        private string _id;

        /// <summary>
        /// This constructor does not subscribe to FormClosing, so such forms are restored but never
        /// saved.
        /// </summary>
        public TELVOTROSmartSizeForm() {
            _id = null;
        }

        /// <summary>
        /// Fixed at first read: later changes to Text do not change the key.
        /// </summary>
        private string id {
            get
            {
                if(_id == null) {
                    _id = this.Text;
                }
                return _id;
            }
        }

        /// <summary>
        /// Given a display fraction and no saved entry, seeds one from the primary screen: a
        /// 1920x1080 screen with fraction (0.5, 0.75) stores width 960 and height 810, casts
        /// truncating. An existing entry is left untouched.
        /// </summary>
        public TELVOTROSmartSizeForm( String id, SizeF? displayFraction = null ) {
            FormClosing += TELVOTROSmartSizeRadForm_FormClosing;
            _id = id;
            StartPosition = FormStartPosition.CenterParent;
            if ( _id != null && displayFraction != null && !TELVOTROSmartFormManager.getInstance().Contains(this.id)) {
                int height = (int)(Screen.PrimaryScreen.Bounds.Height * displayFraction.Value.Height);
                int width = (int)(Screen.PrimaryScreen.Bounds.Width * displayFraction.Value.Width);

                TELVOTROSmartFormManager.getInstance().setSize(this.id, new Size(width, height), WindowState == FormWindowState.Maximized);
            }
        }

        /// <summary>
        /// Applied right after the window is created; zero or negative saved sizes are ignored.
        /// </summary>
        protected override void CreateHandle() {
            base.CreateHandle();

            if ( TELVOTROSmartFormManager.getInstance().Contains(id) ) {
                Boolean f = false;
                var keySize = TELVOTROSmartFormManager.getInstance().getSize(id, out f);

                if ( keySize.Width > 0 && keySize.Height > 0 ) {
                    ClientSize = keySize;
                    if ( f ) {
                        WindowState = FormWindowState.Maximized;
                    }
                }
            }
        }

        private void TELVOTROSmartSizeRadForm_FormClosing( object sender, FormClosingEventArgs e ) {
            TELVOTROSmartFormManager.getInstance().setSize(id, ClientSize, WindowState == FormWindowState.Maximized);
        }

        #region TELVOTROSmartFormManager
        public static void setSmartFormDBPath(String path) {
            TELVOTROSmartFormManager.setSmartFormDBPath(path);
        }
        
        internal class TELVOTROSmartFormManager {

            private static TELVOTROSmartFormManager instance;
            private Dictionary<String, Tuple<Size, Boolean>> db = new Dictionary<String, Tuple<Size, Boolean>>();
            private String path;

            private TELVOTROSmartFormManager( String path ) {
                this.path = path;
                load();
            }

            public static void setSmartFormDBPath( String path ) {
                instance = new TELVOTROSmartFormManager(path);
            }

            public static TELVOTROSmartFormManager getInstance() {
                if ( instance == null ) {
                    instance =
                        new TELVOTROSmartFormManager(getDefaultLocation());

                }
                return instance;
            }

            public Boolean Contains( String id ) {
                return db.ContainsKey(id);
            }

            /// <summary>
            /// Throws KeyNotFoundException for an unknown key, so callers check Contains first, as
            /// CreateHandle does.
            /// </summary>
            public Size getSize( String id, out Boolean fullscreeen ) {
                Tuple<Size, Boolean> data = db[id];
                fullscreeen = data.Item2;
                return data.Item1;
            }

            /// <summary>
            /// Saving a maximized state over an existing entry keeps the old size, so the form
            /// later restores to its normal size. Example: stored 800x600, closed maximized at
            /// 1920x1017, saved as 800x600 with the flag true.
            /// </summary>
            public void setSize( String id, Size size, Boolean fullscreen ) {

                if ( fullscreen && db.ContainsKey(id) ) {
                    size = db[id].Item1;
                }

                db[id] = new Tuple<Size, Boolean>(size, fullscreen);

                serialize();
            }

            private void serialize() {

                // FileMode.Create truncates the file, so each save replaces the whole content.
                using ( FileStream fike = new FileStream(path, System.IO.FileMode.Create, System.IO.FileAccess.Write, System.IO.FileShare.None) ) {
                    byte[] bytes = BinaryConverter.objectToByte(db);
                    fike.Write(bytes, 0, bytes.Length);
                }
            }

            private void load() {

                // OpenOrCreate makes an empty file on first run, which leaves the dictionary
                // empty.
                using ( FileStream file = new FileStream(path, FileMode.OpenOrCreate, FileAccess.Read, FileShare.Read) ) {
                    MemoryStream memoryStream = new MemoryStream();
                    file.CopyTo(memoryStream);
                    byte[] bytes = memoryStream.ToArray();
                    memoryStream.Close();

                    if ( bytes.Length != 0 ) {
                        try {
                            // Tries the sizes-only format first, giving every entry a false flag;
                            // if that read fails, the size-and-flag format is tried, and if that
                            // fails too the empty dictionary stays.
                            var tmp = (Dictionary<string, Size>)BinaryConverter.readObject(bytes, typeof(Dictionary<string, Size>));
                            db = new Dictionary<string, Tuple<Size, Boolean>>();

                            foreach ( var tt in tmp ) {
                                db[tt.Key] = new Tuple<Size, Boolean>(tt.Value, false);
                            }

                        } catch {
                            try {
                                db = (Dictionary<string, Tuple<Size, Boolean>>)BinaryConverter.readObject(bytes, typeof(Dictionary<string, Tuple<Size, Boolean>>));
                            } catch { };
                        }
                    }
                }

                if ( db == null ) {
                    db = new Dictionary<String, Tuple<Size, Boolean>>();
                }
            }

            /// <summary>
            /// Example result: the roaming application data folder plus
            /// "/TELVOTROSmartForms/forms.dat", with the folder created if missing.
            /// </summary>
            private static String getDefaultLocation() {
                var path = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "/TELVOTROSmartForms";

                if ( !System.IO.Directory.Exists(path) ) {
                    System.IO.Directory.CreateDirectory(path);
                }

                return path + "/forms.dat";
            }
        }
        #endregion

    }
}
