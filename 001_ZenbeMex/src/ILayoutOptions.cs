/*
 * Holds the decoding settings for an image (color depth, color space, sizes, mask, interlacing and
 * indexing) and serves rows from a component data stream and an optional mask stream.
 * InitializeData and InitializeMask bind and rewind the streams and reset their row counters.
 * After that, NextComponentRow and NextIndexRow each read one row under their own semaphore and
 * return it with its row number, so concurrent callers get distinct, ordered rows. Color space,
 * depth, image size and component size must be set before any row is read.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Threading;

internal sealed class ILayoutOptions : IDisposable
{
    /// <summary>
    /// Serializes NextComponentRow, so reading a row and advancing componentRow happen together.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly SemaphoreSlim componentLock;

    /// <summary>
    /// Plays the same role for NextIndexRow, maskStream and indexRow, so the two streams are read
    /// independently.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly SemaphoreSlim indexLock;

    /// <summary>
    /// Sets the length of each wait attempt. The wait loops retry indefinitely, so this value only
    /// slices the wait and never ends it.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly TimeSpan waitTimeout;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private Stream dataStream;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private Stream maskStream;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private byte maskBits;

    /// <summary>
    /// Factor that maps the largest mask sample, 2^maskBits - 1, to 255.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private double maskScale;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private int componentRow;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private int indexRow;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private byte colorDepth;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private ColorMapBase colorSpace;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private Size imageSize;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private Size componentSize;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private Size bufferSize;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private NamedItemCollection colorFormat;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private bool hasMask;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private bool interlaced;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private bool indexed;

    internal ILayoutOptions()
    {
        componentLock = new SemaphoreSlim(1, 1);
        indexLock = new SemaphoreSlim(1, 1);
        waitTimeout = TimeSpan.FromSeconds(1);
    }

    internal byte GetColorDepth()
    {
        return colorDepth;
    }

    internal void SetColorDepth(byte value)
    {
        colorDepth = value;
    }

    internal ColorMapBase GetColorSpace()
    {
        return colorSpace;
    }

    internal void SetColorSpace(ColorMapBase value)
    {
        colorSpace = value;
    }

    internal Size GetImageSize()
    {
        return imageSize;
    }

    internal void SetImageSize(Size value)
    {
        imageSize = value;
    }

    internal Size GetComponentSize()
    {
        return componentSize;
    }

    internal void SetComponentSize(Size value)
    {
        componentSize = value;
    }

    internal Size GetBufferSize()
    {
        return bufferSize;
    }

    internal void SetBufferSize(Size value)
    {
        bufferSize = value;
    }

    internal NamedItemCollection GetColorFormat()
    {
        return colorFormat;
    }

    internal void SetColorFormat(NamedItemCollection value)
    {
        colorFormat = value;
    }

    internal bool HasMask()
    {
        return hasMask;
    }

    internal void SetHasMask(bool value)
    {
        hasMask = value;
    }

    internal bool IsInterlaced()
    {
        return interlaced;
    }

    internal void SetInterlaced(bool value)
    {
        interlaced = value;
    }

    internal bool IsIndexed()
    {
        return indexed;
    }

    internal void SetIndexed(bool value)
    {
        indexed = value;
    }

    /// <summary>
    /// Releases only the semaphores; the streams are not closed here.
    /// </summary>
    public void Dispose()
    {
        componentLock?.Dispose();
        indexLock?.Dispose();
    }

    internal void InitializeData(ByteReader3 imageStreamSource)
    {
        dataStream = imageStreamSource.GetStream();
        // Rewinds so the next component row starts at the stream's beginning as row 0. The mask
        // row counter is not reset here but in InitializeMask.
        dataStream.Position = 0;
        componentRow = 0;
    }

    internal void InitializeMask(ByteReader3 imageStreamSource, byte bitsPerPixel)
    {
        maskStream = imageStreamSource.GetStream();
        maskStream.Position = 0;
        indexRow = 0;
        this.SetHasMask(true);
        maskBits = bitsPerPixel;
        // A 1-bit mask gives 255/1 = 255, 4 bits give 255/15 = 17, and 8 bits give 255/255 = 1.
        maskScale = 255.0 / (Math.Pow(2, maskBits) - 1);
    }

    [return: ElementNames(new string[] { "Index", "Components" })]
    internal Pair3<int, PooledArray<float>> NextComponentRow()
    {
        // Wait returns false on timeout, so the empty loop tries again until the lock is free.
        while (!componentLock.Wait(waitTimeout))
        {
        }

        try
        {
            // The post-increment returns the current row number and advances it under the lock,
            // pairing each number with the bytes read for it.
            return new Pair3<int, PooledArray<float>>(componentRow++, ReadComponentRow());
        }
        finally
        {
            componentLock.Release();
        }
    }

    [return: ElementNames(new string[] { "Index", "Components" })]
    internal Pair3<int, PooledArray<int>> NextIndexRow()
    {
        while (!indexLock.Wait(waitTimeout))
        {
        }

        try
        {
            return new Pair3<int, PooledArray<int>>(indexRow++, ReadMaskRow());
        }
        finally
        {
            indexLock.Release();
        }
    }

    /// <summary>
    /// Reads expectedCount packed samples of the given bit width, rounding the byte count up: 10
    /// samples at 4 bits need 5 bytes, and 3 samples at 12 bits need ceil(36/8) = 5.
    /// </summary>
    private static PooledArray<float> ReadComponents(Stream srcStream, byte bits, int expectedCount)
    {
        var expectedBytes = (int)Math.Ceiling((decimal)expectedCount * bits / 8);

        using (var buffer = PooledArray<byte>.Rent(expectedBytes))
        {
            int read = StreamHelper2.ReadBlock(srcStream, buffer.GetBuffer(), 0, expectedBytes);
            // On a short read the unread tail is zeroed, so samples past the end of the stream
            // come out as 0.
            Array.Clear(buffer.GetBuffer(), read, expectedBytes - read);
            // The size comes from the byte count and can exceed expectedCount: 5 bytes at 12 bits
            // give ceil(40/12) = 4 slots for 3 samples.
            var transformed = PooledArray<float>.Rent((int)Math.Ceiling((decimal)expectedBytes * 8 / bits));
            BitUnpacker.GetUnpacker(bits)(buffer.GetBuffer(), transformed.GetBuffer(), expectedCount);
            return transformed;
        }
    }

    private PooledArray<float> ReadComponentRow()
    {
        if (this.dataStream == null)
        {
            return PooledArray<float>.Empty;
        }

        int componentCount = GetColorSpace().ComponentCount;
        var size = GetImageSize();
        // One row holds every component of every pixel; for example, 3 components × 100 pixels
        // give 300 samples.
        int expectedCount = componentCount * size.Width;

        return ReadComponents(this.dataStream, GetColorDepth(), expectedCount);
    }

    private PooledArray<int> ReadMaskRow()
    {
        // Without a mask, or with zero mask bits, an empty array is returned and the mask stream
        // is left untouched.
        if (!HasMask() || maskBits == 0)
        {
            return PooledArray<int>.Empty;
        }

        // Mask rows use the component width, one sample per pixel. The float buffer is disposed on
        // exit, while the int buffer is returned undisposed.
        using (var matteBitmap = ReadComponents(this.maskStream, maskBits, GetComponentSize().Width))
        {
            // Both views are sliced to the width, because the rented buffers can be longer than
            // one row.
            var matteBitmapSpan = matteBitmap.Open().GetView().Slice(0, GetComponentSize().Width);
            var expandedMatteBitmap = PooledArray<int>.Rent(GetComponentSize().Width);
            var expandedMatteBitmapSpan = expandedMatteBitmap.Open().GetView().Slice(0, GetComponentSize().Width);

            // Scale to [0, 255].
            for (int i = 0; i < matteBitmapSpan.Length(); i++)
            {
                // The cast truncates toward zero; with a 1-bit mask, samples 0 and 1 become 0 and
                // 255.
                expandedMatteBitmapSpan[i] = (int)(matteBitmapSpan[i] * maskScale);
            }

            return expandedMatteBitmap;
        }
    }
}
