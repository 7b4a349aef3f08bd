/*
 * Renders HTML into a bitmap with a WinForms WebBrowser control. The constructor sizes the control
 * and stores either a URL or raw markup. LoadDocument must run next: it pumps the message loop
 * until the page reports Complete or the style's timeout passes. CaptureBitmap then draws the
 * control to an image as tall as the body's scroll height and disposes the browser, so a second
 * capture finds no browser and returns null.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using SautinSoft.PdfVision;
using System.Drawing.Printing;
using System.Drawing.Drawing2D;
using System.Security.Cryptography.X509Certificates;
using System.Net.Security;
using HtmlRendering;

namespace HtmlRendering
{
	class HtmlBitmapRenderer
    {
        WebBrowser webbrowszer = null;
        private string url = "";

        private int Height = 0;
        private int Width = 500;

        private bool Completed = false;
        private bool iswatermark = false;
        private string htmltext = "";
		
        /// <summary>
        /// Supplies HtmlTimeOut, the number of seconds LoadDocument waits.
        /// </summary>
        internal CImageStyle Style;
        public HtmlBitmapRenderer(string html, string url, int width, int height, CImageStyle cIs)
		{
			this.Height = height;
			this.Width = width;

			this.url = url;
			this.htmltext = html;
			
			webbrowszer = new WebBrowser();
			this.Style = cIs;
			webbrowszer.ScrollBarsEnabled = true;
			webbrowszer.Size = new Size(Width, Height);
		}

        public void LoadDocument()
        {  
            // A non-empty url is navigated to and htmltext is ignored; an empty url selects the
            // raw-markup branch.
            if (url != "")
            {
                webbrowszer.Navigate(url);

                DateTime sttime = DateTime.Now;
                while (webbrowszer.ReadyState != WebBrowserReadyState.Complete)
                {
                    Application.DoEvents();
                    TimeSpan ts = DateTime.Now - sttime;
                    // Elapsed seconds come only from the Minutes and Seconds parts, so 1 min 5 s
                    // counts as 65 against HtmlTimeOut.
                    if (ts.Minutes * 60 + ts.Seconds >= this.Style.HtmlTimeOut)
					    break;                    
                }
            }
            else
            {
                webbrowszer.DocumentText = "";

                webbrowszer.Document.Write(htmltext);
                
                DateTime sttime = DateTime.Now;
                while (webbrowszer.ReadyState != WebBrowserReadyState.Complete)
                {
                    Application.DoEvents();
                    TimeSpan ts = DateTime.Now - sttime;
                    // The markup branch waits two seconds longer than the URL branch.
                    if (ts.Minutes * 60 + ts.Seconds >= this.Style.HtmlTimeOut + 2) 
                        break;
                }
            }
		}

	    public Bitmap CaptureBitmap(int curheight, int curwidth)
        {
			Bitmap bm;
            
            try
            {
            // The height follows the body's full scroll height so the whole page fits; a zero
            // height falls back to curheight, and otherwise curheight is overwritten so the copy
            // below matches.
            this.Height = this.webbrowszer.Document.Body.ScrollRectangle.Height;

            if (this.Height == 0)
            {
                this.Height = curheight;
            }
            else
                curheight = this.Height;

            this.Width = curwidth;

            this.webbrowszer.Size = new Size(this.Width, this.Height);
            this.webbrowszer.ScrollBarsEnabled = true;
                        
            bm = new Bitmap(this.Width, this.Height);
			Rectangle ds = new Rectangle(0, 0, this.Width, this.Height);
            // Width equals curwidth and Height equals curheight here, so the redraw into bu is the
            // same size.
            this.webbrowszer.DrawToBitmap(bm, ds);         
            
            Image recim = (Image)bm;

			// bu copies the capture with the same pixel format; the finally block disposes the
			// first bitmap and the browser even as bu is returned.
			Bitmap bu = new Bitmap(curwidth, curheight, recim.PixelFormat);
            Graphics devg = Graphics.FromImage(bu);

		    devg.CompositingQuality = CompositingQuality.HighSpeed;
		    devg.SmoothingMode = SmoothingMode.HighSpeed;
		    devg.InterpolationMode = InterpolationMode.HighQualityBilinear;

            Rectangle rect = new Rectangle(0, 0, curwidth, curheight);
            devg.DrawImage(recim, rect);
				
            try
            {
                return (Bitmap)bu;
            }

            catch (Exception)
            {

            }
            finally
            {
                recim.Dispose();
                recim = null;

                webbrowszer.Dispose();
                webbrowszer = null;
            }
            } catch {
            
                // Any exception during capture, such as a null Document or Body, returns null
                // instead of propagating.
                return null;
            }
			
			return null;
		}

	}
}
