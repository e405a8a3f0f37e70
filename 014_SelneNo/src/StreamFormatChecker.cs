/*
 * Inspects streams as ICC profiles and copies streams into memory. Each of the three format checks
 * parses a new profile from the stream, asks whether its colour space is CMYK, RGB or gray, then
 * detaches it, and returns false for a null stream.
 */
using System;
using System.IO;

internal static class StreamFormatChecker
{
    public static bool IsPrimaryFormat(Stream stream)
    {
        var result = false;
        if (stream != null)
        {
            var profile = new IccProfile();
            profile.Initialize(stream);
            result = profile.IsCmyk();
            profile.Detach();
        }

        return result;
    }

    public static bool IsSecondaryFormat(Stream stream)
    {
        var result = false;
        if (stream != null)
        {
            var profile = new IccProfile();
            profile.Initialize(stream);
            result = profile.IsRgb();
            profile.Detach();
        }

        return result;
    }

    public static bool IsTertiaryFormat(Stream stream)
    {
        var result = false;
        if (stream != null)
        {
            var profile = new IccProfile();
            profile.Initialize(stream);
            result = profile.IsGray();
            profile.Detach();
        }

        return result;
    }

    /// <summary>
    /// Converts a stream to memory stream.
    /// </summary>
    /// <param name="stream">A stream to convert.</param>
    /// <param name="returnNull">Indicates whether to return null in case if source stream is null</param>
    /// <returns>The memory stream.</returns>
    public static Stream CopyToMemoryStream(Stream stream, bool returnNull)
    {
        // returnNull decides between returning null and throwing ArgumentNullException for a null
        // stream.
        if (stream == null)
        {
            if (returnNull)
            {
                return null;
            }

            throw new ArgumentNullException(StringDecoder.DecodeString(312915913));
        }

        var memory = new MemoryStream();
        var position = stream.Position;
        var segment = new StreamSegment3(stream, null);
        try
        {
            // Copying happens through a StreamSegment3 while holding its SyncRoot. The saved
            // source position is restored inside that lock, leaving the caller's stream where it
            // was after a successful copy.
            lock (segment.SyncRoot)
            {
                DataHelper.CopyStream(segment, memory);
                stream.Position = position;
            }
        }
        finally
        {
            ((IDisposable)segment).Dispose();
        }

        // Rewinds the copy so readers start at its first byte.
        memory.Position = 0;
        return memory;
    }
}
