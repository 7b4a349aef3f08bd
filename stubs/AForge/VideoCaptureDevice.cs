// Stand-in for the webcam capture library (namespaces AForge.Video and AForge.Video.DirectShow)
// that DorteNex's WebCamWindow uses: only the members it calls. A camera is a device, not rebuilt:
// there is one video input, "Stand-in camera", whose frames are plain pictures drawn here (a
// frame count and the time), ten a second, so the window shows and saves what it is handed.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Threading;
using AForge.Video;

namespace AForge.Video
{
    public class NewFrameEventArgs : EventArgs
    {
        public NewFrameEventArgs(Bitmap frame)
        {
            Frame = frame;
        }

        public Bitmap Frame { get; private set; }
    }

    public delegate void NewFrameEventHandler(object sender, NewFrameEventArgs eventArgs);
}

namespace AForge.Video.DirectShow
{
    public static class FilterCategory
    {
        public static readonly Guid VideoInputDevice = new Guid("860BB310-5D01-11D0-BD3B-00A0C911CE86");
    }

    public class FilterInfo
    {
        public FilterInfo(string name, string monikerString)
        {
            Name = name;
            MonikerString = monikerString;
        }

        public string Name { get; private set; }
        public string MonikerString { get; private set; }
    }

    public class FilterInfoCollection : List<FilterInfo>
    {
        public FilterInfoCollection(Guid category)
        {
            if (category == FilterCategory.VideoInputDevice)
                Add(new FilterInfo("Stand-in camera", "standin:camera0"));
        }
    }

    public class VideoCaptureDevice
    {
        private Thread worker;
        private volatile bool stop;

        public VideoCaptureDevice(string deviceMoniker)
        {
            Source = deviceMoniker;
        }

        public string Source { get; private set; }

        public event NewFrameEventHandler NewFrame;

        public bool IsRunning { get { return worker != null && worker.IsAlive; } }

        public void Start()
        {
            if (IsRunning) return;
            stop = false;
            worker = new Thread(Run) { IsBackground = true };
            worker.Start();
        }

        public void SignalToStop()
        {
            stop = true;
        }

        public void WaitForStop()
        {
            stop = true;
            if (worker != null) worker.Join();
        }

        private void Run()
        {
            for (int count = 1; !stop; count++)
            {
                using (var frame = new Bitmap(320, 240))
                {
                    using (var g = Graphics.FromImage(frame))
                    using (var font = new Font(FontFamily.GenericSansSerif, 14))
                    {
                        g.Clear(Color.SteelBlue);
                        g.DrawString("frame " + count + "  " + DateTime.Now.ToString("HH:mm:ss.f"), font, Brushes.White, 10, 100);
                    }
                    NewFrame?.Invoke(this, new NewFrameEventArgs(frame));
                }
                Thread.Sleep(100);
            }
        }
    }
}
