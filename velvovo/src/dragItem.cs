/*
 * Shows a borderless, semi-transparent, always-on-top white strip that trails the mouse while a
 * string is being dragged. A 20 ms timer, started during setup, keeps moving the form beside the
 * cursor. doDrag starts the drag; when it ends by cancel or drop, QueryContinueDrag clears
 * Form1.isDraging, then hides and closes the form.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using io_systemCore;

namespace velvovo
{
	/// <summary>
	/// Summary description for dragItem.
	/// </summary>
	public class dragItem : System.Windows.Forms.Form
	{
		private System.ComponentModel.IContainer components;

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(dragItem));
			this.timer1 = new System.Windows.Forms.Timer(this.components);
			timer1.Enabled = true;
			timer1.Interval = 20;
			timer1.Tick += new System.EventHandler(this.timer1_Tick);
			AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			BackColor = System.Drawing.Color.White;
			ClientSize = new Size(376, 14);
			ControlBox = false;
			Enabled = false;
			ForeColor = System.Drawing.Color.White;
			FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			Icon = (System.Drawing.Icon)(resources.GetObject("$this.Icon"));
			Name = "dragItem";
			Opacity = 0.75;
			ShowInTaskbar = false;
			Text = "dragItem";
			TopMost = true;
			Load += new System.EventHandler(this.dragItem_Load);
			MouseUp += new System.Windows.Forms.MouseEventHandler(this.dragItem_MouseUp);
			DragOver += new System.Windows.Forms.DragEventHandler(this.dragItem_DragOver);
			DragDrop += new System.Windows.Forms.DragEventHandler(this.dragItem_DragDrop);
			QueryContinueDrag += new System.Windows.Forms.QueryContinueDragEventHandler(this.dragItem_QueryContinueDrag);
			MouseMove += new System.Windows.Forms.MouseEventHandler(this.dragItem_MouseMove);
			DragEnter += new System.Windows.Forms.DragEventHandler(this.dragItem_DragEnter);
			DragLeave += new System.EventHandler(this.dragItem_DragLeave);
			GiveFeedback += new System.Windows.Forms.GiveFeedbackEventHandler(this.dragItem_GiveFeedback);
		}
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
		public dragItem()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}
		private System.Windows.Forms.Timer timer1;
		private void dragItem_Load(object sender, System.EventArgs e)
		{
	
		}

		private void timer1_Tick(object sender, System.EventArgs e)
		{
			// The 6-pixel offset keeps the form beside the pointer rather than under it; a cursor
			// at (100, 50) puts the form's top-left at (106, 56).
			Location = new Point(Control.MousePosition.X + 6, Control.MousePosition.Y + 6);
		}

		private void dragItem_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
	
		}

		private void dragItem_DragOver(object sender, System.Windows.Forms.DragEventArgs e)
		{
	
		}

		private void dragItem_GiveFeedback(object sender, System.Windows.Forms.GiveFeedbackEventArgs e)
		{
	
		}

		private void dragItem_DragLeave(object sender, System.EventArgs e)
		{
	
		}

		private void dragItem_DragEnter(object sender, System.Windows.Forms.DragEventArgs e)
		{
	
		}

		private void dragItem_DragDrop(object sender, System.Windows.Forms.DragEventArgs e)
		{
	
		}

		private void dragItem_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
		{
	
		}

		private void dragItem_QueryContinueDrag(object sender, System.Windows.Forms.QueryContinueDragEventArgs e)
		{
			// Any other action, such as Continue, leaves the form open and following the cursor.
			if(e.Action == DragAction.Cancel) 
			{
				Console.WriteLine("cancel");
				Form1.isDraging = false;
				Visible = false;
				Close();
			}

			if(e.Action == DragAction.Drop)
			{
				Console.WriteLine("drop");
				Form1.isDraging = false;
				Visible = false;
				Close();
			}
		}

		public void doDrag(string name)
		{
			// The string name is the drag payload, and all drop effects are offered.
			this.DoDragDrop(name, DragDropEffects.All);
		}

		/// <summary>
		/// Clips the form to a w by h rounded rectangle; r is the side of each corner arc's
		/// bounding square, so the corner radius is r/2. Any exception leaves the current region
		/// unchanged.
		/// </summary>
		void drawReg( int w, int h, int r )
		{
			try
			{
				System.Drawing.Drawing2D.GraphicsPath gp = new System.Drawing.Drawing2D.GraphicsPath();
				gp.AddArc( 0, 0, r, r, 180, 90 );
				gp.AddArc( w - r, 0, r, r, 270, 90 ); 
				gp.AddArc( w - r, h - r, r, r, 0, 90 );
				gp.AddArc( 0, h - r, r, r,  90, 90 );
				this.Region = new System.Drawing.Region( gp );
			}
			catch{
			}
		}
	}
}
