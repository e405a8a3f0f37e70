/*
 * Guards arguments by throwing ArgumentNullException, carrying the given parameter name, when a
 * value is null, and returns normally for any non-null value. The overloads differ only in
 * parameter type and each performs the same reference check, so overload resolution picks the most
 * specific one for the argument's static type.
 */
using System;

internal static class ArgumentValidator
{
    /// <summary>
    /// Fallback for any reference type not matched by a more specific overload.
    /// </summary>
    public static void ThrowIfNull(object value, string name)
    {
        if (value == null)
            throw new System.ArgumentNullException(name);
    }

    public static void ThrowIfNull(System.Array value, string name)
    {
        if (value == null)
            throw new System.ArgumentNullException(name);
    }

    public static void ThrowIfNull(System.IO.Stream value, string name)
    {
        if (value == null)
            throw new System.ArgumentNullException(name);
    }

    public static void ThrowIfNull(string value, string name)
    {
        if (value == null)
            throw new System.ArgumentNullException(name);
    }

    public static void ThrowIfNull(ConfigBase value, string name)
    {
        if (value == null)
            throw new System.ArgumentNullException(name);
    }

    public static void ThrowIfNull(ImageBase value, string name)
    {
        if (value == null)
            throw new System.ArgumentNullException(name);
    }

    public static void ThrowIfNull(RasterImage2 value, string name)
    {
        if (value == null)
            throw new System.ArgumentNullException(name);
    }
}
