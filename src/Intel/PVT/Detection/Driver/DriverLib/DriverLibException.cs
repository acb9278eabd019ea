/*
 * Exception type for driver-library errors, derived from DetectionException. Each constructor
 * passes its arguments unchanged to the base, including the serialization constructor used when
 * the exception is deserialized.
 */
using System;
using System.Runtime.Serialization;
using Intel.PVT.Common.Exceptions;

namespace Intel.PVT.Detection.Driver.DriverLib
{
    public class DriverLibException : DetectionException
    {
        public DriverLibException()
        {
        }

        public DriverLibException(string msg)
            : base(msg)
        {
        }

        public DriverLibException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        protected DriverLibException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
