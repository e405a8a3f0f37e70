/*
 * Passes an object, a password flag and a server URL to a member reached through ResourceLoader5
 * and returns the result cast back to the caller's type.
 */
using System;

internal static class LicenseHelper
{
    internal static TObjectToLicense ApplyLicense<TObjectToLicense>(TObjectToLicense objectToLicense, bool password, string serverUrl) where TObjectToLicense : class
    {
        // The generic type is passed as a type argument, and the cast throws if the returned
        // object is not of that type.
        return (TObjectToLicense)ResourceLoader5.bsfj().bxlx(ResourceLoader5.bsfh(), "4eA:;R@'IF", new object[3] { objectToLicense, password, serverUrl }, new Type[1] { typeof(TObjectToLicense) }, null, null);
    }
}
