/*
 * Shows a top-most tool window that collects process messages passed to addLog as timestamped
 * lines in a list, and the Close button hides it because the control box is turned off.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using io_systemCore;

namespace velvovo
{
	/// <summary>
	/// Summary description for fLog.
	/// </summary>
	public class fLog : System.Windows.Forms.Form
	{
		private System.Windows.Forms.ListBox lbLog;
		private System.Windows.Forms.Button butClose;
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// Adding butClose before lbLog puts the button in front in the z-order, so it stays
		/// visible over the list that fills the client area.
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(fLog));
			this.lbLog = new System.Windows.Forms.ListBox();
			this.butClose = new System.Windows.Forms.Button();
			SuspendLayout();
			lbLog.BackColor = System.Drawing.Color.FromArgb(250, 250, 250);
			lbLog.Dock = System.Windows.Forms.DockStyle.Fill;
			lbLog.Location = new System.Drawing.Point(0, 0);
			lbLog.Name = "lbLog";
			lbLog.Size = new System.Drawing.Size(362, 238);
			lbLog.TabIndex = 1;
			butClose.FlatStyle = System.Windows.Forms.FlatStyle.System;
			butClose.Location = new System.Drawing.Point(288, 216);
			butClose.Name = "butClose";
			butClose.TabIndex = 2;
			butClose.Text = "Close";
			butClose.Click += new System.EventHandler(this.butClose_Click);
			AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			BackColor = System.Drawing.Color.FromArgb(240, 240, 240);
			ClientSize = new System.Drawing.Size(362, 238);
			Controls.Add(butClose);
			Controls.Add(lbLog);
			ForeColor = System.Drawing.SystemColors.ControlText;
			FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
			ControlBox = false;
			Icon = (System.Drawing.Icon)(resources.GetObject("$this.Icon"));
			MaximizeBox = false;
			MinimizeBox = false;
			Name = "fLog";
			SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			Text = "Process Log";
			TopMost = true;
			ResumeLayout(false);
		}
		/// <summary>
		/// InitializeComponent never assigns components, so it stays null and only the base
		/// disposal runs.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		public fLog()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		public void addLog(string msg)
		{
			// Each entry reads short date, short time, then " - process <msg>.", with date and
			// time in the current culture's format.
			lbLog.Items.Add(System.DateTime.Now.ToShortDateString() + " " + System.DateTime.Now.ToShortTimeString() + " - process " + msg + ".");
		}
		private void butClose_Click_1(object sender, System.EventArgs e)
		{
			Visible = false;
		}

		/// <summary>
		/// Hides rather than closes, so the window and its entries survive and can be shown again.
		/// </summary>
		private void butClose_Click(object sender, System.EventArgs e)
		{
			Visible = false;
		}
	}
}
