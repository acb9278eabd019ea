/*
 * Runs PowerShell script text in a new PowerShell instance for each call and returns either the
 * first output object as a string or the whole output collection.
 */
using System;
using System.Collections.ObjectModel;
using System.Management.Automation;

namespace Intel.PVT.Common
{
    public class PowershellUtil
    {
        public static string InvokePowershellScript(string script)
        {
            using (var ps = PowerShell.Create().AddScript(script))
            {
                var pSOutput = ps.Invoke();
                // A bare Exception is thrown when any error record was produced, and the output is
                // discarded.
                if (ps.HadErrors)
                {
                    throw new Exception();
                }

                return pSOutput.Count > 0 ? pSOutput[0].ToString() : string.Empty;
            }
        }

        /// <summary>
        /// Never returns null: empty output gives a new empty collection, and errors are not
        /// checked.
        /// </summary>
        public static Collection<PSObject> InvokePowershellScript_bluetooth(string script)
        {
            Collection<PSObject> retStrings;
            using (PowerShell ps = PowerShell.Create().AddScript(script))
            {
                retStrings = ps.Invoke();
            }

            if (retStrings.Count > 0)
            {
                return retStrings;
            }

            return new Collection<PSObject>();
        }
    }
}
