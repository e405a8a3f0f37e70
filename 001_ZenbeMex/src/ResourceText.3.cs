/*
 * Supplies message text from the resources of ResourceHost, unless an AppContext switch is on.
 * When it is on, lookups return their keys and formatting joins the format with its arguments
 * instead of substituting them. The switch is read once, when the type is initialized, so setting
 * it later has no effect. The ResourceManager is created on the first resource lookup and kept.
 * Each GetMessage method passes one fixed key through GetString.
 */
using System;
using System.Resources;

internal static class ResourceText
{
    /// <summary>
    /// Set by the static initializer before first use: false when the switch is not defined,
    /// otherwise the switch's own value.
    /// </summary>
    private static readonly bool fallbackEnabled = ReadFallbackSwitch();
    private static ResourceManager resourceManager = null;

    private static bool ReadFallbackSwitch()
    {
        bool includeNativeCountries;
        if (!AppContext.TryGetSwitch(StringTable2.Lookup(-2077862269), out includeNativeCountries))
            return false;

        return includeNativeCountries;
    }

    internal static bool IsFallbackEnabled()
    {
        return fallbackEnabled;
    }

    /// <summary>
    /// In fallback mode the key is returned unchanged and resources are never touched. Otherwise a
    /// missing resource set is caught and yields null, and a key absent from the set also gives
    /// null from ResourceManager.GetString.
    /// </summary>
    private static string GetString(string name)
    {
        if (IsFallbackEnabled())
            return name;

        string result = null;
        try
        {
            result = GetResourceManager().GetString(name);
        }
        catch (MissingManifestResourceException)
        {
        }
        return result;
    }

    /// <summary>
    /// Treats both a null result and an echo of the key as not found, so in fallback mode this
    /// always returns defaultValue.
    /// </summary>
    private static string GetString(string name, string defaultValue)
    {
        string s = GetString(name);
        if (name == s || s == null)
            return defaultValue;

        return s;
    }

    /// <summary>
    /// In fallback mode no placeholders are substituted: the format and the argument are joined
    /// with the separator string from StringTable2. Otherwise string.Format applies, which throws
    /// FormatException when the format references an index beyond arg0.
    /// </summary>
    internal static string FormatMessage(string format, object arg0)
    {
        if (IsFallbackEnabled())
            return string.Join(StringTable2.Lookup(-2076844183), (object)format, arg0);

        return string.Format(format, arg0);
    }

    internal static string FormatMessageWith2(string format, object arg0, object arg1)
    {
        if (IsFallbackEnabled())
            return string.Join(StringTable2.Lookup(-2076844183), format, arg0, arg1);

        return string.Format(format, arg0, arg1);
    }

    internal static string FormatMessageWith3(string format, object arg0, object arg1, object arg2)
    {
        if (IsFallbackEnabled())
            return string.Join(StringTable2.Lookup(-2076844183), format, arg0, arg1, arg2);

        return string.Format(format, arg0, arg1, arg2);
    }

    /// <summary>
    /// A null args array returns format untouched in both modes. In fallback mode the format, a
    /// separator and the separator-joined arguments are concatenated, so an empty array leaves a
    /// trailing separator.
    /// </summary>
    internal static string FormatMessageList(string format, object[] args)
    {
        if (args != null)
        {
            if (IsFallbackEnabled())
                return format + StringTable2.Lookup(-2076844183) + string.Join(StringTable2.Lookup(-2076844183), args);

            return string.Format(format, args);
        }
        return format;
    }

    /// <summary>
    /// The provider is ignored in fallback mode, and the other culture variants follow the same
    /// rule.
    /// </summary>
    internal static string FormatMessageCulture(IFormatProvider provider, string format, object arg0)
    {
        if (IsFallbackEnabled())
            return string.Join(StringTable2.Lookup(-2076844183), format, arg0);

        return string.Format(provider, format, arg0);
    }

    internal static string FormatMessageCultureWith2(IFormatProvider provider, string format, object arg0, object arg1)
    {
        if (IsFallbackEnabled())
            return string.Join(StringTable2.Lookup(-2076844183), format, arg0, arg1);

        return string.Format(provider, format, arg0, arg1);
    }

    internal static string FormatMessageCultureWith3(IFormatProvider provider, string format, object arg0, object arg1, object arg2)
    {
        if (IsFallbackEnabled())
            return string.Join(StringTable2.Lookup(-2076844183), format, arg0, arg1, arg2);

        return string.Format(provider, format, arg0, arg1, arg2);
    }

    /// <summary>
    /// Same null and fallback handling as FormatMessageList, with the provider used only by
    /// string.Format.
    /// </summary>
    internal static string FormatMessageCultureList(IFormatProvider provider, string format, object[] args)
    {
        if (args != null)
        {
            if (IsFallbackEnabled())
                return format + StringTable2.Lookup(-2076844183) + string.Join(StringTable2.Lookup(-2076844183), args);

            return string.Format(provider, format, args);
        }
        return format;
    }

    /// <summary>
    /// Created on the first call and cached in the static field, and later calls reuse it.
    /// </summary>
    internal static ResourceManager GetResourceManager()
    {
        return resourceManager ?? (resourceManager = new ResourceManager(typeof(ResourceHost)));
    }

    /// <summary>
    /// Each GetMessage method returns the resource for one fixed key: the key itself in fallback
    /// mode, or null when the resource set or the key is missing.
    /// </summary>
    internal static string GetMessage01()
    {
        return GetString(StringTable2.Lookup(-2077864771));
    }

    internal static string GetMessage02()
    {
        return GetString(StringTable2.Lookup(-2077864744));
    }

    internal static string GetMessage03()
    {
        return GetString(StringTable2.Lookup(-2077864708));
    }

    internal static string GetMessage04()
    {
        return GetString(StringTable2.Lookup(-2077864171));
    }

    internal static string GetMessage05()
    {
        return GetString(StringTable2.Lookup(-2077864139));
    }

    internal static string GetMessage06()
    {
        return GetString(StringTable2.Lookup(-2077864106));
    }

    internal static string GetMessage07()
    {
        return GetString(StringTable2.Lookup(-2077864082));
    }

    internal static string GetMessage08()
    {
        return GetString(StringTable2.Lookup(-2077864056));
    }

    internal static string GetMessage09()
    {
        return GetString(StringTable2.Lookup(-2077864010));
    }

    internal static string GetMessage10()
    {
        return GetString(StringTable2.Lookup(-2077863980));
    }

    internal static string GetMessage11()
    {
        return GetString(StringTable2.Lookup(-2077863959));
    }

    internal static string GetMessage12()
    {
        return GetString(StringTable2.Lookup(-2077864435));
    }

    internal static string GetMessage13()
    {
        return GetString(StringTable2.Lookup(-2077864415));
    }

    internal static string GetMessage14()
    {
        return GetString(StringTable2.Lookup(-2077864382));
    }

    internal static string GetMessage15()
    {
        return GetString(StringTable2.Lookup(-2077864348));
    }

    internal static string GetMessage16()
    {
        return GetString(StringTable2.Lookup(-2077864320));
    }

    internal static string GetMessage17()
    {
        return GetString(StringTable2.Lookup(-2077864274));
    }

    internal static string GetMessage18()
    {
        return GetString(StringTable2.Lookup(-2077864246));
    }
}
