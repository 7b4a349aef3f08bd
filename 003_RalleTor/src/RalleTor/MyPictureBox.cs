/*
 * Adds a Save As... entry to the picture box's context menu. When it is chosen, Image is written
 * to a file picked in a save dialog, in a format taken from the file name's ending.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Linq;
using System.Windows.Forms;

namespace RalleTor
{
    /// <summary>
    /// PictureBox whose right-click menu offers saving the current image to a file. The control
    /// shows its ContextMenu itself on a right-click.
    /// </summary>
    public class MyPictureBox : PictureBox
    {
        public MyPictureBox()
        {
            // An existing menu is kept, and the item is appended to it.
            if (this.ContextMenu == null)
            {
                this.ContextMenu = new ContextMenu();
            }
            MenuItem menuItem1 = new MenuItem("Save As...");
            menuItem1.Click += new EventHandler(ToolStripMenuItem_Click);
            this.ContextMenu.MenuItems.Add(menuItem1);
        }

        private void ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            MenuItem item = (MenuItem)sender;
            // Index is the item's position in its menu, so Save As... is 0 only when it is the
            // first item, as in a menu the constructor has just created.
            switch (item.Index)
            {
                case 0:
                    SaveAsImage();
                    break;
            }
        }

        private void SaveAsImage()
        {
            SaveFileDialog saveFile = new System.Windows.Forms.SaveFileDialog();
            saveFile.Filter = "Bitmap (*.bmp)|*.bmp|JPEG (*.jpg)|*.jpg|EMF (*.emf)|*.emf|PNG (*.png)|*.png" + "|SVG (*.svg)|*.svg|GIF (*.gif)|*.gif|TIFF (*.tif)|*.tif";
            // FilterIndex is 1-based, so 2 preselects JPEG.
            saveFile.FilterIndex = 2;
            saveFile.RestoreDirectory = true;
            if (saveFile.ShowDialog() == DialogResult.OK)
            {
                // Bmp is the fallback: the EndsWith checks are case-sensitive, so a name ending in
                // svg, or in JPG, stays at Bmp.
                System.Drawing.Imaging.ImageFormat SaveFormat =  System.Drawing.Imaging.ImageFormat.Bmp;

                if (saveFile.FileName.EndsWith("bmp"))
                {
                    SaveFormat = System.Drawing.Imaging.ImageFormat.Bmp;
                }
                else if (saveFile.FileName.EndsWith("jpg"))
                {
                    SaveFormat = System.Drawing.Imaging.ImageFormat.Jpeg;
                }
                else if (saveFile.FileName.EndsWith("emf"))
                {
                    SaveFormat = System.Drawing.Imaging.ImageFormat.Emf;
                }
                else if (saveFile.FileName.EndsWith("gif"))
                {
                    SaveFormat = System.Drawing.Imaging.ImageFormat.Gif;
                }
                else if (saveFile.FileName.EndsWith("png"))
                {
                    SaveFormat = System.Drawing.Imaging.ImageFormat.Png;
                }
                else if (saveFile.FileName.EndsWith("tif"))
                {
                    SaveFormat = System.Drawing.Imaging.ImageFormat.Tiff;
                }
                // With no image loaded, nothing is written, though the dialog has already been
                // shown.
                if (Image != null) Image.Save(saveFile.FileName, SaveFormat);
            }
        }
    }
}
