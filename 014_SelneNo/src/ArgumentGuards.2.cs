/*
 * Null checks for method arguments. Each method throws ArgumentNullException carrying the given
 * parameter name when its value is null, and otherwise returns with no effect. The overloads
 * differ only in parameter type, so a caller's argument type picks the overload; RequireObject
 * accepts any reference.
 */
using System;
using System.IO;
using SelneNo;

internal static class ArgumentGuards
{
    /// <summary>
    /// name is passed to the exception as given; nothing here checks that name itself is non-null.
    /// </summary>
    public static void RequireObject(object value, string name)
    {
        if (value == null)
        {
            throw new ArgumentNullException(name);
        }

        return;
    }

    public static void RequireArray(Array value, string name)
    {
        if (value == null)
        {
            throw new ArgumentNullException(name);
        }

        return;
    }

    public static void RequireStream(Stream value, string name)
    {
        if (value == null)
        {
            throw new ArgumentNullException(name);
        }

        return;
    }

    public static void RequireString(string value, string name)
    {
        if (value == null)
        {
            throw new ArgumentNullException(name);
        }

        return;
    }

    public static void RequireLoadOptions(LoadOptions value, string name)
    {
        if (value == null)
        {
            throw new ArgumentNullException(name);
        }

        return;
    }

    public static void RequireImageOptions(ImageOptionsBase value, string name)
    {
        if (value == null)
        {
            throw new ArgumentNullException(name);
        }

        return;
    }

    public static void RequireImage(Image value, string name)
    {
        if (value == null)
        {
            throw new ArgumentNullException(name);
        }

        return;
    }
}
