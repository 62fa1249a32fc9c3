/*
 * Shows an activation dialog where the user enters an email address and a serial. Every edit of
 * the serial box runs chkSerial, and the ok button and tick label are enabled only while it
 * matches. Ok stores both values through Form1.rgTsfs and sets Form1.bClose. Cancel, button1 and
 * Dispose set that flag only when Form1.expired is set. A 50 ms timer fades Opacity toward o,
 * which activation sets to 1.0 and deactivation to 0.6, and it keeps the form topmost while it is
 * visible.
 */
namespace velvovo
{
    using System;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Resources;
    using System.Runtime.CompilerServices;
    using System.Windows.Forms;

    public class serial : Form
    {
        private Button but_ok;
        private Timer timer1;
        private IContainer components;
        private Button button1;
        private Button button2;
        private Button button3;
        private Button button4;
        private Label label1;
        private Label label2;
        private Label label3;
        private Label label4;
        private Label label5;
        private Label lOk;
        /// <summary>
        /// This is the target opacity that timer1_Tick steps Opacity toward.
        /// </summary>
        public double o = 0.0;
        private Point mouse_offset;
        public static string[] serials = new string[] { "op1-1347925827", "op1-3496758938", "op1-2586491346", "op1-9536716856", "op1-7569849907", "op1-7588965479", "op1-1021020888", "op1-9650328993", "op1-0266549602", "op1-1673492513" };

        public serial()
        {
            this.InitializeComponent();
        }

        private void but_cancel_Click(object sender, EventArgs e)
        {
            base.Hide();
            if (Form1.expired)
            {
                Form1.bClose = true;
            }
        }

        private void but_ok_Click(object sender, EventArgs e)
        {
            if (this.chkSerial(this.tbSerial.Text))
            {
                // tbSerial has already passed chkSerial, because but_ok stays disabled until
                // tbSerial_TextChanged finds a match, and it is checked again just above.
                Form1.rgTsfs.SetValue("sn", RuntimeHelpers.GetObjectValue(this.tbSerial.Text));
                Form1.rgTsfs.SetValue("email", RuntimeHelpers.GetObjectValue(this.tbEmail.Text));
                base.Hide();
                Form1.bClose = true;
            }
        }

        /// <summary>
        /// Each list entry is turned into a candidate made of its first 12 characters, the
        /// character "6", and its 14th character, and code must equal a candidate exactly. The loop
        /// does not stop at a match, and the method returns true if any entry matched.
        /// Substring(13, 1) needs entries of at least 14 characters, and the 14-character
        /// candidates match tbSerial's MaxLength.
        /// </summary>
        public bool chkSerial(string code)
        {
            bool flag = false;
            // The loop runs over indices 0 to 9, one for each of the ten entries in serials.
            int num = 9;
            for (int i = 0; i <= num; i++)
            {
                if (code == ((string) serials.GetValue(i)).Substring(0, 12) + "6" + ((string) serials.GetValue(i)).Substring(13, 1))
                {
                    flag = true;
                }
            }
            return flag;
        }

        private void button1_Click(object sender, EventArgs e)
        {
            base.Hide();
            if (Form1.expired)
            {
                Form1.bClose = true;
            }
        }

        private void button2_Click(object sender, EventArgs e)
        {
            // UseShellExecute must be true so the shell opens the address in the default browser
            // rather than treating it as an executable.
            ProcessStartInfo startInfo = new ProcessStartInfo();
            startInfo.FileName = "http://www.vendor.example/index.php?link=shop";
            startInfo.WindowStyle = ProcessWindowStyle.Normal;
            startInfo.UseShellExecute = true;
            Process process = new Process();
            process.StartInfo = startInfo;
            process.Start();
        }

        private void button3_Click(object sender, EventArgs e)
        {
            ProcessStartInfo startInfo = new ProcessStartInfo();
            startInfo.FileName = "http://www.vendor.example/agb/privacy.html";
            startInfo.WindowStyle = ProcessWindowStyle.Normal;
            startInfo.UseShellExecute = true;
            Process process = new Process();
            process.StartInfo = startInfo;
            process.Start();
        }

        private void button4_Click(object sender, EventArgs e)
        {
            ProcessStartInfo startInfo = new ProcessStartInfo();
            startInfo.FileName = "http://www.vendor.example/index.php?link=uninstall_op";
            startInfo.WindowStyle = ProcessWindowStyle.Normal;
            startInfo.UseShellExecute = true;
            Process process = new Process();
            process.StartInfo = startInfo;
            process.Start();
        }

