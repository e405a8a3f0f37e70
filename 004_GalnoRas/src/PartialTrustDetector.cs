/*
 * Decides once, when the type is first used, whether the assembly containing Invoker is marked for
 * partially trusted callers, and caches the answer in a static field.
 */
using System;
using System.Reflection;
using System.Security;

internal static class PartialTrustDetector
{
    private static readonly bool isPartialTrust = DetectPartialTrust();

    private static bool DetectPartialTrust()
    {
        try
        {
            if (Environment.Version.Major < 4)
            {
                return false;
            }
            Assembly assembly = typeof(Invoker).Assembly;
            Assembly assembly2 = typeof(SecurityCriticalAttribute).Assembly;
            bool result = false;
            object[] customAttributes = assembly.GetCustomAttributes(inherit: false);
            foreach (object obj in customAttributes)
            {
                if (obj is AllowPartiallyTrustedCallersAttribute)
                {
                    result = true;
                    continue;
                }
                Type type = obj.GetType();
                // The rules attribute is matched by its name and defining assembly through
                // reflection. Any RuleSet other than 2 makes the answer false, even when the
                // callers attribute was seen.
                if (type.Assembly == assembly2 && "System.Security.SecurityRulesAttribute".Equals(type.FullName, StringComparison.Ordinal) && (byte)type.GetProperty("RuleSet").GetValue(obj, null) != 2)
                {
                    return false;
                }
            }
            return result;
        }
        catch
        {
            // Any reflection failure counts as not partial trust.
            return false;
        }
    }

    public static bool IsPartialTrust()
    {
        return isPartialTrust;
    }
}
