/*
 * Lists the CPU topology that ProcessorModel reports, one package at a time, then its cores, then
 * their threads, each with its group affinity mask in hex. Only when a first argument is given
 * does it also parse a 16-bit register value and print its fields.
 */
using System;
using System.Diagnostics;
using Intel.PVT.Common;
using Microsoft.Practices.EnterpriseLibrary.Logging.TraceListeners;

namespace Example
{
    /// <summary>
    /// Prints this machine's processor packages, cores and threads, then decodes an HSFS register
    /// value given on the command line (e.g. 0x8005) into its named fields.
    /// </summary>
    internal static class Program
    {
        private static void Main(string[] args)
        {
            // Registered before any library call so that log entries written during detection
            // reach the console; with no writer given, the listener falls back to Console.Out.
            Trace.Listeners.Add(new FormattedTraceListener(new TraceFormatter(null)));

            var model = new ProcessorModel();
            foreach (ICpuPackage package in model.GetCPUs())
            {
                Console.WriteLine("Package {0}: mask 0x{1:X}", package.Id, package.GroupAffinity.Mask);
                foreach (ICpuCore core in package.Cores)
                {
                    Console.WriteLine("  Core {0}: mask 0x{1:X}", core.Id, core.GroupAffinity.Mask);
                    foreach (ICpuThread thread in core.Threads)
                    {
                        Console.WriteLine("    Thread {0}: mask 0x{1:X}", thread.Id, thread.GroupAffinity.Mask);
                    }
                }
            }

            if (args.Length > 0)
            {
                // Convert.ToUInt16 with base 16 accepts an optional 0x prefix, so 0x8005 and 8005
                // both give 32773; a non-hex string or a value above 0xFFFF throws and ends the
                // program.
                var hsfs = new HsfsRegister(Convert.ToUInt16(args[0], 16));
                // X4 pads the value to four hex digits, so an input of 5 prints as 0005.
                Console.WriteLine("HSFS 0x{0:X4}: FLOCKDN={1} FDV={2} FDOPSS={3} SCIP={4} BERASE={5} AEL={6} FCERR={7} FDONE={8}",
                    hsfs.RegisterValue, hsfs.FLOCKDN, hsfs.FDV, hsfs.FDOPSS, hsfs.SCIP, hsfs.BERASE, hsfs.AEL, hsfs.FCERR, hsfs.FDONE);
            }
        }
    }
}
