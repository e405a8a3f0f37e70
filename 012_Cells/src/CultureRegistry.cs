/*
 * Shared factory, reached through Default, that creates memory streams, looks up cultures by
 * numeric id and creates new Random instances.
 */
using System;
using System.Globalization;
using System.IO;

internal sealed class CultureRegistry
{
    internal static CultureRegistry Default = new CultureRegistry();

    internal MemoryStream CreateStream()
    {
        return new MemoryStream();
    }

    internal MemoryStream CreateStreamWithCapacity(int capacity)
    {
        return new MemoryStream(capacity);
    }

    internal CultureInfo GetCulture(int id)
    {
        // The id is cast to short, so values outside its range wrap; for example, 70000 becomes
        // 4464.
        return CultureHelper2.GetCulture((short)id);
    }

    public Random CreateRandom()
    {
        return new Random();
    }
}
