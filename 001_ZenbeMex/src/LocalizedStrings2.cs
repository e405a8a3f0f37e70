/*
 * Looks up display strings in an embedded resource set, falling back to keys or caller defaults,
 * and formats text with them. An AppContext switch, whose name comes from StringTable2, is read
 * once in the static constructor. When the switch is on, lookups skip the resources and the format
 * helpers join the format string and its arguments with a StringTable2 separator instead of
 * formatting them. The ResourceManager over StringResources is built on the first real lookup. The
 * numbered LocalizedText accessors feed table-derived keys, with a null default, into
 * GetResourceString.
 */
using System;
using System.Drawing.Imaging;
using System.Resources;

internal static class LocalizedStrings2
{
    /// <summary>
    /// Set once in the static constructor and never changed afterwards, so every helper branches on
    /// the same value for the life of the process.
    /// </summary>
    private static readonly Boolean useResourceKeys;
    private static System.Resources.ResourceManager resourceManager;

    static LocalizedStrings2()
    {
        Boolean enabled;
        // TryGetSwitch returns false when the switch was never set, so an absent switch selects
        // normal resource lookup, just as a switch set to false does.
        LocalizedStrings2.useResourceKeys = System.AppContext.TryGetSwitch
        (StringTable2.Lookup(-2077862269), out enabled) ? enabled : false;
    }

    private static Boolean UseResourceKeys()
    {
        return LocalizedStrings2.useResourceKeys;
    }

    /// <summary>
    /// In key mode the resources are never touched: defaultValue wins, else the key itself is
    /// returned. Otherwise the resource value is returned, or null when the resource set is
    /// missing. A key absent from the resources also yields whatever GetString returns for it.
    /// </summary>
    internal static System.String GetResourceString(System.String key, System.String defaultValue)
    {
        if (LocalizedStrings2.UseResourceKeys())
        {
            return defaultValue ?? key;
        }
        System.String text = null;
        try
        {
            text = LocalizedStrings2.GetResourceManager().GetString(key);
        }
        catch (System.Resources.MissingManifestResourceException)
        {
        }
        // A resource whose value is just its own key counts as untranslated and is replaced by the
        // default. For example, key "X" stored as "X" with default "Y" returns "Y", while a stored
        // "Z" returns "Z".
        if (defaultValue != null && key.Equals(text))
        {
            return defaultValue;
        }
        return text;
    }

    /// <summary>
    /// In key mode the arguments are not substituted. Format "A{0}" with argument 5 becomes "A{0}",
    /// the separator, then "5", so the raw key and values both stay visible.
    /// </summary>
    internal static System.String FormatText(System.String format, System.Object arg0)
    {
        if (LocalizedStrings2.UseResourceKeys())
        {
            return System.String.Join(StringTable2.Lookup(-2076844183), new System.Object[]{ format, arg0 });
        }
        return
        System.String.Format(format, arg0);
    }

    internal static System.String FormatTextWithTwoArgs
    (System.String format, System.Object arg0, System.Object arg1)
    {
        if (LocalizedStrings2.UseResourceKeys())
        {
            return System.String
            .Join(StringTable2.Lookup(-2076844183), new System.Object[]{ format, arg0, arg1 });
        }
        return
        System.String.Format(format, arg0, arg1);
    }

    internal static System.String FormatTextWithThreeArgs
    (System.String format, System.Object arg0, System.Object arg1, System.Object arg2)
    {
        if (LocalizedStrings2.UseResourceKeys())
        {
            return System.String
            .Join(StringTable2.Lookup(-2076844183), new System.Object[]{ format, arg0, arg1, arg2 });
        }
        return
        System.String.Format(format, arg0, arg1, arg2);
    }

    /// <summary>
    /// A null args array returns the format unchanged, with placeholders left in. In key mode,
    /// format plus separator plus joined args gives the same layout as the fixed-arity helpers.
    /// </summary>
    internal static System.String FormatTextWithArray
    (System.String format, System.Object[] args)
    {
        if (args != null)
        {
            if (LocalizedStrings2.UseResourceKeys())
            {
                return format + StringTable2.Lookup(-2076844183) +
                System.String.Join(StringTable2.Lookup(-2076844183), args);
            }
            return System.String.Format(format, args);
        }
        return format;
    }

