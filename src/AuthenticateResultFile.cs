/*
 * Declares an empty public class with only a parameterless constructor.
 */
using System.Security.Cryptography;

using Ionic.Zip;

namespace Intel.PVT.Common
{
    public class AuthenticateResultFile
    {
        public AuthenticateResultFile()
        {
        }
    }
}
