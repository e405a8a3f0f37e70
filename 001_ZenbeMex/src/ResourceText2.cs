/*
 * Looks up strings in the resources tied to type hvf, through a ResourceManager created on first
 * use, and formats messages with string.Format. GetStringOrDefault swallows a missing-manifest
 * error and swaps in a default only when the lookup returns the key itself. The numbered
 * GetResourceEntry methods call it with keys from StringTable2 and no default.
 */
using System.Resources;
using System.Runtime.CompilerServices;

internal static class ResourceText2
{
    static ResourceManager sResourceManager;
    static readonly System.Type sResourceType = typeof(hvf);

    static ResourceManager GetResourceManager()
    {
        // The ?? operator creates the manager only while the field is still null; later calls
        // reuse the stored one.
        return sResourceManager ?? (sResourceManager = new ResourceManager(GetResourceType()));
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    static bool UseRawFormat()
    {
        // This always returns false, so each Format method below takes its string.Format branch
        // and the join branch is never taken.
        return false;
    }

    internal static string GetStringOrDefault(string key, string defaultValue)
    {
        string value = null;
        try
        {
            // A missing manifest leaves value null. Other exceptions from GetString are not
            // caught.
            value = GetResourceManager().GetString(key);
        }
        catch (MissingManifestResourceException) { }

        // Only a value equal to the key is replaced, so a missing resource still yields null even
        // when a default is given. For example, key A with resource value A and default B returns
        // B, while a resource value C returns C.
        if (defaultValue != null && key.Equals(value, System.StringComparison.Ordinal))
            return defaultValue;

        return value;
    }

    internal static string FormatArray(string format, object[] args) {
        // Null args returns the format text as is, with no placeholder replacement. FormatOne,
        // FormatTwo and FormatThree have no such check, and string.Format throws FormatException
        // when the text refers to an index with no argument.
        if (args != null) {
            if (UseRawFormat()) {
                return format + string.Join(StringTable2.Lookup(-2076844183), args);
            }
            return string.Format(format, args);
        }
        return format;
    }

    internal static string FormatOne(string format, object arg0) {
        if (UseRawFormat()) {
            return string.Join(StringTable2.Lookup(-2076844183), format, arg0);
        }
        return string.Format(format, arg0);
    }

    internal static string FormatTwo(string format, object arg0, object arg1) {
        if (UseRawFormat()) {
            return string.Join(StringTable2.Lookup(-2076844183), format, arg0, arg1);
        }
        return string.Format(format, arg0, arg1);
    }

    internal static string FormatThree(string format, object arg0, object arg1, object arg2) {
        if (UseRawFormat()) {
            return string.Join(StringTable2.Lookup(-2076844183), format, arg0, arg1, arg2);
        }
        return string.Format(format, arg0, arg1, arg2);
    }

    internal static System.Type GetResourceType()
    {
        return sResourceType;
    }

    internal static string GetResourceEntry01()
    {
        // With a null default, each entry method returns the resource value, or null when the
        // manifest is missing.
        return GetStringOrDefault(StringTable2.Lookup(-2077864215), (string)null);
    }

    internal static string GetResourceEntry02()
    {
        return GetStringOrDefault(StringTable2.Lookup(-2077867769), (string)null);
    }

    internal static string GetResourceEntry03()
    {
        return GetStringOrDefault(StringTable2.Lookup(-2077867696), (string)null);
    }

    internal static string GetResourceEntry04()
    {
        return GetStringOrDefault(StringTable2.Lookup(-2077867675), (string)null);
    }

    internal static string GetResourceEntry05()
    {
        return GetStringOrDefault(StringTable2.Lookup(-2077867590), (string)null);
    }

    internal static string GetResourceEntry06()
    {
        return GetStringOrDefault(StringTable2.Lookup(-2077867603), (string)null);
    }

    internal static string GetResourceEntry07()
    {
        return GetStringOrDefault(StringTable2.Lookup(-2077867575), (string)null);
    }

    internal static string GetResourceEntry08()
    {
        return GetStringOrDefault(StringTable2.Lookup(-2077867537), (string)null);
    }

    internal static string GetResourceEntry09()
    {
        return GetStringOrDefault(StringTable2.Lookup(-2077868027), (string)null);
    }

    internal static string GetResourceEntry10()
    {
        return GetStringOrDefault(StringTable2.Lookup(-2077867943), (string)null);
    }

    internal static string GetResourceEntry11()
    {
        return GetStringOrDefault(StringTable2.Lookup(-2077867912), (string)null);
    }

    internal static string GetResourceEntry12()
    {
        return GetStringOrDefault(StringTable2.Lookup(-2077867888), (string)null);
    }

    internal static string GetResourceEntry13()
    {
        return GetStringOrDefault(StringTable2.Lookup(-2077867844), (string)null);
    }
}