    /// <summary>
    /// The provider affects only normal formatting. Key mode ignores it, like the other provider
    /// overloads.
    /// </summary>
    internal static System.String FormatTextWithProvider
    (System.IFormatProvider provider, System.String format, System.Object arg0)
    {
        if (LocalizedStrings2.UseResourceKeys())
        {
            return System.String
            .Join(StringTable2.Lookup(-2076844183), new System.Object[]{ format, arg0 });
        }
        return
        System.String.Format(provider, format, arg0);
    }

    internal static System.String FormatTextWithProviderTwoArgs
    (System.IFormatProvider provider, System.String format, System.Object arg0, System.Object arg1)
    {
        if (LocalizedStrings2.UseResourceKeys())
        {
            return System.String
            .Join(StringTable2.Lookup(-2076844183), new System.Object[]{ format, arg0, arg1 });
        }
        return
        System.String.Format(provider, format, arg0, arg1);
    }

    internal static System.String FormatTextWithProviderThreeArgs
    (System.IFormatProvider provider, System.String format, System.Object arg0, System.Object arg1,
    System.Object arg2)
    {
        if (LocalizedStrings2.UseResourceKeys())
        {
            return System.String
            .Join(StringTable2.Lookup(-2076844183), new System.Object[]{ format, arg0, arg1, arg2 });
        }
        return
        System.String.Format(provider, format, arg0, arg1, arg2);
    }

    internal static System.String FormatTextWithProviderArray
    (System.IFormatProvider provider, System.String format, System.Object[] args)
    {
        if (args != null)
        {
            if (LocalizedStrings2.UseResourceKeys())
            {
                return format + StringTable2.Lookup(-2076844183) +
                System.String.Join(StringTable2.Lookup(-2076844183), args);
            }
            return System.String.Format(provider, format, args);
        }
        return format;
    }

    /// <summary>
    /// Built on first use and cached in the static field, so later calls reuse one manager.
    /// </summary>
    internal static System.Resources.ResourceManager GetResourceManager()
    {
        return LocalizedStrings2.resourceManager ??
        (LocalizedStrings2.resourceManager = new System.Resources.ResourceManager(typeof(StringResources)));
    }

    /// <summary>
    /// With a null default, these return the resource text in normal mode and the bare key in key
    /// mode.
    /// </summary>
    internal static System.String LocalizedText01()
    {
        return LocalizedStrings2.GetResourceString(StringTable2.Lookup(-2077859201), (System.String)null);
    }

    internal static System.String LocalizedText02()
    {
        return LocalizedStrings2.GetResourceString(StringTable2.Lookup(-2077859150), (System.String)null);
    }

    internal static System.String LocalizedText03()
    {
        return LocalizedStrings2.GetResourceString(StringTable2.Lookup(-2077859127), (System.String)null);
    }

    internal static System.String LocalizedText04()
    {
        return LocalizedStrings2.GetResourceString(StringTable2.Lookup(-2077858534), (System.String)null);
    }

    internal static System.String LocalizedText05()
    {
        return LocalizedStrings2.GetResourceString(StringTable2.Lookup(-2077858505), (System.String)null);
    }

    internal static System.String LocalizedText06()
    {
        return LocalizedStrings2.GetResourceString(StringTable2.Lookup(-2077858483), (System.String)null);
    }

    internal static System.String LocalizedText07()
    {
        return LocalizedStrings2.GetResourceString(StringTable2.Lookup(-2077858463), (System.String)null);
    }

    internal static System.String LocalizedText08()
    {
        return LocalizedStrings2.GetResourceString(StringTable2.Lookup(-2077858431), (System.String)null);
    }

    internal static System.String LocalizedText09()
    {
        return LocalizedStrings2.GetResourceString(StringTable2.Lookup(-2077858396), (System.String)null);
    }

    internal static System.String LocalizedText10()
    {
        return LocalizedStrings2.GetResourceString(StringTable2.Lookup(-2077858326), (System.String)null);
    }

    internal static System.String LocalizedText11()
    {
        return LocalizedStrings2.GetResourceString(StringTable2.Lookup(-2077858756), (System.String)null);
    }

    internal static System.String LocalizedText12()
    {
        return LocalizedStrings2.GetResourceString(StringTable2.Lookup(-2077858750), (System.String)null);
    }

    internal static System.String LocalizedText13()
    {
        return LocalizedStrings2.GetResourceString(StringTable2.Lookup(-2077858713), (System.String)null);
    }

    internal static System.String LocalizedText14()
    {
        return LocalizedStrings2.GetResourceString(StringTable2.Lookup(-2077858634), (System.String)null);
    }
}
