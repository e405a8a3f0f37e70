/*
 * Three checks load an ICC profile from a stream and report whether its colour space is CMYK, RGB
 * or gray; each returns false for a null stream. CopyToMemory copies the full content of the
 * stream that ImageStreamCache returns for the source into a new MemoryStream. It works under that
 * stream's SyncRoot lock and saves and restores its position, so other users sharing the stream
 * see no change.
 */
using System;
using System.IO;

internal static class StreamUtil
{
    public static bool IsFormatOne(Stream stream)
    {
        bool result = false;
        if (stream != null)
        {
            IccProfile profile = new IccProfile();
            profile.Load(stream);
            result = profile.IsCmyk();
            profile.Unload();
        }
        
        return result;
    }

    public static bool IsFormatTwo(Stream stream)
    {
        bool result = false;
        if (stream != null)
        {
            IccProfile profile = new IccProfile();
            profile.Load(stream);
            result = profile.IsRgb();
            profile.Unload();
        }

        return result;
    }

    public static bool IsFormatThree(Stream stream)
    {
        bool result = false;
        if (stream != null)
        {
            IccProfile profile = new IccProfile();
            profile.Load(stream);
            result = profile.IsGray();
            profile.Unload();
        }

        return result;
    }

    public static Stream CopyToMemory(Stream source)
    {
        return CopyToMemory(source, false);
    }

    /// <summary>
    /// A null source returns null when allowCancel is true and throws ArgumentNullException
    /// otherwise.
    /// </summary>
    public static Stream CopyToMemory(Stream source, bool allowCancel)
    {
        if (source == null)
        {
            if (allowCancel)
            {
                return null;
            }
            throw new ArgumentNullException("source");
        }
        Stream tiffStream = null;
        
        RecoverableStream codec = null;
        
        try
        {
            // Release runs in finally, so the cached stream is handed back even when the copy
            // throws.
            codec = ImageStreamCache.GetInstance().Acquire(source);
            lock (codec.SyncRoot)
            {
                // store origin position
                long pos = codec.Position;
                codec.Position = 0;

                var length = codec.Length;

                // Writing leaves this MemoryStream positioned at its end, so callers must rewind
                // it before reading.
                tiffStream = new MemoryStream();

                // The buffer is sized to the whole length, so one Read can fill it; the loop copes
                // with shorter reads.
                var imageDataBuffer = new byte[length];

                while (length > 0)
                {
                    var bytesRead = codec.Read(imageDataBuffer, 0,
                        (int) Math.Min(imageDataBuffer.Length, length));
                    tiffStream.Write(imageDataBuffer, 0, bytesRead);
                    length -= bytesRead;
                }

                // restore origin position
                codec.Position = pos;
            }
        }
        finally
        {
            ImageStreamCache.GetInstance().Release(codec);
        }

        return tiffStream;
    }
}
