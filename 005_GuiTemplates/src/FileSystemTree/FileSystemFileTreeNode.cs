/*
 * Represents one file on disk as a tree node and shows the file's associated icon. The path is
 * stored with forward slashes at construction. Existence checks, moves, renames and deletes all
 * work from that stored path. Rename and MoveToDir build a destination path and hand it to Move,
 * which returns false on failure instead of throwing.
 */
using System;
using System.IO;
using System.Drawing;
using Telerik.WinControls.UI;
using EnvironmentVariables;

namespace GuiTemplates.FileSystemTree
{
    public class FileSystemFileTreeNode : FileSystemNode
    {

        protected string file;
        protected string fileName;


        public FileSystemFileTreeNode(string dest) : base(true)
        {
            if (dest != null)
            {
                // Backslashes become "/", so "C:\a\b.txt" becomes "C:/a/b.txt"; the unconverted
                // dest is still used for the existence check and the icon.
                file = dest.Replace("\\", "/");  //ALWAYS USE "/" for sanity reasons!!!
                // If the file does not exist yet, Image and fileName stay null, so FileName and
                // MoveToDir later see null.
                if (System.IO.File.Exists(dest))
                {
                    Image = getFileIcon(dest);
                    fileName = new FileInfo(file).Name;
                }
            }
        }

        public virtual bool requiresUpdate()
        {
            return false;
        }

        public virtual void update()
        {
        }

        public virtual System.Drawing.Image getFileIcon(string path)
        {
            Icon icon = FileUtil.ExtractAssociatedIcon(path);

            // The icon and the full-size bitmap are both disposed; only the 16x16 copy is
            // returned.
            if (icon != null)
                using (icon)
                using (Bitmap full = icon.ToBitmap())
                    return full.Resize(16, 16);

            return null;
        }

        public override bool isValid()
        {
            return Exists();
        }

        public String FileName
        {
            get
            {
                return fileName;
            }
        }

        public string File
        {
            get
            {
                return file;
            }
        }

        public override string getPath()
        {
            return file;
        }

        public override bool Exists()
        {
            return System.IO.File.Exists(getPath());
        }

        public virtual bool MoveToDir(String destDir, bool overwrite, bool copy)
        {
            // Keeps the current file name, so "D:/out" with "a.txt" gives "D:/out/a.txt".
            string dest = destDir + "/" + fileName;
            return Move(dest, overwrite, copy);

        }

        public override bool Move(String dest, bool overwrite, bool copy)
        {
            if (Exists())
            {
                // Any exception from SafeMove is swallowed and reported as false.
                try
                {
                    EnvironmentVariables.FileUtil.SafeMove(file, dest, overwrite, copy);
                    return true;
                }
                catch (Exception)
                {
                }

            }
            return false;
        }

        public override bool Rename(String newName)
        {
            if (Exists())
            {
                DirectoryInfo parent = new FileInfo(getPath()).Directory;
                // Overwrites any existing file with the new name, and moves the file rather than
                // copying it.
                return Move(parent.FullName + "/" + newName, true, false);
            }
            return false;
        }

        public override bool Delete()
        {
            try
            {
                if (System.IO.File.Exists(getPath()))
                {
                    System.IO.File.Delete(getPath());
                    // The node is removed from the tree only after the file has actually been
                    // deleted.
                    Remove();
                    return true;
                }
            }
            catch { }

            return false;
        }
    }
}
