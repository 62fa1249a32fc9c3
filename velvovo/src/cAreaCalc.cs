using System;
using System.Drawing;
using System.Windows.Forms;

namespace velvovo
{
	public partial class cArea
	{
		// the id that stp1/stp2 were last taken for; -1 before the first sample
		private int stpID1 = -1, stpID2 = -1;

		public cArea()
		{
			InitializeComponent();

			string path = Application.StartupPath + "/ui/default/";
			img_1_0 = Image.FromFile(path + "area_1_0.BMP");
			img_1_1 = Image.FromFile(path + "area_1_1.BMP");
			img_1_2 = Image.FromFile(path + "area_1_2.BMP");
			img_1_3 = Image.FromFile(path + "area_1_3.BMP");
			img_1_4 = Image.FromFile(path + "area_1_4.BMP");
			imgBar = Image.FromFile(path + "areaBar.BMP");
			brushBar = new TextureBrush(Image.FromFile(path + "areaBarFill.BMP"));
			brushCpuA = new TextureBrush(Image.FromFile(path + "areaCpuA.BMP"));
			brushCpuA1 = new TextureBrush(Image.FromFile(path + "areaCpuA1.BMP"));
			brushTxt = new SolidBrush(Color.White);
			font = new Font("Tahoma", 7F);
		}

		public void reCalc()
		{
			cur1 = cpuTime(prcID1, ref stpID1, ref prc1, ref stp1);
			cur2 = cpuTime(prcID2, ref stpID2, ref prc2, ref stp2);
			update();
		}

		/// <summary>
		/// CPU time that process id used since the last call, in ms per processor. Id 0 is the idle
		/// process; -1, an ended process and the first sample of a new id give 0.
		/// </summary>
		private double cpuTime(int id, ref int stpID, ref System.Diagnostics.Process prc, ref TimeSpan stp)
		{
			double diff = 0;
			try
			{
				TimeSpan now;
				if(id == 0)
				{
					cpuTotal = Form1.getIdle();
					now = TimeSpan.FromMilliseconds(cpuTotal);
				}
				else
				{
					if(id != stpID)
					{
						prc = null;
						prc = System.Diagnostics.Process.GetProcessById(id);
					}
					now = prc.HasExited ? stp : prc.TotalProcessorTime;
				}
				if(id == stpID)
					diff = (now - stp).TotalMilliseconds / Environment.ProcessorCount;
				stp = now;
			}
			catch{}
			stpID = id;
			return diff;
		}
	}
}
