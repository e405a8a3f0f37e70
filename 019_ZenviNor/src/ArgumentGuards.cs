/*
 * Null checks, one per argument type, that throw ArgumentNullException naming the given parameter
 * when the value is null and otherwise return.
 */
using System;
using System.IO;

internal static class ArgumentGuards
{
    public static void RequireObject(object o, string v)
    {
        // Only null is rejected; empty strings, empty arrays or closed streams pass, and the
        // second argument becomes the exception's ParamName.
        if (o == null) throw new ArgumentNullException(v);
    }

    public static void RequireArray(Array a, string v)
    {
        if (a == null) throw new ArgumentNullException(v);
    }

    public static void RequireStream(Stream p1, string p2)
    {
        if (p1 == null) throw new ArgumentNullException(p2);
    }

    public static void RequireString(string p1, string p2)
    {
        if (p1 == null) throw new ArgumentNullException(p2);
    }

    public static void RequireElement(EntityAppearance p1, string p2)
    {
        if (p1 == null) throw new ArgumentNullException(p2);
    }

    public static void RequireDocument(ImageBase p1, string p2)
    {
        if (p1 == null) throw new ArgumentNullException(p2);
    }

    public static void RequireReader(CadRasterImage2 p1, string p2)
    {
        if (p1 == null) throw new ArgumentNullException(p2);
    }
}
