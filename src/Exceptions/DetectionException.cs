/*
 * Base of the detection exceptions: each constructor writes an Error entry under "DetEx" headed by
 * GetType().Name, so InvalidPathException and the other subclasses log their own names.
 */
using System;
using System.Runtime.Serialization;
using Microsoft.Practices.EnterpriseLibrary.Logging;

namespace Intel.PVT.Common.Exceptions
{
    [Serializable]
    public class DetectionException : ApplicationException
    {
        public DetectionException()
        {
            Logger.Write(this.GetType().Name + ": No message", "DetEx", (int)EntLibLogPriority.Error);
        }

        public DetectionException(string message)
            : base(message)
        {
            Logger.Write(this.GetType().Name + ": " + message, "DetEx", (int)EntLibLogPriority.Error);
        }

        /// <summary>
        /// innerException must not be null, since its Message goes into the log text.
        /// </summary>
        public DetectionException(string message, Exception innerException)
            : base(message, innerException)
        {
            Logger.Write($"{this.GetType().Name}: {message}, InnerExcept Message: {innerException.Message}", "DetEx", (int)EntLibLogPriority.Error);
        }

        /// <summary>
        /// Runs when an instance is deserialized, so restoring one logs again.
        /// </summary>
        protected DetectionException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            Logger.Write(this.GetType().Name + info, "DetEx", (int)EntLibLogPriority.Error);
        }
    }
}
