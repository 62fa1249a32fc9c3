/*
 * Shows the CPU use of two processes as a scrolling graph and as two horizontal bars, and lets the
 * user pick each process by dropping text onto the control. Two timers drive it: timerData calls
 * reCalc every 200 ms, and timerBar every 40 ms eases iCur1 and iCur2 toward cur1 and cur2, turns
 * them into val1 and val2, and redraws the bars. drawArea, reached through update, shifts the
 * stored graph one pixel left and adds a new column built from val1 and val2, so the graph
 * advances only as often as update is called. A drop stores a process id in prcID1 or prcID2,
 * chosen by the position that DragOver last recorded.
 */
using System;
using System.Drawing;

namespace velvovo
{
	public partial class cArea : System.Windows.Forms.UserControl
	{
		private System.Windows.Forms.PictureBox pictureBox2;
		private System.Windows.Forms.PictureBox pbArea0;
		private System.Windows.Forms.CheckBox cbShowDif;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox textBox1;
		private System.Windows.Forms.TextBox textBox2;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.PictureBox pbBar;
		private System.Windows.Forms.Timer timerBar;
		private System.Windows.Forms.Timer timerData;
		private System.ComponentModel.IContainer components;
		
		/// <summary>
		/// Ids of the two watched processes; Load sets prcID1 to 0 or this program's id and prcID2
		/// to -1, and a drop can replace either one.
		/// </summary>
		public int prcID1, prcID2;
		/// <summary>
		/// Displayed percentages, written by timerBar_Tick as half of the eased values, so they
		/// stay between 0 and 100 while the data interval is 200 ms.
		/// </summary>
		public double val1, val2;
		
		private Graphics gArea;
		private Graphics gBar;
		//--------------------------------------------------
		private Bitmap imgAreaRaw;
		/// <summary>
		/// The 375 by 100 frame shown in pbArea0; each drawArea call makes a fresh one and keeps a
		/// copy in imgAreaRaw as the base for the next frame.
		/// </summary>
		private Bitmap imgArea;
		private Bitmap imgBarRaw;
		//--------------------------------------------------
		private Image img_1_0, img_1_1, img_1_2, img_1_4, img_1_3;
		private Image imgBar;
		//--------------------------------------------------
		private TextureBrush brushBar;
		private TextureBrush brushCpuA;
		private TextureBrush brushCpuA1;
		private SolidBrush brushABk;
		private SolidBrush brushACpu;
		private SolidBrush brushTxt;
		//--------------------------------------------------
		private Font font;
		private Pen penr;
		//--------------------------------------------------
		private int areaDrawCount;
		private int areaDrawCount1;
		/// <summary>
		/// Set by a checkbox change or a drop; the next drawArea draws img_1_4 once in place of the
		/// usual column image and then clears it.
		/// </summary>
		private bool bChgSelection;
		//--------------------------------------------------
		private System.Diagnostics.Process prc1, prc2;
		private double iCur1;  //interpolation to cur1
		/// <summary>
		/// Target that iCur1 eases toward on each timerBar tick.
		/// </summary>
		private double cur1;
		private TimeSpan stp1;
		private double iCur2;  //interpolation to cur2
		private double cur2;
		private TimeSpan stp2;
		//--------------------------------------------------
		private double cpuTotal;
		
		//--------------------------------------------------
		private bool bAreaDrag;
		/// <summary>
		/// Last drag position in control coordinates, stored by DragOver and read by DragDrop to
		/// choose the slot.
		/// </summary>
		private Point pDragItem;
		//--------------------------------------------------
		
		public double smoothMove(double curVal,double setVal)
		{
			// Values within 0.5 of the target snap to it; otherwise the value moves a tenth of the
			// gap, e.g. 0 toward 50 gives 5, then 9.5, then 13.55. Both remaining branches work
			// out to the same step.
			if(curVal < setVal+0.5&&curVal > setVal-0.5)
				//if value is equal with some deviation
				return setVal;
			else
			if(curVal > setVal)
				return curVal + (setVal-curVal)/10d;
			else
			if(curVal < setVal)
				return curVal - (curVal-setVal)/10d;
			// Reached only when a value is NaN, since every other pair meets one of the conditions
			// above.
			return setVal;
		}
		public void update()
		{
			drawArea();
		}
		
