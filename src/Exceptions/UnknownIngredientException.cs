/*
 * Serializable DetectionException subtype that only forwards to its base constructors, so every
 * instance, including a deserialized one, logs under "DetEx" as UnknownIngredientException.
 */
using System;
using System.Runtime.Serialization;

namespace Intel.PVT.Common.Exceptions
{
    [Serializable]
    public class UnknownIngredientException : DetectionException
    {
        public UnknownIngredientException()
        {
        }

        public UnknownIngredientException(string message)
            : base(message)
        {
        }

        public UnknownIngredientException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        protected UnknownIngredientException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        { }
    }
}
