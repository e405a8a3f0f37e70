using System;
using System.IO.Compression;
using System.Security.Permissions;
using System.Security;
using System.Runtime.Serialization.Formatters.Binary;
using System.Runtime.Serialization.Formatters;

/// <summary>
/// This class determines if partially trusted callers are allowed.
/// </summary>
internal static class PartialTrustProbe
{
    #region Constants and Fields
    /// <summary>
    /// Cached result of the trust check.
    /// </summary>
    private static readonly bool isPartialTrustAllowed;
    #endregion

    #region Construction
    /// <summary>
    /// Class constructor.
    /// </summary>
    static PartialTrustProbe()
    {
        // Evaluated once, when the type is first used; later calls return this cached value.
        isPartialTrustAllowed = IsApplicationTrusted();
    }
    #endregion

    /// <summary>
    /// Checks the assembly attributes for partially trusted callers.
    /// </summary>
    /// <returns>True if partially trusted callers are allowed, false otherwise.</returns>
    private static bool IsApplicationTrusted()
    {
        try
        {
            // Runtimes older than version 4 always report false.
            if (Environment.Version.Major < 4)
                return false;

            bool hasAptca = false;
            Type aptcaType;

            // Get the assembly the security attributes are defined in.
            System.Reflection.Assembly mscorlibAssembly = typeof(SecurityCriticalAttribute).Assembly;

            // The attributes of the assembly containing TrustMarker are scanned in order. APTCA
            // only sets a flag, but a matching rejecting attribute returns false at once, even if
            // APTCA was already seen.
            foreach (object attr in typeof(TrustMarker).Assembly.GetCustomAttributes(false))
            {
                if (attr is AllowPartiallyTrustedCallersAttribute)
                    hasAptca = true;
                else
                {
                    aptcaType = attr.GetType();
                    // The attribute type must come from the same assembly as
                    // SecurityCriticalAttribute and match the looked-up name by ordinal
                    // comparison. Its property value, read as a byte, must then equal 2 to pass.
                    if (aptcaType.Assembly == mscorlibAssembly &&
                        StringTable2.Lookup(-2076847678).Equals(aptcaType.FullName, StringComparison.Ordinal) &&
                        (byte)aptcaType.GetProperty(StringTable2.Lookup(-2076848099)).GetValue(attr, null) != 2)
                        return false;
                }
            }

            // true only when APTCA is present and no attribute rejected the check.
            return hasAptca;
        }
        catch
        {
            // Any security/ reflection exceptions mean partial trust is not allowed.
            return false;
        }
    }

    /// <summary>
    /// Gets the cached trust flag.
    /// </summary>
    /// <returns>True if partially trusted callers are allowed, false otherwise.</returns>
    public static bool IsPartialTrustAllowed()
    {
        return isPartialTrustAllowed;
    }
}
