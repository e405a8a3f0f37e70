/*
 * Forwards raster writes of indexed colors, long values, raw bytes and bitmaps to a
 * RasterWriterEngine, and passes the stored state and conversion flags only on the raw-byte write.
 * It also keeps a lock-guarded static lookup of instances. Static helpers pack their arguments
 * into arrays and pass them, with a stream opened from Resources, to an invoker. A further helper
 * packs a bitmap into a one-bit-per-pixel mask.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using SelneNo;

internal sealed class RasterWriter
{
    private readonly RasterWriterEngine engine;
    private readonly object state;
    private readonly ConversionFlags conversionFlags;

    /// <summary>
    /// With this constructor, state stays null and conversionFlags keeps its default value, and
    /// both still reach the engine in WriteBytes.
    /// </summary>
    internal RasterWriter(RasterWriterEngine engine)
    {
        this.engine = engine;
    }

    private RasterWriter(RasterWriterEngine engine, object state, ConversionFlags conversionFlags)
    {
        this.engine = engine;
        this.state = state;
        this.conversionFlags = conversionFlags;
    }

    private static readonly object SyncRoot = new object();
    private static readonly Hashtable Instances = new Hashtable();

    internal static void Report(object first, object second)
    {
        // Arguments are placed in a fixed order and handed to the invoker along with a freshly
        // opened resource stream and a fixed string.
        object[] args = new object[2];
        args[0] = first;
        args[1] = second;
        BridgeInvoker invoker = Resources.GetInvoker();
        Stream stream = Resources.OpenResource();
        invoker.Invoke(stream, "X#)Xj1,CVf", args);
    }

    internal static RasterWriter GetCached(object key)
    {
        lock (SyncRoot)
        {
            // The Hashtable indexer returns null for a missing key instead of throwing, so callers
            // get null when nothing is stored. A null key throws ArgumentNullException.
            return (RasterWriter)Instances[key];
        }
    }

    internal static void NotifyFailure(object value)
    {
        object[] args = new object[1];
        args[0] = value;
        BridgeInvoker invoker = Resources.GetInvoker();
        Stream stream = Resources.OpenResource();
        invoker.Invoke(stream, "&Mu=%1,CVH", args);
    }

    internal void WriteIndexed(IObjectWithBounds image, Rectangle bounds, IList<int> colors,
        IColorPalette palette, RegionCache regionCache)
    {
        engine.Write(colors, bounds, image, palette, regionCache);
    }

    internal void WriteLongs(IObjectWithBounds image, Rectangle bounds, long[] values,
        IColorPalette palette, RegionCache regionCache)
    {
        engine.WriteLongs(values, bounds, image, palette, regionCache);
    }

    internal void WriteBytes(IObjectWithBounds image, Rectangle bounds, byte[] data,
        RawDataSettings settings, RegionCache regionCache)
    {
        engine.Write(data, settings, bounds, image, regionCache, state, conversionFlags);
    }

    internal void WriteBitmap(System.Drawing.Bitmap bitmap, IColorPalette palette, RegionCache regionCache)
    {
        engine.Write(bitmap, palette, regionCache);
    }

    private static LicenseState EvaluateLicense(LicenseInfo license)
    {
        object[] args = new object[1];
        args[0] = license;
        LicenseState result = (LicenseState)Resources.GetInvoker().InvokeFunction(Resources.OpenResource(), "q(soc1,CVR", args);
        return result;
    }

    private static unsafe byte[] ToBitMask(System.Drawing.Bitmap bitmap, int width, int height)
    {
        int y;
        int bitIndex = 0;
        byte current = 0;
        int x;
        System.Drawing.Imaging.BitmapData data;
        int* row;
        int outIndex = 0;
        // The mask uses one bit per pixel, rounded up to whole bytes: a 3x3 bitmap needs (9 + 7) /
        // 8 = 2 bytes.
        byte[] result = new byte[(width * height + 7) / 8];
        int* scan0;
        bool isLast;
        System.Drawing.Rectangle rect = new System.Drawing.Rectangle(0, 0, width, height);
        // Locking as Format32bppArgb lets each pixel be read as one int whatever the bitmap's own
        // format, and the finally block unlocks even if the loop throws.
        data = bitmap.LockBits(rect, System.Drawing.Imaging.ImageLockMode.ReadOnly, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
        try
        {
            scan0 = (int*)data.Scan0.ToPointer();
            for (y = 0; y < height; y++)
            {
                // Each row start is taken from Stride, which also covers bottom-up bitmaps whose
                // stride is negative.
                row = (int*)((byte*)scan0 + data.Stride * y);
                for (x = 0; x < width; x++)
                {
                    int pixel = *row;
                    row++;
                    // The value -1 is 0xFFFFFFFF, opaque white. Any other pixel sets its bit, the
                    // first pixel of each byte going to the least significant bit.
                    if (pixel != -1)
                    {
                        current |= (byte)(1 << bitIndex);
                    }

                    isLast = x == width - 1 && y == height - 1;
                    // The non-short-circuit | still runs the increment. A byte is flushed after 8
                    // bits or at the last pixel: for 3x3, byte 0 is flushed after pixel 8, and
                    // byte 1, holding only bit 0, after pixel 9.
                    if ((bitIndex = bitIndex + 1) > 7 | isLast)
                    {
                        result[outIndex++] = current;
                        bitIndex = 0;
                        current = 0;
                    }
                }
            }
        }
        finally
        {
            bitmap.UnlockBits(data);
        }

        return result;
    }
}
