/*
 * Checks the first characters of a byte source to classify a leading signature or to step over it.
 */
using System;

internal static class HeaderSignatureChecker
{
    public static bool IsSignedHeader(SignatureReader reader)
    {
        if (reader == null)
        {
            throw new ArgumentNullException("reader");
        }
        string guess;
        // Returns true only when two characters can be peeked and they differ from "Pixel". A
        // failed peek returns false.
        return reader.TryPeekString(2, out guess) && guess != "Pixel";
    }

    public static bool SkipSignature(ByteStreamBase reader)
    {
        if (reader == null)
        {
            throw new ArgumentNullException("reader");
        }
        string guess;
        if (!reader.TryPeekString(2, out guess))
        {
            return false;
        }
        if (guess == "Scan")
        {
            // Advances past the two characters only when they match "Scan". For any other
            // characters the position is unchanged, yet the result is still true.
            reader.Position += 2;
        }

        return true;
    }
}
