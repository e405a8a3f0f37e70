/*
 * Looks up message text in a resource manager for ErrorResources, created on first use, and
 * formats messages with the current culture. GetLocalizedString gives back a supplied default only
 * when the lookup returns the key itself. The Format helpers call string.Format, or join the
 * format and arguments with a separator when UseResourceKeys returns true.
 */
using System;
using System.Globalization;
using System.Resources;
using System.Runtime.CompilerServices;

internal static class ErrorMessages
{
	/// <summary>
	/// Built on the first GetResourceManager call and reused on later calls.
	/// </summary>
	private static ResourceManager resourceManager;

	private static readonly Type resourceType = typeof(ErrorResources);

	private static ResourceManager GetResourceManager()
	{
		if (resourceManager == null)
		{
			resourceManager = new ResourceManager(GetResourceType());
		}
		return resourceManager;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	private static bool UseResourceKeys()
	{
		return false;
	}

	internal static string GetLocalizedString(string key, string defaultValue)
	{
		string text = null;
		try
		{
			// A missing resource set is caught here and leaves text as null.
			text = GetResourceManager().GetString(key);
		}
		catch (MissingManifestResourceException)
		{
		}
		// A null lookup result is returned as null even when a default is given, because
		// key.Equals(null) is false.
		if (defaultValue != null && key.Equals(text, StringComparison.Ordinal))
		{
			return defaultValue;
		}
		return text;
	}

	internal static string FormatArgs(string format, object[] args)
	{
		// With null args the format comes back untouched, so its braces are never interpreted.
		if (args != null)
		{
			if (UseResourceKeys())
			{
				return format + string.Join(StringTable2.Lookup(-2076844183), args);
			}
			return string.Format(CultureInfo.CurrentCulture, format, args);
		}
		return format;
	}

	internal static string FormatOne(string format, object arg0)
	{
		if (UseResourceKeys())
		{
			return string.Join(StringTable2.Lookup(-2076844183), new object[2] { format, arg0 });
		}
		return string.Format(CultureInfo.CurrentCulture, format, arg0);
	}

	internal static string FormatTwo(string format, object arg0, object arg1)
	{
		if (UseResourceKeys())
		{
			return string.Join(StringTable2.Lookup(-2076844183), new object[3] { format, arg0, arg1 });
		}
		return string.Format(CultureInfo.CurrentCulture, format, arg0, arg1);
	}

	internal static string FormatThree(string format, object arg0, object arg1, object arg2)
	{
		if (UseResourceKeys())
		{
			return string.Join(StringTable2.Lookup(-2076844183), new object[4] { format, arg0, arg1, arg2 });
		}
		return string.Format(CultureInfo.CurrentCulture, format, arg0, arg1, arg2);
	}

	internal static Type GetResourceType()
	{
		return resourceType;
	}

	/// <summary>
	/// The default is null here, so a lookup that returns the key gives back the key itself.
	/// </summary>
	internal static string GetPrimaryMessage()
	{
		return GetLocalizedString(StringTable2.Lookup(-2077858612), null);
	}

	internal static string GetSecondaryMessage()
	{
		return GetLocalizedString(StringTable2.Lookup(-2077858020), null);
	}
}
