/*
 * Calls the handlers of lItem rows, the details form and the blacklist and priority managers
 * directly. Sleeping children are started under chosen names, and the tests check the effects on
 * those processes and on the managers' list files in the data folder. The managers are Form1's
 * static fBlack and fPrio, shared across tests, so each test that adds entries empties them in its
 * finally block through clearManagers. dropText feeds outside text through a target's drag
 * handlers, to show that it is not taken as a row.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace velvovo.Tests
{
	public class RowActionTests : ProgramTest
	{
		static string blackFile = Application.StartupPath + "/data/blacklist.opBlst";
		static string prioFile = Application.StartupPath + "/data/prioList.opPlst";

		/// <summary>
		/// A row with only the fields the handlers read: the id, the name, and the temp-folder path
		/// where startChild put the copied binary.
		/// </summary>
		static lItem row(Process p, string name)
		{
			lItem r = new lItem();
			r.prcID = p.Id;
			r.prcName = name;
			r.prcFile = Path.Combine(Path.GetTempPath(), name);
			return r;
		}

		/// <summary>
		/// The value column of the property row with this name; First throws if the form has no
		/// such row.
		/// </summary>
		static string value(formDetails d, string name)
		{
			ListViewItem item = ((ListView)d.Controls["lvDetails"]).Items.Cast<ListViewItem>().First(i => i.Text == name);
			return item.SubItems[1].Text;
		}

		/// <summary>
		/// Empties both shared managers through their Remove All handlers and hides them, so the
		/// next test starts with no entries. The forms are hidden, not closed, because Form1 keeps
		/// them as statics.
		/// </summary>
		static void clearManagers()
		{
			call(Form1.fBlack, "butRemoveAll_Click", null, EventArgs.Empty);
			call(Form1.fPrio, "butRemoveAll_Click", null, EventArgs.Empty);
			Form1.fBlack.Hide();
			Form1.fPrio.Hide();
		}

		[Fact]
		public void killProcessEndsTheRowsProcess()
		{
			Process p = startChild("vvkillchild");
			call(row(p, "vvkillchild"), "mi_kill_Click", null, EventArgs.Empty);
			Assert.True(p.WaitForExit(5000));
		}

		[Fact]
		public void setPrioGivesTheRowsProcessThatPriority()
		{
			Process p = startChild("vvpriochild");
			try
			{
				call(row(p, "vvpriochild"), "mi_setPrio4_Click", null, EventArgs.Empty);
				Assert.Equal(ProcessPriorityClass.BelowNormal, Process.GetProcessById(p.Id).PriorityClass);
			}
			finally
			{
				end(p);
			}
		}

		[Fact]
		public void detailsListARunningProcessAndShowNAForAnEndedOne()
		{
			Process p = startChild("vvdetailchild");
			call(row(p, "vvdetailchild"), "lItem_DoubleClick", null, EventArgs.Empty);
			// The double-click opens a formDetails without returning it, so the last open one is
			// taken.
			formDetails d = Application.OpenForms.OfType<formDetails>().Last();
			Assert.Equal("vvdetailchild", value(d, "Name"));
			Assert.Equal(p.Id.ToString(), value(d, "ID"));
			d.Close();

			end(p);
			// After the child has ended, neither the process nor this path can be read, so every
			// property that needs them shows N/A.
			d = new formDetails(p.Id, "Access denied");
			d.Show();
			Assert.Equal("N/A", value(d, "Name"));
			Assert.Equal("N/A", value(d, "Started"));
			Assert.Equal("N/A", value(d, "Version"));
			d.Close();
		}

		[Fact]
		public void theBlacklistEndsAListedProcessButNoProtectedOne()
		{
			Process p = startChild("vvblackchild");
			Process idle = startChild("idle");
			try
			{
				lItem r = row(p, "vvblackchild");
				call(r, "mi_killNblack_Click", null, EventArgs.Empty);
				Assert.True(p.WaitForExit(5000));
				// The blacklist file keeps one entry per line, as name}path.
				Assert.Contains("vvblackchild}" + r.prcFile, File.ReadAllLines(blackFile));

				// An entry named idle is added straight to the blacklist, yet the child with that
				// name must still be running half a second later.
				Form1.fBlack.addItem("idle", "/tmp/idle");
				Thread.Sleep(500);
				Assert.False(idle.HasExited);
			}
			finally
			{
				end(p);
				end(idle);
				clearManagers();
			}
		}

		[Fact]
		public void thePriorityManagerWritesTheLevelAndAppliesIt()
		{
			Process p = startChild("vvmanagedprio");
			try
			{
				lItem r = row(p, "vvmanagedprio");
				r.prcPrio = ProcessPriorityClass.BelowNormal;
				call(r, "miAddPrio_Click", null, EventArgs.Empty);
				// Adding the entry writes name}path}level, with BelowNormal written as 4, but
				// leaves the running process at Normal; only fPrio.update applies the level.
				Assert.Contains("vvmanagedprio}" + r.prcFile + "}4", File.ReadAllLines(prioFile));
				Assert.Equal(ProcessPriorityClass.Normal, Process.GetProcessById(p.Id).PriorityClass);

				Form1.fPrio.update();
				Assert.Equal(ProcessPriorityClass.BelowNormal, Process.GetProcessById(p.Id).PriorityClass);
			}
			finally
			{
				end(p);
				clearManagers();
			}
		}

		[Fact]
		public void theManagersKeepTheirListsAcrossARestartAndRemoveASelection()
		{
			try
			{
				Form1.fBlack.addItem("vvkeepA", "/x/a");
				Form1.fBlack.addItem("vvkeepB", "/x/b");
				Form1.fPrio.addItem("vvkeepC", "/x/c", ProcessPriorityClass.Idle);

				formBlack black = new formBlack();
				black.Show();
				ListView lvBlack = (ListView)black.Controls["lvBlack"];
				// A fresh formBlack reads the entries back from the file, in the order they were
				// added.
				Assert.Equal(new[] { "vvkeepA", "vvkeepB" }, lvBlack.Items.Cast<ListViewItem>().Select(i => i.Text));
				lvBlack.Items[0].Selected = true;
				call(black, "butRemove_Click", null, EventArgs.Empty);
				// Removing the selected first entry rewrites the file with only the second one.
				Assert.Equal(new[] { "vvkeepB}/x/b" }, File.ReadAllLines(blackFile));
				black.Close();

				// a blank line and one without path and level are no entries
				File.AppendAllText(prioFile, "\nvvnolevel\n");
				// A new formPrio parses the file again, so only the full vvkeepC line becomes an
				// item.
				ListView lvPrio = (ListView)new formPrio().Controls["lvPrio"];
				Assert.Equal(new[] { "vvkeepC" }, lvPrio.Items.Cast<ListViewItem>().Select(i => i.Text));
				// Idle is shown with priority icon 5.
				Assert.Equal(5, lvPrio.Items.Cast<ListViewItem>().Single(i => i.Text == "vvkeepC").ImageIndex);
			}
			finally
			{
				clearManagers();
			}
		}

		/// <summary>Text dragged from another program over a drop target, before any row was dragged.</summary>
		static void dropText(object target, string prefix, string text)
		{
			Form1.di = null;
			DragEventArgs e = new DragEventArgs(new DataObject(DataFormats.StringFormat, text), 0, 0, 0, DragDropEffects.All, DragDropEffects.None);
			// Handlers that the target lacks are skipped; DragLeave is called last in every case.
			foreach(string h in new[] { "_DragEnter", "_DragOver", "_DragDrop" })
			{
				if(target.GetType().GetMethod(prefix + h, BindingFlags.NonPublic | BindingFlags.Instance) != null)
					call(target, prefix + h, target, e);
			}
			call(target, prefix + "_DragLeave", target, EventArgs.Empty);
		}

		[Fact]
		public void textFromAnotherProgramIsNoRow()
		{
			try
			{
				cArea area = new cArea();
				dropText(area, "cArea", "some text");
				dropText(area, "cArea", "x}y");
				// Neither plain text nor text with too few } fields changes the graph, whose
				// captions stay idle and none.
				Assert.Equal(new[] { "idle", "none" }, new[] { area.Controls["textBox1"].Text, area.Controls["textBox2"].Text });

				dropText(Form1.fBlack, "lvBlack", "some text");
				// Text shaped like a row's id}name}path}level string still adds nothing when it
				// comes from outside.
				dropText(Form1.fPrio, "lvPrio", "1}vvtext}/x}high");
				Assert.Empty(((ListView)Form1.fBlack.Controls["lvBlack"]).Items);
				Assert.Empty(((ListView)Form1.fPrio.Controls["lvPrio"]).Items);
			}
			finally
			{
				clearManagers();
			}
		}
	}
}
