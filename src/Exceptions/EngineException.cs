/*
 * Exception that logs on every constructor under the "EngEx" category with the fixed prefix
 * "EngineException", so a subclass would still log under that name.
 */
using System;
using System.Runtime.Serialization;
using Microsoft.Practices.EnterpriseLibrary.Logging;

namespace Intel.PVT.Common.Exceptions
{
    [Serializable]
    public class EngineException : Exception
    {
        public EngineException()
        {
            Logger.Write("EngineException: No message", "EngEx", (int)EntLibLogPriority.Error);
        }

        public EngineException(string message)
            : base(message)
        {
            Logger.Write($"EngineException: {message}", "EngEx", (int)EntLibLogPriority.Error);
        }

        /// <summary>
        /// innerException must not be null; its Message is appended to the entry.
        /// </summary>
        public EngineException(string message, Exception innerException)
            : base(message, innerException)
        {
            Logger.Write($"EngineException: {message} innerExcept Message: {innerException.Message}", "EngEx", (int)EntLibLogPriority.Error);
        }

        /// <summary>
        /// Deserializing an instance also writes an entry.
        /// </summary>
        protected EngineException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            Logger.Write("EngineException: " + info, "EngEx", (int)EntLibLogPriority.Error);
        }
    }
}
