/*
 * Hashes a password with HashUtil.ComputeSha256 and hands the hash to a BlockEncoder2 built over a
 * PixelGridSource for the image. WriteEntry passes the hash to d, and FindMatch scores it against
 * each candidate that nlc yields.
 */
using System;

internal static class ArchiveHelper
{
    internal static void WriteEntry(ImageSource2 image, string password)
    {
        HashUtil.EnsureMinLength(password, 0);
        byte[] hash = HashUtil.ComputeSha256(password);
        BlockEncoder2 encoder = new BlockEncoder2(new PixelGridSource(image));
        encoder.d(hash);
    }

    /// <summary>
    /// Returns the first percentage at or above threshold and stops the enumeration there.
    /// Otherwise it returns the highest percentage seen, or 0 if nlc yields nothing. An
    /// ArchiveException2 thrown while enumerating is wrapped in a new one with a resource message.
    /// </summary>
    internal static int FindMatch(ImageSource2 image, string password, int threshold)
    {
        HashUtil.EnsureMinLength(password, 0);
        int best, match;
        byte[] hash = HashUtil.ComputeSha256(password);
        BlockEncoder2 encoder = new BlockEncoder2(new PixelGridSource(image));
        best = 0;
        try
        {
            foreach (byte[] candidate in encoder.nlc())
            {
                match = HashUtil.MatchPercent(candidate, hash);
                if (match >= threshold)
                {
                    return match;
                }

                best = Math.Max(best, match);
            }
        }
        catch (ArchiveException2 ex)
        {
            throw new ArchiveException2(ResourceStrings.GetString(-1405854206), ex);
        }

        return best;
    }
}
