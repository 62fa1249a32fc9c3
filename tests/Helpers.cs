using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;
using velvovo;

// The program's windows share static state (Form1's managers, log and registry key): one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true, MaxParallelThreads = 1)]

namespace velvovo.Tests
{
	/// <summary>
	/// Keeps the trial's first-start date as it was before each test, and starts children and
	/// Form1 as the program does.
	/// </summary>
	public class ProgramTest : IDisposable
	{
		private object firstStart = Form1.rgTsfs.GetValue("firstStart");

		public void Dispose()
		{
			if(firstStart == null)
				Form1.rgTsfs.DeleteValue("firstStart", false);
			else
				Form1.rgTsfs.SetValue("firstStart", firstStart);
			Form1.expired = false;
			Form1.bClose = false;
		}

		/// <summary>Form1 as Main creates it, with a trial that started daysAgo days back.</summary>
		public static Form1 startForm1(int daysAgo)
		{
			Form1.rgTsfs.SetValue("firstStart", DateTime.Today.AddDays(-daysAgo).ToString("yyyy-MM-dd"));
			return new Form1();
		}

		/// <summary>A sleeping child process whose process name is name.</summary>
		public static Process startChild(string name)
		{
			string file = Path.Combine(Path.GetTempPath(), name);
			File.Copy("/bin/sleep", file, true);
			Process p = Process.Start(file, "60");
			// until exec, the child still has the name of this process
			Thread.Sleep(200);
			return p;
		}

		/// <summary>
		/// A process that keeps a processor busy. Mono reports no processor time for its own
		/// children, so it is the child of a shell, which waits for it and so clears it away.
		/// </summary>
		public static Process startBusyChild()
		{
			ProcessStartInfo info = new ProcessStartInfo("sh", "-c \"while :; do :; done > /dev/null & echo $!; wait\"");
			info.UseShellExecute = false;
			info.RedirectStandardOutput = true;
			Process sh = Process.Start(info);
			return Process.GetProcessById(Convert.ToInt32(sh.StandardOutput.ReadLine()));
		}

		public static void end(Process p)
		{
			try{p.Kill();}catch{}
			// Mono cannot wait for a process that is not its child, but can tell that it has ended
			for(int i = 0; i < 500 && !p.HasExited; i++)
				Thread.Sleep(10);
		}

		/// <summary>Calls a handler or other private method of the program.</summary>
		public static object call(object o, string method, params object[] args)
		{
			return o.GetType().GetMethod(method, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance).Invoke(o, args);
		}

		public static object field(object o, string name)
		{
			return o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);
		}

		/// <summary>Runs the message loop for ms milliseconds, so that the timers tick.</summary>
		public static void pump(int ms)
		{
			DateTime end = DateTime.Now.AddMilliseconds(ms);
			while(DateTime.Now < end)
			{
				Application.DoEvents();
				Thread.Sleep(10);
			}
		}
	}
}
