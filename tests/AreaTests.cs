using System;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using Xunit;

namespace velvovo.Tests
{
	public class AreaTests : ProgramTest
	{
		/// <summary>Drags a row's text onto the graph's right half, through the graph's own handlers.</summary>
		static void dropRight(cArea area, int id, string name)
		{
			Point p = area.PointToScreen(new Point(250, 60));
			DragEventArgs e = new DragEventArgs(new DataObject(DataFormats.StringFormat, id + "}" + name + "}/bin/sh}3}"), 0, p.X, p.Y, DragDropEffects.All, DragDropEffects.Copy);
			// a row's drag is under way until the drop (lItem, dragItem)
			Form1.isDraging = true;
			call(area, "cArea_DragEnter", area, e);
			call(area, "cArea_DragOver", area, e);
			Form1.isDraging = false;
			call(area, "cArea_DragDrop", area, e);
		}

		[Fact]
		public void aProcessDroppedOnTheRightHalfIsGraphedAsProcess2()
		{
			Form1.di = new dragItem();
			Form1.di.Controls.Add(new lItem());
			Form host = new Form();
			cArea area = new cArea();
			area.Tag = "0";
			host.Controls.Add(area);
			host.Show();
			Process idle = startChild("vvareaidle");
			Process busy = startBusyChild();
			try
			{
				dropRight(area, idle.Id, "vvareaidle");
				pump(2000);
				Assert.Equal("vvareaidle", area.Controls["textBox2"].Text);
				Assert.True(area.val2 < 5, "idle child at " + area.val2);

				dropRight(area, busy.Id, "busy");
				pump(3000);
				Assert.Equal("busy", area.Controls["textBox2"].Text);
				Assert.True(area.val2 > 10, "busy child at " + area.val2);
			}
			finally
			{
				end(idle);
				end(busy);
				host.Dispose();
			}
		}

		[Fact]
		public void theGridMarksGoOnAfterAToggleOnAMarkFrame()
		{
			cArea area = new cArea();
			for(int i = 0; i < 12; i++)
				area.update();
			// the toggle's mark takes the 13th frame, which would have drawn the grid mark
			((CheckBox)area.Controls["cbShowDif"]).Checked = true;
			area.update();

			bool marked = false;
			for(int i = 0; i < 13; i++)
			{
				area.update();
				// area_1_1.BMP, the grid mark, in the frame's new column
				marked |= ((Bitmap)((PictureBox)area.Controls["pbArea0"]).Image).GetPixel(249, 50) == Color.FromArgb(32, 32, 104);
			}
			area.Dispose();
			Assert.True(marked);
		}
	}
}