        /// <summary>
        /// The r argument is replaced by 24 before use, and four 24-pixel corner arcs form a
        /// rounded-rectangle window region. Any exception is swallowed, so a failure leaves the
        /// region unchanged.
        /// </summary>
        private void drawReg(int w, int h, int r)
        {
            try
            {
                GraphicsPath path = new GraphicsPath();
                r = 0x18;
                path.AddArc(0, 0, r, r, 180f, 90f);
                path.AddArc(w - r, 0, r, r, 270f, 90f);
                path.AddArc(w - r, h - r, r, r, 0f, 90f);
                path.AddArc(0, h - r, r, r, 90f, 90f);
                base.Region = new Region(path);
            }
            catch
            {
            }
        }

        [DebuggerStepThrough]
        private void InitializeComponent()
        {
            this.components = new Container();
            ResourceManager manager = new ResourceManager(typeof(serial));
            this.tbSerial = new TextBox();
            this.label2 = new Label();
            this.but_ok = new Button();
            this.timer1 = new Timer(this.components);
            this.button1 = new Button();
            this.lOk = new Label();
            this.button2 = new Button();
            this.label1 = new Label();
            this.label3 = new Label();
            this.label5 = new Label();
            this.label4 = new Label();
            this.tbEmail = new TextBox();
            this.button3 = new Button();
            this.button4 = new Button();
            base.SuspendLayout();
            this.tbSerial.BackColor = Color.FromArgb(240, 240, 240);
            this.tbSerial.Font = new Font("Verdana", 9f, FontStyle.Bold, GraphicsUnit.Point, 0);
            this.tbSerial.ForeColor = Color.Black;
            this.tbSerial.Location = new Point(0x40, 0x40);
            this.tbSerial.MaxLength = 14;
            this.tbSerial.Name = "tbSerial";
            this.tbSerial.Size = new Size(0xb0, 0x16);
            this.tbSerial.TabIndex = 1;
            this.tbSerial.Text = "op1-";
            this.tbSerial.TextChanged += new EventHandler(this.tbSerial_TextChanged);
            this.label2.BackColor = Color.Transparent;
            this.label2.Font = new Font("Verdana", 8f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.label2.ForeColor = Color.Black;
            this.label2.Location = new Point(0x10, 0);
            this.label2.Name = "label2";
            this.label2.Size = new Size(0xe0, 40);
            this.label2.TabIndex = 14;
            this.label2.Text = "Enter your serial number to activate orangeProcesstrace 2005.";
            this.but_ok.BackColor = Color.Transparent;
            this.but_ok.Enabled = false;
            this.but_ok.FlatStyle = FlatStyle.System;
            this.but_ok.Font = new Font("Verdana", 9f, FontStyle.Bold, GraphicsUnit.Point, 0);
            this.but_ok.Image = (Image) manager.GetObject("but_ok.Image");
            this.but_ok.ImageAlign = ContentAlignment.MiddleRight;
            this.but_ok.Location = new Point(0xe0, 0xcd);
            this.but_ok.Name = "but_ok";
            this.but_ok.Size = new Size(0x38, 20);
            this.but_ok.TabIndex = 3;
            this.but_ok.Text = "ok";
            this.but_ok.Click += new EventHandler(this.but_ok_Click);
            this.timer1.Enabled = true;
            this.timer1.Interval = 50;
            this.timer1.Tick += new EventHandler(this.timer1_Tick);
            this.button1.BackColor = Color.Transparent;
            this.button1.FlatStyle = FlatStyle.System;
            this.button1.Font = new Font("Verdana", 9f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.button1.Image = (Image) manager.GetObject("button1.Image");
            this.button1.ImageAlign = ContentAlignment.MiddleLeft;
            this.button1.Location = new Point(0x98, 0xcd);
            this.button1.Name = "button1";
            this.button1.Size = new Size(0x48, 20);
            this.button1.TabIndex = 4;
            this.button1.Text = "cancel";
            this.button1.Click += new EventHandler(this.button1_Click);
            this.lOk.BackColor = Color.Transparent;
            this.lOk.Font = new Font("Webdings", 18f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.lOk.ForeColor = Color.Black;
            this.lOk.Location = new Point(240, 0x40);
            this.lOk.Name = "lOk";
            this.lOk.Size = new Size(0x16, 0x17);
            this.lOk.TabIndex = 15;
            this.lOk.Text = "a";
            this.lOk.Visible = false;
            this.button2.BackColor = Color.Transparent;
            this.button2.FlatStyle = FlatStyle.System;
            this.button2.Font = new Font("Verdana", 9f, FontStyle.Bold, GraphicsUnit.Point, 0);
            this.button2.Location = new Point(0, 0xcd);
            this.button2.Name = "button2";
            this.button2.Size = new Size(0x48, 20);
            this.button2.TabIndex = 2;
            this.button2.Text = "buy now";
            this.button2.Click += new EventHandler(this.button2_Click);
            this.label1.BackColor = Color.Transparent;
            this.label1.Font = new Font("Verdana", 8f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.label1.ForeColor = Color.Black;
            this.label1.Location = new Point(0x10, 0x80);
            this.label1.Name = "label1";
            this.label1.Size = new Size(0xe0, 0x20);
            this.label1.TabIndex = 17;
            this.label1.Text = "Note: Restart orangeProcesstrace 2005 after activation.";
            this.label3.BackColor = Color.Transparent;
            this.label3.Font = new Font("Verdana", 8f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.label3.ForeColor = Color.Black;
            this.label3.Location = new Point(0x10, 0xa1);
            this.label3.Name = "label3";
            this.label3.Size = new Size(0xf8, 40);
            this.label3.TabIndex = 18;
            this.label3.Text = "If you currently have no serial number click on BUY NOW. you will receive a valid serial number instantly.";
            this.label5.BackColor = Color.Transparent;
            this.label5.Font = new Font("Verdana", 8f, FontStyle.Bold, GraphicsUnit.Point, 0);
            this.label5.ForeColor = Color.Black;
            this.label5.Location = new Point(0x10, 0x48);
            this.label5.Name = "label5";
            this.label5.Size = new Size(0x30, 0x10);
            this.label5.TabIndex = 24;
            this.label5.Text = "serial:";
            this.label4.BackColor = Color.Transparent;
            this.label4.Font = new Font("Verdana", 8f, FontStyle.Bold, GraphicsUnit.Point, 0);
            this.label4.ForeColor = Color.Black;
            this.label4.Location = new Point(0x10, 40);
            this.label4.Name = "label4";
            this.label4.Size = new Size(0x30, 0x10);
            this.label4.TabIndex = 0x17;
            this.label4.Text = "email:";
            this.tbEmail.BackColor = Color.FromArgb(240, 240, 240);
            this.tbEmail.Font = new Font("Verdana", 9f, FontStyle.Bold, GraphicsUnit.Point, 0);
            this.tbEmail.ForeColor = Color.Black;
            this.tbEmail.Location = new Point(0x40, 40);
            this.tbEmail.MaxLength = 50;
            this.tbEmail.Name = "tbEmail";
            this.tbEmail.Size = new Size(200, 0x16);
            this.tbEmail.TabIndex = 0x16;
            this.tbEmail.Text = "";
            this.button3.BackColor = Color.Transparent;
            this.button3.FlatStyle = FlatStyle.System;
            this.button3.Font = new Font("Verdana", 9f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.button3.Image = (Image) manager.GetObject("button3.Image");
            this.button3.ImageAlign = ContentAlignment.MiddleLeft;
            this.button3.Location = new Point(0x10, 0x60);
            this.button3.Name = "button3";
            this.button3.Size = new Size(0x90, 20);
            this.button3.TabIndex = 0x19;
            this.button3.Text = "read: privacy policy";
            this.button3.Click += new EventHandler(this.button3_Click);
            this.button4.BackColor = Color.Transparent;
            this.button4.FlatStyle = FlatStyle.System;
            this.button4.Font = new Font("Verdana", 9f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.button4.Image = (Image) manager.GetObject("button4.Image");
            this.button4.ImageAlign = ContentAlignment.MiddleLeft;
            this.button4.Location = new Point(0x48, 0xcd);
            this.button4.Name = "button4";
            this.button4.Size = new Size(80, 20);
            this.button4.TabIndex = 0x1a;
            this.button4.Text = "uninstall?";
            this.button4.Click += new EventHandler(this.button4_Click);
            base.AutoScaleBaseSize = new Size(5, 13);
            this.BackColor = Color.FromArgb(250, 250, 250);
            base.ClientSize = new Size(280, 0xe0);
            base.Controls.Add(this.button4);
            base.Controls.Add(this.button3);
            base.Controls.Add(this.label5);
            base.Controls.Add(this.label4);
            base.Controls.Add(this.tbEmail);
            base.Controls.Add(this.button2);
            base.Controls.Add(this.button1);
            base.Controls.Add(this.tbSerial);
            base.Controls.Add(this.but_ok);
            base.Controls.Add(this.label2);
            base.Controls.Add(this.lOk);
            base.Controls.Add(this.label3);
            base.Controls.Add(this.label1);
            this.ForeColor = Color.White;
            base.FormBorderStyle = FormBorderStyle.FixedToolWindow;
            base.ControlBox = false;
            base.Icon = (Icon) manager.GetObject("$this.Icon");
            base.MaximizeBox = false;
            base.MinimizeBox = false;
            base.Name = "serial";
            base.SizeGripStyle = SizeGripStyle.Hide;
            this.Text = "Activate orangeProcesstrace";
            base.TopMost = true;
            base.MouseDown += new MouseEventHandler(this.options_MouseDown);
            base.MouseMove += new MouseEventHandler(this.options_MouseMove);
            base.MouseUp += new MouseEventHandler(this.options_MouseUp);
            base.Load += new EventHandler(this.options_Load);
            base.Activated += new EventHandler(this.options_Activated);
            base.Deactivate += new EventHandler(this.options_Deactivate);
            base.Enter += new EventHandler(this.options_Activated);
            base.Leave += new EventHandler(this.options_Deactivate);
            base.ResumeLayout(false);
        }

        private void label3_Click(object sender, EventArgs e)
        {
        }

        private void options_Activated(object sender, EventArgs e)
        {
            this.o = 1.0;
        }

        private void options_Deactivate(object sender, EventArgs e)
        {
            // The float literal is not exactly 0.6, and timer1_Tick rounds o to one decimal so it
            // can compare equal to Opacity.
            this.o = 0.6f;
        }

        private void options_Load(object sender, EventArgs e)
        {
        }

        private void options_MouseDown(object sender, MouseEventArgs e)
        {
        }

        /// <summary>
        /// While the left button is held, the form's top-left corner follows the cursor, shifted by
        /// mouse_offset.
        /// </summary>
        private void options_MouseMove(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                Point mousePosition = Control.MousePosition;
                mousePosition.Offset(this.mouse_offset.X, this.mouse_offset.Y);
                base.Location = mousePosition;
            }
        }

        private void options_MouseUp(object sender, MouseEventArgs e)
        {
        }

        private void pictureBox1_Click(object sender, EventArgs e)
        {
            base.Hide();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Closing the dialog by disposal counts as a cancel, matching but_cancel_Click and
                // button1_Click.
                if (Form1.expired)
                {
                    Form1.bClose = true;
                }
                if (this.components != null)
                {
                    this.components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The entry is checked on every keystroke, so the tick and the ok button turn off again as
        /// soon as an edit breaks the match.
        /// </summary>
        private void tbSerial_TextChanged(object sender, EventArgs e)
        {
            if (this.chkSerial(this.tbSerial.Text))
            {
                this.lOk.Visible = true;
                this.but_ok.Enabled = true;
            }
            else
            {
                this.lOk.Visible = false;
                this.but_ok.Enabled = false;
            }
        }

        private void timer1_Tick(object sender, EventArgs e)
        {
            // Each tick moves Opacity 0.1 toward o. For example, after deactivation the sequence
            // runs 1.0, 0.9, 0.8, 0.7, 0.6 over four ticks, or 200 ms.
            if (this.o != base.Opacity)
            {
                if (this.o < base.Opacity)
                {
                    base.Opacity -= 0.1f;
                }
                else if (this.o > base.Opacity)
                {
                    base.Opacity += 0.1f;
                }
                // Rounding both values to one decimal removes float drift so Opacity and o become
                // equal and the stepping stops instead of oscillating.
                base.Opacity = Math.Round(base.Opacity, 1);
                this.o = Math.Round(this.o, 1);
            }
            if (base.Visible)
            {
                // TopMost is set again on every tick while the form is shown, which keeps it above
                // windows that raise themselves later.
                base.TopMost = true;
            }
        }

        public TextBox tbEmail;
        public TextBox tbSerial;
    }
}
