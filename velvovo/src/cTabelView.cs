/*
 * Draws a header strip across the top of a user control, with a content panel below it. draw()
 * builds an 18-pixel-high bitmap as wide as the control, paints the strip from three images and
 * writes the control's Tag text on it, then shows it in the picture box. It runs on load and
 * whenever the picture box resizes, which follows the control's width through its left and right
 * anchors. The bitmap and its Graphics stay in fields so each redraw can dispose the previous pair
 * first.
 */
namespace velvovo
{
    using System;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Drawing.Imaging;
    using System.Drawing.Text;
    using System.Windows.Forms;

    public class cTabelView : UserControl
    {
        public Font font = new Font("Verdana", 10f, FontStyle.Bold);
        private System.Windows.Forms.Panel panel1;
        public SolidBrush brush = new SolidBrush(Color.DimGray);
        private IContainer components;
        private Image imgTab = null;
        private Graphics g = null;
        /// <summary>
        /// Each of the three images is read from disk when the control is constructed, so a missing
        /// file makes the constructor throw.
        /// </summary>
        public Image imgTabL = Image.FromFile(Application.StartupPath + @"/ui/default/tabL.BMP", true);
        public Image imgTabM = Image.FromFile(Application.StartupPath + @"/ui/default/tabM.BMP", true);
        public Image imgTabR = Image.FromFile(Application.StartupPath + @"/ui/default/tabR.BMP", true);
        private PictureBox pictureBox2;

        public cTabelView()
        {
            this.InitializeComponent();
        }

        public void draw()
        {
            try
            {
                if (this.imgTab != null)
                {
                    this.imgTab.Dispose();
                }
                if (this.g != null)
                {
                    this.g.Dispose();
                }
                // A height of 0x12 (18) matches the picture box height set in InitializeComponent.
                this.imgTab = new Bitmap(base.Width, 0x12, PixelFormat.Format32bppRgb);
                this.g = Graphics.FromImage(this.imgTab);
                this.g.TextRenderingHint = TextRenderingHint.ClearTypeGridFit;
                // The middle image is stretched across the full width first, and the 6-pixel caps
                // are drawn over both ends; at a width of 1024 the right cap starts at x 1018.
                this.g.DrawImage(this.imgTabM, 0, 0, base.Width, 0x12);
                this.g.DrawImage(this.imgTabL, 0, 0, 6, 0x12);
                this.g.DrawImage(this.imgTabR, base.Width - 6, 0, 6, 0x12);
                try
                {
                    // A null Tag throws here, and the inner catch writes the fallback text in its
                    // place.
                    this.g.DrawString(base.Tag.ToString(), this.font, this.brush, 2f, 2f);
                }
                catch
                {
                    this.g.DrawString("access denide", this.font, this.brush, 2f, 2f);
                }
                this.pictureBox2.Image = this.imgTab;
            }
            catch
            {
                // the old strip is already disposed: the picture box must not paint it
                this.pictureBox2.Image = null;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        [DebuggerStepThrough]
        private void InitializeComponent()
        {
            this.panel1 = new System.Windows.Forms.Panel();
            this.pictureBox2 = new PictureBox();
            base.SuspendLayout();
            this.panel1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.panel1.BackColor = Color.FromArgb(250, 250, 250);
            this.panel1.Location = new System.Drawing.Point(1, 0x13);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(0x3fe, 0x88);
            this.panel1.TabIndex = 3;
            this.pictureBox2.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.pictureBox2.BackColor = Color.FromArgb(250, 250, 250);
            this.pictureBox2.ForeColor = Color.White;
            this.pictureBox2.Location = new System.Drawing.Point(0, 0);
            this.pictureBox2.Name = "pictureBox2";
            this.pictureBox2.Size = new System.Drawing.Size(0x400, 0x12);
            this.pictureBox2.TabIndex = 1;
            this.pictureBox2.TabStop = false;
            this.pictureBox2.Paint += new PaintEventHandler(this.pictureBox2_Paint);
            this.pictureBox2.Resize += new EventHandler(this.pictureBox2_Resize);
            this.BackColor = Color.FromArgb(0xa9, 0xb8, 0xc2);
            base.Controls.Add(this.panel1);
            base.Controls.Add(this.pictureBox2);
            this.ForeColor = Color.White;
            base.Name = "cTabelView";
            base.Size = new System.Drawing.Size(0x400, 0x9c);
            base.Load += new EventHandler(this.cTabelView_Load);
            base.ResumeLayout(false);
        }

        private void pictureBox2_Paint(object sender, PaintEventArgs e)
        {
        }

        private void pictureBox2_Resize(object sender, EventArgs e)
        {
            this.draw();
        }

        private void cTabelView_Load(object sender, EventArgs e)
        {
            this.draw();
        }
    }
}