		private void timerData_Tick(object sender,EventArgs e)
		{
			reCalc();
		}
		private void timerBar_Tick(object sender,EventArgs e)
		{
			iCur1 = smoothMove(iCur1,cur1);
			// The cap follows the data timer: with Interval 200 it is 200, so after the halving
			// below val1 and val2 stay at or below 100.
			if(iCur1 > 100d*(timerData.Interval/100d))
				iCur1 = 100d*(timerData.Interval/100d);
			
			iCur2 = smoothMove(iCur2,cur2);
			if(iCur2 > 100d*(timerData.Interval/100d))
				iCur2 = 100d*(timerData.Interval/100d);
			
			val1 = iCur1/2;
			val2 = iCur2/2;
			
			drawBar();
		}
		
		private void drawBar()
		{
			//----------------------------------------------
			//----------------------------------------------
			if(gBar!=null) gBar.Dispose();
			if(imgBarRaw!=null) imgBarRaw.Dispose();
			// The bar image restarts from a copy of imgBar on every tick, so earlier bars never
			// linger; the previous Graphics and bitmap are released first.
			imgBarRaw = new Bitmap(imgBar);
			gBar = Graphics.FromImage(imgBarRaw);
			gBar.TextRenderingHint = System.Drawing.Text.TextRenderingHint.ClearTypeGridFit;
			//----------------------------------------------
			//----------------------------------------------
			gBar.FillRectangle(brushBar,0,0,(float)val1*2.5f,12);
			gBar.FillRectangle(brushBar,0,12,(float)val2*2.5f,12);
			gBar.DrawString(Math.Round(val1,1)+" %",font,brushTxt,255f,1);
			gBar.DrawString(Math.Round(val2,1)+" %",font,brushTxt,255f,13);
			//----------------------------------------------
			//----------------------------------------------
			pbBar.Image = imgBarRaw;
		}
		
