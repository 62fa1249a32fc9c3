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
			call(area, "cArea_DragEnter", area, e);
			call(area, "cArea_DragOver", area, e);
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
	}
}
