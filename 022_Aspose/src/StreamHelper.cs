/*
 * Three checks load an ICC profile header from a stream and return the profile's IsCmyk, IsRgb or
 * IsGray answer, or false for a null stream. BufferStream copies the whole content of a cached
 * synchronized stream into a new MemoryStream.
 */
using System;
using System.IO;

internal static class StreamHelper
{
    public static bool IsCompressedData(Stream stream)
    {
        var ret = false;
        // Nothing here rewinds the stream after LoadHeader reads from it; the same applies to the
        // two checks below.
        if (stream != null)
        {
            var profile = new IccProfile2();
            profile.LoadHeader(stream);
            ret = profile.IsCmyk();
            profile.Reset();
        }

        return ret;
    }

    public static bool IsTiledData(Stream stream)
    {
        var ret = false;
        if (stream != null)
        {
            var profile = new IccProfile2();
            profile.LoadHeader(stream);
            ret = profile.IsRgb();
            profile.Reset();
        }

        return ret;
    }

    public static bool IsPlanarData(Stream stream)
    {
        var ret = false;
        if (stream != null)
        {
            var profile = new IccProfile2();
            profile.LoadHeader(stream);
            ret = profile.IsGray();
            profile.Reset();
        }

        return ret;
    }

    
    public static Stream BufferStream(Stream stream)
    {
        return BufferStreamCore(stream, false);
    }

    /// <summary>
    /// allowNull turns a null stream into a null result instead of an ArgumentNullException.
    /// </summary>
    public static Stream BufferStreamCore(Stream stream, bool allowNull)
    {
        if (stream == null)
        {
            if (allowNull)
            {
                return null;
            }

            throw new ArgumentNullException("stream");
        }

        SynchronizedStream dataStreamContainer = null;
        Stream result = null;
        try
        {
            // Locking SyncRoot keeps other users of that lock from moving the position mid-copy.
            // The position is then restored, and the container is handed back to the cache in the
            // finally block.
            dataStreamContainer = StreamCache.GetInstance().ReadPacket(stream);
            lock (dataStreamContainer.SyncRoot)
            {
                var currPos = dataStreamContainer.Position;
                dataStreamContainer.Position = 0;
                Int64 streamLength = dataStreamContainer.Length;
                // The returned MemoryStream is left positioned at its end, so callers must seek to
                // 0 before reading.
                result = new MemoryStream();
                Byte[] buffer = new Byte[streamLength];
                while (streamLength > 0)
                {
                    var bytesRead = dataStreamContainer.Read(buffer, 0, (Int32)Math.Min(buffer.Length, streamLength));
                    result.Write(buffer, 0, bytesRead);
                    streamLength -= bytesRead;
                }

                dataStreamContainer.Position = currPos;
            }
        }
        finally
        {
            StreamCache.GetInstance().WritePacket(dataStreamContainer);
        }

        return result;
    }
}
