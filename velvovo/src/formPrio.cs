/*
 * Keeps a list of process names, each with a saved CPU priority level, in a small window; it
 * stores the list in a text file and applies the levels to running processes. The list view is the
 * only in-memory copy of the list. loadData fills it once when the form is built. writeData
 * rewrites the file after every change. update pushes each level onto the matching processes.
 * Entries arrive through addItem or by dropping another window's drag packet, and the right-click
 * menu sets an entry's level and then runs update and writeData in that order.
 */
namespace velvovo
{
	using System;
	using System.Drawing;
	using System.Collections;
	using System.ComponentModel;
	using System.Windows.Forms;
	using System.Diagnostics;

	/// <summary>
	/// Zusammmenfassung für formPrio.
	/// </summary>
	public class formPrio : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Button butClose;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Button butRemove;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.ColumnHeader colName;
		private System.Windows.Forms.ColumnHeader colFile;
		private System.Windows.Forms.ToolTip toolTip1;
		private System.Windows.Forms.ContextMenu contextMenu1;
		private System.Windows.Forms.MenuItem miPrcName;
		private System.Windows.Forms.MenuItem menuItem1;
		private System.Windows.Forms.MenuItem menuItem2;
		private System.Windows.Forms.MenuItem miSet0;
		private System.Windows.Forms.MenuItem miSet1;
		private System.Windows.Forms.MenuItem miSet2;
		private System.Windows.Forms.MenuItem miSet3;
		private System.Windows.Forms.MenuItem miSet4;
		private System.Windows.Forms.MenuItem miSet5;
		/// <summary>
		/// Each item's Text is the process name, subitem 1 is the path, ImageIndex is the level 0
		/// to 5 that writeData saves and update applies, and StateImageIndex holds the outcome of
		/// the last update.
		/// </summary>
		private System.Windows.Forms.ListView lvPrio;
		private System.Windows.Forms.Button butRemoveAll;
		private System.Windows.Forms.MenuItem menuItem3;
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// The list file sits in the "data" folder under the startup path; that folder must already
		/// exist, or creating the file fails.
		/// </summary>
		private string datFile = Application.StartupPath + "/data/prioList.opPlst";

		
		public formPrio()
		{
			InitializeComponent();

			ioMenuItems iom = new ioMenuItems(this.contextMenu1, Form1.iconProvider.ItemIcons);

			ImageList ils = new ImageList();
			ils.ImageSize = new Size(14,14);
			ils.ColorDepth = ColorDepth.Depth32Bit;
			// The six images are added in level order, so an item's ImageIndex is both its icon
			// and its saved level (0 = RealTime through 5 = Idle).
			ils.Images.Add(Image.FromFile(Application.StartupPath + "/ui/default/cpuPrio_0.BMP"));
			ils.Images.Add(Image.FromFile(Application.StartupPath +  "/ui/default/cpuPrio_1.BMP"));
			ils.Images.Add(Image.FromFile(Application.StartupPath +  "/ui/default/cpuPrio_2.BMP"));
			ils.Images.Add(Image.FromFile(Application.StartupPath +  "/ui/default/cpuPrio_3.BMP"));
			ils.Images.Add(Image.FromFile(Application.StartupPath +  "/ui/default/cpuPrio_4.BMP"));
			ils.Images.Add(Image.FromFile(Application.StartupPath +  "/ui/default/cpuPrio_5.BMP"));
			this.lvPrio.SmallImageList = ils;
			ImageList stateList = new ImageList();
			stateList.ImageSize = new Size(14,14);
			// State image order: 0 = process not running, 1 = not applied, 2 = applied, as used by
			// update().
			stateList.Images.Add(Image.FromFile(Application.StartupPath +  "/ui/default/blackPrc.BMP"));
			stateList.Images.Add(Image.FromFile(Application.StartupPath +  "/ui/default/blackNok.BMP"));
			stateList.Images.Add(Image.FromFile(Application.StartupPath +  "/ui/default/blackOk.BMP"));
			this.lvPrio.StateImageList = stateList;

			// Runs after InitializeComponent, because it fills lvPrio, which that call creates.
			loadData();
		}

