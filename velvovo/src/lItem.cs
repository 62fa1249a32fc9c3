/*
 * Draws one row of a process list and lets the user act on that process. The owner fills the
 * public prc fields and calls update repeatedly. update keeps cached copies of priority, CPU,
 * memory and id, so it redraws the priority icon and the CPU/memory bar only after a change, and
 * it calls updateInit for each new id to load title, description and shell icon. Painting draws
 * the background chosen by selMode, then the icons and text columns. Mouse handlers switch
 * selMode, share the selected id through Form1.selectedID and start a drag; menu handlers pass id,
 * name, path or priority to Form1.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Diagnostics;
using System.Drawing.Drawing2D;

namespace velvovo
{
	/// <summary>
	/// Zusammenfassung für lItem.
	/// </summary>
	public class lItem : System.Windows.Forms.UserControl
	{
		/// <summary> 
		/// Erforderliche Designervariable.
		/// </summary>
		private System.ComponentModel.IContainer components;
		/// <summary>
		/// Process id of the row; draw gives ids below 6 the placeholder icon.
		/// </summary>
		public int prcID;
		public int prcIDOld = -1; // no process yet, so the first update loads the row even for id 0
		/// <summary>
		/// Window handle that updateInit hands to GetWindowText to fill prcTitle.
		/// </summary>
		public IntPtr prcHwnd;
		public string prcName;
		public string prcTitle;
		/// <summary>
		/// Executable path; the literal text "Access denied" makes updateInit skip the version and
		/// icon lookup.
		/// </summary>
		public string prcFile;
		public string prcDesc;
		public System.Diagnostics.ProcessPriorityClass prcPrio;
		/// <summary>
		/// Starts as enum value 0, which matches none of the named priority classes, so the first
		/// update with a real priority always runs the icon block.
		/// </summary>
		private System.Diagnostics.ProcessPriorityClass prcPrio_old;
		private System.Drawing.Image imgPrio;
		private System.Drawing.Icon imgIcon;
		private System.Windows.Forms.PictureBox pbBarCPU;
		/// <summary>
		/// CPU percent; update clamps it to at most 100 and uses it directly as the bar width in
		/// pixels.
		/// </summary>
		public int prcCPU;
		/// <summary>
		/// The _old values are what the bar was last drawn with; update redraws only when one
		/// differs.
		/// </summary>
		public int prcCPU_old;
		public double prcMEM; // Bytes
		public double prcMem_old;
		/// <summary>
		/// Copy of Form1.prcMemMax from the last bar draw, so a change of the shared maximum
		/// rescales this row's memory bar.
		/// </summary>
		private double prcMemMax;
		private System.Windows.Forms.ContextMenu contextMenu1;
		private System.Windows.Forms.MenuItem mi_kill;
		private System.Windows.Forms.MenuItem menuItem2;
		private System.Windows.Forms.MenuItem miSet0;
		private System.Windows.Forms.MenuItem miSet1;
		private System.Windows.Forms.MenuItem miSet2;
		private System.Windows.Forms.MenuItem miSet3;
		private System.Windows.Forms.MenuItem miSet4;
		private System.Windows.Forms.MenuItem menuItem3;
		private System.Windows.Forms.MenuItem miPrcName;
		private System.Windows.Forms.MenuItem mi_killNblack;
		private System.Windows.Forms.MenuItem menuItem1;
		private System.Windows.Forms.MenuItem miRevive;
		
		System.Drawing.SolidBrush brushTxt = new SolidBrush(Color.Black);
		System.Drawing.SolidBrush brushTxtI = new SolidBrush(Color.FromArgb(100,100,100));
		




		private System.Drawing.Font font=    new Font("Arial", 5);
		private System.Windows.Forms.MenuItem menuItem5;
		private System.Windows.Forms.MenuItem miAddPrio;
		private System.Windows.Forms.MenuItem menuItem4;
		private System.Windows.Forms.MenuItem miDetails;
		private System.Windows.Forms.ImageList ilCtxItem;
		private System.Windows.Forms.MenuItem miSet5;
		/// <summary>
		/// Bitmap shown in pbBarCPU; update disposes it only when it builds the next one.
		/// </summary>
		private System.Drawing.Bitmap bmp;
		
		private string filename;

		private IntPtr hImgSmall; //the handle to the system image list
		private IntPtr hImgLarge;
		/// <summary>
		/// Filled by SHGetFileInfo in updateInit; its hIcon is wrapped into imgIcon.
		/// </summary>
		private SHFILEINFO shinfo = new SHFILEINFO();
		private int nIndex;

		private System.Drawing.Font font1=   new Font("Segoe UI", 8);
		private System.Drawing.Font font1b= new Font("Segoe UI", 8, FontStyle.Bold);
		private System.Drawing.Font font1s=  new Font("Segoe UI", 7);
		private System.Drawing.Font font1bs= new Font("Segoe UI", 7, FontStyle.Bold);
		private System.Drawing.SolidBrush brushTxt1= new SolidBrush(Color.DarkBlue);
		private System.Drawing.SolidBrush brushTxt1s= new SolidBrush(Color.FromArgb(85, 85, 85));
		/// <summary>
		/// Text of the name column: the process name, swapped for the window title while the mouse
		/// is over the row.
		/// </summary>
		private string label1;


		/// <summary>
		/// 0 normal, 1 mouse over, 2 selected; draw treats 3 like 2.
		/// </summary>
		public int selMode; // normal
		public Point mouseLoc;
		/// <summary>
		/// Set by a press and cleared on release, on leave or when a drag starts; MouseMove tests
		/// for a drag only while it is true.
		/// </summary>
		public bool mouseDown;
		public bool drag;


		///<summary>
		/// aktualisieren
		///</summary>
		public void update()
		{
			

			
			// A selected row whose id no longer matches Form1.selectedID, for example after
			// another row's click, drops back to normal.
			if(selMode == 2 && Form1.selectedID != prcID)
			{selMode = 0;this.Refresh();}
			

			// Runs only on a change; each of the six if/else pairs checks its own item and
			// unchecks it otherwise, so exactly one radio item stays checked when prcPrio is one
			// of the six classes.
			if(prcPrio != prcPrio_old)
			{
				if(prcPrio == ProcessPriorityClass.RealTime) 
				{
					imgPrio = Form1.imgPrio0;
					miSet0.Checked = true;
				}
				else
				{
					miSet0.Checked = false;
				}

				if(prcPrio == ProcessPriorityClass.High) 
				{
					imgPrio = Form1.imgPrio1;
					miSet1.Checked = true;
				}
				else
				{
					miSet1.Checked = false;
				}

				if(prcPrio == ProcessPriorityClass.AboveNormal) 
				{
					imgPrio = Form1.imgPrio2;
					miSet2.Checked = true;
				}
				else
				{
					miSet2.Checked = false;
				}

				if(prcPrio == ProcessPriorityClass.Normal) 
				{
					imgPrio = Form1.imgPrio3;
					miSet3.Checked = true;
				}
				else
				{
					miSet3.Checked = false;
				}

				if(prcPrio == ProcessPriorityClass.BelowNormal) 
				{imgPrio = Form1.imgPrio4;
					miSet4.Checked = true;
				}
				else
				{
					miSet4.Checked = false;
				}

				if(prcPrio == ProcessPriorityClass.Idle) 
				{
					imgPrio = Form1.imgPrio5;
					miSet5.Checked = true;
				}
				else
				{
					miSet5.Checked = false;
				}
 
				prcPrio_old = prcPrio;

				this.Refresh();
			}
			// Clamped before the change test below, so a reading of 130 is stored and compared as
			// 100.
			if(prcCPU > 100){prcCPU=100;}
			// A new id means the control now shows another process, so title, description and icon
			// are reloaded.
			if(!prcID.Equals(prcIDOld))
			{
				prcIDOld = prcID;
				updateInit();
			}


			/// resize the gfx bar
			/// 
			if(prcCPU != prcCPU_old || prcMEM != prcMem_old || Form1.prcMemMax != prcMemMax)
			{

				// Stored before drawing, so later calls skip this block until one of the values
				// changes.
				prcCPU_old = prcCPU;
				prcMem_old = prcMEM;
				prcMemMax = Form1.prcMemMax;

				if(bmp != null){bmp.Dispose();}
				// Each redraw starts from a fresh copy of the shared background, so longer bars
				// from earlier draws vanish.
				bmp = new Bitmap(Form1.imgItemCpuMemBkg);

				Graphics tG = Graphics.FromImage(bmp);
				tG.TextRenderingHint = System.Drawing.Text.TextRenderingHint.ClearTypeGridFit;

				// CPU bar
				tG.FillRectangle(Form1.brushItemCpuMem,0,0,prcCPU,10);
				// The memory bar starts at x=110 and is the process share of Form1.prcMemMax in
				// percent; e.g. 50,000,000 of 200,000,000 bytes gives 25 pixels.
				tG.FillRectangle(Form1.brushItemCpuMem,110,0,(int)(((prcMEM/Form1.prcMemMax)*100)),10);
				// A zero reading is written with the grey brush, any other with black.
				if(prcCPU == 0)
				{
					tG.DrawString(prcCPU + " % ",font,brushTxtI,45,0);
				} 
				else
				{
					tG.DrawString(prcCPU + " % ",font,brushTxt,45,0);
				}

				// MEM bar
				tG.DrawString(Math.Round(prcMEM/1000000,2) + " MB ",font,brushTxt,135,0);


				// The picture box keeps using bmp, so only the Graphics is disposed here.
				pbBarCPU.Image = bmp;
				tG.Dispose();
			}




			
		}

		///<summary>
		/// first init
		///</summary>
		public void updateInit()
		{
			// Any exception from the window text call leaves prcTitle unchanged.
			try
			{
			NativeWIN32.STRINGBUFFER buf; 
			NativeWIN32.GetWindowText(prcHwnd, out buf, 256); 
			prcTitle = buf.szText;
			}
			catch{}
			

			// The row starts showing the process name; MouseEnter swaps in the title.
			label1 = prcName;
			if(prcName == "io_on05"){prcTitle = "orangeNettrace 2005";}
			if(prcName == "io_oc05"){prcTitle = "orangeClip 2005";}
			if(prcName == "io_ot05"){prcTitle = "orangeTask 2005";}
			if(prcName == "io_sc05"){prcTitle = "orangeCalc 2005";}
			// The else chain colours the title: red for velvovo, dark blue when a window title
			// exists, grey otherwise. prcTitle must not be null here, or Length throws.
			if(prcName == "velvovo"){prcTitle = "orangeProcesstrace 2005";brushTxt1.Color=(Color.Red);} else  //this
			if(prcTitle.Length > 0){brushTxt1.Color=(Color.DarkBlue);} else     //has
			{brushTxt1.Color=Color.FromArgb(85, 85, 85);}

			// For the placeholder path text, prcDesc and imgIcon keep their previous values.
			if(prcFile != "Access denied")
			{
				try
				{
					FileVersionInfo versionInfo = FileVersionInfo.GetVersionInfo(prcFile);
					prcDesc = versionInfo.FileDescription;
					
			
					
					// With SHGFI_ICON and SHGFI_SMALLICON the shell writes a small icon handle
					// into shinfo.hIcon.
					hImgSmall = Win32.SHGetFileInfo(prcFile, 0, ref shinfo, (uint)Marshal.SizeOf(shinfo), Win32.SHGFI_SMALLICON|Win32.SHGFI_ICON);
					
					imgIcon = Icon.FromHandle(shinfo.hIcon);

					// A null description throws on Length and lands in the catch, which also
					// clears the icon; a one-character description becomes a padded N/A.
					if(prcDesc.Length < 2){prcDesc = "N/A               ";}
				}
				catch{
						imgIcon = null;
						prcDesc = "N/A";
					 }
			}

			// draw shows filename, so the path column changes only when updateInit runs.
			filename = prcFile;

			this.Refresh();
		}



		private void lItem_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			draw(e.Graphics);
		}

		///<summary>
		/// draw item
		///</summary>
		private void draw(Graphics g)
		{
			g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.ClearTypeGridFit;
			g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;


			// selMode 2 and 3 share the selected image; any value outside 0 to 3 draws no
			// background.
			if(selMode == 0)
			{
				g.DrawImageUnscaled(Form1.imgIListBkg0,0,0);
			}
			else if(selMode == 1)
			{
				g.DrawImageUnscaled(Form1.imgIListBkg1,0,0);
			}
			else if(selMode == 2)
			{
				g.DrawImageUnscaled(Form1.imgIListBkg2,0,0);
			}
			else if(selMode == 3)
			{
				g.DrawImageUnscaled(Form1.imgIListBkg2,0,0);
			}

			// Ids 0 to 5 get the placeholder icon; for others a failing DrawIcon, such as with a
			// null icon, falls back to the placeholder in the catch.
			if(prcID < 6)
			{
				g.DrawImage(Form1.imgIconNa,new Rectangle(0,0,16,16));
			} 
			else
			{
				try
				{
					if(imgIcon != null || prcID > 5)
					{
						g.DrawIcon(imgIcon,new Rectangle(0,0,16,16));
					}
					else
					{
						g.DrawImage(Form1.imgIconNa,new Rectangle(0,0,16,16));
					}
				} catch {g.DrawImage(Form1.imgIconNa,new Rectangle(0,0,16,16));}
			}

			// imgPrio is set only in update, so it must run before the first paint.
			g.DrawImage(imgPrio,6,6,14,14);


			// Highlighted rows darken the title colour by 40 per channel, floored at 0; e.g.
			// DarkBlue (0,0,139) becomes (0,0,99) and Red becomes (215,0,0).
			if(selMode == 1 || selMode == 2 || selMode == 3)
			{
				// The clone holds the undarkened colour so brushTxt1 is restored after drawing;
				// without it every repaint would darken the colour another 40.
				SolidBrush txtloc = (SolidBrush)brushTxt1.Clone();
				int tr = brushTxt1.Color.R -40;
				int tg = brushTxt1.Color.G -40;
				int tb = brushTxt1.Color.B -40;
				if(tr < 0){tr=0;}
				if(tg < 0){tg=0;}
				if(tb < 0){tb=0;}
				brushTxt1.Color = Color.FromArgb(tr,tg,tb);


				// Name and id start at x=20, description and lower-cased path at x=360; first
				// lines at y=0, second lines at y=10.
				g.DrawString(label1,font1b,brushTxt1,20,0);
				g.DrawString(prcID.ToString(),font1bs,brushTxt1s,20,10);

				g.DrawString(prcDesc,font1b,brushTxt1,360,0);
				g.DrawString(filename.ToLower(),font1bs,brushTxt1s,360,10);



				brushTxt1 = (SolidBrush)txtloc.Clone();
				txtloc.Dispose();
			}
			else
			{
				g.DrawString(label1,font1,brushTxt1,20,0);
				g.DrawString(prcID.ToString(),font1s,brushTxt1s,20,10);

				g.DrawString(prcDesc,font1,brushTxt1,360,0);
				g.DrawString(filename.ToLower(),font1s,brushTxt1s,360,10);
			}

		}

		#region user stuff
		/// <summary>
		/// components owns the ilCtxItem image list, so disposing it releases that too.
		/// </summary>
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

		#region Vom Komponenten-Designer generierter Code
		/// <summary> 
		/// Erforderliche Methode für die Designerunterstützung. 
		/// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(lItem));
			this.pbBarCPU = new System.Windows.Forms.PictureBox();
			this.contextMenu1 = new System.Windows.Forms.ContextMenu();
			this.miPrcName = new System.Windows.Forms.MenuItem();
			this.menuItem5 = new System.Windows.Forms.MenuItem();
			this.miRevive = new System.Windows.Forms.MenuItem();
			this.menuItem3 = new System.Windows.Forms.MenuItem();
			this.mi_kill = new System.Windows.Forms.MenuItem();
			this.mi_killNblack = new System.Windows.Forms.MenuItem();
			this.menuItem1 = new System.Windows.Forms.MenuItem();
			this.menuItem2 = new System.Windows.Forms.MenuItem();
			this.miSet0 = new System.Windows.Forms.MenuItem();
			this.miSet1 = new System.Windows.Forms.MenuItem();
			this.miSet2 = new System.Windows.Forms.MenuItem();
			this.miSet3 = new System.Windows.Forms.MenuItem();
			this.miSet4 = new System.Windows.Forms.MenuItem();
			this.miSet5 = new System.Windows.Forms.MenuItem();
			this.miAddPrio = new System.Windows.Forms.MenuItem();
			this.menuItem4 = new System.Windows.Forms.MenuItem();
			this.miDetails = new System.Windows.Forms.MenuItem();
			this.ilCtxItem = new System.Windows.Forms.ImageList(this.components);
			this.SuspendLayout();
			// 
			// pbBarCPU
			// 
			this.pbBarCPU.Image = ((System.Drawing.Image)(resources.GetObject("pbBarCPU.Image")));
			this.pbBarCPU.Location = new System.Drawing.Point(140, 5);
			this.pbBarCPU.Name = "pbBarCPU";
			this.pbBarCPU.Size = new System.Drawing.Size(210, 10);
			this.pbBarCPU.TabIndex = 2;
			this.pbBarCPU.TabStop = false;
			this.pbBarCPU.Click += new System.EventHandler(this.lItem_Click);
			this.pbBarCPU.MouseEnter += new System.EventHandler(this.lItem_MouseEnter);
			this.pbBarCPU.DoubleClick += new System.EventHandler(this.lItem_DoubleClick);
			this.pbBarCPU.MouseMove += new System.Windows.Forms.MouseEventHandler(this.lItem_MouseMove);
			this.pbBarCPU.MouseLeave += new System.EventHandler(this.lItem_MouseLeave);
			this.pbBarCPU.MouseDown += new System.Windows.Forms.MouseEventHandler(this.lItem_MouseDown);
			// 
			// contextMenu1
			// 
			this.contextMenu1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.miPrcName,
            this.menuItem5,
            this.miRevive,
            this.menuItem3,
            this.mi_kill,
            this.mi_killNblack,
            this.menuItem1,
            this.menuItem2,
            this.miAddPrio,
            this.menuItem4,
            this.miDetails});
			this.contextMenu1.Popup += new System.EventHandler(this.contextMenu1_Popup);
			// 
			// miPrcName
			// 
			this.miPrcName.DefaultItem = true;
			this.miPrcName.Enabled = false;
			this.miPrcName.Index = 0;
			this.miPrcName.Text = "name";
			// 
			// menuItem5
			// 
			this.menuItem5.Index = 1;
			this.menuItem5.Text = "-";
			// 
			// miRevive
			// 
			this.miRevive.Index = 2;
			this.miRevive.Text = "$10try revive";
			this.miRevive.Click += new System.EventHandler(this.miRevive_Click);
			// 
			// menuItem3
			// 
			this.menuItem3.Index = 3;
			this.menuItem3.Text = "-";
			// 
			// mi_kill
			// 
			this.mi_kill.Index = 4;
			this.mi_kill.Text = "$11kill process";
			this.mi_kill.Click += new System.EventHandler(this.mi_kill_Click);
			// 
			// mi_killNblack
			// 
			this.mi_killNblack.Index = 5;
			this.mi_killNblack.Text = "$12kill and add to blacklist";
			this.mi_killNblack.Click += new System.EventHandler(this.mi_killNblack_Click);
			// 
			// menuItem1
			// 
			this.menuItem1.Index = 6;
			this.menuItem1.Text = "-";
			// 
			// menuItem2
			// 
			this.menuItem2.Index = 7;
			this.menuItem2.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.miSet0,
            this.miSet1,
            this.miSet2,
            this.miSet3,
            this.miSet4,
            this.miSet5});
			this.menuItem2.Text = "$13set priority";
			// 
			// miSet0
			// 
			this.miSet0.Index = 0;
			this.miSet0.RadioCheck = true;
			this.miSet0.Text = "$00Realtime (not recommed)";
			this.miSet0.Click += new System.EventHandler(this.mi_setPrio0_Click);
			// 
			// miSet1
			// 
			this.miSet1.Index = 1;
			this.miSet1.RadioCheck = true;
			this.miSet1.Text = "$01very High (advanced)";
			this.miSet1.Click += new System.EventHandler(this.mi_setPrio1_Click);
			// 
			// miSet2
			// 
			this.miSet2.Index = 2;
			this.miSet2.RadioCheck = true;
			this.miSet2.Text = "$02High";
			this.miSet2.Click += new System.EventHandler(this.mi_setPrio2_Click);
			// 
			// miSet3
			// 
			this.miSet3.DefaultItem = true;
			this.miSet3.Index = 3;
			this.miSet3.RadioCheck = true;
			this.miSet3.Text = "$03Normal";
			this.miSet3.Click += new System.EventHandler(this.mi_setPrio3_Click);
			// 
			// miSet4
			// 
			this.miSet4.Index = 4;
			this.miSet4.RadioCheck = true;
			this.miSet4.Text = "$04Low";
			this.miSet4.Click += new System.EventHandler(this.mi_setPrio4_Click);
			// 
			// miSet5
			// 
			this.miSet5.Index = 5;
			this.miSet5.RadioCheck = true;
			this.miSet5.Text = "$05very Low (advanced)";
			this.miSet5.Click += new System.EventHandler(this.mi_setPrio5_Click);
			// 
			// miAddPrio
			// 
			this.miAddPrio.Index = 8;
			this.miAddPrio.Text = "$14add to priority manager";
			this.miAddPrio.Click += new System.EventHandler(this.miAddPrio_Click);
			// 
			// menuItem4
			// 
			this.menuItem4.Index = 9;
			this.menuItem4.Text = "-";
			// 
			// miDetails
			// 
			this.miDetails.DefaultItem = true;
			this.miDetails.Index = 10;
			this.miDetails.Text = "$15details";
			this.miDetails.Click += new System.EventHandler(this.miDetails_Click);
			// 
			// ilCtxItem
			// 
			this.ilCtxItem.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
			this.ilCtxItem.ImageSize = new System.Drawing.Size(14, 14);
			this.ilCtxItem.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ilCtxItem.ImageStream")));
			this.ilCtxItem.TransparentColor = System.Drawing.SystemColors.Menu;
			// 
			// lItem
			// 
			this.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(250)), ((System.Byte)(250)), ((System.Byte)(250)));
			this.ContextMenu = this.contextMenu1;
			this.Controls.Add(this.pbBarCPU);
			this.ForeColor = System.Drawing.Color.DimGray;
			this.Name = "lItem";
			this.Size = new System.Drawing.Size(780, 20);
			this.Click += new System.EventHandler(this.lItem_Click);
			this.Load += new System.EventHandler(this.lItem_Load);
			this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.lItem_MouseUp);
			this.Paint += new System.Windows.Forms.PaintEventHandler(this.lItem_Paint);
			this.MouseEnter += new System.EventHandler(this.lItem_MouseEnter);
			this.DoubleClick += new System.EventHandler(this.lItem_DoubleClick);
			this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.lItem_MouseMove);
			this.MouseLeave += new System.EventHandler(this.lItem_MouseLeave);
			this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.lItem_MouseDown);
			this.ResumeLayout(false);
		}
		#endregion

		/// <summary>
		/// A selected row keeps selMode 2 and gets no Refresh here, so the title appears at its
		/// next repaint.
		/// </summary>
		private void lItem_MouseEnter(object sender, System.EventArgs e)
		{
			if(prcTitle.Length > 0)
			{
				label1 = prcTitle;
			}

			if(selMode != 2)
			{
				selMode = 1;
				this.Refresh();
			}
		}

		/// <summary>
		/// Clearing mouseDown stops MouseMove from testing for a drag after the pointer leaves.
		/// </summary>
		private void lItem_MouseLeave(object sender, System.EventArgs e)
		{
			label1 = prcName;
			if(selMode != 2)
			{
				selMode = 0;
				this.Refresh();
			}

			mouseDown = false;
		}

		/// <summary>
		/// Clicking toggles selection; selecting publishes this id in Form1.selectedID, which
		/// update on the other rows checks, and deselecting clears it to -1.
		/// </summary>
		private void lItem_Click(object sender, System.EventArgs e)
		{
			if(selMode != 2)
			{
				selMode = 2;
				Form1.selectedID = prcID;
			}
			else
			{
				selMode = 0;
				Form1.selectedID = -1;
			}
			this.Refresh();			
		}

		private void lItem_DoubleClick(object sender, System.EventArgs e)
		{
			// Same action as the details menu item: a new details window for this id and path.
			formDetails dfrm = new formDetails(prcID,prcFile);
			dfrm.Show();
		}
		
		private void lItem_Load(object sender, System.EventArgs e)
		{
		
		}
		
		#endregion

		/// <summary>
		/// Each priority item hands the class to Form1.setPrio and stores it in prcPrio; checkmarks
		/// and icon follow at the next update, which sees prcPrio differ from prcPrio_old.
		/// </summary>
		private void mi_setPrio0_Click(object sender, System.EventArgs e)
		{
			Form1.setPrio(prcID,ProcessPriorityClass.RealTime);
			prcPrio = ProcessPriorityClass.RealTime;
		}

		private void mi_setPrio1_Click(object sender, System.EventArgs e)
		{
			Form1.setPrio(prcID,ProcessPriorityClass.High);
			prcPrio = ProcessPriorityClass.High;
		}

		private void mi_setPrio2_Click(object sender, System.EventArgs e)
		{
			Form1.setPrio(prcID,ProcessPriorityClass.AboveNormal);
			prcPrio = ProcessPriorityClass.AboveNormal;
		}
		
		private void mi_setPrio3_Click(object sender, System.EventArgs e)
		{
			Form1.setPrio(prcID,ProcessPriorityClass.Normal);
			prcPrio = ProcessPriorityClass.Normal;
		}

		private void mi_setPrio4_Click(object sender, System.EventArgs e)
		{
			Form1.setPrio(prcID,ProcessPriorityClass.BelowNormal);
			prcPrio = ProcessPriorityClass.BelowNormal;
		}

		private void mi_setPrio5_Click(object sender, System.EventArgs e)
		{
			Form1.setPrio(prcID,ProcessPriorityClass.Idle);
			prcPrio = ProcessPriorityClass.Idle;
		}

		private void contextMenu1_Popup(object sender, System.EventArgs e)
		{
			// The disabled first item is refreshed from prcName each time the menu opens.
			miPrcName.Text = "<"+prcName;
		}
	
		public class NativeWIN32 
		{
			public delegate bool EnumThreadProc(IntPtr hwnd, IntPtr lParam); 

			[StructLayout(LayoutKind.Sequential, CharSet=CharSet.Auto)] 
			public struct STRINGBUFFER 
			{ 
				/// <summary>
				/// 256 characters, matching the nMaxCount passed in updateInit.
				/// </summary>
				[MarshalAs(UnmanagedType.ByValTStr, SizeConst=256)] 
				public string szText; 
			} 
  
			[DllImport("user32.dll", CharSet=CharSet.Auto)] 
			public static extern bool EnumThreadWindows(int threadId,EnumThreadProc pfnEnum, IntPtr lParam); 
  
			[DllImport("user32.dll", CharSet=CharSet.Auto)] 
			public static extern int GetWindowText(IntPtr hWnd, out STRINGBUFFER ClassName, int nMaxCount); 
  
			[DllImport("user32.dll", CharSet=CharSet.Auto)] 
			public static extern int SendMessage(IntPtr hWnd, int msg, int wParam, int lParam); 
		}

		public lItem()
		{
			InitializeComponent();
			// Runs after InitializeComponent, so the menu items already exist when handed over
			// with Form1.iconProvider.ItemIcons.
			new ioMenuItems(this.contextMenu1, Form1.iconProvider.ItemIcons);
		}

		#region DragNDrop

			public void lItem_MouseMove(object sender, MouseEventArgs e)
			{
				if(mouseDown)
				{
				Console.WriteLine("mouse down");
				// Dead zone: the pointer must move more than 5 pixels on either axis from the
				// press point, in screen coordinates, before a drag starts.
				int tmm = 5;
				if(Control.MousePosition.X > mouseLoc.X+tmm
					|| Control.MousePosition.X < mouseLoc.X-tmm
					|| Control.MousePosition.Y > mouseLoc.Y+tmm
					|| Control.MousePosition.Y < mouseLoc.Y-tmm)
				{

					/// drag begins
					if(!drag)
					{
					Console.WriteLine("drag begin");
					Console.WriteLine(this.Name);


					// the drag ends this press: a move during the drop must not start another
					mouseDown = false;
					Form1.isDraging = true;
					Form1.di = new dragItem();
					Form1.di.Location = Control.MousePosition;
					
					
					// The copy runs update once, and because its prcIDOld is -1 this also calls
					// updateInit, so it builds its own icons, texts and bar.
					lItem tmp = new lItem();
					tmp.prcName = this.prcName;
					tmp.prcMEM = this.prcMEM;
					tmp.prcPrio = this.prcPrio;
					tmp.prcTitle = this.prcTitle;
					tmp.prcFile = this.prcFile;
					tmp.prcCPU = this.prcCPU;
					tmp.prcID = this.prcID;
					tmp.update();
					tmp.Location = new Point(0,0);
					
					Form1.di.Controls.Add(tmp);
					Form1.di.Show();
					Form1.di.Height = this.Height;
					// Drag data is one string of id, name, path, priority as returned by
					// Form1.fPrio.prioToInt, and title, joined by '}'.
					Form1.di.doDrag(prcID+"}"+prcName+"}"+prcFile+"}"+Form1.fPrio.prioToInt(prcPrio)+"}"+prcTitle);
					}
					
				}
				}


			}

			public void lItem_MouseDown(object sender, MouseEventArgs e)
			{
				Console.WriteLine("mouse down");
				// Screen coordinates, matching the Control.MousePosition tests in MouseMove.
				mouseLoc = Control.MousePosition;
				mouseDown = true;
			}
		#endregion

		public void lItem_MouseUp(object sender, MouseEventArgs e)
		{
			mouseDown = false;
		}

		#region winAPI


		/// <summary>
		/// Flags are combined bitwise; SHGFI_LARGEICON is 0, so large size is simply the absence of
		/// SHGFI_SMALLICON.
		/// </summary>
		private class Win32
		{
			public const uint SHGFI_ICON = 0x000000100;     // get icon   
			public const uint SHGFI_LARGEICON = 0x000000000;    // get large icon   
			public const uint SHGFI_SMALLICON = 0x000000001;    // get small icon   
			   
			[DllImport("shell32.dll")]   
			public static extern IntPtr SHGetFileInfo(string pszPath,   uint dwFileAttributes, ref SHFILEINFO psfi, uint cbSizeFileInfo, uint uFlags);   
		}

		/// <summary>
		/// Marshal.SizeOf of this layout, with its fixed 260- and 80-character strings, is what
		/// updateInit passes as cbSizeFileInfo.
		/// </summary>
		[StructLayout(LayoutKind.Sequential)]
		public struct SHFILEINFO   
		{   
			public IntPtr hIcon;   
			public IntPtr iIcon;   
			public uint dwAttributes;   
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst=260)]  
			public string szDisplayName;   
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst=80)]  
			public string szTypeName;   
		}   
		#endregion

		private void mi_killNblack_Click(object sender, System.EventArgs e)
		{
			Form1.fBlack.addItem(prcName,prcFile);
		}

		private void miRevive_Click(object sender, System.EventArgs e)
		{
			Form1.reviveProcces(prcID);
		}

		private void mi_kill_Click(object sender, System.EventArgs e)
		{
			Form1.killProcess(prcID);
		}

		private void miAddPrio_Click(object sender, System.EventArgs e)
		{
			// The row's current prcPrio is passed along with name and path.
			Form1.fPrio.addItem(prcName,prcFile,prcPrio);
		}

		private void miDetails_Click(object sender, System.EventArgs e)
		{
			formDetails dfrm = new formDetails(prcID,prcFile);
			dfrm.Show();
		}
	}
}
