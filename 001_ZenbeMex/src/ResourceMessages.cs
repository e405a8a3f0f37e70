/*
 * Returns message strings from an embedded resource set. An AppContext switch, read once when the
 * class initializes, bypasses resources entirely: GetString then returns the key itself, and the
 * Format helpers join the format and arguments with a fixed separator instead of substituting
 * them. With the switch off they call string.Format. The resource manager is created on first use
 * and reused.
 */
using System;
using System.Resources;

internal static class ResourceMessages
{
	private static ResourceManager resourceManager;
	/// <summary>
	/// Fixed for the process lifetime; changing the switch after the class initializes has no
	/// effect.
	/// </summary>
	private static readonly bool neverLoadResources = ReadNeverLoadSwitch();

	private static bool ReadNeverLoadSwitch()
	{
		bool enabled;

		// An unset switch counts as off.
		if (!AppContext.TryGetSwitch(StringTable.cgza(1246192632), out enabled))
		{
			return false;
		}

		return enabled;
	}

	internal static bool UseLiteralMessages()
	{
		return neverLoadResources;
	}

	private static string GetString(string key)
	{
		if (UseLiteralMessages())
		{
			return key;
		}

		string text = null;

		// A missing resource set yields null instead of an exception; other exceptions pass
		// through.
		try
		{
			text = GetResourceManager().GetString(key);
		}
		catch (MissingManifestResourceException)
		{
		}

		return text;
	}

	private static string GetStringOrDefault(string key, string fallback)
	{
		string text = GetString(key);

		// Treats a result that is null or only echoes the key as missing, so in literal mode the
		// fallback is always returned.
		if (key == text || text == null)
		{
			return fallback;
		}

		return text;
	}

	internal static string FormatWithOne(string format, object arg0)
	{
		if (UseLiteralMessages())
		{
			// Literal mode keeps the raw format and the argument side by side instead of
			// substituting.
			return string.Join(StringTable.cgza(1247083913), new object[] { format, arg0 });
		}

		return string.Format(format, arg0);
	}

	internal static string FormatWithTwo(string format, object arg0, object arg1)
	{
		if (UseLiteralMessages())
		{
			return string.Join(StringTable.cgza(1247083913), new object[] { format, arg0, arg1 });
		}

		return string.Format(format, arg0, arg1);
	}

	internal static string FormatWithThree(string format, object arg0, object arg1, object arg2)
	{
		if (UseLiteralMessages())
		{
			return string.Join(StringTable.cgza(1247083913), new object[] { format, arg0, arg1, arg2 });
		}

		return string.Format(format, arg0, arg1, arg2);
	}

	internal static string FormatWithArray(string format, object[] args)
	{
		// With null args the format is returned unchanged in both modes. Otherwise literal mode
		// joins the format and every argument: "x{0}" with 1 and 2 gives the format, separator,
		// "1", separator, "2".
		if (args != null)
		{
			if (UseLiteralMessages())
			{
				return format + StringTable.cgza(1247083913) + string.Join(StringTable.cgza(1247083913), args);
			}

			return string.Format(format, args);
		}

		return format;
	}

	/// <summary>
	/// The provider is used only by string.Format; literal mode ignores it.
	/// </summary>
	internal static string FormatWithProviderOne(IFormatProvider provider, string format, object arg0)
	{
		if (UseLiteralMessages())
		{
			return string.Join(StringTable.cgza(1247083913), new object[] { format, arg0 });
		}

		return string.Format(provider, format, arg0);
	}

	internal static string FormatWithProviderTwo(IFormatProvider provider, string format, object arg0, object arg1)
	{
		if (UseLiteralMessages())
		{
			return string.Join(StringTable.cgza(1247083913), new object[] { format, arg0, arg1 });
		}

		return string.Format(provider, format, arg0, arg1);
	}

	internal static string FormatWithProviderThree(IFormatProvider provider, string format, object arg0, object arg1, object arg2)
	{
		if (UseLiteralMessages())
		{
			return string.Join(StringTable.cgza(1247083913), new object[] { format, arg0, arg1, arg2 });
		}

		return string.Format(provider, format, arg0, arg1, arg2);
	}

	internal static string FormatWithProviderArray(IFormatProvider provider, string format, object[] args)
	{
		if (args != null)
		{
			if (UseLiteralMessages())
			{
				return format + StringTable.cgza(1247083913) + string.Join(StringTable.cgza(1247083913), args);
			}

			return string.Format(provider, format, args);
		}

		return format;
	}

	internal static ResourceManager GetResourceManager()
	{
		// Created from the mcl type on the first call and cached for later calls.
		if (resourceManager == null)
		{
			resourceManager = new ResourceManager(typeof(mcl));
		}

		return resourceManager;
	}

	/// <summary>
	/// Each LocalizedMessage method looks up one fixed key: literal mode returns the key text, and
	/// a missing resource gives null.
	/// </summary>
	internal static string LocalizedMessage01()
	{
		return GetString(StringTable.cgza(1246193130));
	}

	internal static string LocalizedMessage02()
	{
		return GetString(StringTable.cgza(1246193109));
	}

	internal static string LocalizedMessage03()
	{
		return GetString(StringTable.cgza(1246193065));
	}

	internal static string LocalizedMessage04()
	{
		return GetString(StringTable.cgza(1246193026));
	}

	internal static string LocalizedMessage05()
	{
		return GetString(StringTable.cgza(1246192994));
	}

	internal static string LocalizedMessage06()
	{
		return GetString(StringTable.cgza(1246192963));
	}

	internal static string LocalizedMessage07()
	{
		return GetString(StringTable.cgza(1246192923));
	}

	internal static string LocalizedMessage08()
	{
		return GetString(StringTable.cgza(1246192901));
	}

	internal static string LocalizedMessage09()
	{
		return GetString(StringTable.cgza(1246192867));
	}

	internal static string LocalizedMessage10()
	{
		return GetString(StringTable.cgza(1246192833));
	}

	internal static string LocalizedMessage11()
	{
		return GetString(StringTable.cgza(1246192806));
	}

	internal static string LocalizedMessage12()
	{
		return GetString(StringTable.cgza(1246192762));
	}

	internal static string LocalizedMessage13()
	{
		return GetString(StringTable.cgza(1246192734));
	}

	internal static string LocalizedMessage14()
	{
		return GetString(StringTable.cgza(1246192703));
	}

	internal static string LocalizedMessage15()
	{
		return GetString(StringTable.cgza(1246192657));
	}

	internal static string LocalizedMessage16()
	{
		return GetString(StringTable.cgza(1246190589));
	}

	internal static string LocalizedMessage17()
	{
		return GetString(StringTable.cgza(1246190555));
	}

	internal static string LocalizedMessage18()
	{
		return GetString(StringTable.cgza(1246190535));
	}
}
