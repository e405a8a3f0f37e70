/*
 * Decides once, when the type initializes, whether the assembly holding Dispatcher2 is marked for
 * partially trusted callers, and caches that for IsPartialTrust. DetectPartialTrust returns false
 * on runtimes before version 4, on any exception during the reflection, and when a specific
 * attribute from the core security assembly reports a value other than 2.
 */
using System;
using System.Reflection;
using System.Security;

internal static class ReflectionCompat
{
	private static readonly bool isPartialTrust;
	static ReflectionCompat()
	{
		isPartialTrust = DetectPartialTrust();
	}
	private static bool DetectPartialTrust()
	{
		bool result = default(bool), allowsPartialTrust = default(bool);
		Assembly securityAssembly = default(Assembly);
		try
		{
			if (System.Environment.Version.Major < 4)
			{
				return false;
			}
			Assembly ownAssembly = typeof(Dispatcher2).Assembly;
			Assembly coreAssembly = typeof(SecurityCriticalAttribute).Assembly;
			securityAssembly = coreAssembly;
			allowsPartialTrust = false;
			object[] attributes = ownAssembly.GetCustomAttributes(false);
			for (int index = 0; index < attributes.Length; index++)
			{
				object attribute;
				attribute = attributes[index];
				if (attribute is AllowPartiallyTrustedCallersAttribute)
				{
					allowsPartialTrust = true;
				}
				else
				{
					Type attributeType;
					attributeType = attribute.GetType();
					// The attribute is matched by its defining assembly and a full name taken from
					// resources. Its property is read by name through reflection. The first such
					// attribute whose value is not 2 ends the scan with false, whether or not the
					// partial-trust attribute was already seen.
					if (attributeType.Assembly == securityAssembly && ResourceStrings.Get(844094327).Equals(attributeType.FullName, System.StringComparison.Ordinal) && (byte) attributeType.GetProperty(ResourceStrings.Get(844094234)).GetValue(attribute, null) != 2)
					{
						return false;
					}
				}
			}
			return allowsPartialTrust;
		}
		catch
		{
			result = false;
		}
		return result;
	}
	public static bool IsPartialTrust()
	{
		return isPartialTrust;
	}
}
