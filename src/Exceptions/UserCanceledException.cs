/*
 * BvtException whose constructor logs the message with the creating method.
 */
namespace Intel.PVT.Common.Exceptions
{
    public class UserCanceledException : BvtException
    {
        public UserCanceledException(string message, string module)
            : base(message, module)
        {
        }
    }
}
