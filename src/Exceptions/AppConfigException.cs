/*
 * BvtException whose only constructor logs the message and the creating method under the module.
 */
namespace Intel.PVT.Common.Exceptions
{
    public class AppConfigException : BvtException
    {
        public AppConfigException(string message, string module) : base(message, module) { }
    }
}
