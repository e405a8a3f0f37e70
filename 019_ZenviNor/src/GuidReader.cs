/*
 * Derives a Guid from a DigestComputer hash of a byte range. The one-argument form hashes the
 * whole array.
 */
using System;

internal static class GuidReader
{
    public static Guid ToGuid(byte[] data)
    {
        return ToGuid(data, 0, data.Length);
    }

    public static Guid ToGuid(byte[] data, int offset, int count)
    {
        return new Guid(new DigestComputer().ComputeHash(data, offset, count));
    }
}
