/*
 * Turns a byte range or stream range into a Guid built from the digest of a new Md4Hasher made on
 * each call, so calls share no state.
 */
using System;
using System.IO;

internal static class GuidHelper
{
    public static System.Guid ComputeGuid(byte[] data)
    {
        return ComputeGuid(data, 0, data.Length);
    }
    public static System.Guid ComputeGuid(System.IO.Stream stream)
    {
        // The stream overload hashes from offset 0 across the whole Length, cast to int.
        return ComputeGuid(stream, 0, (int)stream.Length);
    }
    public static System.Guid ComputeGuid(byte[] data, int offset, int count)
    {
        Md4Hasher hasher = new Md4Hasher();
        // The Guid constructor throws ArgumentException unless the digest is exactly 16 bytes.
        return new System.Guid(hasher.ComputeHash(data, offset, count));
    }
    public static System.Guid ComputeGuid(System.IO.Stream stream, int offset, int count)
    {
        Md4Hasher hasher = new Md4Hasher();
        return new System.Guid(hasher.ComputeHash(stream, offset, count));
    }
}
