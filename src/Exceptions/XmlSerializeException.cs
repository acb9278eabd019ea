/*
 * Logs its creation the same way as BvtException, but derives directly from ApplicationException.
 */
using System;
using System.Diagnostics;
using System.Reflection;
using Microsoft.Practices.EnterpriseLibrary.Logging;

namespace Intel.PVT.Common.Exceptions
{
    /// <summary>
    /// Logs the creating method, this type's name and the message, which is also the exception's
    /// Message.
    /// </summary>
    public class XmlSerializeException : ApplicationException
    {
        private readonly string _type;
        private readonly string _callingType;
        private readonly string _callingMethod;

        private XmlSerializeException(MethodBase caller, string message) : base(message)
        {
            // GetType gives the runtime type, so a subclass would log its own name.
            _type = GetType().Name;
            _callingType = caller.DeclaringType != null ? caller.DeclaringType.FullName : String.Empty;
            _callingMethod = caller.Name;
        }

        /// <summary>
        /// Frame 0 is this constructor itself, so frame 1 is the creating method; a subclass
        /// constructor would push the creator one frame deeper.
        /// </summary>
        public XmlSerializeException(string message, string module) :
            this(new StackTrace().GetFrame(1).GetMethod(), message)
        {
            // Example: a call from Ns.Loader.Read with message "bad root" logs "Ns.Loader.Read
            // threw XmlSerializeException. bad root".
            Logger.Write(string.Format("{0}.{1} threw {2}. {3}", _callingType, _callingMethod, _type, message), module, (int)EntLibLogPriority.Error);
        }
    }
}
