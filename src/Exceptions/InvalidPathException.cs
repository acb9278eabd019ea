/*
 * DetectionException subtype that only forwards to its base constructors, so each instance,
 * deserialized ones included, logs an Error under "DetEx" as InvalidPathException.
 */
using System;
using System.Runtime.Serialization;

namespace Intel.PVT.Common.Exceptions
{
    [Serializable]
    public class InvalidPathException : DetectionException
    {
        public InvalidPathException()
        {
        }

        public InvalidPathException(string message)
            : base(message)
        {
        }

        public InvalidPathException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        protected InvalidPathException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
