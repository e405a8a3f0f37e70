/*
 * Decides once, in the static constructor, whether the assembly containing BindingBuilder admits
 * partially trusted callers, and caches the answer for IsPartiallyTrusted.
 */
using System;
using System.Security;

internal static class PartialTrust
{
  private static readonly bool isPartiallyTrusted;

  static PartialTrust() => PartialTrust.isPartiallyTrusted = PartialTrust.Detect();

  private static bool Detect()
  {
    try
    {
      // Runtimes with a major version below 4 always report false.
      if (System.Environment.Version.Major < 4)
        return false;
      System.Reflection.Assembly assembly = typeof (BindingBuilder).Assembly;
      System.Reflection.Assembly securityAssembly = typeof (SecurityCriticalAttribute).Assembly;
      bool allowsPartialTrust = false;
      // The answer is true only if AllowPartiallyTrustedCallersAttribute is present and no
      // attribute from SecurityCriticalAttribute's assembly, matched by a StringTable name,
      // reports a rule set other than Level2. Such an attribute ends the scan with false at once.
      foreach (object target in assembly.GetCustomAttributes(false))
      {
        if (target is AllowPartiallyTrustedCallersAttribute)
        {
          allowsPartialTrust = true;
        }
        else
        {
          System.Type type = target.GetType();
          if (type.Assembly == securityAssembly && StringTable.d(2013327157).Equals(type.FullName, StringComparison.Ordinal) && (SecurityRuleSet) type.GetProperty(StringTable.d(2013327110)).GetValue(target, (object[]) null) != SecurityRuleSet.Level2)
            return false;
        }
      }
      return allowsPartialTrust;
    }
    catch
    {
      return false;
    }
  }

  public static bool IsPartiallyTrusted() => PartialTrust.isPartiallyTrusted;
}
