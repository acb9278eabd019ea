/*
 * BvtException; the two-argument constructor logs the message with the creating method, while the
 * parameterless one logs nothing.
 */
namespace Intel.PVT.Common.Exceptions
{
    public class InvalidUvtFormatException : BvtException
    {
        public InvalidUvtFormatException()
        {
        }

        public InvalidUvtFormatException(string message, string module)
            : base(message, module)
        {
        }
    }
}
