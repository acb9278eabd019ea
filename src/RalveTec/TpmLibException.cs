/*
 * Exception type for the TPM library, derived from DetectionException. Each constructor passes its
 * arguments unchanged to the base, including the serialization constructor.
 */
using System;
using System.Runtime.Serialization;
using Intel.PVT.Common.Exceptions;

namespace RalveTec
{
    public class TpmLibException : DetectionException
    {
        public TpmLibException()
        {
        }

        public TpmLibException(string msg)
            : base(msg)
        {
        }

        public TpmLibException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        protected TpmLibException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
