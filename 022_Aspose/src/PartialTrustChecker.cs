/*
 * Works out once, in the static constructor, whether the assembly holding ILStackEmitter carries
 * AllowPartiallyTrustedCallersAttribute, and caches the answer for IsPartialTrust.
 */
using System;
using System.Reflection;
using System.Security;

internal static class PartialTrustChecker
{
	private static readonly bool isPartialTrust;

	static PartialTrustChecker()
	{
		PartialTrustChecker.isPartialTrust = PartialTrustChecker.Detect();
	}

	private static bool Detect()
	{
		bool result;
		try
		{
			// Runtimes before major version 4 always report false.
			if (Environment.Version.Major < 4)
			{
				result = false;
			}
			else
			{
				Assembly assembly = typeof(ILStackEmitter).Assembly;
				Assembly securityAssembly = typeof(SecurityCriticalAttribute).Assembly;
				bool allowsPartialTrust = false;
				foreach (object attribute in assembly.GetCustomAttributes(false))
				{
					if (attribute is AllowPartiallyTrustedCallersAttribute)
					{
						allowsPartialTrust = true;
					}
					else
					{
						Type type = attribute.GetType();
						// An attribute from the security assembly whose type name and property
						// match decoded strings forces false, unless that property's value equals
						// SecurityRuleSet.Level2.
						if (type.Assembly == securityAssembly && StringTable.DecodeString(2109498321).Equals(type.FullName, StringComparison.Ordinal) && (byte)type.GetProperty(StringTable.DecodeString(2109498338)).GetValue(attribute, null) != (byte)SecurityRuleSet.Level2)
						{
							return false;
						}
					}
				}
				result = allowsPartialTrust;
			}
		}
		catch
		{
			// Any reflection failure, such as a missing property, yields false.
			result = false;
		}
		return result;
	}

	public static bool IsPartialTrust()
	{
		return PartialTrustChecker.isPartialTrust;
	}
}
