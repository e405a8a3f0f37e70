/*
 * Supplies the ARGB pixels of one GIF frame: each load seeks the shared stream to the frame's
 * compressed data, builds an LZW decoder and a FrameDecoder over it, wraps the caller's sink in a
 * PixelTransformLoader when the frame's actual bounds differ from the stored bounds, and lets
 * RectangleTiler drive decoding over the requested rows. Raw-data loading is not offered, so
 * IsRawDataAvailable is false and both raw-data members throw NotSupportedException. The
 * constructor stores the stream, data offset, interlace flag, bounds and progress source, then
 * calls Initialize with the remaining int argument.
 */
using System;

using SelneNo;
using SelneNo.FileFormats.Gif.Blocks;

internal sealed class GifFrameLoader : IRasterImageArgb32PixelLoader, IRasterImageRawDataLoader
{
    private readonly StreamContainer container;
    private readonly Rectangle bounds;
    private readonly bool interlaced;
    private readonly long dataOffset;
    private int codeSize;
    private GifFrameBlock frame;
    private bool flagged;
    private readonly IProgressSource progress;

    public GifFrameLoader(StreamContainer a, long b, bool c, Rectangle g, int l, IProgressSource n)
    {
        if (a == null)
        {
            throw new ArgumentNullException(StringTable.GetString(1522701870));
        }

        this.dataOffset = b;
        this.container = a;
        this.bounds = g;
        this.interlaced = c;
        this.progress = n;
        this.Initialize(l);
    }

    public bool IsRawDataAvailable => false;

    public RawDataSettings RawDataSettings
    {
        get
        {
            throw new NotSupportedException();
        }
    }

    public IColorPalette GetPalette()
    {
        return this.GetFrame().GetColorPalette();
    }

    public GifFrameBlock GetFrame()
    {
        return this.frame;
    }

    private void StoreFrame(GifFrameBlock a)
    {
        this.frame = a;
    }

    public bool IsFlagged()
    {
        return this.flagged;
    }

    public void SetFlagged(bool a)
    {
        this.flagged = a;
    }

    internal IProgressSource GetOptions()
    {
        return this.progress;
    }

    public void LoadRawData(Rectangle a, RawDataSettings b, IPartialRawDataLoader c)
    {
        throw new NotSupportedException();
    }

    public void SetFrame(GifFrameBlock a)
    {
        this.StoreFrame(a);
    }

    public void LoadPartialArgb32Pixels(Rectangle a, IPartialArgb32PixelLoader b)
    {
        LoadPixels(a, b);
    }

    private void Initialize(int a)
    {
        // Passes the resource stream, this loader and the constructor's int argument to the shared
        // script engine.
        ScriptResourceLoader.GetSharedEngine().Invoke(ScriptResourceLoader.GetResourceStream(), string.Empty, this, a);
    }

    private void LoadPixels(Rectangle a, IPartialArgb32PixelLoader b)
    {
        Rectangle region = this.bounds;
        var width = region.Width;
        var height = region.Height;

        var c = this.container;
        FrameDecoder y;
        // Seeking and decoder setup run under the container's SyncRoot, so another user of the
        // same stream cannot move its position in between.
        lock (c.SyncRoot)
        {
            // Every load starts again at dataOffset, so decoding begins at the first row of the
            // frame each time.
            c.Seek(this.dataOffset, SeekOrigin.Begin);
            var c2 = new LzwBlockStreamDecoder(c, this.codeSize);
            c2.Reset();
            // Interlaced row order is used only when the frame is interlaced and the flag set
            // through SetFlagged is off.
            y = new FrameDecoder(c2, width, height, this.interlaced && !this.IsFlagged());
        }

        var frame = this.GetFrame();
        // When the frame check passes and the actual bounds differ from the stored bounds, pixels
        // go through a PixelTransformLoader built from the stored size and location and the
        // frame's Bounds size; it is marked complete when the frame's memory tracker is limited.
        if (RuntimeInvoker.InvokeBoolWithImage(frame) && frame.GetActualBounds() != region)
        {
            Rectangle dc = frame.Bounds;
            var transformLoader = new PixelTransformLoader(region.Size, dc.Size, region.Location, b);
            transformLoader.SetIsComplete(frame.GetMemoryTracker().IsLimited());
            b = transformLoader;
        }

        var pixelLoader = new GifFramePixelLoader(a, this, b);
        var frameDecoder = new GifFrameDecoder(y, pixelLoader, a, frame.GetMemoryTracker());
        // The region handed to the tiler starts at 0,0, spans the full width and has its bottom
        // clipped to the frame height: height 100 with a requested bottom of 150 gives rows 0 to
        // 100. The pixel loader and decoder above received the request before this clipping.
        a = Rectangle.FromLeftTopRightBottom(0, 0, width, Math.Min(height, a.Bottom));
        RectangleTiler.ProcessRegion(a, frameDecoder, this.GetOptions());
    }
}
