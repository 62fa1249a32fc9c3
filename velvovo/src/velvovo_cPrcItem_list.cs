/*
 * Keeps a sorted list of running processes with CPU time per update, working-set memory and
 * priority, refreshed from Process.GetProcesses on each update call. cPrcItem holds one process,
 * and its Equals compares only ids, so a reusable probe item with just an id set finds entries
 * through IndexOf and Contains. update computes each process's CPU time since the previous call,
 * then adds newly started processes and removes ended ones, logging both through Form1.log and
 * re-sorting with cCompare. recalcSmooth eases the smoothed values toward the raw ones.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.Runtime.InteropServices;

namespace velvovo
{
	public class cPrcItem
	{
		private int _id;
		private IntPtr _hwnd;
		private string _name;
		private string _file;
		
		/// <summary>
		/// CPU milliseconds used since the previous update; _oldCPU holds the running total that
		/// the next difference is taken from.
		/// </summary>
		private double _curCPU;
		private double _oldCPU;
		
		/// <summary>
		/// Eased copy of curCPU, moved a tenth closer on each recalcSmooth call; getIdle reads it
		/// for id 0.
		/// </summary>
		private double _smtCPU;
		
		private double _curMEM;
		private double _smtMEM;
		
		private ProcessPriorityClass _prio;
		//--------------------------------------------------
		public cPrcItem(int id,IntPtr hwnd,string name,string file,
		                    double curCPU,double oldCPU,double smtCPU,
		                    double curMEM,double smtMEM,
		                    ProcessPriorityClass prio)
		{
			_id = id;
			_hwnd = hwnd;
			_name = name;
			_file = file;
			_curCPU = curCPU;
			_oldCPU = oldCPU;
			_smtCPU = smtCPU;
			_curMEM = curMEM;
			_smtMEM = smtMEM;
			_prio = prio;
		}
		public cPrcItem(int id)
		{
			_id = id;
		}
		/// <summary>
		/// Two items are equal when their ids match, whatever their other fields; the list's
		/// IndexOf and Contains lookups rely on this.
		/// </summary>
		public override bool Equals(object obj)
		{
			cPrcItem item = (cPrcItem)obj;
			return this.id.Equals(item.id);
		}
		//--------------------------------------------------
		public int id
		{
			get { return this._id; }
			set { _id = value; }
		}
		public IntPtr hwnd
		{
			get { return this._hwnd; }
			set { _hwnd = value; }
		}
		public string name
		{
			get { return this._name; }
			set { _name = value; }
		}
		public string file
		{
			get { return this._file; }
			set { _file = value; }
		}
		public double curCPU
		{
			get { return this._curCPU; }
			set { _curCPU = value; }
		}
		public double oldCPU
		{
			get { return this._oldCPU; }
			set { _oldCPU = value; }
		}
		public double smtCPU
		{
			get { return this._smtCPU; }
			set { _smtCPU = value; }
		}
		public double curMEM
		{
			get { return this._curMEM; }
			set { _curMEM = value; }
		}
		public double smtMEM
		{
			get { return this._smtMEM; }
			set { _smtMEM = value; }
		}
		public ProcessPriorityClass prio
		{
			get { return this._prio; }
			set { _prio = value; }
		}
	}
	//--------------------------------------------------
	public class cPrcList : ArrayList
	{
		/// <summary>
		/// Win32 FindWindow, returning the handle of a top-level window that matches the given
		/// class name, or 0 when none does.
		/// </summary>
		[DllImport("user32.dll", EntryPoint="FindWindow")]
   		private static extern int FindWindow(string _ClassName, string _WindowName);
		
		public class cCompare : IComparer
		{
			private prcListSorting so = prcListSorting.id;
			//--------------------------------------------------
			public cCompare(prcListSorting s)
			{
				this.so = s;
			}
			
			/// <summary>
			/// CPU, memory and priority sort from highest down by comparing y to x; name, id and
			/// file sort upward; any other value falls back to ids from highest down.
			/// CaseInsensitiveComparer ignores case for the name and file strings and orders
			/// numbers normally.
			/// </summary>
			int IComparer.Compare(Object x, Object y)
			{
				if(so == prcListSorting.cpu){
					return new CaseInsensitiveComparer().Compare(((cPrcItem)y).curCPU,((cPrcItem)x).curCPU);
				}
				else
				if(so == prcListSorting.name){
					return new CaseInsensitiveComparer().Compare(((cPrcItem)x).name,((cPrcItem)y).name);
				}
				else
				if(so == prcListSorting.id){
					return new CaseInsensitiveComparer().Compare(((cPrcItem)x).id,((cPrcItem)y).id);
				}
				else
				if(so == prcListSorting.mem){
					return new CaseInsensitiveComparer().Compare(((cPrcItem)y).curMEM,((cPrcItem)x).curMEM);
				}
				else
				if(so == prcListSorting.prio){
					return new CaseInsensitiveComparer().Compare(((cPrcItem)y).prio,((cPrcItem)x).prio);
				}
				else
				if(so == prcListSorting.file){
					return new CaseInsensitiveComparer().Compare(((cPrcItem)x).file,((cPrcItem)y).file);
				}
				else{
					return new CaseInsensitiveComparer().Compare(((cPrcItem)y).id,((cPrcItem)x).id);
				}
			}
		} // EndClass CUSTOM COMPARER --------------------------
		
		/// <summary>
		/// Latest snapshot from GetProcesses; addPrcItem takes an index into it, so it must be
		/// refreshed before items are added.
		/// </summary>
		private Process[] prc;
		/// <summary>
		/// Probe whose id is overwritten before each lookup; because Equals checks only ids, it
		/// matches the real entry.
		/// </summary>
		private cPrcItem compItem = new cPrcItem(0);//wild card - for search
		//--------------------------------------------------
		public prcListSorting sortOrder = prcListSorting.id;
		/// <summary>
		/// Largest working set in bytes among matched entries, reset to 0 at the start of each
		/// update.
		/// </summary>
		public double memMax;
		//--------------------------------------------------
		private double cpuTotal; //is getting from Process obj
		//--------------------------------------------------
		private int idx = -1;//default, not set
		//--------------------------------------------------
		public cPrcList()
		{
			// Builds one item per running process, then sorts before Form1.fBlack and Form1.fPrio
			// are updated.
			prc = Process.GetProcesses();
			for(int i=0;i<prc.Length;i++){
				addPrcItem(i);
			}
			//--------------------------------------------------
			sort();
			//--------------------------------------------------
			Form1.fBlack.update();
			Form1.fPrio.update();
			//--------------------------------------------------
		}
		public void recalcSmooth(int i,int id)
		{
			((cPrcItem)this[i]).smtCPU = smoothMove(((cPrcItem)this[i]).smtCPU,((cPrcItem)this[i]).curCPU);
			((cPrcItem)this[i]).smtMEM = smoothMove(((cPrcItem)this[i]).smtMEM,((cPrcItem)this[i]).curMEM);
		}
		public void update()
		{//update values from Process-array and ArrayList
			memMax = 0;
			//--------------------------------------------------
			prc = Process.GetProcesses();
			//--------------------------------------------------
			//fastRecalc
			//--------------------------------------------------
			ArrayList nAr = new ArrayList();
			int i;
			for(i=0;i<prc.Length;i++)
			{
				// Each running process is looked up by id through the probe, and matched ids are
				// collected in nAr so the count check below can tell whether any process is new.
				compItem.id = prc[i].Id;
				idx = this.IndexOf(compItem);
				
				// Example: an entry with oldCPU 5000 whose process now reports 5120 ms in total
				// gets curCPU 120 and oldCPU 5120. Ids below 4 take their total from Form1.getIdle
				// instead.
				if(idx != -1)
				{
					nAr.Add(compItem.id);
					
					ProcessPriorityClass prio = ProcessPriorityClass.Idle;
					try	{prio = prc[i].PriorityClass;}catch{}
					
					//get time from ProcessList; a protected or ended process keeps its last time
					if(prc[i].Id<4)
						cpuTotal = Form1.getIdle();
					else
						try	{cpuTotal = prc[i].TotalProcessorTime.TotalMilliseconds;}catch{cpuTotal = ((cPrcItem)this[idx]).oldCPU;}
					
					//calc diff between oldTime and last CPU time - we got UpTime of process
					double diff = cpuTotal - ((cPrcItem)this[idx]).oldCPU;
					
					//set values TO the ArrayItem
					((cPrcItem)this[idx]).curCPU = diff;
					((cPrcItem)this[idx]).oldCPU = cpuTotal;
					((cPrcItem)this[idx]).curMEM = prc[i].WorkingSet;
					((cPrcItem)this[idx]).prio = prio;
				}
				//get max
				try{
					// The catch skips a process that is not in the list yet (idx -1).
					if(((cPrcItem)this[idx]).curMEM > memMax)
						memMax = ((cPrcItem)this[idx]).curMEM;
				}catch{}
			}
			//--------------------------------------------------
			//add nonContain new app - add new
			//--------------------------------------------------
			if(nAr.Count<prc.Length)
			{
				// Fewer matches than processes means at least one is new; each unmatched id is
				// added and logged as started, Form1.fBlack and Form1.fPrio are refreshed after
				// each addition, and the list is sorted once at the end.
				Console.WriteLine("cComStruct: check for new item..");
				for(int n=0;n<prc.Length;n++)
				{
					compItem.id = prc[n].Id;
					if(!this.Contains(compItem))
					{
						Form1.log.addLog(prc[n].ProcessName+" started");
						Console.WriteLine("cComStruct: add new item");
						this.addPrcItem(n);
						Form1.fBlack.update();
						Form1.fPrio.update();
					}
				}
				this.sort();
			}
			//--------------------------------------------------
			//remove nonContain app - removeunnecessary
			//--------------------------------------------------
			if(this.Count>prc.Length)
			{
				// Runs when the list, counting entries just added, is longer than the process
				// array, e.g. one process ending while another starts leaves one entry too many
				// after the addition. Each ended entry's oldCPU is added to Form1.idleTimeAdd
				// before removal.
				Console.WriteLine("cComStruct: check for removing item..");
				ArrayList dAr = new ArrayList();
				for(int d=0;d<prc.Length;d++)
				{
					dAr.Add(prc[d].Id);
				}
				
				for(int j=0;j<this.Count;j++)
				{
					if(!dAr.Contains(((cPrcItem)this[j]).id))
					{
						compItem.id = ((cPrcItem)this[j]).id;
						idx = this.IndexOf(compItem);
						Form1.idleTimeAdd += ((cPrcItem)this[j]).oldCPU;
						Form1.log.addLog(((cPrcItem)this[j]).name+" closed");

						Console.WriteLine("cComStruct: remove item at: "+idx);
						// j steps back, so the entry that moves into slot j is checked too.
						this.RemoveAt(idx);
						j--;
					}
				}
				this.sort();
			}
			//--------------------------------------------------
		}
		/// <summary>
		/// Adds an item for prc[i]. The window handle comes from a window whose class name equals
		/// the process name, 0 if none. Both CPU fields start at the process total, so the first
		/// update measures only time used after this point, and smtCPU starts at 0.
		/// </summary>
		private void addPrcItem(int i)
		{//add new Process.. + find CPU if not an Idle
			// Values that throw when read fall back: priority to Idle, file name to the text
			// Access denied, CPU time to 0.
			ProcessPriorityClass prio = ProcessPriorityClass.Idle;
			try	{prio = prc[i].PriorityClass;}catch{}
			//--------------------------------------------------
			string filename = "Access denied";
			try{filename = prc[i].MainModule.FileName;}catch{}
			//--------------------------------------------------
			IntPtr _hwnd = (IntPtr)FindWindow(prc[i].ProcessName,null);
			//--------------------------------------------------
			if(prc[i].Id<4)
				cpuTotal = Form1.getIdle();
			else
				try	{cpuTotal = prc[i].TotalProcessorTime.TotalMilliseconds;}catch{cpuTotal = 0;}
			
			//--------------------------------------------------
			this.Add(new cPrcItem(prc[i].Id, _hwnd, prc[i].ProcessName, filename,
				                    cpuTotal, cpuTotal, 0,
				                    prc[i].WorkingSet, prc[i].WorkingSet, prio));
			//--------------------------------------------------
		}
		public double getIdle()
		{//get Idle cpu
			// Requires an entry with id 0; without one idx is -1 and the indexer throws
			// ArgumentOutOfRangeException.
			this.compItem.id = 0;//default id for Idle process
			idx = this.IndexOf(compItem);
			return ((cPrcItem)this[idx]).smtCPU;
		}
		
		public void sort()
		{
			this.Sort(new cCompare(sortOrder));
		}
		/// <summary>
		/// Unlike the control's version there is no snap band, so the value keeps nearing the
		/// target without a jump: 0 toward 100 gives 10, 19, 27.1. Equal values, or NaN, return
		/// setVal.
		/// </summary>
		public double smoothMove(double curVal,double setVal)
		{
			if(curVal > setVal)
				return curVal + (setVal-curVal)/10;
			else
			if(curVal < setVal)
				return curVal - (curVal-setVal)/10;
			return setVal;
		}
	}
	
}
