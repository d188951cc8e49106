/*
 * Shows a borderless window that lists IM providers and the default provider, and draws its own
 * title bar in place of the system one. A timer started on Shown and stopped on FormClosing
 * reloads the grid and text box on each tick. The title bar panel moves the window by passing a
 * caption click to the window procedure, and WndProc reports a 10-pixel border as resize edges.
 * Client size changes are used to detect maximize and restore, which resize the title bar in
 * matched pairs.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Zentadex
{
    public partial class frmShowConfigDetails : Form
    {
        /// <summary>
        /// Win32 message and hit-test codes; moveForm_MouseDown combines WM_NCLBUTTONDOWN with
        /// HT_CAPTION so that a press on the panel moves the window like a native caption.
        /// </summary>
        private const int WM_NCLBUTTONDOWN = 0xA1;
        private const int WM_NCHITTEST = 0x84;
        private const int HT_CAPTION = 0x2;
        private const int WM_NCCALCSIZE = 0x83;

        /// <summary>
        /// Hover and press colors for the label buttons; the exit label gets the red pair, the
        /// other labels the grey pair.
        /// </summary>
        private readonly Color CloseButtonHovered = Color.FromArgb(232, 17, 35);
        private readonly Color CloseButtonPressed = Color.FromArgb(241, 112, 122);
        private readonly Color MaximizeRestoreMinimizeButtonHover = Color.FromArgb(229, 229, 229);
        private readonly Color MaximizeRestoreMinimizeButtonPressed = Color.FromArgb(202, 202, 203);
        /// <summary>
        /// Starts as FormWindowState.Normal (the enum default), so the form's first Normal-sized
        /// layout triggers no title bar offset.
        /// </summary>
        private FormWindowState mLastState;
        /// <summary>
        /// Replaced by a fresh list on every timer tick rather than updated in place.
        /// </summary>
        private List<IMProvider> providerlist = new List<IMProvider>();


        public frmShowConfigDetails()
        {
            InitializeComponent();
            // Only the exit label is wired to the button handlers here; the title bar panel gets
            // the drag handler.
            TitleBarButtonExit.Click += TitleBarButton_MouseClick;
            TitleBarButtonExit.MouseEnter += TitleBarButton_MouseEnter;
            TitleBarContainer.MouseDown += moveForm_MouseDown;
            TitleBarButtonExit.MouseDown += TitleBarButton_MouseDown;
            TitleBarButtonExit.MouseLeave += TitleBarButton_MouseLeave;
            TitleBarButtonExit.MouseUp += TitleBarButton_MouseUp;
        }

        private void TitleBarButton_MouseEnter(object sender, EventArgs e)
        {
            if ((Control)sender == TitleBarButtonExit)
            {
                (sender as Control).BackColor = CloseButtonHovered;
                (sender as Label).Image = Properties.Resources.ButtonFontCloseHovered;
            }
            else
                (sender as Control).BackColor = MaximizeRestoreMinimizeButtonHover;
        }

        private void TitleBarButton_MouseDown(object sender, EventArgs e)
        {
            if ((Control)sender == TitleBarButtonExit)
            {
                (sender as Control).BackColor = CloseButtonPressed;
                (sender as Label).Image = Properties.Resources.ButtonFontCloseHovered;
            }
            else
                (sender as Control).BackColor = MaximizeRestoreMinimizeButtonPressed;
        }

        private void TitleBarButton_MouseClick(object sender, EventArgs e)
        {
            if ((Control)sender == TitleBarButtonExit)
                Close();
            else if ((Control)sender == TitleBarButtonMaximizeRestore)
            {
                if (WindowState == FormWindowState.Maximized)
                    WindowState = FormWindowState.Normal;
                else
                    WindowState = FormWindowState.Maximized;
            }
            else if ((Control)sender == TitleBarButtonMinimize)
                WindowState = FormWindowState.Minimized;
        }

        /// <summary>
        /// Puts back the plain close image and the white background once the pointer leaves the
        /// label.
        /// </summary>
        private void TitleBarButton_MouseLeave(object sender, EventArgs e)
        {
            if ((Control)sender == TitleBarButtonExit)
                (sender as Label).Image = Properties.Resources.ButtonFontClose;
            (sender as Control).BackColor = Color.White;
        }

        private void TitleBarButton_MouseUp(object sender, EventArgs e)
        {
            if ((Control)sender == TitleBarButtonExit)
                (sender as Label).Image = Properties.Resources.ButtonFontClose;
            (sender as Control).BackColor = Color.White;
        }

        /// <summary>
        /// Form raises no state-change event, but maximize and restore both change the client size.
        /// Comparing against mLastState turns that into a single call per transition. Minimized is
        /// not kept, so minimizing and restoring applies no offset.
        /// </summary>
        protected override void OnClientSizeChanged(EventArgs e)
        {
            if (WindowState != mLastState && WindowState != FormWindowState.Minimized)
            {
                mLastState = WindowState;
                OnWindowStateChanged(e);
            }
            base.OnClientSizeChanged(e);
        }

        protected void OnWindowStateChanged(EventArgs e)
        {
            if (WindowState == FormWindowState.Maximized)
            {
                TitleBarButtonMaximizeRestore.Image = Properties.Resources.ButtonFontRestore;
                // Maximizing widens the bar by 6 and moves it 3 up and left, for example from 670
                // wide at (0,0) to 676 at (-3,-3), with height 25; the Normal branch undoes
                // exactly this.
                TitleBarContainer.Size = new Size(TitleBarContainer.Size.Width + 6, 25);
                TitleBarContainer.Location = new Point(TitleBarContainer.Location.X - 3, TitleBarContainer.Location.Y - 3);
            }
            else if (WindowState == FormWindowState.Normal)
            {
                TitleBarButtonMaximizeRestore.Image = Properties.Resources.ButtonFontMaximize;
                TitleBarContainer.Size = new Size(TitleBarContainer.Size.Width - 6, 30);
                TitleBarContainer.Location = new Point(TitleBarContainer.Location.X + 3, TitleBarContainer.Location.Y + 3);
            }
        }

        protected override void WndProc(ref Message m)
        {
            var result = false;

            // For hit-test messages, the pointer position decides which resize edge, if any, the
            // pointer is on.
            if (m.Msg == WM_NCHITTEST || m.Msg == 0x200)
            {
                var size = Size;
                // LParam packs screen coordinates; Point(int) takes the low 16 bits as X and the
                // high 16 bits as Y.
                var mousePoint = new Point(m.LParam.ToInt32());
                var controlPoint = PointToClient(mousePoint);

                var resizeAreaSize = 10;
                // Corner squares and edge strips don't overlap, so their order doesn't matter.
                // Example with the 670x450 size: the client point (665,445) falls in BottomRight
                // (660,440,10,10), and (300,5) falls in Top (10,0,650,10).
                var dictionary = new Dictionary<uint, Rectangle>
                {
                    { (uint)HitTest.BottomLeft, new Rectangle(0, size.Height - resizeAreaSize, resizeAreaSize, resizeAreaSize) },
                    { (uint)HitTest.Bottom, new Rectangle(resizeAreaSize, size.Height - resizeAreaSize, size.Width - resizeAreaSize*2, resizeAreaSize) },
                    { (uint)HitTest.BottomRight, new Rectangle(size.Width - resizeAreaSize, size.Height - resizeAreaSize, resizeAreaSize, resizeAreaSize) },
                    { (uint)HitTest.Right, new Rectangle(size.Width - resizeAreaSize, resizeAreaSize, resizeAreaSize, size.Height - resizeAreaSize*2) },
                    { (uint)HitTest.TopRight, new Rectangle(size.Width - resizeAreaSize, 0, resizeAreaSize, resizeAreaSize) },
                    { (uint)HitTest.Top, new Rectangle(resizeAreaSize, 0, size.Width - resizeAreaSize*2, resizeAreaSize) },
                    { (uint)HitTest.TopLeft, new Rectangle(0, 0, resizeAreaSize, resizeAreaSize) },
                    { (uint)HitTest.Left, new Rectangle(0, resizeAreaSize, resizeAreaSize, size.Height - resizeAreaSize*2) }
                };


                foreach (var pair in dictionary)
                {
                    if (pair.Value.Contains(controlPoint))
                    {
                        m.Result = (IntPtr)pair.Key;
                        result = true;
                        break;
                    }
                }
            }

            // Points away from the border, and every other message, go to the default procedure so
            // that normal handling keeps working.
            if (!result)
                base.WndProc(ref m);
        }

        private void moveForm_MouseDown(object sender, MouseEventArgs e)
        {
            (sender as Control).Capture = false;
            Message msg = Message.Create(Handle, WM_NCLBUTTONDOWN, (IntPtr)HT_CAPTION, IntPtr.Zero);
            // This message isn't a hit test, so WndProc passes it to the default procedure, which
            // starts the system move loop.
            this.WndProc(ref msg);
        }

        private void frmShowConfigDetails_Shown(object sender, EventArgs e)
        {
            // The timer is started only once the form is visible, so the grid stays empty until
            // the first tick, 500 ms later.
            refreshTimer.Start();
        }

        private void frmShowConfigDetails_FormClosing(object sender, FormClosingEventArgs e)
        {
            refreshTimer.Stop();
        }

        private void refreshTimer_Tick(object sender, EventArgs e)
        {
            // Rebinding to a new list each tick redraws the grid; the columns read the name and
            // upandrunning properties.
            providerlist = IMProvider.ReadIMProviders();
            this.dgvProviders.DataSource = providerlist;
            this.txtDefaultIMP.Text = IMProvider.GetDefaultProvider();
        }

        private void SemiTransparent_Paint(object sender, PaintEventArgs e)
        {
            // A Percent50 hatch in the TransparencyKey color paints every other pixel with the key
            // color over the display rectangle.
            using (var myBrush = new System.Drawing.Drawing2D.HatchBrush(System.Drawing.Drawing2D.HatchStyle.Percent50, TransparencyKey))
            {
                e.Graphics.FillRectangle(myBrush, DisplayRectangle);
            }
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            // Closing raises FormClosing, which stops the refresh timer.
            Close();
        }

    }
}