		/// <summary>
		/// Die verwendeten Ressourcen bereinigen.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// components holds the tooltip, which InitializeComponent created inside this
			// container.
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}

			base.Dispose( disposing );
		}

		#region Vom Windows Form-Designer generierter Code
		/// <summary>
		/// Erforderliche Methode für die Designerunterstützung. 
		/// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
		/// </summary>
		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(formPrio));
			this.butClose = new System.Windows.Forms.Button();
			this.label1 = new System.Windows.Forms.Label();
			this.butRemove = new System.Windows.Forms.Button();
			this.label2 = new System.Windows.Forms.Label();
			this.colName = new System.Windows.Forms.ColumnHeader();
			this.colFile = new System.Windows.Forms.ColumnHeader();
			this.lvPrio = new System.Windows.Forms.ListView();
			this.contextMenu1 = new System.Windows.Forms.ContextMenu();
			this.miPrcName = new System.Windows.Forms.MenuItem();
			this.menuItem1 = new System.Windows.Forms.MenuItem();
			this.menuItem2 = new System.Windows.Forms.MenuItem();
			this.menuItem3 = new System.Windows.Forms.MenuItem();
			this.miSet0 = new System.Windows.Forms.MenuItem();
			this.miSet1 = new System.Windows.Forms.MenuItem();
			this.miSet2 = new System.Windows.Forms.MenuItem();
			this.miSet3 = new System.Windows.Forms.MenuItem();
			this.miSet4 = new System.Windows.Forms.MenuItem();
			this.miSet5 = new System.Windows.Forms.MenuItem();
			this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
			this.butRemoveAll = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// butClose
			// 
			this.butClose.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.butClose.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.butClose.Location = new System.Drawing.Point(336, 233);
			this.butClose.Name = "butClose";
			this.butClose.Size = new System.Drawing.Size(72, 23);
			this.butClose.TabIndex = 0;
			this.butClose.Text = "Close";
			this.butClose.Click += new System.EventHandler(this.butClose_Click_1);
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(0, 0);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(400, 32);
			this.label1.TabIndex = 2;
			this.label1.Text = "All processes in this list will be changed immediately on startup or during runti" +
				"me to chosen priority. ";
			// 
			// butRemove
			// 
			this.butRemove.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.butRemove.Location = new System.Drawing.Point(0, 233);
			this.butRemove.Name = "butRemove";
			this.butRemove.Size = new System.Drawing.Size(104, 23);
			this.butRemove.TabIndex = 3;
			this.butRemove.Text = "Remove Selection";
			this.butRemove.Click += new System.EventHandler(this.butRemove_Click);
			// 
			// label2
			// 
			this.label2.ForeColor = System.Drawing.Color.SteelBlue;
			this.label2.Location = new System.Drawing.Point(1, 27);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(399, 16);
			this.label2.TabIndex = 4;
			this.label2.Text = "Drag and drop any process to the list and set priority with right mouse button.";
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
			// lvPrio
			// 
			this.lvPrio.AllowDrop = true;
			this.lvPrio.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(250)), ((System.Byte)(250)), ((System.Byte)(250)));
			this.lvPrio.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
																					  this.colName,
																					  this.colFile});
			this.lvPrio.ContextMenu = this.contextMenu1;
			this.lvPrio.FullRowSelect = true;
			this.lvPrio.HideSelection = false;
			this.lvPrio.HoverSelection = true;
			this.lvPrio.Location = new System.Drawing.Point(0, 48);
			this.lvPrio.MultiSelect = false;
			this.lvPrio.Name = "lvPrio";
			this.lvPrio.Size = new System.Drawing.Size(408, 184);
			this.lvPrio.TabIndex = 5;
			this.lvPrio.View = System.Windows.Forms.View.Details;
			this.lvPrio.DragDrop += new System.Windows.Forms.DragEventHandler(this.lvPrio_DragDrop);
			this.lvPrio.DragEnter += new System.Windows.Forms.DragEventHandler(this.lvPrio_DragEnter);
			this.lvPrio.DragLeave += new System.EventHandler(this.lvPrio_DragLeave);
			this.lvPrio.SelectedIndexChanged += new System.EventHandler(this.lvPrio_SelectedIndexChanged);
			// 
			// contextMenu1
			// 
			this.contextMenu1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																						 this.miPrcName,
																						 this.menuItem1,
																						 this.menuItem2});
			this.contextMenu1.Popup += new System.EventHandler(this.contextMenu1_Popup);
			// 
			// miPrcName
			// 
			this.miPrcName.DefaultItem = true;
			this.miPrcName.Enabled = false;
			this.miPrcName.Index = 0;
			this.miPrcName.Text = ">name";
			// 
			// menuItem1
			// 
			this.menuItem1.Index = 1;
			this.menuItem1.Text = "-";
			// 
			// menuItem2
			// 
			this.menuItem2.Index = 2;
			this.menuItem2.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					  this.menuItem3,
																					  this.miSet0,
																					  this.miSet1,
																					  this.miSet2,
																					  this.miSet3,
																					  this.miSet4,
																					  this.miSet5});
			this.menuItem2.Text = "$13Set Priority";
			// 
			// menuItem3
			// 
			this.menuItem3.Enabled = false;
			this.menuItem3.Index = 0;
			this.menuItem3.Text = "<Set Permanent Priority";
			// 
			// miSet0
			// 
			this.miSet0.Index = 1;
			this.miSet0.RadioCheck = true;
			this.miSet0.Text = "$00Realtime (not recommed)";
			this.miSet0.Click += new System.EventHandler(this.miSet0_Click);
			// 
			// miSet1
			// 
			this.miSet1.Index = 2;
			this.miSet1.RadioCheck = true;
			this.miSet1.Text = "$01very High (advanced)";
			this.miSet1.Click += new System.EventHandler(this.miSet1_Click);
			// 
			// miSet2
			// 
			this.miSet2.Index = 3;
			this.miSet2.RadioCheck = true;
			this.miSet2.Text = "$02High";
			this.miSet2.Click += new System.EventHandler(this.miSet2_Click);
			// 
			// miSet3
			// 
			this.miSet3.DefaultItem = true;
			this.miSet3.Index = 4;
			this.miSet3.RadioCheck = true;
			this.miSet3.Text = "$03Normal";
			this.miSet3.Click += new System.EventHandler(this.miSet3_Click);
			// 
			// miSet4
			// 
			this.miSet4.Index = 5;
			this.miSet4.RadioCheck = true;
			this.miSet4.Text = "$04Low";
			this.miSet4.Click += new System.EventHandler(this.miSet4_Click);
			// 
			// miSet5
			// 
			this.miSet5.Index = 6;
			this.miSet5.RadioCheck = true;
			this.miSet5.Text = "$05very Low (advanced)";
			this.miSet5.Click += new System.EventHandler(this.miSet5_Click);
			// 
			// toolTip1
			// 
			this.toolTip1.ShowAlways = true;
			// 
			// butRemoveAll
			// 
			this.butRemoveAll.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.butRemoveAll.Location = new System.Drawing.Point(107, 233);
			this.butRemoveAll.Name = "butRemoveAll";
			this.butRemoveAll.Size = new System.Drawing.Size(80, 23);
			this.butRemoveAll.TabIndex = 7;
			this.butRemoveAll.Text = "Remove All";
			this.butRemoveAll.Click += new System.EventHandler(this.butRemoveAll_Click);
			// 
			// formPrio
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 14);
			this.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(250)), ((System.Byte)(250)), ((System.Byte)(250)));
			this.ClientSize = new System.Drawing.Size(408, 256);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.butClose);
			this.Controls.Add(this.butRemoveAll);
			this.Controls.Add(this.lvPrio);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.butRemove);
			this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.ForeColor = System.Drawing.SystemColors.ControlText;
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.ControlBox = false;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "formPrio";
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			this.Text = "Priority Manager";
			this.TopMost = true;
			this.ResumeLayout(false);

		}
		#endregion

		//prio switch
		public int prioToInt(ProcessPriorityClass p)
		{
			// Level 1 is High and level 2 is AboveNormal, so the menu's "very High" entry sets
			// High. -1 comes back only for a value outside the six named classes.
			if (p == ProcessPriorityClass.RealTime ) return 0;
			if (p == ProcessPriorityClass.High)  return 1;
			if (p == ProcessPriorityClass.AboveNormal)  return 2;
			if (p == ProcessPriorityClass.Normal)  return 3;
			if (p == ProcessPriorityClass.BelowNormal)  return 4;
			if (p == ProcessPriorityClass.Idle)  return 5;
			return -1; 
		}

		/// <summary>
		/// Reverse of prioToInt; a level outside 0..5 falls back to Normal.
		/// </summary>
		public ProcessPriorityClass intToPrio(int i)
		{
			Console.WriteLine("conv1");
			if (i == 0) return ProcessPriorityClass.RealTime;
			if (i == 1) return ProcessPriorityClass.High;
			if (i == 2) return ProcessPriorityClass.AboveNormal ;
			if (i == 3) return ProcessPriorityClass.Normal;
			if (i == 4) return ProcessPriorityClass.BelowNormal;
			if (i == 5) return ProcessPriorityClass.Idle;
			// So intToPrio(-1) or intToPrio(9) gives Normal, which prioToInt turns back into 3.
			return ProcessPriorityClass.Normal; 
		}

	
		/// <summary>
		/// A name already in the list is only selected again; its level is not changed. The file is
		/// rewritten and the window shown either way.
		/// </summary>
		public void addItem(string name, string file, ProcessPriorityClass prio)
		{
			Console.WriteLine("prio add");
			bool found = false;
			// Names are compared exactly and case-sensitively with the item text.
			for(int i =0;i< lvPrio.Items.Count;i++)
			{
				if (lvPrio.Items[i].Text == name)
				{
					found = true;	
					lvPrio.Items[i].Selected = true;
				}
			}
			if (!found) {
				// The item starts with icon 0 and then takes the converted level, so a prio of
				// Normal ends with ImageIndex 3.
				this.lvPrio.Items.Add(name,0);
				lvPrio.Items[lvPrio.Items.Count -1].SubItems.Add(file);
				lvPrio.Items[lvPrio.Items.Count -1].Selected = true;
				lvPrio.Items[lvPrio.Items.Count -1].ImageIndex = this.prioToInt(prio);
			}
			this.writeData();
			// Show makes the window visible again after butClose_Click_1 has hidden it.
			this.Show();
		}

		/// <summary>
		/// Applies each saved level to running processes of that name.
		/// </summary>
		public void update()
		{
			Console.WriteLine("check prio: " + lvPrio.Items.Count);
			for(int i=0; i < lvPrio.Items.Count; i++)
			{
				// An entry for this program is never applied; it is marked as not applied and held
				// at level 2 (AboveNormal).
				if (lvPrio.Items[i].Text == "velvovo")
				{
					Console.WriteLine("block self prio");
					lvPrio.Items[i].StateImageIndex = 1;
					lvPrio.Items[i].ImageIndex = 2;
					lvPrio.Items[i].ForeColor = Color.Crimson;
				}
				else
				{
					lvPrio.Items[i].ForeColor = Color.Black;
					try{
						Console.WriteLine("auto set prio: " + i + lvPrio.Items[i].Text);
						// Entries are looked up by their Text alone, as a process name; the saved
						// path plays no part in matching.
						Process[] pr = Process.GetProcessesByName(lvPrio.Items[i].Text);
						if (pr.Length  == 0) lvPrio.Items[i].StateImageIndex = 0;
						else {
							// Every process returned for the name is changed.
							foreach(Process p in pr) p.PriorityClass = this.intToPrio(lvPrio.Items[i].ImageIndex);
							lvPrio.Items[i].StateImageIndex = 2;
						}
								
						
					}
					catch
					{
						// Reached when reading or setting a priority throws, for example for a
						// process that has exited. Processes earlier in the array may already
						// carry the new level.
						Console.WriteLine("auto set prio: " + i + lvPrio.Items[i].Text);
						// A failure keeps an earlier "applied" mark; otherwise the entry shows as
						// not applied.
						if (lvPrio.Items[i].StateImageIndex == 2) {lvPrio.Items[i].StateImageIndex = 2;}
						else  {lvPrio.Items[i].StateImageIndex = 1;}
					}

				}
			}
		}

		public void loadData()
		{
			string line;
			System.IO.StreamReader reader = null;
			try
			{
				reader = System.IO.File.OpenText(datFile);
			}
			catch
			{
				// A missing or unreadable file is replaced by an empty one, so the first run
				// starts with an empty list.
				System.IO.StreamWriter writer = System.IO.File.CreateText(datFile);
				writer.Flush();
				writer.Close();
				// If CreateText failed above, that exception is not caught here and leaves
				// loadData and the constructor.
				reader = System.IO.File.OpenText(datFile);
			}
			while ((line = reader.ReadLine()) != null)
			{
				try
				{
					// Each line is "name}path}level", e.g. "notepad}C:\Windows\notepad.exe}3"; a
					// '}' inside a name or path shifts the fields. A line without a level is skipped.
					string[] data = line.Split('}');
					// The level is parsed before anything is added, so a line such as
					// "notepad}C:\n.exe}high" throws here and leaves no half-built item. Fields
					// after the third are ignored.
					int level = Convert.ToInt32(data.GetValue(2));
					// Items are appended to whatever lvPrio already holds, so calling loadData a
					// second time would list each entry twice.
					this.lvPrio.Items.Add(data.GetValue(0).ToString(),0);
					lvPrio.Items[lvPrio.Items.Count -1].SubItems.Add(data.GetValue(1).ToString());
					lvPrio.Items[lvPrio.Items.Count -1].ImageIndex = level;
				}
				catch{}
			}
			reader.Close();
		}

		/// <summary>
		/// Rewrites the whole file from the list; an item without a path column is saved with an
		/// empty path.
		/// </summary>
		public void writeData()
		{
			// CreateText truncates the file, so afterwards it holds exactly the current list, in
			// list order, in the name}path}level form that loadData reads.
			System.IO.StreamWriter wrt = System.IO.File.CreateText(datFile);
			string mk = "}";
			for (int i = 0; i < lvPrio.Items.Count;i++)
			{
				string filePath = lvPrio.Items[i].SubItems.Count > 1 ? lvPrio.Items[i].SubItems[1].Text : "";
				wrt.WriteLine(lvPrio.Items[i].Text+mk+filePath+mk+lvPrio.Items[i].ImageIndex.ToString());
			}
			wrt.Flush();
			wrt.Close();
		}

		public void delData(string name)
		{
			string line;
			ArrayList tempFile = new ArrayList();
			// Unlike loadData, this method does not handle a missing file; OpenText throws to the
			// caller.
			System.IO.StreamReader reader = System.IO.File.OpenText(datFile);
			Console.WriteLine("del: " + name);

			while ((line = reader.ReadLine()) != null)
			{
				
				try
				{
					string[] data = line.Split('}');
					// Keeps every line whose first field differs from the name, so all entries of
					// that name are dropped.
					if (data.GetValue(0).ToString() != name) tempFile.Add(line);
				}
				catch{}
				
			}
			reader.Close();
			// Only the file is rewritten and lvPrio is left as it is, so a later writeData puts
			// the list's own entries back into the file.
			System.IO.StreamWriter wrt = System.IO.File.CreateText(datFile);
			for (int i = 0; i < tempFile.Count;i++)
			{
				wrt.WriteLine(tempFile[i]);
			}
			wrt.Close();
		}

		private void butClose_Click_1(object sender, System.EventArgs e)
		{
			// Hidden rather than closed, so the list and its handlers stay alive for update().
			Visible = false;

		}

		private void butRemove_Click(object sender, System.EventArgs e)
		{
			try{
				// With no selection, SelectedItems[0] throws and the catch turns the click into a
				// no-op. A removal is saved at once.
				lvPrio.Items.RemoveAt(lvPrio.SelectedItems[0].Index);
				writeData();
				
			}
			catch{}
		}

		private void lvPrio_DragEnter(object sender, System.Windows.Forms.DragEventArgs e)
		{
			// Only string payloads of the program's own row drag are accepted; the drop handler
			// expects "}"-separated fields.
			if(e.Data.GetDataPresent(typeof(System.String)) && Form1.isDraging)
			{
				// Without an Effect other than None the drop is refused and lvPrio_DragDrop is not
				// raised. selMode is set to 2 here and set back to 0 in lvPrio_DragLeave.
				e.Effect = DragDropEffects.Move;
				this.lvPrio.BackColor = Color.LightSteelBlue;
				((lItem) Form1.di.Controls[0]).selMode = 2;
				Form1.di.Controls[0].Refresh();
			}
		}

		private void lvPrio_DragLeave(object sender, System.EventArgs e)
		{
			// Restores the designer background that DragEnter turned LightSteelBlue.
			this.lvPrio.BackColor = Color.FromArgb(250,250,250);
			if(Form1.isDraging)
			{
				((lItem) Form1.di.Controls[0]).selMode = 0;
				Form1.di.Controls[0].Refresh();
			}
		}

		private void lvPrio_DragDrop(object sender, System.Windows.Forms.DragEventArgs e)
		{
			// Example: the packet "x}notepad}C:\notepad.exe}3" adds notepad at Normal. A packet
			// level of 9 also arrives as Normal through intToPrio and is then stored as 3.
			string packet = (string)e.Data.GetData(System.Windows.Forms.DataFormats.StringFormat);
			string[] data = packet.Split('}');
			// Field 0 of the packet is not used; fields 1 to 3 are name, path and level. Text of
			// another form, dropped from another program, is not added.
			int level;
			if(data.Length > 3 && int.TryParse(data[3], out level))
				addItem(data.GetValue(1).ToString(), data.GetValue(2).ToString(),this.intToPrio(level));
			this.lvPrio.BackColor = Color.WhiteSmoke;
			Console.WriteLine("prio drag drop");

		}

		private void miSet0_Click(object sender, System.EventArgs e)
		{
			// Sets level 0 (RealTime). The popup hides this menu when nothing is selected, so
			// SelectedItems[0] exists here.
			lvPrio.Items[lvPrio.SelectedItems[0].Index].ImageIndex = 0;
			// The state is reset so that update() records the result of this new level.
			lvPrio.Items[lvPrio.SelectedItems[0].Index].StateImageIndex = 0;
			// update applies every entry, not just this one. It runs before writeData so that any
			// level it changes, such as the level held for this program's own entry, is the one
			// saved.
			this.update();
			this.writeData();
		}

		private void miSet1_Click(object sender, System.EventArgs e)
		{
			// Same steps as miSet0_Click with level 1, which intToPrio maps to High.
			lvPrio.Items[lvPrio.SelectedItems[0].Index].ImageIndex = 1;
			lvPrio.Items[lvPrio.SelectedItems[0].Index].StateImageIndex = 0;
			this.update();
			this.writeData();
		}

		private void miSet2_Click(object sender, System.EventArgs e)
		{
			// Same steps as miSet0_Click with level 2, which intToPrio maps to AboveNormal.
			lvPrio.Items[lvPrio.SelectedItems[0].Index].ImageIndex = 2;
			lvPrio.Items[lvPrio.SelectedItems[0].Index].StateImageIndex = 0;
			this.update();
			this.writeData();
		}

		private void miSet3_Click(object sender, System.EventArgs e)
		{
			// Same steps as miSet0_Click with level 3, which intToPrio maps to Normal.
			lvPrio.Items[lvPrio.SelectedItems[0].Index].ImageIndex = 3;
			lvPrio.Items[lvPrio.SelectedItems[0].Index].StateImageIndex = 0;
			this.update();
			this.writeData();
		}

		private void miSet4_Click(object sender, System.EventArgs e)
		{
			// Same steps as miSet0_Click with level 4, which intToPrio maps to BelowNormal.
			lvPrio.Items[lvPrio.SelectedItems[0].Index].ImageIndex = 4;
			lvPrio.Items[lvPrio.SelectedItems[0].Index].StateImageIndex = 0;
			this.update();
			this.writeData();
		}

		private void miSet5_Click(object sender, System.EventArgs e)
		{
			// Same steps as miSet0_Click with level 5, which intToPrio maps to Idle.
			lvPrio.Items[lvPrio.SelectedItems[0].Index].ImageIndex = 5;
			lvPrio.Items[lvPrio.SelectedItems[0].Index].StateImageIndex = 0;
			this.update();
			this.writeData();
		}

		private void contextMenu1_Popup(object sender, System.EventArgs e)
		{
			try
			{
				// Shown first so that a menu hidden at an earlier popup with no selection appears
				// again.
				this.menuItem2.Visible = true;
				// With no selection, SelectedItems[0] throws and the catch hides "Set Priority",
				// so the miSet handlers only run with an item selected.
				this.miPrcName.Text = "<" + lvPrio.Items[lvPrio.SelectedItems[0].Index].Text;
			}
			catch
			{
				this.menuItem2.Visible = false;
				this.miPrcName.Text = "<Nothing Selected";
			}
		}

		private void lvPrio_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			
		}

		private void butRemoveAll_Click(object sender, System.EventArgs e)
		{
			// Clearing and then saving leaves an empty file, and nothing asks for confirmation
			// first.
			this.lvPrio.Items.Clear();
			this.writeData();
		}
	

	}
  
}
