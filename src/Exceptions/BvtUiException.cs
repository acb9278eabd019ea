/*
 * Serializable BvtException whose constructor logs the message with the creating method.
 */
using System;

namespace Intel.PVT.Common.Exceptions
{
        [Serializable]
    public class BvtUiException : BvtException
    {
        public BvtUiException(string message, string module) : base(message, module) { }
    }
}
