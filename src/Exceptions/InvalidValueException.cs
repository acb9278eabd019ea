/*
 * BvtException; only the two-argument constructor logs, with the creating method.
 */
namespace Intel.PVT.Common.Exceptions
{
    public class InvalidValueException : BvtException
    {
        public InvalidValueException()
        {
        }

        public InvalidValueException(string message, string module)
            : base(message, module)
        {
        }
    }
}
