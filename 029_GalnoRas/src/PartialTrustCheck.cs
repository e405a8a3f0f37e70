/*
 * PartialTrustCheck works out once, in its static constructor, whether this assembly is set up for
 * partially trusted callers, then serves the cached answer. Detection reads the assembly's own
 * custom attributes. It returns true only if AllowPartiallyTrustedCallersAttribute is present and
 * no listed security-assembly attribute with a non-2 rule value vetoes it. A runtime older than
 * version 4, or any exception, gives false.
 */
using System;
using System.Security;

internal static class PartialTrustCheck
{
    private static readonly bool isPartiallyTrusted;

    static PartialTrustCheck()
    {
        isPartiallyTrusted = DetectPartialTrust();
    }

    private static bool DetectPartialTrust()
    {
        try
        {
            if (Environment.Version.Major < 4)
            {
                return false;
            }

            var ownAssembly = typeof(AssemblyMarker).Assembly;
            var securityAssembly = typeof(SecurityCriticalAttribute).Assembly;
            var result = false;
            // inherit false limits the scan to attributes declared directly on the assembly.
            object[] customAttributes = ownAssembly.GetCustomAttributes(inherit: false);
            foreach (var attribute in customAttributes)
            {
                if (attribute is AllowPartiallyTrustedCallersAttribute)
                {
                    result = true;
                    continue;
                }

                Type type = attribute.GetType();
                // Only attributes defined in the same assembly as SecurityCriticalAttribute are
                // checked further.
                if (!(type.Assembly == securityAssembly))
                {
                    continue;
                }

                if (StringTable.Lookup(678437769).Equals(type.FullName, StringComparison.Ordinal))
                {
                    // The property value is read by reflection and cast to byte. Any value other
                    // than 2 ends the scan with false, whatever attributes were seen before it.
                    byte ruleSet = (byte)type.GetProperty(StringTable.Lookup(678437860)).GetValue(attribute, null);
                    if (ruleSet != 2)
                    {
                        return false;
                    }
                }
            }

            return result;
        }
        catch
        {
            return false;
        }
    }

    public static bool IsPartiallyTrusted()
    {
        return isPartiallyTrusted;
    }
}
