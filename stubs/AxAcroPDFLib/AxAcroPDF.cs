// Stand-in for the PDF reader's ActiveX control (AxAcroPDFLib.AxAcroPDF) that 014's scanning form
// shows pages in. A renderer is not rebuilt: this is a plain control; LoadFile reads the file,
// keeps its path in src and shows its name, size and whether it is a PDF.
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace AxAcroPDFLib
{
    public class AxAcroPDF : Control, ISupportInitialize
    {
        string shown = "";

        public string src { get; set; }

        public AxAcroPDF()
        {
            BackColor = Color.White;
        }

        public bool LoadFile(string fileName)
        {
            byte[] data = File.ReadAllBytes(fileName);
            bool pdf = data.Length > 4 && data[0] == '%' && data[1] == 'P' && data[2] == 'D' && data[3] == 'F';
            src = fileName;
            shown = Path.GetFileName(fileName) + "\n" + data.Length + " bytes" + (pdf ? "" : "\nnot a PDF file");
            Invalidate();
            return pdf;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            e.Graphics.DrawRectangle(Pens.Gray, 0, 0, Width - 1, Height - 1);
            TextRenderer.DrawText(e.Graphics, shown, Font, ClientRectangle, Color.DimGray,
                TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.WordBreak);
        }

        public void BeginInit() { }

        public void EndInit() { }
    }
}
