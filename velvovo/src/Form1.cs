/*
 * Main window that keeps a cPrcList of processes and one row control per process in pnlList. The
 * constructor first settles the trial from the firstStart and sn registry values, then builds the
 * controls and runs one data poll. Every second, timerData updates the list and adds or removes
 * rows at the bottom until their count matches. Every 50 ms, timerDisplay smooths each entry and
 * refills its row, and it closes the window once bClose is set. Neither timer does anything while
 * isDraging is set.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Diagnostics;
using System.ComponentModel;
using System.Windows.Forms;
using Microsoft.Win32;
using io_systemCore;

namespace velvovo
{
	/// <summary>
	/// Main window: the live process list, the CPU graph and the main menu.
	/// </summary>
	public class Form1 : System.Windows.Forms.Form
	{
		/// <summary>
		/// The static images load when the class is first used; a missing file under ui/default
		/// makes that type initialisation fail.
		/// </summary>
		private static string uiPath = Application.StartupPath + "/ui/default/";

		public static Image imgPrio0 = Image.FromFile(uiPath + "cpuPrio_0.BMP");
		public static Image imgPrio1 = Image.FromFile(uiPath + "cpuPrio_1.BMP");
		public static Image imgPrio2 = Image.FromFile(uiPath + "cpuPrio_2.BMP");
		public static Image imgPrio3 = Image.FromFile(uiPath + "cpuPrio_3.BMP");
		public static Image imgPrio4 = Image.FromFile(uiPath + "cpuPrio_4.BMP");
		public static Image imgPrio5 = Image.FromFile(uiPath + "cpuPrio_5.BMP");
		public static Image imgIListBkg0 = Image.FromFile(uiPath + "iListBkg0.BMP");
		public static Image imgIListBkg1 = Image.FromFile(uiPath + "iListBkg1.BMP");
		public static Image imgIListBkg2 = Image.FromFile(uiPath + "iListBkg2.BMP");
		public static Image imgIconNa = Image.FromFile(uiPath + "iconNa.PNG");
		public static Image imgItemCpuMemBkg = Image.FromFile(uiPath + "itemCpuMemBkg.BMP");
		public static Brush brushItemCpuMem = new SolidBrush(Color.LightSteelBlue);

		// Created after imgPrio0..5, which its constructor copies; formPrio needs it in turn.
		public static ioMenuIconProvider iconProvider = new ioMenuIconProvider(uiPath + "menu/");

		/// <summary>
		/// The managers and the log are single shared windows: the menu clicks show them and never
		/// create new ones.
		/// </summary>
		public static formBlack fBlack = new formBlack();
		public static formPrio fPrio = new formPrio();
		public static fLog log = new fLog();
		public static dragItem di;
		public static bool isDraging;
		public static int selectedID = -1;
		/// <summary>
		/// Refreshed from list.memMax on each data poll.
		/// </summary>
		public static double prcMemMax;
		public static double idleTimeAdd;

		public static bool expired;
		public static bool bClose;
		/// <summary>
		/// Holds firstStart, as yyyy-MM-dd, and sn; CreateSubKey also opens the key when it already
		/// exists.
		/// </summary>
		public static RegistryKey rgTsfs = Registry.CurrentUser.CreateSubKey(@"Software\velvovo");

		private static ioCoreLink core = new ioCoreLink();
		/// <summary>
		/// Set when the class loads; it is the base of getIdle.
		/// </summary>
		private static DateTime startTime = DateTime.Now;

		private cPrcList list;
		/// <summary>
		/// rows[i] shows list[i], and after each data poll both have the same length.
		/// </summary>
		private ArrayList rows = new ArrayList();
		private serial fSerial = new serial();

		private System.Windows.Forms.MainMenu mainMenu1;
		private System.Windows.Forms.MenuItem miFile;
		private System.Windows.Forms.MenuItem miSerial;
		private System.Windows.Forms.MenuItem miExit;
		private System.Windows.Forms.MenuItem miTools;
		private System.Windows.Forms.MenuItem miBlacklist;
		private System.Windows.Forms.MenuItem miPrio;
		private System.Windows.Forms.MenuItem miLog;
		private velvovo.cArea cArea1;
		private velvovo.cTabelView tvList;
		private System.Windows.Forms.Label lPrio;
		private System.Windows.Forms.Label lName;
		private System.Windows.Forms.Label lID;
		private System.Windows.Forms.Label lCPU;
		private System.Windows.Forms.Label lMEM;
		private System.Windows.Forms.Label lFile;
		private System.Windows.Forms.Panel pnlList;
		private System.Windows.Forms.Timer timerData;
		private System.Windows.Forms.Timer timerDisplay;
		private System.ComponentModel.IContainer components;

		public Form1()
		{
			// Without a serial that chkSerial accepts, this is a trial of 30 days from the first start.
			string firstStart = (string)rgTsfs.GetValue("firstStart", DateTime.Today.ToString("yyyy-MM-dd"));
			rgTsfs.SetValue("firstStart", firstStart);
			// A serial that chkSerial accepts outweighs the date, and a missing sn converts to an
			// empty string. For example, a start 31 days ago gives 31 > 30 and expires, while 30
			// days ago does not.
			expired = !fSerial.chkSerial(Convert.ToString(rgTsfs.GetValue("sn")))
				&& (DateTime.Today - DateTime.ParseExact(firstStart, "yyyy-MM-dd", null)).TotalDays > 30;
			// An expired trial asks for a serial first; cancelling it sets bClose.
			if(expired)
			{
				// ShowDialog blocks the constructor until the serial form closes, before
				// InitializeComponent has run.
				fSerial.ShowDialog();
			}

			InitializeComponent();

			new ioMenuItems(this.mainMenu1, iconProvider.mainIcons);

			// Under Mono, reading the name of a process that has just ended throws; the list is read again.
			try{list = new cPrcList();}
			catch{list = new cPrcList();}
			// One poll now, so rows exist before the first timer tick.
			timerData_Tick(this, EventArgs.Empty);
		}

		[STAThread]
		static void Main()
		{
			Application.Run(new Form1());
		}

		/// <summary>
		/// Idle CPU time since the start, in ms: the time of all processors less what the processes used.
		/// </summary>
		public static double getIdle()
		{
			// For example, 10 s after start on 4 processors gives 40000 ms of processor time, from
			// which getCpuIdle's figure is taken away.
			return (DateTime.Now - startTime).TotalMilliseconds * Environment.ProcessorCount - core.getCpuIdle(idleTimeAdd);
		}

		public static void killProcess(int id)
		{
			// Any failure, such as an id no longer in use, is swallowed.
			try{Process.GetProcessById(id).Kill();}catch{}
		}

		public static void setPrio(int id, ProcessPriorityClass prio)
		{
			try{Process.GetProcessById(id).PriorityClass = prio;}catch{}
		}

		public static void reviveProcces(int id)
		{
			try
			{
				// Each thread's windows are enumerated and passed to restoreWindow; the first
				// failure ends the loop silently.
				foreach(ProcessThread t in Process.GetProcessById(id).Threads)
				{
					lItem.NativeWIN32.EnumThreadWindows(t.Id, new lItem.NativeWIN32.EnumThreadProc(restoreWindow), IntPtr.Zero);
				}
			}
			catch{}
		}

		private static bool restoreWindow(IntPtr hwnd, IntPtr lParam)
		{
			// WM_SYSCOMMAND, SC_RESTORE
			lItem.NativeWIN32.SendMessage(hwnd, 0x0112, 0xF120, 0);
			// Returning true keeps the enumeration going to the thread's next window.
			return true;
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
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
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.mainMenu1 = new System.Windows.Forms.MainMenu(this.components);
			this.miFile = new System.Windows.Forms.MenuItem();
			this.miSerial = new System.Windows.Forms.MenuItem();
			this.miExit = new System.Windows.Forms.MenuItem();
			this.miTools = new System.Windows.Forms.MenuItem();
			this.miBlacklist = new System.Windows.Forms.MenuItem();
			this.miPrio = new System.Windows.Forms.MenuItem();
			this.miLog = new System.Windows.Forms.MenuItem();
			this.cArea1 = new velvovo.cArea();
			this.tvList = new velvovo.cTabelView();
			this.lPrio = new System.Windows.Forms.Label();
			this.lName = new System.Windows.Forms.Label();
			this.lID = new System.Windows.Forms.Label();
			this.lCPU = new System.Windows.Forms.Label();
			this.lMEM = new System.Windows.Forms.Label();
			this.lFile = new System.Windows.Forms.Label();
			this.pnlList = new System.Windows.Forms.Panel();
			this.timerData = new System.Windows.Forms.Timer(this.components);
			this.timerDisplay = new System.Windows.Forms.Timer(this.components);
			this.SuspendLayout();
			// 
			// mainMenu1
			// 
			this.mainMenu1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					  this.miFile,
																					  this.miTools});
			// 
			// miFile
			// 
			this.miFile.Index = 0;
			this.miFile.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																				   this.miSerial,
																				   this.miExit});
			this.miFile.Text = "$00File";
			// 
			// miSerial
			// 
			this.miSerial.Index = 0;
			this.miSerial.Text = "$05serial";
			this.miSerial.Click += new System.EventHandler(this.miSerial_Click);
			// 
			// miExit
			// 
			this.miExit.Index = 1;
			this.miExit.Text = "$06exit";
			this.miExit.Click += new System.EventHandler(this.miExit_Click);
			// 
			// miTools
			// 
			this.miTools.Index = 1;
			this.miTools.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					this.miBlacklist,
																					this.miPrio,
																					this.miLog});
			this.miTools.Text = "$10Tools";
			// 
			// miBlacklist
			// 
			this.miBlacklist.Index = 0;
			this.miBlacklist.Text = "$11blacklist";
			this.miBlacklist.Click += new System.EventHandler(this.miBlacklist_Click);
			// 
			// miPrio
			// 
			this.miPrio.Index = 1;
			this.miPrio.Text = "$12priority manager";
			this.miPrio.Click += new System.EventHandler(this.miPrio_Click);
			// 
			// miLog
			// 
			this.miLog.Index = 2;
			this.miLog.Text = "$13log";
			this.miLog.Click += new System.EventHandler(this.miLog_Click);
			// 
			// cArea1
			// 
			this.cArea1.Location = new System.Drawing.Point(4, 4);
			this.cArea1.Name = "cArea1";
			this.cArea1.Tag = "0";
			// 
			// tvList
			// 
			this.tvList.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.tvList.Location = new System.Drawing.Point(0, 172);
			this.tvList.Name = "tvList";
			this.tvList.Size = new System.Drawing.Size(800, 18);
			this.tvList.Tag = "processes";
			// 
			// lPrio
			// 
			this.lPrio.Location = new System.Drawing.Point(0, 190);
			this.lPrio.Name = "lPrio";
			this.lPrio.Size = new System.Drawing.Size(20, 14);
			this.lPrio.Tag = velvovo.prcListSorting.prio;
			this.lPrio.Text = "prio";
			this.lPrio.Click += new System.EventHandler(this.lSort_Click);
			// 
			// lName
			// 
			this.lName.Location = new System.Drawing.Point(20, 190);
			this.lName.Name = "lName";
			this.lName.Size = new System.Drawing.Size(60, 14);
			this.lName.Tag = velvovo.prcListSorting.name;
			this.lName.Text = "name";
			this.lName.Click += new System.EventHandler(this.lSort_Click);
			// 
			// lID
			// 
			this.lID.Location = new System.Drawing.Point(80, 190);
			this.lID.Name = "lID";
			this.lID.Size = new System.Drawing.Size(60, 14);
			this.lID.Tag = velvovo.prcListSorting.id;
			this.lID.Text = "id";
			this.lID.Click += new System.EventHandler(this.lSort_Click);
			// 
			// lCPU
			// 
			this.lCPU.Location = new System.Drawing.Point(140, 190);
			this.lCPU.Name = "lCPU";
			this.lCPU.Size = new System.Drawing.Size(110, 14);
			this.lCPU.Tag = velvovo.prcListSorting.cpu;
			this.lCPU.Text = "cpu";
			this.lCPU.Click += new System.EventHandler(this.lSort_Click);
			// 
			// lMEM
			// 
			this.lMEM.Location = new System.Drawing.Point(250, 190);
			this.lMEM.Name = "lMEM";
			this.lMEM.Size = new System.Drawing.Size(110, 14);
			this.lMEM.Tag = velvovo.prcListSorting.mem;
			this.lMEM.Text = "mem";
			this.lMEM.Click += new System.EventHandler(this.lSort_Click);
			// 
			// lFile
			// 
			this.lFile.Location = new System.Drawing.Point(360, 190);
			this.lFile.Name = "lFile";
			this.lFile.Size = new System.Drawing.Size(200, 14);
			this.lFile.Tag = velvovo.prcListSorting.file;
			this.lFile.Text = "file";
			this.lFile.Click += new System.EventHandler(this.lSort_Click);
			// 
			// pnlList
			// 
			this.pnlList.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.pnlList.AutoScroll = true;
			this.pnlList.Location = new System.Drawing.Point(0, 204);
			this.pnlList.Name = "pnlList";
			this.pnlList.Size = new System.Drawing.Size(800, 356);
			// 
			// timerData
			// 
			this.timerData.Enabled = true;
			this.timerData.Interval = 1000;
			this.timerData.Tick += new System.EventHandler(this.timerData_Tick);
			// 
			// timerDisplay
			// 
			this.timerDisplay.Enabled = true;
			this.timerDisplay.Interval = 50;
			this.timerDisplay.Tick += new System.EventHandler(this.timerDisplay_Tick);
			// 
			// Form1
			// 
			this.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(250)), ((System.Byte)(250)), ((System.Byte)(250)));
			this.ClientSize = new System.Drawing.Size(800, 560);
			this.Controls.Add(this.cArea1);
			this.Controls.Add(this.tvList);
			this.Controls.Add(this.lPrio);
			this.Controls.Add(this.lName);
			this.Controls.Add(this.lID);
			this.Controls.Add(this.lCPU);
			this.Controls.Add(this.lMEM);
			this.Controls.Add(this.lFile);
			this.Controls.Add(this.pnlList);
			this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.Menu = this.mainMenu1;
			this.Name = "Form1";
			this.Text = "velvovo";
			this.ResumeLayout(false);

		}
		#endregion

		private void timerData_Tick(object sender, System.EventArgs e)
		{
			// While a row is being dragged, the list and the rows stay as they are.
			if(isDraging) return;

			// A failed update is ignored, and the rows are still matched to list.Count.
			try{list.update();}catch{}
			prcMemMax = list.memMax;

			// one row per process, 20 px apart
			while(rows.Count < list.Count)
			{
				lItem row = new lItem();
				row.prcTitle = "";
				// The panel's scroll offset is zero or negative, and adding it places the new row
				// in the scrolled content. For example, the 6th row with the panel scrolled 40 px
				// goes to y = 5*20 - 40 = 60.
				row.Location = new Point(0, rows.Count * 20 + pnlList.AutoScrollPosition.Y);
				fillRow(row, rows.Count);
				rows.Add(row);
				pnlList.Controls.Add(row);
			}
			while(rows.Count > list.Count)
			{
				((lItem)rows[rows.Count - 1]).Dispose();
				rows.RemoveAt(rows.Count - 1);
			}
		}

		private void timerDisplay_Tick(object sender, System.EventArgs e)
		{
			// A bClose set during construction, by a cancelled serial, takes effect at the first
			// display tick once the window runs.
			if(bClose)
			{
				Close();
				return;
			}
			if(isDraging) return;

			for(int i = 0; i < list.Count; i++)
			{
				// Entries and rows are paired by index, so this relies on the data tick having
				// resized rows to list.Count.
				list.recalcSmooth(i, ((cPrcItem)list[i]).id);
				fillRow((lItem)rows[i], i);
			}
		}

		private void fillRow(lItem row, int i)
		{
			cPrcItem item = (cPrcItem)list[i];
			row.prcID = item.id;
			row.prcName = item.name;
			row.prcFile = item.file;
			row.prcHwnd = item.hwnd;
			row.prcPrio = item.prio;
			row.prcMEM = item.smtMEM;
			// smtCPU is in ms of one data interval, across all processors
			row.prcCPU = (int)(item.smtCPU * 100 / (timerData.Interval * Environment.ProcessorCount));
			row.update();
		}

		private void lSort_Click(object sender, System.EventArgs e)
		{
			// Each caption's Tag holds its prcListSorting value, set in InitializeComponent. The
			// new order shows at the next display tick, since rows follow the list by index.
			list.sortOrder = (prcListSorting)((Label)sender).Tag;
			list.sort();
		}

		private void miSerial_Click(object sender, System.EventArgs e)
		{
			fSerial.Show();
		}

		private void miExit_Click(object sender, System.EventArgs e)
		{
			Close();
		}

		private void miBlacklist_Click(object sender, System.EventArgs e)
		{
			fBlack.Show();
		}

		private void miPrio_Click(object sender, System.EventArgs e)
		{
			fPrio.Show();
		}

		private void miLog_Click(object sender, System.EventArgs e)
		{
			log.Show();
		}
	}
}
