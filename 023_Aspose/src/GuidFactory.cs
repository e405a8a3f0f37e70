using System;
using System.IO;

/// <summary>
/// Computes GUID values from a digest of byte arrays and streams.
/// </summary>
internal static class GuidFactory
{
    /// <summary>
    /// Computes a GUID from the digest of the whole byte array.
    /// </summary>
    /// <param name="data">The source bytes.</param>
    /// <returns>The GUID built from the digest.</returns>
    public static Guid ComputeGuid(byte[] data)
    {
        // A null array fails at data.Length before any digest is taken.
        return ComputeGuid(data, 0, data.Length);
    }

    /// <summary>
    /// Computes a GUID from the digest of the whole stream.
    /// </summary>
    /// <param name="data">The source stream.</param>
    /// <returns>The GUID built from the digest.</returns>
    public static Guid ComputeGuid(Stream data)
    {
        // Reading Length needs a stream that supports seeking; other streams throw here. The
        // length is cast to int.
        return ComputeGuid(data, 0, (int)data.Length);
    }

    /// <summary>
    /// Computes a GUID from the digest of a part of the byte array.
    /// </summary>
    /// <param name="data">The source bytes.</param>
    /// <param name="offset">An offset of how many bytes to skip in source.</param>
    /// <param name="length">A number of bytes to read.</param>
    /// <returns>The GUID built from the digest.</returns>
    public static Guid ComputeGuid(byte[] data, int offset, int length)
    {
        // A new calculator is made on each call, so no state is shared between calls.
        DigestCalculator md5 = new DigestCalculator();
        // The Guid(byte[]) constructor accepts only exactly 16 bytes, so the digest result must be
        // that long.
        return new Guid(md5.d(data, offset, length));
    }

    /// <summary>
    /// Computes a GUID from the digest of a part of the stream.
    /// </summary>
    /// <param name="data">The source stream.</param>
    /// <param name="offset">An offset of how many bytes to skip in source.</param>
    /// <param name="length">A number of bytes to read.</param>
    /// <returns>The GUID built from the digest.</returns>
    public static Guid ComputeGuid(Stream data, int offset, int length)
    {
        DigestCalculator md5 = new DigestCalculator();
        return new Guid(md5.d(data, offset, length));
    }
}
