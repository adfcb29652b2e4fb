using System;
using System.IO;
using System.Windows.Controls;
using System.Windows.Forms;
using PartsBin.Configuration;

namespace PartsBin.Helpers
{
    public static class FileHelper
    {
        /// <summary>
        /// Single-file open dialog; filename and safeFileName are set only when the result is OK.
        /// </summary>
        public static OpenFileInfo OpenFileHelper(string title, string filter = "All files(*.*)|*.*", string defdir = null)
        {
            OpenFileInfo openFileInfo = new OpenFileInfo();
            var ofd = new OpenFileDialog();
            ofd.Title = title;
            ofd.RestoreDirectory = true;
            ofd.Filter = filter;
            ofd.Multiselect = false;
            if( defdir != null)
            {
                ofd.InitialDirectory = defdir;
            }

            openFileInfo.operationResult = ofd.ShowDialog();
            if (openFileInfo.operationResult == DialogResult.OK)
            {
                openFileInfo.filename = ofd.FileName;
                openFileInfo.safeFileName = ofd.SafeFileName;
            }
            return openFileInfo;
        }

        //used by the Project Comment
        public static OpenFileInfo OpenDocFile()
        {
            OpenFileInfo openFileInfo = new OpenFileInfo();
            var ofd = new OpenFileDialog();
            ofd.RestoreDirectory = true;
            ofd.Filter = "Text|*.txt|Rich Text|*.rtf|Word|*.doc|All|*.*";
            ofd.Multiselect = false;
            ofd.InitialDirectory = ConfigMgr.Instance.settingProvider.GetSingleValue("DefaultDocumentLocation", "value");

            openFileInfo.operationResult = ofd.ShowDialog();
            if (openFileInfo.operationResult == DialogResult.OK)
            {
                openFileInfo.filename = ofd.FileName;
                openFileInfo.safeFileName = ofd.SafeFileName;
            }
            return openFileInfo;
        }

        /// <summary>
        /// Relative link from exec to images directory
        /// </summary>
        /// <param name="file"></param>
        /// <returns></returns>
        public static string ResolveImagePath(string file)
        {
            // Only the file name is kept, so the returned path always points into the images
            // directory, which defaults to "images" when the setting is empty.
            string p_file = Path.GetFileName(file);
            string images = ConfigMgr.Instance.settingProvider.GetSingleValue("DefaultImagesLocation","value");

            if( images == null || images == String.Empty)
                images = "images";

            return images + "\\" + p_file;

        }

        /// <summary>
        /// Copies a file from source to destination
        /// </summary>
        /// <param name="src">The path to the file, can be local or UNC path</param>
        /// <param name="dest">The path to directory where to copy to (Repo)</param>
        /// <param name="useSrc">Uses the source filename?</param>
        /// <returns></returns>
        /// <remarks>
        /// Uses the source filename for the destination/copy file, if useSrc = false, then dest must have a filename included
        /// </remarks>
        public static bool CopyFile(string src, string dest, bool useSrc = true)
        {
            try
            {
                string p_file = string.Empty;
                if (useSrc)
                {
                    p_file = Path.GetFileName(src);
                    dest = Path.Combine(dest, p_file);
                }

                // The check uses the destination's name; the copy happens only when that file
                // does not already exist.
                p_file = Path.GetFileName(dest);

                if (!File.Exists(Path.GetDirectoryName(dest) + "\\" + p_file))
                {
                    File.Copy(src, dest, true);
                    // Creation time is set to now because File.Copy keeps the source's timestamp.
                    File.SetCreationTime(dest, System.DateTime.Now);
                    return true;
                }

            }
            catch (Exception ex)
            {
                MessageHelper.Error("CopyFailed", ex.Message);
            }
            return false;
        }

        /// <summary>
        /// Creates an indexed filename by adding a number after the stub
        /// </summary>
        /// <param name="stub"></param>
        /// <param name="extension"></param>
        /// <returns></returns>
        public static string IndexedFilename(string stub, string extension)
        {
            int index = 0;
            string filename = null;
            do
            {
                index++;
                filename = string.Format("{0}{1}.{2}",stub,index, extension);
            } while (File.Exists(filename));

            return filename;
        }

        /// <summary>
        /// Naively renames a file
        /// </summary>
        /// <param name="srcfn"></param>
        /// <param name="destfn"></param>
        public static void ChangeFileName(string srcfn, string destfn)
        {
            if (File.Exists(srcfn))
            {
                File.Move(srcfn, destfn);
            }
            else
            {
                MessageHelper.Error("FileNotFound", srcfn);
            }
        }

        public static bool CreateFile(string path)
        {
            if (File.Exists(path))
            {
                MessageHelper.Error("FileExists", Path.GetFileName(path));
                return false;
            }
            File.Create(path).Dispose();
            return true;
        }
        public static void DeleteFile(string path)
        {
            if (File.Exists(path))
            {
                File.Delete(path);
            }
        }
    }

}
