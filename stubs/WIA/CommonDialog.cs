// Stand-in for the Windows Image Acquisition scripting library (wiaaut.dll, namespace WIA) that
// 014's scanning form acquires a page through. A scanner is a device, not rebuilt: the "scanned"
// page is a file the user picks (an image or a PDF); when WIA_SCAN_FILES is set (paths joined by
// the path separator) each acquire hands on the next of those instead.
using System;
using System.IO;
using System.Windows.Forms;

namespace WIA
{
    public class ImageFile
    {
        readonly string path;

        public ImageFile(string path)
        {
            this.path = path;
        }

        public string FileExtension
        {
            get { return Path.GetExtension(path).TrimStart('.'); }
        }

        public void SaveFile(string fileName)
        {
            File.Copy(path, fileName);
        }
    }

    public class CommonDialog
    {
        static int next;

        /// <summary>Returns null when the user cancels.</summary>
        public ImageFile ShowAcquireImage()
        {
            string files = Environment.GetEnvironmentVariable("WIA_SCAN_FILES");
            if (!string.IsNullOrEmpty(files))
            {
                string[] list = files.Split(Path.PathSeparator);
                return new ImageFile(list[next++ % list.Length]);
            }
            using (OpenFileDialog dialog = new OpenFileDialog())
            {
                dialog.Title = "Scanner: pick the scanned page";
                dialog.Filter = "Pages (*.pdf;*.jpg;*.jpeg;*.png;*.bmp;*.tif)|*.pdf;*.jpg;*.jpeg;*.png;*.bmp;*.tif|All files (*.*)|*.*";
                return dialog.ShowDialog() == DialogResult.OK ? new ImageFile(dialog.FileName) : null;
            }
        }
    }
}
