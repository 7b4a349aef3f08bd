using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Forms;
using AForge.Video;
using AForge.Video.DirectShow;

namespace DorteNex
{
    /// <summary>
    /// Capture window opened by WebCamClass.ImageScan: shows the chosen camera and, on Capture,
    /// saves the current picture as GlobalData2.path\ImgPre + date and time + ".jpg", then closes.
    /// </summary>
    public class WebCamWindow : Form
    {
        private readonly ComboBox cmbCamera = new ComboBox();
        private readonly PictureBox picCamera = new PictureBox();
        private readonly Button btnCapture = new Button();
        /// <summary>
        /// Filled on Load in the same order as the combo items, so the combo's SelectedIndex
        /// indexes this collection.
        /// </summary>
        private FilterInfoCollection cameras;
        private VideoCaptureDevice camera;
        private Bitmap lastFrame;

        public WebCamWindow()
        {
            Text = "Web Cam";
            ClientSize = new Size(340, 330);
            cmbCamera.DropDownStyle = ComboBoxStyle.DropDownList;
            cmbCamera.SetBounds(10, 10, 320, 24);
            // Every selection, including index 0 set on Load, stops the running camera and starts
            // the chosen one.
            cmbCamera.SelectedIndexChanged += (s, e) => StartCamera();
            picCamera.SetBounds(10, 40, 320, 240);
            picCamera.SizeMode = PictureBoxSizeMode.Zoom;
            btnCapture.Text = "Capture";
            btnCapture.SetBounds(230, 290, 100, 30);
            btnCapture.Click += btnCapture_Click;
            Controls.AddRange(new Control[] { cmbCamera, picCamera, btnCapture });
            Load += (s, e) =>
            {
                cameras = new FilterInfoCollection(FilterCategory.VideoInputDevice);
                foreach (FilterInfo info in cameras)
                    cmbCamera.Items.Add(info.Name);
                if (cmbCamera.Items.Count > 0)
                    cmbCamera.SelectedIndex = 0;
                else
                    MessageBox.Show("No camera found");
            };
            // The camera is stopped when the window closes, so no frames arrive after the form is
            // gone.
            FormClosing += (s, e) => StopCamera();
        }

        private void StartCamera()
        {
            StopCamera();
            camera = new VideoCaptureDevice(cameras[cmbCamera.SelectedIndex].MonikerString);
            camera.NewFrame += camera_NewFrame;
            camera.Start();
        }

        private void StopCamera()
        {
            if (camera != null && camera.IsRunning)
            {
                camera.SignalToStop();
                camera.WaitForStop();
            }
        }

        private void camera_NewFrame(object sender, NewFrameEventArgs eventArgs)
        {
            // A clone is kept because the event's bitmap belongs to the video source. This handler
            // runs off the UI thread and shares lastFrame with the Capture click, hence the lock.
            Bitmap frame = (Bitmap)eventArgs.Frame.Clone();
            lock (this)
            {
                lastFrame = frame;
            }
            // BeginInvoke needs a window handle. A second clone gives the picture box its own
            // image, separate from the saved lastFrame.
            if (IsHandleCreated && !IsDisposed)
                BeginInvoke((Action)(() => picCamera.Image = (Bitmap)frame.Clone()));
        }

        private void btnCapture_Click(object sender, EventArgs e)
        {
            Bitmap frame;
            lock (this)
            {
                frame = lastFrame;
            }
            if (frame == null)
            {
                MessageBox.Show("No picture from the camera yet");
                return;
            }
            try
            {
                // CreateDirectory does nothing when the folder already exists.
                Directory.CreateDirectory(WebCamClass.GlobalData2.path);
                // The name has one-second resolution, from the yyyyMMddHHmmss part.
                string file = Path.Combine(WebCamClass.GlobalData2.path, WebCamClass.GlobalData2.ImgPre + DateTime.Now.ToString("yyyyMMddHHmmss") + ".jpg");
                lock (this)
                {
                    frame.Save(file, ImageFormat.Jpeg);
                }
                // The window closes only after a successful save; on failure the message shows and
                // the window stays open.
                Close();
            }
            catch (Exception ex)
            {
                MessageBox.Show("Capture : " + ex.Message);
            }
        }
    }
}
