using System.Drawing;
using System.Windows.Forms;

namespace RalleTor
{
    /// <summary>
    /// Tab control whose tab buttons stand one under the other on the left; the selected page fills
    /// the rest. With Vertical set the buttons are narrow and their text runs downwards.
    /// </summary>
    public class VerticalTabControl : Control
    {
        const int ButtonLength = 100, ButtonThickness = 26;
        readonly VerticalTabPageCollection tabPages;
        VerticalTabPage selectedTab;

        public VerticalTabControl()
        {
            tabPages = new VerticalTabPageCollection(this);
            Vertical = true;
            Size = new Size(300, 200);
        }

        public VerticalTabPageCollection TabPages
        {
            get { return tabPages; }
        }

        /// <summary>
        /// Images for the tab buttons, handed to each page's button when the page is added.
        /// </summary>
        public ImageList ImageList { get; set; }

        /// <summary>
        /// Read when a page is added: its button draws its text downwards.
        /// </summary>
        public bool Vertical { get; set; }

        public VerticalTabPage SelectedTab
        {
            get { return selectedTab; }
            set
            {
                selectedTab = value;
                for (int i = 0; i < tabPages.Count; i++)
                {
                    tabPages[i].Visible = tabPages[i] == value;
                    tabPages[i].TabButton.BackColor = tabPages[i] == value ? SystemColors.Window : SystemColors.Control;
                }
            }
        }

        public int SelectedIndex
        {
            get
            {
                for (int i = 0; i < tabPages.Count; i++)
                    if (tabPages[i] == selectedTab) return i;
                return -1;
            }
            set { SelectedTab = value >= 0 && value < tabPages.Count ? tabPages[value] : null; }
        }

        /// <summary>
        /// Lays the buttons out in collection order and shows the selected page.
        /// </summary>
        internal void OnTabPagesChanged()
        {
            int buttonWidth = Vertical ? ButtonThickness : ButtonLength;
            int buttonHeight = Vertical ? ButtonLength : ButtonThickness;
            for (int i = 0; i < tabPages.Count; i++)
            {
                tabPages[i].TabButton.Bounds = new Rectangle(0, i * buttonHeight, buttonWidth, buttonHeight);
                tabPages[i].Bounds = new Rectangle(buttonWidth, 0, Width - buttonWidth, Height);
            }
            SelectedTab = selectedTab;
        }

        protected override void OnResize(System.EventArgs e)
        {
            OnTabPagesChanged();
            base.OnResize(e);
        }
    }

    /// <summary>
    /// A page of VerticalTabControl with its tab button; clicking the button selects the page.
    /// </summary>
    public class VerticalTabPage : Panel
    {
        internal VerticalTabControl tabControl;

        public VerticalTabPage(string text)
        {
            Text = text;
            TabButton = new VerticalTabButton();
            TabButton.Text = text;
            TabButton.Click += (sender, e) => { if (tabControl != null) tabControl.SelectedTab = this; };
        }

        public VerticalTabButton TabButton { get; private set; }
    }

    /// <summary>
    /// Tab button of a VerticalTabPage; with Vertical set it draws its image on top and its text
    /// downwards.
    /// </summary>
    public class VerticalTabButton : Button
    {
        public bool Vertical { get; set; }

        protected override void OnPaint(PaintEventArgs e)
        {
            if (!Vertical)
            {
                base.OnPaint(e);
                return;
            }
            e.Graphics.Clear(BackColor);
            ControlPaint.DrawBorder3D(e.Graphics, ClientRectangle, Border3DStyle.Raised);
            Rectangle textArea = ClientRectangle;
            if (ImageList != null && ImageIndex >= 0)
            {
                ImageList.Draw(e.Graphics, (Width - ImageList.ImageSize.Width) / 2, 4, ImageIndex);
                textArea.Y += ImageList.ImageSize.Height + 4;
                textArea.Height -= ImageList.ImageSize.Height + 4;
            }
            using (StringFormat format = new StringFormat())
            using (Brush brush = new SolidBrush(ForeColor))
            {
                format.Alignment = StringAlignment.Center;
                format.LineAlignment = StringAlignment.Center;
                e.Graphics.TranslateTransform(textArea.Right, textArea.Top);
                e.Graphics.RotateTransform(90);
                e.Graphics.DrawString(Text, Font, brush, new RectangleF(0, 0, textArea.Height, textArea.Width), format);
                e.Graphics.ResetTransform();
            }
        }
    }
}
