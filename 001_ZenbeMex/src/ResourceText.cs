/*
 * Looks up localized strings through a lazily created ResourceManager and formats messages with
 * string.Format under a null format provider. A string-joining branch is kept in each formatter,
 * but UsingResourceKeys returns false, so it is not taken.
 */
using System;
using System.Resources;
using System.Runtime.CompilerServices;

internal static class ResourceText {
    private static ResourceManager resourceManager;
    private static readonly Type resourceType = typeof(ResourceMarker);
    /// <summary>
    /// The manager is created on first use and reused afterwards.
    /// </summary>
    private static ResourceManager GetResourceManager() {
        return ResourceText.resourceManager ?? (ResourceText.resourceManager = new ResourceManager(ResourceText.GetResourceType()));
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private static bool UsingResourceKeys() {
        return false;
    }

    internal static string GetString2(string key, string defaultValue) {
        string value = null;
        try {
            value = ResourceText.GetResourceManager().GetString(key);
        }
        catch (MissingManifestResourceException) {
        }
        // A missing manifest leaves value null. When a default is given and the resource text
        // equals its own key, the default is returned instead.
        return defaultValue != null && key.Equals(value, StringComparison.Ordinal) ? defaultValue : value;
    }

    internal static string FormatMessage(string format, object[] args) {
        if (args == null) {
            // With a null argument array, the format string comes back unformatted.
            return format;
        }
        return ResourceText.UsingResourceKeys() ? format + string.Join(StringTable.cgza(1247083913), args) : string.Format((IFormatProvider)null, format, args);
    }

    internal static string FormatOne(string format, object arg0) {
        return ResourceText.UsingResourceKeys() ? string.Join(StringTable.cgza(1247083913), new object[2] { (object)format, arg0 }) : string.Format((IFormatProvider)null, format, arg0);
    }

    internal static string FormatTwo(string format, object arg0, object arg1) {
        return ResourceText.UsingResourceKeys() ? string.Join(StringTable.cgza(1247083913), new object[3] { (object)format, arg0, arg1 }) : string.Format((IFormatProvider)null, format, arg0, arg1);
    }

    internal static string FormatThree(string format, object arg0, object arg1, object arg2) {
        return ResourceText.UsingResourceKeys() ? string.Join(StringTable.cgza(1247083913), new object[4] { (object)format, arg0, arg1, arg2 }) : string.Format((IFormatProvider)null, format, arg0, arg1, arg2);
    }

    internal static Type GetResourceType() {
        return ResourceText.resourceType;
    }

    internal static string GetPrimaryMessage() {
        return ResourceText.GetString2(StringTable.cgza(1246182841), (string)null);
    }

    internal static string GetSecondaryMessage() {
        return ResourceText.GetString2(StringTable.cgza(1246182793), (string)null);
    }
}
