/*
 * Exception whose every constructor writes an Error entry to the "DetEx" category, prefixed with
 * the runtime type name, so subclasses log under their own name.
 */
using System;
using System.Runtime.Serialization;
using Microsoft.Practices.EnterpriseLibrary.Logging;

namespace Intel.PVT.Common.Exceptions
{
    [Serializable]
    public class ConformanceEngineException : ApplicationException
    {
        public ConformanceEngineException()
        {
            Logger.Write(this.GetType().Name + ": No message", "DetEx", (int)EntLibLogPriority.Error);
        }

        public ConformanceEngineException(string message)
            : base(message)
        {
            Logger.Write(this.GetType().Name + ": " + message, "DetEx",
                         (int)EntLibLogPriority.Error);
        }

        /// <summary>
        /// innerException must not be null, because its Message is read for the log entry.
        /// </summary>
        public ConformanceEngineException(string message, Exception innerException) : base(message, innerException)
        {
            Logger.Write($"{this.GetType().Name}: {message}, InnerExcept Message: {innerException.Message}", "DetEx", (int)EntLibLogPriority.Error);
        }

        /// <summary>
        /// Deserialization logs too, so restoring an instance writes a further entry.
        /// </summary>
        protected ConformanceEngineException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            Logger.Write(this.GetType().Name + info, "DetEx", (int)EntLibLogPriority.Error);
        }
    }
}
