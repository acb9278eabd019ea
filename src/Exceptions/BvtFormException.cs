/*
 * Serializable BvtException; creating it logs the message and the creating method under the
 * module.
 */
using System;

namespace Intel.PVT.Common.Exceptions
{
    [Serializable]
    public class BvtFormException : BvtException
    {
        public BvtFormException(string message, string module)
            : base(message, module)
        {
        }
    }
}
