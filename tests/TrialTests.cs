/*
 * Checks the trial logic in Form1's constructor. A first start 31 days back expires the trial and
 * opens the modal serial form, and cancelling that form must set bClose. A start today leaves both
 * flags false. A serial the form refuses leaves its OK button disabled.
 */
using System;
using System.Windows.Forms;
using Xunit;

namespace velvovo.Tests
{
	public class TrialTests : ProgramTest
	{
		[Fact]
		public void anExpiredTrialAsksForASerialAndCancellingEndsTheProgram()
		{
			// the serial form is modal: cancel it as a person would, once it shows
			Timer t = new Timer();
			t.Interval = 200;
			t.Tick += delegate
			{
				foreach(Form o in Application.OpenForms)
				{
					if(o is serial && o.Visible)
					{
						t.Stop();
						call(o, "button1_Click", o, EventArgs.Empty);
					}
				}
			};
			t.Start();
			using(Form1 f = startForm1(31))
			{
				t.Stop();
				Assert.True(Form1.expired);
				Assert.True(Form1.bClose);
			}
		}

		[Fact]
		public void aTrialStartedTodayHasNotExpired()
		{
			using(Form1 f = startForm1(0))
			{
				Assert.False(Form1.expired);
				Assert.False(Form1.bClose);
			}
		}

		[Fact]
		public void aRefusedSerialKeepsOkDisabled()
		{
			serial s = new serial();
			s.tbSerial.Text = "op1-0000000000";
			Assert.False(((Button)field(s, "but_ok")).Enabled);
		}
	}
}
