/*
 * Sums the processor time of running processes, in milliseconds, into a running total that an
 * instance never returns lower than on an earlier call.
 */
using System;

namespace io_systemCore
{
    public class ioCoreLink
    {
        private double lastTime = 0.0;
        private double addTime = 0.0;

        public ioCoreLink()
        {
        }

      public double getCpuIdle(double timeAdd)
        {
            System.Diagnostics.Process[] processes = System.Diagnostics.Process.GetProcesses();
            double timeTotal = 0.0;
            for (int n = 0; n < processes.Length; n++)
            {
                // Processes with Id 0 to 3 are left out of the sum.
                if (processes[n].Id > 3)
                {
                    try
                    {
                        // Reading processor time can throw, for example for a process that has
                        // exited, so such a process is logged and skipped.
                        timeTotal += processes[n].TotalProcessorTime.TotalMilliseconds;
                    }
                    catch
                    {
                        Console.WriteLine("ERROR IDLE " + n + " -> ");
                    }
                }
            }
            timeTotal += timeAdd;
            // The sum can drop when processes exit; with lastTime 5000 and a new sum of 4800, 5000
            // is returned and lastTime is unchanged.
            if (timeTotal < this.lastTime)
            {
                timeTotal = lastTime;
                Console.WriteLine("IDLE smaller");
            } else {
                this.lastTime = timeTotal;
            }
            return timeTotal;
        }
    }
}
