/*
 * Turns a byte range into a Guid by hashing it with cna.vqq and using the returned bytes; the
 * one-argument overload hashes the whole array.
 */
using System;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using Aspose.PSD;
using Aspose.PSD.Extensions;
using Aspose.PSD.ImageOptions;
using Aspose.PSD.Sources;

static class GuidHasher
{
    #region me2
    public static System.Guid ComputeGuid(byte[] a)
    {
        return ComputeGuid(a, 0, a.Length);
    }
    #endregion

    #region me3
    public static System.Guid ComputeGuid(byte[] a, int b, int c)
    {
        cna hasher;
        hasher = new cna();
        byte[] hash;
        hash = hasher.vqq(a, b, c);
        // The Guid byte constructor throws ArgumentException unless it gets exactly 16 bytes.
        return new System.Guid(hash);
    }
    #endregion
}
