/*
 * Maps the current auth provider to the id_type parameter.
 */
using CalsaLio.Auth;

namespace CalsaLio.Analytics.Extensions
{
    public static class AuthServiceExtensions
    {
        public static string GetUserIDType(this IAuthService auth)
        {
            switch (auth.CurrentAuthProvider)
            {
                case "offline": return "offline";
                // An anonymous login is reported as "online". Any provider not listed yields the
                // literal string "NULL".
                case "anonymous": return "online";
                case "facebook": return "facebook";
                default: return "NULL";
            }
        }
    }
}
