using System;
using System.IO;


/// <summary>
/// Represents static class for stream data checks and copying.
/// </summary>
internal static class StreamFormatDetector2
{
    
    /// <summary>
    /// Verifies if specified stream holds CMYK data.
    /// </summary>
    /// <param name="_Stream">The stream object.</param>
    /// <returns>True if stream holds CMYK data.</returns>
    public static bool HasFirstSignature(System.IO.Stream _Stream)
    {
        // A null stream gives false instead of throwing.
        bool isCmyk = false;
        if ((_Stream != null))
        {
            IccProfile2 profile = new IccProfile2();
            // Loading reads from the stream's current position, and nothing restores that position
            // afterwards.
            profile.Load(_Stream);
            bool headFlag = profile.IsCmykData();
            // Close is not inside a finally block, so an exception during Load or the check skips
            // it.
            profile.Close();
            isCmyk = headFlag;
        }
        return isCmyk;
    }
    
    /// <summary>
    /// Verifies if specified stream holds RGB data.
    /// </summary>
    /// <param name="_Stream">The stream object.</param>
    /// <returns>True if stream holds RGB data.</returns>
    public static bool HasSecondSignature(System.IO.Stream _Stream)
    {
        // This follows the same pattern as the CMYK check, but asks for RGB data instead.
        bool isFlg = false;
        if ((_Stream != null))
        {
            IccProfile2 profile = new IccProfile2();
            profile.Load(_Stream);
            bool headFlag = profile.IsRgbData();
            profile.Close();
            isFlg = headFlag;
        }
        return isFlg;
    }
    
    /// <summary>
    /// Verifies if specified stream holds gray data.
    /// </summary>
    /// <param name="_Stream">The stream object.</param>
    /// <returns>True if stream holds gray data.</returns>
    public static bool HasThirdSignature(System.IO.Stream _Stream)
    {
        // This follows the same pattern again, but asks for gray data.
        bool result = false;
        if ((_Stream != null))
        {
            IccProfile2 profile = new IccProfile2();
            profile.Load(_Stream);
            bool headFlag = profile.IsGrayData();
            profile.Close();
            result = headFlag;
        }
        return result;
    }
    
    /// <summary>
    /// Copies the content of the source stream into a new memory stream.
    /// </summary>
    /// <param name="sourceStream">Source stream</param>
    /// <returns>Memory stream with the copied content</returns>
    public static System.IO.Stream CopyToMemory(System.IO.Stream sourceStream)
    {
        // Without safe mode, a null source throws instead of returning null.
        return CopyToMemory(sourceStream, false);
    }

    /// <summary>
    /// Copies the content of the source stream into a new memory stream.
    /// </summary>
    /// <param name="sourceStream">Source stream</param>
    /// <param name="isSafeMode">If true, returns null for a null source stream instead of throwing.</param>
    /// <returns>Memory stream with the copied content</returns>
    public static System.IO.Stream CopyToMemory(System.IO.Stream sourceStream, bool isSafeMode)
    {
        if (sourceStream == null)
        {
            if (isSafeMode)
            {
                return null;
            }

            throw new System.ArgumentNullException(ResourceStrings2.GetString(-923745689));
        }

        SharedStream sharedStream = null;
        try
        {
            // The shared stream is loaded before the try body runs, and the finally block hands it
            // back even if it is still null.
            sharedStream = ImageCache.GetInstance().Load(sourceStream);
            // The lock is needed because the shared stream may be in use elsewhere. Position is
            // saved and restored so other users see no change.
            lock (sharedStream.SyncRoot)
            {
                long originalPos = sharedStream.Position;
                sharedStream.Position = 0;
                long length = sharedStream.Length;
                System.IO.Stream resultStream = new MemoryStream();
                // The buffer is as large as the whole stream, so a stream larger than the largest
                // array size fails here.
                byte[] buffer = new byte[length];
                while (length > 0)
                {
                    // The loop handles short reads. If a read returns 0 before the length is used
                    // up, the loop never ends.
                    int readBytes = sharedStream.Read(buffer, 0, (int)Math.Min(buffer.Length, length));
                    resultStream.Write(buffer, 0, readBytes);
                    length -= readBytes;
                }
                sharedStream.Position = originalPos;
                // The returned stream is positioned at its end, so callers must rewind it before
                // reading.
                return resultStream;
            }
        }
        finally
        {
            ImageCache.GetInstance().__ncbe62e720d84386da6e639e8(sharedStream);
        }
    }
}
