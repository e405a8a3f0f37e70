/*
 * Resolves once, in the static constructor, whether a type named by a pooled string can be loaded.
 * IsAvailable returns that cached result, which is false if resolution threw.
 */
using System;

internal static class TypeAvailability
{
    private static readonly bool available;

    static TypeAvailability()
    {
        try
        {
            bool flag = System.Type.GetType(StringPool.Lookup(-187751610)) != null;
            available = flag;
        }
        catch
        {
            bool flag2 = false;
            available = flag2;
        }
    }

    public static bool IsAvailable()
    {
        return available;
    }
}
