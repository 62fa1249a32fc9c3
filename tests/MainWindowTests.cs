/*
 * Drives Form1's two timer handlers by hand and checks the process rows they build. A started
 * child gets a row and loses it after it ends, with start and close entries in the log. Clicking a
 * column caption sorts the rows. The processor sum from ioCoreLink does not drop after a busy
 * child ends. Each Form1 is built through startForm1 with a trial started today, so no serial
 * dialog blocks its constructor.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Xunit;
using io_systemCore;

namespace velvovo.Tests
{
	public class MainWindowTests : ProgramTest
	{
		/// <summary>
		/// The rows as shown on screen, top to bottom by Location.Y.
		/// </summary>
		static lItem[] rows(Form1 f)
		{
			return f.Controls["pnlList"].Controls.Cast<lItem>().OrderBy(r => r.Location.Y).ToArray();
		}

		/// <summary>
		/// One data poll, then one display pass: the data tick adds or drops rows until they match
		/// the list, and the display tick refills each row from its entry.
		/// </summary>
		static void tick(Form1 f)
		{
			call(f, "timerData_Tick", f, EventArgs.Empty);
			call(f, "timerDisplay_Tick", f, EventArgs.Empty);
		}

		[Fact]
		public void aStartedProcessGetsARowAndLeavesTheLogWhenItEnds()
		{
			using(Form1 f = startForm1(0))
			{
				Process child = startChild("vvlistchild");
				tick(f);
				Assert.Contains(rows(f), r => r.prcID == child.Id && r.prcName == "vvlistchild");

				end(child);
				// a poll that meets a process ending while Mono reads its name stops early (Form1), so the removal can come a poll later
				tick(f);
				tick(f);
				Assert.DoesNotContain(rows(f), r => r.prcID == child.Id);
				// Rows and list entries must match in count, as timerData_Tick keeps them.
				Assert.Equal(rows(f).Length, ((cPrcList)field(f, "list")).Count);

				string[] log = ((ListBox)Form1.log.Controls["lbLog"]).Items.Cast<string>().ToArray();
				Assert.Contains(log, e => e.EndsWith(" - process vvlistchild started."));
				Assert.Contains(log, e => e.EndsWith(" - process vvlistchild closed."));
			}
		}

		[Fact]
		public void theColumnCaptionsSortTheRows()
		{
			using(Form1 f = startForm1(0))
			{
				call(f, "lSort_Click", f.Controls["lName"], EventArgs.Empty);
				tick(f);
				string[] names = rows(f).Select(r => r.prcName).ToArray();
				for(int i = 1; i < names.Length; i++)
					Assert.True(string.Compare(names[i - 1], names[i], true) <= 0, names[i - 1] + " before " + names[i]);

				call(f, "lSort_Click", f.Controls["lID"], EventArgs.Empty);
				tick(f);
				int[] ids = rows(f).Select(r => r.prcID).ToArray();
				Assert.Equal(ids.OrderBy(id => id), ids);

				// memory, like cpu and priority, sorts the largest first
				call(f, "lSort_Click", f.Controls["lMEM"], EventArgs.Empty);
				// The memory order is read straight from the list after lSort_Click's sort(), with
				// no tick needed.
				double[] mem = ((cPrcList)field(f, "list")).Cast<cPrcItem>().Select(p => p.curMEM).ToArray();
				Assert.Equal(mem.OrderByDescending(m => m), mem);
			}
		}

		[Fact]
		public void theProcessorSumDoesNotFallWhenABusyProcessEnds()
		{
			ioCoreLink core = new ioCoreLink();
			Process busy = startBusyChild();
			Thread.Sleep(1000);
			// The value read after the busy child has run for a second must not be above the one
			// read after it has ended.
			double before = core.getCpuIdle(0);
			end(busy);
			Assert.True(core.getCpuIdle(0) >= before);
		}
	}
}
