/*
 * DetectionException subtype forwarding each constructor to its base, so creating one logs an
 * Error under "DetEx" named TestFailureException.
 */
using System;
using System.Runtime.Serialization;

namespace Intel.PVT.Common.Exceptions
{
    public class TestFailureException : DetectionException
    {
        public TestFailureException() : base()
        {
        }

        public TestFailureException(string msg) : base(msg)
        {
        }

        public TestFailureException(string message, Exception innerException) : base(message, innerException)
        {
        }

        protected TestFailureException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
