/*
 * Keeps a list of process names, stored one per line as name}path in a data file, shows it in a
 * list view, and kills running processes whose name is on it. Entries arrive by a drag from Form1
 * or by addItem, are appended to the file by writeData and removed by delData or by clearing the
 * file; loadData fills the view once from the constructor. Each call to update walks the whole
 * list, skips the program's own name and, unless the checkbox is set, a fixed set of system names,
 * and kills the first running process found for each remaining name, marking every row with an
 * icon.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Diagnostics;
using System.ComponentModel;
using System.Windows.Forms;

namespace velvovo {
	/// <summary>
	/// Blacklist manager window.
	/// </summary>
	public class formBlack :  System.Windows.Forms.Form {

		private System.Windows.Forms.Button butClose;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Button butRemove;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.ColumnHeader colName;
		private System.Windows.Forms.ColumnHeader colFile;
		private System.Windows.Forms.ListView lvBlack;
		private System.Windows.Forms.ToolTip toolTip1;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.CheckBox cbSystem;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.Button butRemoveAll;

		/// <summary>
		/// Read by loadData, appended to by writeData and rewritten by delData.
		/// </summary>
		private string datFile = Application.StartupPath + "/data/blacklist.opBlst";


		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;

		public formBlack() {

			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			// The order of the images fixes the ImageIndex values used in update: 0 is the first
			// image, 1 the second, 2 the third. Image.FromFile throws if a file is missing, so the
			// form is then not created.
			ImageList imList = new ImageList();
			
			imList.ImageSize = new Size(14, 14);
			imList.Images.Add( Image.FromFile(Application.StartupPath + "/ui/default/blackPrc.BMP"));
			imList.Images.Add( Image.FromFile(Application.StartupPath + "/ui/default/blackNok.BMP"));
			imList.Images.Add( Image.FromFile(Application.StartupPath + "/ui/default/blackOk.BMP"));

			lvBlack.SmallImageList = imList;


			// Runs after InitializeComponent because it adds rows to lvBlack; no kill pass runs
			// here, only when update is called.
			loadData();

		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing ) {
			if( disposing ) {
				if(components != null) {
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(formBlack));
			this.butClose = new System.Windows.Forms.Button();
			this.label1 = new System.Windows.Forms.Label();
			this.butRemove = new System.Windows.Forms.Button();
			this.label2 = new System.Windows.Forms.Label();
			this.colName = new System.Windows.Forms.ColumnHeader();
			this.colFile = new System.Windows.Forms.ColumnHeader();
			this.lvBlack = new System.Windows.Forms.ListView();
			this.cbSystem = new System.Windows.Forms.CheckBox();
			this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
			this.label6 = new System.Windows.Forms.Label();
			this.butRemoveAll = new System.Windows.Forms.Button();
			this.label3 = new System.Windows.Forms.Label();
			this.label4 = new System.Windows.Forms.Label();
			this.label5 = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// butClose
			// 
			this.butClose.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.butClose.Location = new System.Drawing.Point(333, 233);
			this.butClose.Name = "butClose";
			this.butClose.TabIndex = 0;
			this.butClose.Text = "Close";
			this.butClose.Click += new System.EventHandler(this.butClose_Click_1);
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(0, 0);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(400, 16);
			this.label1.TabIndex = 2;
			this.label1.Text = "All processes in this list will be killed immediately on startup or during runtim" +
				"e. ";
			// 
			// butRemove
			// 
			this.butRemove.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.butRemove.Location = new System.Drawing.Point(0, 233);
			this.butRemove.Name = "butRemove";
			this.butRemove.Size = new System.Drawing.Size(112, 23);
			this.butRemove.TabIndex = 3;
			this.butRemove.Text = "Remove Selection";
			this.butRemove.Click += new System.EventHandler(this.butRemove_Click);
			// 
			// label2
			// 
			this.label2.ForeColor = System.Drawing.Color.SteelBlue;
			this.label2.Location = new System.Drawing.Point(1, 16);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(360, 16);
			this.label2.TabIndex = 4;
			this.label2.Text = "Drag and drop any process to the list.";
			// 
			// colName
			// 
			this.colName.Text = "Process Name";
			this.colName.Width = 100;
			// 
			// colFile
			// 
			this.colFile.Text = "File Path";
			this.colFile.Width = 303;
			// 
			// lvBlack
			// 
			this.lvBlack.AllowDrop = true;
			this.lvBlack.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(250)), ((System.Byte)(250)), ((System.Byte)(250)));
			this.lvBlack.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
																					  this.colName,
																					  this.colFile});
			this.lvBlack.FullRowSelect = true;
			this.lvBlack.HideSelection = false;
			this.lvBlack.HoverSelection = true;
			this.lvBlack.Location = new System.Drawing.Point(0, 32);
			this.lvBlack.MultiSelect = false;
			this.lvBlack.Name = "lvBlack";
			this.lvBlack.Size = new System.Drawing.Size(408, 176);
			this.lvBlack.TabIndex = 5;
			this.lvBlack.View = System.Windows.Forms.View.Details;
			this.lvBlack.DragDrop += new System.Windows.Forms.DragEventHandler(this.lvBlack_DragDrop);
			this.lvBlack.DragEnter += new System.Windows.Forms.DragEventHandler(this.lvBlack_DragEnter);
			this.lvBlack.DragLeave += new System.EventHandler(this.lvBlack_DragLeave);
			// 
			// cbSystem
			// 
			this.cbSystem.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.cbSystem.ForeColor = System.Drawing.Color.Crimson;
			this.cbSystem.Location = new System.Drawing.Point(5, 209);
			this.cbSystem.Name = "cbSystem";
			this.cbSystem.Size = new System.Drawing.Size(27, 24);
			this.cbSystem.TabIndex = 6;
			this.toolTip1.SetToolTip(this.cbSystem, "WARNING: by checking this option may the system crash if you kill a systemcritica" +
				"l process (for advanced use only) . this option will not be set at next startup");
			this.cbSystem.CheckedChanged += new System.EventHandler(this.cbSystem_CheckedChanged);
			// 
			// toolTip1
			// 
			this.toolTip1.ShowAlways = true;
			// 
			// label6
			// 
			this.label6.ForeColor = System.Drawing.Color.Crimson;
			this.label6.Location = new System.Drawing.Point(24, 208);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(72, 24);
			this.label6.TabIndex = 11;
			this.label6.Text = "Allow killing system tasks";
			this.toolTip1.SetToolTip(this.label6, "WARNING: by checking this option may the system crash if you kill a systemcritica" +
				"l process (for advanced use only) . this option will not be set at next startup");
			// 
			// butRemoveAll
			// 
			this.butRemoveAll.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.butRemoveAll.Location = new System.Drawing.Point(114, 233);
			this.butRemoveAll.Name = "butRemoveAll";
			this.butRemoveAll.Size = new System.Drawing.Size(80, 23);
			this.butRemoveAll.TabIndex = 7;
			this.butRemoveAll.Text = "Remove All";
			this.butRemoveAll.Click += new System.EventHandler(this.butRemoveAll_Click);
			// 
			// label3
			// 
			this.label3.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(177)));
			this.label3.ForeColor = System.Drawing.Color.Black ;
			this.label3.Location = new System.Drawing.Point(160, 208);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(304, 16);
			this.label3.TabIndex = 8;
			this.label3.Text = "You can clear this list external when you start. ";
			// 
			// label4
			// 
			this.label4.ForeColor = System.Drawing.Color.SteelBlue;
			this.label4.Location = new System.Drawing.Point(160, 220);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(272, 16);
			this.label4.TabIndex = 9;
			this.label4.Text = "Tools -> \"orangeProcesstrace 2005 Clear Blacklist\"";
			// 
			// label5
			// 
			this.label5.ForeColor = System.Drawing.Color.Crimson;
			this.label5.Location = new System.Drawing.Point(128, 208);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(32, 16);
			this.label5.TabIndex = 10;
			this.label5.Text = "note:";
			this.label5.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// formBlack
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 14);
			this.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(250)), ((System.Byte)(250)), ((System.Byte)(250)));
			this.ClientSize = new System.Drawing.Size(408, 256);
			this.Controls.Add(this.label6);
			this.Controls.Add(this.label5);
			this.Controls.Add(this.butClose);
			this.Controls.Add(this.butRemoveAll);
			this.Controls.Add(this.cbSystem);
			this.Controls.Add(this.lvBlack);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.butRemove);
			this.Controls.Add(this.label4);
			this.Controls.Add(this.label3);
			this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.ForeColor = System.Drawing.SystemColors.ControlText;
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.ControlBox = false;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "formBlack";
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			this.Text = "Blacklist Manager";
			this.TopMost = true;
			this.ResumeLayout(false);

		}
		#endregion


		public void addItem(string name, string file) {

			// check if it already exist

			bool _exist = false;

			// The name match is exact and case-sensitive, so names differing only in case become
			// separate rows.
			for(int i = 0; i < lvBlack.Items.Count; i++) {
				// With MultiSelect off, selecting the existing row moves the selection to it; the
				// loop still runs to the end.
				if(lvBlack.Items[i].Text == name) { _exist = true; lvBlack.Items[i].Selected = true; }
			}

			if(_exist == false) {

				lvBlack.Items.Add(name, 0);
				lvBlack.Items[ lvBlack.Items.Count - 1].SubItems.Add(file);

				lvBlack.Items[ lvBlack.Items.Count - 1].Selected = true;

				// Only names not already in the view are appended, so this path writes no
				// duplicate line.
				writeData(name, file);
			}

			Show();
			// The kill pass covers every row, not only the one just added.
			update();
		}

		public void update() {

			Console.WriteLine("check kill: " + lvBlack.Items.Count);

			for(int i = 0; i < lvBlack.Items.Count; i++) {

				// The program's own name is never killed: its row gets icon 1 in crimson whatever
				// the checkbox says.
				if(lvBlack.Items[i].Text.ToLower() == "velvovo") { 

					Console.WriteLine("block self");

					lvBlack.Items[i].ImageIndex = 1;
					lvBlack.Items[i].ForeColor = Color.Crimson;
				}else{

					if(lvBlack.Items[i].Text.ToLower() == "svchost" 		||
						lvBlack.Items[i].Text.ToLower() == "alg" 			||
						lvBlack.Items[i].Text.ToLower() == "idle" 			||
						lvBlack.Items[i].Text.ToLower() == "system" 		||
						lvBlack.Items[i].Text.ToLower() == "nvsvc32" 		||
						lvBlack.Items[i].Text.ToLower() == "tcpsvcs" 		||
						lvBlack.Items[i].Text.ToLower() == "smss" 			||
						lvBlack.Items[i].Text.ToLower() == "csrss" 			||
						lvBlack.Items[i].Text.ToLower() == "winlogon" 		||
						lvBlack.Items[i].Text.ToLower() == "services" 		||
						lvBlack.Items[i].Text.ToLower() == "lsass" 			||
						lvBlack.Items[i].Text.ToLower() == "spoolsv" 		||
						lvBlack.Items[i].Text.ToLower() == "snmp" 			||
						lvBlack.Items[i].Text.ToLower() == "aspnet_admin" 	||
						lvBlack.Items[i].Text.ToLower() == "dxdebugservice" ||
						lvBlack.Items[i].Text.ToLower() == "wscntfy" 		||
						lvBlack.Items[i].Text.ToLower() == "velvovo"
						
						) {

						// Protected names are skipped only while cbSystem is unchecked; when it is
						// checked they fall through to the kill below.
						if(cbSystem.Checked == false) {

							lvBlack.Items[i].ImageIndex = 1;
							lvBlack.Items[i].ForeColor = Color.Crimson;

							Console.WriteLine("block system");

							continue;
						}

					}

				lvBlack.Items[i].ForeColor = Color.Black;

				try{
					
					Console.WriteLine("black kill: " + i + lvBlack.Items[i].Text);

					Process[] p = Process.GetProcessesByName( lvBlack.Items[i].Text );

					// Icon 0 means no process with that name was found; otherwise only the first
					// returned process is killed and the row gets icon 2. With two instances
					// running, one is left until the next pass.
					if(p.Length == 0) { lvBlack.Items[i].ImageIndex = 0; }else { ((Process)p.GetValue(0)).Kill(); lvBlack.Items[i].ImageIndex = 2;}
				}
				catch{
					Console.WriteLine("black kill: " + i + lvBlack.Items[i].Text);

					// When the lookup or Kill throws, a row that already shows icon 2 keeps it;
					// any other row gets icon 1.
					if(lvBlack.Items[i].ImageIndex == 2) { lvBlack.Items[i].ImageIndex = 2; }else { lvBlack.Items[i].ImageIndex = 1; }
				}

				}
			}			

		}

		#region Data
		public void loadData() {	

					string line= null;

					System.IO.StreamReader r = null;

					try{
						// If the file can't be opened, an empty one is created and opened instead,
						// so a missing file yields an empty list.
						r = System.IO.File.OpenText(datFile); 

					}catch{
						System.IO.StreamWriter h = System.IO.File.CreateText(datFile);

						h.Flush();
						h.Close();

						r = System.IO.File.OpenText(datFile); 
					}

					while((line = r.ReadLine()) != null) { 
					
						try{
							
							string[] entrys = line.Split('}');

							lvBlack.Items.Add( entrys.GetValue(0).ToString(), 0 ); 
							// Only fields 0 and 1 are used, so a line 'a}b}c' gives name 'a' and
							// path 'b'.
							lvBlack.Items[ lvBlack.Items.Count - 1].SubItems.Add(entrys.GetValue(1).ToString()); 
						}catch{}
						
					}			

					r.Close();
		}
		
		/// <summary>
		/// write data to file
		/// </summary>
		/// <param name="name"></param>
		/// <param name="file"></param>
		public void writeData(string name, string file) { 


					System.IO.StreamWriter w = System.IO.File.AppendText(datFile);
					string clearLine = "}";

					// For name 'calc' and path 'c:\calc.exe' the line written is
					// 'calc}c:\calc.exe'.
					w.WriteLine(name+clearLine+file); 

					w.Flush();
					w.Close();

					return; 

		}

		public void delData(string name) { 

					string line= null;
					ArrayList l = new ArrayList();


					System.IO.StreamReader r = System.IO.File.OpenText(datFile); 

					Console.WriteLine("del: " + name);

					while((line = r.ReadLine()) != null) { 

						try{

							string[] entrys = line.Split('}');

							// Every line whose first field equals the name is dropped, repeats
							// included; a line without '}' is kept unless its whole text equals
							// the name.
							if(entrys.GetValue(0).ToString() != name) l.Add(line);

						}catch{}
					}			
			
					r.Close();


					// CreateText empties the file before the kept lines are written back, which is
					// why the reader is closed first.
					System.IO.StreamWriter w = System.IO.File.CreateText(datFile);

				
					for(int i = 0; i < l.Count; i++) {
					
						w.WriteLine(l[i]);
					}				


					w.Close();

		}

		#endregion


		private void butClose_Click_1(object sender, System.EventArgs e) {
			Hide();
		}

		private void butRemove_Click(object sender, System.EventArgs e) {
			
			try{
				// The file entry is removed before the row; with no selection SelectedItems[0]
				// throws and the catch leaves both unchanged.
				delData(lvBlack.Items[lvBlack.SelectedItems[0].Index].Text);
				lvBlack.Items.RemoveAt(lvBlack.SelectedItems[0].Index);
			}catch{}
		}

		private void butRemoveAll_Click(object sender, System.EventArgs e) {

			// Leaves an empty file rather than none; no kill pass is run.
			System.IO.File.Delete(datFile);
			System.IO.File.Create(datFile).Close();

			lvBlack.Items.Clear();
		}

		#region External DragDrop
		private void lvBlack_DragEnter(object sender, System.Windows.Forms.DragEventArgs e) {

			// Only a row of the program's own drag is taken.
			if (e.Data.GetDataPresent(typeof(string)) && Form1.isDraging) {

				e.Effect = DragDropEffects.Move;
				lvBlack.BackColor  = Color.LightSteelBlue;

				(((Form1.di.Controls[0]) as lItem).selMode) = 2; Form1.di.Controls[0].Refresh();
			}
		}
	
		private void lvBlack_DragLeave(object sender, System.EventArgs e) {

			// Restores the list colour set in InitializeComponent, and resets selMode to 0 only
			// while Form1.isDraging is set.
			lvBlack.BackColor  = Color.FromArgb(250,250,250);

			if(Form1.isDraging) { (((Form1.di.Controls[0]) as lItem).selMode)  = 0; Form1.di.Controls[0].Refresh(); }
		}

		private void lvBlack_DragDrop(object sender, System.Windows.Forms.DragEventArgs e) {

			string data = (string)e.Data.GetData(DataFormats.StringFormat);
			// The dropped text is split on '}', and fields 1 and 2 become name and path; field 0
			// is not used. Text with fewer fields, dropped from another program, is not added.
			string[] entrys = data.Split('}');

			if(entrys.Length > 2) addItem(entrys.GetValue(1).ToString(), entrys.GetValue(2).ToString());

			lvBlack.BackColor = Color.WhiteSmoke;
		}
		#endregion

		private void cbSystem_CheckedChanged(object sender, System.EventArgs e) {

			// Rerunning the pass applies the new setting at once: checking it kills listed
			// protected names, unchecking only marks them again.
			update();
		}

	}

}