		private void drawArea()
		{
			// On the first call gArea is still null, so the blank 260 by 100 starting image is
			// made here; later calls reuse the copy saved at the end.
			if(gArea!=null)
				gArea.Dispose();
			else{
				imgAreaRaw = new Bitmap(260,100,System.Drawing.Imaging.PixelFormat.Format32bppPArgb);
			}
			//----------------------------------------------
			if(imgArea!=null)
				imgArea.Dispose();
			imgArea = new Bitmap(375,100,System.Drawing.Imaging.PixelFormat.Format32bppPArgb);
			//----------------------------------------------
			gArea = Graphics.FromImage(imgArea);
			gArea.CompositingMode = System.Drawing.Drawing2D.CompositingMode.SourceOver;
			gArea.TextRenderingHint = System.Drawing.Text.TextRenderingHint.ClearTypeGridFit;
			gArea.PixelOffsetMode = System.Drawing.Drawing2D.PixelOffsetMode.Half;
			gArea.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
			//----------------------------------------------
			gArea.DrawImageUnscaled(imgAreaRaw,-1,0);
			//----------------------------------------------
			areaDrawCount++;
			//----------------------------------------------
			if(bChgSelection)
			{
				gArea.DrawImageUnscaled(img_1_4,249,0);
				bChgSelection = false;
			}
			else
			if(areaDrawCount>=13)
			{
				// Every 13th call draws img_1_1 instead of img_1_0, and every third of those, the
				// 39th call, draws img_1_2 instead.
				areaDrawCount=0;
				areaDrawCount1++;
				if(areaDrawCount1==3)
				{
					areaDrawCount1 = 0;
					gArea.DrawImageUnscaled(img_1_2,249,0);
				}
				else
					gArea.DrawImageUnscaled(img_1_1,249,0);
			}
			else
				gArea.DrawImageUnscaled(img_1_0,249,0);
			//----------------------------------------------
			//different mode
			if(cbShowDif.Checked)
			{
				// With cbShowDif checked one column is drawn with brushCpuA, starting at 100 minus
				// val1 and val2 tall, e.g. val1 30 and val2 10 fill y 70 to 80.
				gArea.FillRectangle(brushCpuA,249,(float)(100-val1),1,(float)val2);
			}
			else
			{
				// Otherwise each process gets its own brush: a column from the bottom up to its
				// value plus a 2 px cap on top, e.g. val1 30 fills y 70 to 100. A zero value draws
				// nothing.
				if(val1 > 0)
				{
					gArea.FillRectangle(brushCpuA,249,(float)(100-val1),1,(float)val1);
					gArea.FillRectangle(brushCpuA,249,(float)(100-val1),1,2);
				}
				if(val2 > 0)
				{
					gArea.FillRectangle(brushCpuA1,249,(float)(100-val2),1,(float)val2);
					gArea.FillRectangle(brushCpuA1,249,(float)(100-val2),1,2);
				}
			}
			gArea.DrawImageUnscaled(img_1_3,250,0);
			//----------------------------------------------
			pbArea0.Image = imgArea;
			if(imgAreaRaw!=null) imgAreaRaw.Dispose();
			// The shown frame is copied so the next call can scroll the copy while pbArea0 keeps
			// showing imgArea.
			imgAreaRaw = new Bitmap(imgArea);
			
			gArea.Dispose();
		}
		protected override void Dispose(bool disposing)
		{
			if(disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(cArea));
			this.pictureBox2 = new System.Windows.Forms.PictureBox();
			this.pbArea0 = new System.Windows.Forms.PictureBox();
			this.cbShowDif = new System.Windows.Forms.CheckBox();
			this.label1 = new System.Windows.Forms.Label();
			this.textBox1 = new System.Windows.Forms.TextBox();
			this.textBox2 = new System.Windows.Forms.TextBox();
			this.label2 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.pbBar = new System.Windows.Forms.PictureBox();
			this.timerBar = new System.Windows.Forms.Timer(this.components);
			this.timerData = new System.Windows.Forms.Timer(this.components);
			this.SuspendLayout();
			//
			// pictureBox2
			//
			this.pictureBox2.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox2.Image")));
			this.pictureBox2.Location = new System.Drawing.Point(0, 32);
			this.pictureBox2.Name = "pictureBox2";
			this.pictureBox2.Size = new System.Drawing.Size(25, 128);
			this.pictureBox2.TabIndex = 31;
			this.pictureBox2.TabStop = false;
			//
			// pbArea0
			//
			this.pbArea0.BackColor = System.Drawing.Color.FromArgb(0,0,64);
			this.pbArea0.Enabled = false;
			this.pbArea0.Location = new System.Drawing.Point(25, 32);
			this.pbArea0.Name = "pbArea0";
			this.pbArea0.Size = new System.Drawing.Size(285, 100);
			this.pbArea0.TabIndex = 30;
			this.pbArea0.TabStop = false;
			//
			// cbShowDif
			//
			this.cbShowDif.FlatStyle=System.Windows.Forms.FlatStyle.System;
			this.cbShowDif.Location = new System.Drawing.Point(156, 16);
			this.cbShowDif.Name = "cbShowDif";
			this.cbShowDif.Size = new System.Drawing.Size(14, 16);
			this.cbShowDif.TabIndex = 34;
			this.cbShowDif.CheckedChanged+=new EventHandler(this.cbShowDif_CheckedChanged);
			//
			// label1
			//
			this.label1.BackColor = System.Drawing.Color.LightSteelBlue;
			this.label1.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(177)));
			this.label1.ForeColor = System.Drawing.Color.White;
			this.label1.Location = new System.Drawing.Point(112, 0);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(92, 16);
			this.label1.TabIndex = 35;
			this.label1.Text = "Only Difference";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			//
			// textBox1
			//
			this.textBox1.BackColor = System.Drawing.Color.FromArgb(250, 250, 250);
			this.textBox1.Location = new System.Drawing.Point(0, 14);
			this.textBox1.Name = "textBox1";
			this.textBox1.ReadOnly = true;
			this.textBox1.Size = new System.Drawing.Size(144, 20);
			this.textBox1.TabIndex = 36;
			this.textBox1.Text = "idle";
			this.textBox1.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			//
			// textBox2
			//
			this.textBox2.BackColor = System.Drawing.Color.FromArgb(250,250,250);
			this.textBox2.Location = new System.Drawing.Point(178, 14);
			this.textBox2.Name = "textBox2";
			this.textBox2.ReadOnly = true;
			this.textBox2.Size = new System.Drawing.Size(132, 20);
			this.textBox2.TabIndex = 37;
			this.textBox2.Text = "none";
			this.textBox2.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			//
			// label2
			//
			this.label2.BackColor = System.Drawing.Color.LightSteelBlue;
			this.label2.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold,System.Drawing.GraphicsUnit.Point, 177);
			this.label2.ForeColor = System.Drawing.Color.White;
			this.label2.Location = new System.Drawing.Point(0, 0);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(112, 16);
			this.label2.TabIndex = 38;
			this.label2.Text = "Process 1";
			this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			//
			// label3
			//
			this.label3.BackColor = System.Drawing.Color.LightSteelBlue;
			this.label3.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 177);
			this.label3.ForeColor = System.Drawing.Color.White;
			this.label3.Location = new System.Drawing.Point(204, 0);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(108, 16);
			this.label3.TabIndex = 39;
			this.label3.Text = "Process 2";
			this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			//
			// pbBar
			//
			this.pbBar.BackColor = System.Drawing.Color.Black;
			this.pbBar.Location = new System.Drawing.Point(25, 132);
			this.pbBar.Name = "pbBar";
			this.pbBar.Size = new System.Drawing.Size(285, 25);
			this.pbBar.TabIndex = 40;
			this.pbBar.TabStop = false;
			//
			// timerBar
			//
			this.timerBar.Enabled = true;
			this.timerBar.Interval = 40;
			this.timerBar.Tick+=new EventHandler(this.timerBar_Tick);
			//
			// timerData
			//
			this.timerData.Enabled = true;
			this.timerData.Interval = 200;
			this.timerData.Tick+=new EventHandler(this.timerData_Tick);
			//
			// cArea
			//
			this.AllowDrop = true;
			this.BackColor = System.Drawing.Color.FromArgb(250, 250, 250);
			this.Controls.Add(this.pbBar);
			this.Controls.Add(this.pictureBox2);
			this.Controls.Add(this.pbArea0);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.textBox2);
			this.Controls.Add(this.textBox1);
			this.Controls.Add(this.cbShowDif);
			this.ForeColor = System.Drawing.Color.White;
			this.Name = "cArea";
			this.Size = new System.Drawing.Size(310, 164);
			this.Load += new System.EventHandler(this.cArea_Load);
			this.DragEnter += new System.Windows.Forms.DragEventHandler(this.cArea_DragEnter);
			this.DragLeave += new System.EventHandler(this.cArea_DragLeave);
			this.DragDrop += new System.Windows.Forms.DragEventHandler(this.cArea_DragDrop);
			this.DragOver += new System.Windows.Forms.DragEventHandler(this.cArea_DragOver);
			this.ResumeLayout(false);
			
		}
		#endregion
		
		private void cArea_Load(object sender,EventArgs e)
		{
			// Tag "0" makes slot 1 follow process id 0, labelled idle; any other Tag makes it
			// follow this program's own process.
			if(this.Tag.ToString()=="0")//if coming from designer mode - "0"
			{
				prcID1 = 0;//"Idle"
				prcID2 = -1;//dont used
				textBox1.Text = "idle";
				textBox2.Text = "none";
			}
			else{
				prcID1 = System.Diagnostics.Process.GetCurrentProcess().Id;
				prcID2 = -1;//dont used
				textBox1.Text = "velvovo";
				textBox2.Text = "none";
			}
		}
		
		private void cbShowDif_CheckedChanged(object sender,EventArgs e)
		{
			this.bChgSelection = true;
		}
		private void cArea_DragEnter(object sender, System.Windows.Forms.DragEventArgs e)
		{
			// Only drags that carry text get the Copy effect; other drags are left with the effect
			// they arrived with.
			if (e.Data.GetDataPresent(typeof(string)))
			{
				e.Effect =System.Windows.Forms.DragDropEffects.Copy;
				//
				this.bAreaDrag = true;
			}
		}
		private void cArea_DragDrop(object sender, System.Windows.Forms.DragEventArgs e)
		{
			// Clears the highlight that DragOver set and marks the selection change for the next
			// graph frame.
			textBox1.BackColor = System.Drawing.Color.FromArgb(250,250,250);
			textBox2.BackColor = System.Drawing.Color.FromArgb(250,250,250);
			label2.ForeColor = System.Drawing.Color.White;
			label3.ForeColor = System.Drawing.Color.White;
			this.bChgSelection = true;
			this.bAreaDrag = false;
			
			string sData = (string)(e.Data.GetData(System.Windows.Forms.DataFormats.StringFormat));
			// The drop text is expected as "id}name". Text without '}' or with a non-numeric id,
			// dropped from another program, changes nothing.
			string[] prc = sData.Split('}');
			int prcId;
			if(prc.Length < 2 || !int.TryParse(prc[0], out prcId))
				return;
			
			string prcName = prc.GetValue(1).ToString();
			
			// A drop right of x 150 sets process 2 and any other sets process 1, e.g. "1234}calc"
			// dropped at x 200 sets prcID2 to 1234 and shows calc.
			if(this.pDragItem.X > 150)
			{
				textBox2.Text = prcName;
				this.prcID2 = prcId;
			}
			else{
				textBox1.Text = prcName;
				this.prcID1 = prcId;
			}
		}
		private void cArea_DragLeave(object sender, System.EventArgs e)
		{
			textBox1.BackColor = System.Drawing.Color.FromArgb(250,250,250);
			textBox2.BackColor = System.Drawing.Color.FromArgb(250,250,250);
			label2.ForeColor = System.Drawing.Color.White;
			label3.ForeColor = System.Drawing.Color.White;
			//----------------------------------------------
			if(Form1.isDraging)
			{
				((lItem)Form1.di.Controls[0]).selMode = 0;
				// Repaints so that selMode 0, which undoes the 1 or 3 chosen in DragOver, shows at
				// once.
				Form1.di.Controls[0].Refresh();
			}
			//----------------------------------------------
			this.bAreaDrag = false;
		}
		private void cArea_DragOver(object sender, System.Windows.Forms.DragEventArgs e)
		{
			// The drag position arrives in screen coordinates and is converted to control
			// coordinates so it compares against the 150 px split. A drag that no row started is
			// not taken.
			if(!Form1.isDraging)
				return;
			Point pDrg = this.PointToClient(new Point(e.X,e.Y));
			this.pDragItem = pDrg;
			if(pDrg.X > 150)
			{
				//----------------------------------------------
				iCur2 = 0;
				// Zeroing iCur2 restarts the eased value of the targeted slot. selMode is changed,
				// and the item repainted, only when it differs, so repeated DragOver events do not
				// repaint every time. The right side uses selMode 1 and highlights process 2.
				if(((lItem)Form1.di.Controls[0]).selMode != 1)
				{
					((lItem)Form1.di.Controls[0]).selMode = 1;
					Form1.di.Controls[0].Refresh();
				}
				label2.ForeColor = System.Drawing.Color.White;
				label3.ForeColor = System.Drawing.Color.Black;
				textBox2.BackColor = System.Drawing.Color.LightSteelBlue;
				textBox1.BackColor = System.Drawing.Color.FromArgb(250,250,250);
			}
			else{
				//----------------------------------------------
				iCur1 = 0;
				// The left side resets iCur1, uses selMode 3 and highlights process 1 in orange.
				if(((lItem)Form1.di.Controls[0]).selMode != 3)
				{
					((lItem)Form1.di.Controls[0]).selMode = 3;
					Form1.di.Controls[0].Refresh();
				}
				label2.ForeColor = System.Drawing.Color.Black;
				label3.ForeColor = System.Drawing.Color.White;
				textBox1.BackColor = System.Drawing.Color.Orange;
				textBox2.BackColor = System.Drawing.Color.FromArgb(250,250,250);
			}
		}
	}
}
