/*
 * Window that lists one process's properties, each read once when the form is built. The
 * constructor looks up the process by id and the version data of the file, and leaves either one
 * null when its lookup fails. Each property is then read through a small delegate inside addRow.
 * Any exception, including one from a null process or version record, shows as N/A and does not
 * break the list.
 */
using System;
using System.Drawing;
using System.Diagnostics;
using System.ComponentModel;
using System.Windows.Forms;

namespace velvovo
{
	/// <summary>
	/// Details of one process; what cannot be read, or no longer, shows "N/A".
	/// </summary>
	public class formDetails : System.Windows.Forms.Form
	{
		private System.Windows.Forms.ListView lvDetails;
		private System.Windows.Forms.ColumnHeader colName;
		private System.Windows.Forms.ColumnHeader colValue;
		private System.Windows.Forms.Button butClose;

		private delegate object getValue();

		public formDetails(int id, string file)
		{
			InitializeComponent();

			Process p = null;
			FileVersionInfo v = null;
			try{p = Process.GetProcessById(id);}catch{}
			try{v = FileVersionInfo.GetVersionInfo(file);}catch{}

			addRow("Name", delegate{return p.ProcessName;});
			addRow("ID", delegate{return id;});
			addRow("File", delegate{return file;});
			addRow("Description", delegate{return v.FileDescription;});
			addRow("Company", delegate{return v.CompanyName;});
			addRow("Version", delegate{return v.FileVersion;});
			addRow("Priority", delegate{return p.PriorityClass;});
			addRow("Memory", delegate{return Math.Round(p.WorkingSet64 / 1000000d, 2) + " MB";});
			addRow("Threads", delegate{return p.Threads.Count;});
			addRow("Started", delegate{return p.StartTime;});
		}

		/// <summary>
		/// A null value throws on ToString and so also shows N/A, as does an empty string.
		/// </summary>
		private void addRow(string name, getValue value)
		{
			string text = "N/A";
			try
			{
				string s = value().ToString();
				if(s.Length > 0) text = s;
			}
			catch{}
			lvDetails.Items.Add(name).SubItems.Add(text);
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.lvDetails = new System.Windows.Forms.ListView();
			this.colName = new System.Windows.Forms.ColumnHeader();
			this.colValue = new System.Windows.Forms.ColumnHeader();
			this.butClose = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// lvDetails
			// 
			this.lvDetails.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(250)), ((System.Byte)(250)), ((System.Byte)(250)));
			this.lvDetails.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
																						this.colName,
																						this.colValue});
			this.lvDetails.FullRowSelect = true;
			this.lvDetails.Location = new System.Drawing.Point(0, 0);
			this.lvDetails.Name = "lvDetails";
			this.lvDetails.Size = new System.Drawing.Size(408, 208);
			this.lvDetails.TabIndex = 0;
			this.lvDetails.View = System.Windows.Forms.View.Details;
			// 
			// colName
			// 
			this.colName.Text = "Property";
			this.colName.Width = 100;
			// 
			// colValue
			// 
			this.colValue.Text = "Value";
			this.colValue.Width = 303;
			// 
			// butClose
			// 
			this.butClose.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.butClose.Location = new System.Drawing.Point(333, 212);
			this.butClose.Name = "butClose";
			this.butClose.TabIndex = 1;
			this.butClose.Text = "Close";
			this.butClose.Click += new System.EventHandler(this.butClose_Click);
			// 
			// formDetails
			// 
			this.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(250)), ((System.Byte)(250)), ((System.Byte)(250)));
			this.ClientSize = new System.Drawing.Size(408, 238);
			this.Controls.Add(this.butClose);
			this.Controls.Add(this.lvDetails);
			this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.ControlBox = false;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "formDetails";
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			this.Text = "Process Details";
			this.TopMost = true;
			this.ResumeLayout(false);

		}
		#endregion

		private void butClose_Click(object sender, System.EventArgs e)
		{
			Close();
		}
	}
}
