/*
 * Wraps a non-empty string taken from the resource table. Instances can only be made through the
 * static factories, each of which fetches its own resource entry, and ToString hands the stored
 * text back.
 */
using System;

internal sealed class Marker2
{
    private readonly string value;

    private Marker2(string val)
    {
        // Both null and empty text are refused, each with an ArgumentNullException, so value is
        // never empty once the object exists.
        if (string.IsNullOrEmpty(val))
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923408844));
        }

        this.value = val;
    }

    /// <summary>
    /// Returns a string that represents the current object.
    /// </summary>
    /// <returns>
    /// A string that represents the current object.
    /// </returns>
    public override string ToString()
    {
        return this.value;
    }

    /// <summary>
    /// Each factory builds a new instance on every call.
    /// </summary>
    public static Marker2 CreateMarkerK()
    {
        return new Marker2(ResourceStrings2.GetString(-923408839));
    }

    public static Marker2 CreateMarkerL()
    {
        return new Marker2(ResourceStrings2.GetString(-923408882));
    }

    public static Marker2 CreateMarkerM()
    {
        return new Marker2(ResourceStrings2.GetString(-923408878));
    }

    public static Marker2 CreateMarkerN()
    {
        return new Marker2(ResourceStrings2.GetString(-923408410));
    }

    public static Marker2 CreateMarkerO()
    {
        return new Marker2(ResourceStrings2.GetString(-923408406));
    }

    public static Marker2 CreateMarkerP()
    {
        return new Marker2(ResourceStrings2.GetString(-923408388));
    }

    public static Marker2 CreateMarkerQ()
    {
        return new Marker2(ResourceStrings2.GetString(-923408437));
    }
}
