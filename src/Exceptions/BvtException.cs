/*
 * Base for exceptions that log when they are created: the two-argument constructor finds the
 * creating method, stores its type and name, and writes them with the message as an Error entry.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.Reflection;
using Microsoft.Practices.EnterpriseLibrary.Logging;

namespace Intel.PVT.Common.Exceptions
{
    public abstract class BvtException : ApplicationException
    {
        private readonly string _callingType;
        private readonly string _callingMethod;

        /// <summary>
        /// Leaves the caller fields null and writes no log entry.
        /// </summary>
        protected BvtException()
        {
        }
        protected BvtException(MethodBase caller, string msg) : base(msg)
        {
            _callingType = caller.DeclaringType != null ? caller.DeclaringType.FullName : String.Empty;
            _callingMethod = caller.Name;
        }

        /// <summary>
        /// Frame 0 is this constructor and frame 1 the derived one, so frame 2 is the creating
        /// method; an extra derived level would shift it.
        /// </summary>
        protected BvtException(string message, string module)
            : this(new StackTrace().GetFrame(2).GetMethod(), message)
        {
            Logger.Write(string.Format(CultureInfo.InvariantCulture, "{0}.{1} error: {2}.",
                       _callingType, _callingMethod, message), module, (int)EntLibLogPriority.Error);
        }
    }
}
