/*
 * Holds one image frame as a pooled buffer of ARGB32 ints, together with its placement, duration
 * and blending flags. Pixels come either from an encoder-state object or from a raster image. The
 * raster path streams rectangles into the nested FrameLoader, which puts them together into one
 * frame-sized buffer. RenderOnto then replaces that buffer with a full-canvas one, seeded from the
 * previous frame and drawn over with this frame. All buffers come from the shared BufferPool2, and
 * the frame disposes its current buffer on replacement and on release.
 */
using System;
using SelneNo;
using SelneNo.Extensions;
using Newtonsoft.Json;

using SelneNo.FileFormats.Webp;


[JsonObject(MemberSerialization.OptIn)]
internal sealed partial class ImageFrame : DisposableObject
{
    #region Fields

    private BufferedList<int> _bitmap;
    private int _width;
    private int _height;
    private int _duration;
    private bool _hasAlpha;
    private bool _disposeAfterDisplay;
    private bool _useAlphaBlending;
    private int _positionX;
    private int _positionY;
    /// <summary>
    /// Pool that supplies every buffer this frame and its loader allocate; set once in the
    /// constructor.
    /// </summary>
    private readonly BufferPool2 _memoryMgr;

    #endregion Fields

    public ImageFrame(BufferPool2 memoryMgr)
    {
        _memoryMgr = memoryMgr; 
    }

    public BufferedList<int> GetPixels()
    {
        return _bitmap;
    }

    private void SetPixels(BufferedList<int> value)
    {
        _bitmap = value;
    }

    [JsonProperty]
    public int Width
    {
        get { return _width; }
        private set { _width = value; }
    }
    [JsonProperty]
    public int Height
    {
        get { return _height; }
        private set { _height = value; }
    }

    [JsonProperty]
    public int Duration
    {
        get { return _duration; }
        private set { _duration = value; }
    }

    [JsonProperty]
    public bool HasAlpha
    {
        get { return _hasAlpha; }
        private set { _hasAlpha = value; }
    }

    [JsonProperty]
    public bool DisposeAfterDisplay
    {
        get { return _disposeAfterDisplay; }
        set { _disposeAfterDisplay = value; }
    }

    [JsonProperty]
    public bool UseAlphaBlending
    {
        get { return _useAlphaBlending; }
        set { _useAlphaBlending = value; }
    }

    [JsonProperty]
    public int PositionX
    {
        get { return _positionX; }
        set { _positionX = value; }
    }

    [JsonProperty]
    public int PositionY
    {
        get { return _positionY; }
        set { _positionY = value; }
    }

    [JsonProperty]
    public BufferPool2 MemoryMgr
    {
        get { return _memoryMgr; }
    }

    public Rectangle GetBounds()
    {
        return new Rectangle(PositionX, PositionY, Width, Height);
    }

    public void SetBounds(Rectangle rect)
    {
        PositionX = rect.X;
        PositionY = rect.Y;
        Width = rect.Width;
        Height = rect.Height;
    }

    public void LoadFromFrameInfo(JpegEncoderState info)
    {
        PositionX = info.GetBlockCount();
        PositionY = info.GetComponentIndex();
        Width = info.GetRestartInterval();
        Height = info.GetSampleMode();
        Duration = info.GetMcuCount();
        DisposeAfterDisplay = info.GetHasEof();
        UseAlphaBlending = info.GetHasRestart();
        // Width and Height are assigned first because AllocatePixels receives them, and WriteBlock
        // then fills the buffer it creates through GetPixels.
        AllocatePixels(Width, Height);
        info.WriteBlock(GetPixels());
        HasAlpha = info.GetHasAlpha();
    }

    public void LoadFromImage(RasterImage img, Rectangle imgRect, Rectangle fullImageRect, bool renderMaxFrameSize)
    {
        // Default load area is the image's frame bounds clipped to the full image; it is replaced
        // for WebP frames and, unless renderMaxFrameSize is set, for other animation frames.
        Rectangle frameOnCanvasRect = Rectangle.Intersect(ImageBoundsHelper.GetFrameBounds(img), fullImageRect);
        WebPFrameBlock webpFrame = img as WebPFrameBlock;
        if (webpFrame != null)
        {
            MakeFrameRect(webpFrame, imgRect, fullImageRect, out frameOnCanvasRect);                
        }
        else 
        {
            if (!renderMaxFrameSize)
            {
                IAnimationFrame frame = img as IAnimationFrame;
                if (frame != null)
                {
                    MakeFrameRect(frame, imgRect, fullImageRect, out frameOnCanvasRect);
                }
                else
                {
                    // A plain image is placed at the origin with a duration of 10, and blends
                    // whenever it has alpha or a transparent colour.
                    PositionX = 0;
                    PositionY = 0;
                    Duration = 10;
                    UseAlphaBlending = (img.HasAlpha || img.HasTransparentColor);
                }
            }
        }

        Width = frameOnCanvasRect.Width;
        Height = frameOnCanvasRect.Height;

        FrameLoader loader = new FrameLoader(frameOnCanvasRect, MemoryMgr);

        // With chunked-stream caching on, 4*1024*1024 = 4,194,304 is the split limit; otherwise
        // Int32.MaxValue is passed.
        int maxPixelsCount = img.IsCachingChunkedStreamsEnabled() ? 4 * 1024 * 1024 : Int32.MaxValue;

        foreach (Rectangle r in RectangleExtensions.Split(frameOnCanvasRect, maxPixelsCount))
        {
            img.LoadPartialArgb32Pixels(r, loader);
        }

        // The previous buffer is freed before the loader's buffer takes its place; the null check
        // covers the first load.
        GetPixels()?.Dispose();
        SetPixels(loader.GetPixels());
        this.HasAlpha = loader.GetHasAlpha();
    }

    public void RenderOnto(ImageFrame last, WebpImageInfo persistentInfo)
    {
        if (!persistentInfo.IsAnimated())
            return;
        // The value given to CreateArray is 0 when both the animation and this frame have alpha,
        // otherwise the animation background colour.
        int disposalMethod = (persistentInfo.HasAlpha() && HasAlpha)
            ? 0
            : persistentInfo.GetAnimBackgroundColor();

        Rectangle rect = new Rectangle(0, 0, persistentInfo.GetFrameWidth(), persistentInfo.GetFrameHeight());
        BufferedList<int> newBitmap = MemoryMgr.CreateArray(rect, true, disposalMethod, BufferStorage.FlatArray);
        // Copying newBitmap.Count elements expects the previous frame to already hold a
        // canvas-sized buffer, as a preceding RenderOnto leaves it.
        if (last!=null && !last.DisposeAfterDisplay)
            ArrayUtils.CopyElements<int>(last.GetPixels(), newBitmap, newBitmap.Count);

        if (last != null && UseAlphaBlending)
            AlphaBlending(newBitmap);
        else
            DutyCopy(newBitmap);
        // Freed only after drawing into newBitmap; unlike the other disposals this needs pixels to
        // be loaded.
        GetPixels().Dispose();

        SetPixels(newBitmap);
        // From here on the frame covers the whole canvas starting at (0,0).
        SetBounds(rect);
    }

    protected override void ReleaseManagedResources()
    {
        GetPixels()?.Dispose();
        base.ReleaseManagedResources();
    }

    /// <summary>
    /// Composites pixel a over pixel b, with byte 0 as alpha and bytes 1 to 3 as colour. Example: a
    /// alpha 128, b alpha 255 gives inv ≈ 0.498 and alphaD ≈ 255; a channel of 255 over 0 becomes
    /// 32640/255 = 128.
    /// </summary>
    private static void AlphaCompBlended(byte[] a, byte[] b, byte[] result)
    {
        double inv = 1 - a[0] / 255.0;
        double alphaD = a[0] + b[0] * inv;
        byte alpha = (byte)Math.Round(alphaD);
        // A result alpha of 0 clears all four bytes, which also avoids dividing by zero.
        if (alpha == 0) {
            Array.Clear(result, 0, 4);
            return;
        }

        result[0] = alpha;

        result[1] = (byte)Math.Round((a[1] * a[0] + b[1] * b[0] * inv) / alphaD);
        result[2] = (byte)Math.Round((a[2] * a[0] + b[2] * b[0] * inv) / alphaD);
        result[3] = (byte)Math.Round((a[3] * a[0] + b[3] * b[0] * inv) / alphaD);
    }

    /// <summary>
    /// Positions are canvas coordinates minus imgRect's origin, and rect then moves into
    /// frame-local space. Example: a 50x50 frame at (10,20), imgRect at the origin, gives PositionX
    /// 10, PositionY 20 and rect (0,0,50,50).
    /// </summary>
    private void MakeFrameRect(IAnimationFrame frame, Rectangle imgRect, Rectangle fullImageRect, out Rectangle rect)
    {
        Rectangle frameBounds = ImageBoundsHelper.GetFrameBounds((Image)frame);
        rect = Rectangle.Intersect(frameBounds, fullImageRect);
        this.PositionX = rect.X - imgRect.X;
        this.PositionY = rect.Y - imgRect.Y;
        Duration = frame.FrameTime;
        this.DisposeAfterDisplay = frame.DisposalMethod == AnimationDisposalMethods.Background;
        this.UseAlphaBlending = frame.UseAlphaBlending;
        rect.Offset(-frame.FrameLeft, -frame.FrameTop);
    }



    /// <summary>
    /// Receives partial ARGB32 callbacks for _rect, gathers them into one buffer and records
    /// whether any pixel is not fully opaque.
    /// </summary>
    private sealed class FrameLoader : IPartialArgb32PixelLoader
    {
        private readonly Rectangle _rect;
        private readonly BufferPool2 _memoryMgr;

        /// <summary>
        /// Backing field for GetHasAlpha.
        /// </summary>
        private bool _donttouch;
        private BufferedList<int> _image;

        public FrameLoader(Rectangle rect, BufferPool2 memoryMgr)
        {
            _rect = rect;
            _memoryMgr = memoryMgr;
        }

        public bool GetHasAlpha()
        {
            return _donttouch;
        }

        private void SetHasAlpha(bool value)
        {
            _donttouch = value;
        }

        public BufferedList<int> GetPixels()
        {
            return _image;
        }

        private void SetPixels(BufferedList<int> value)
        {
            _image = value;
        }

        public void Process(Rectangle rowsRect, int[] argb32Pixels, Point p1, Point p2)
        {
            ScanForTransparentPixels(argb32Pixels);
            // When one callback covers exactly the whole rectangle, its array is wrapped directly;
            // if a buffer already exists, this throws instead.
            if (rowsRect == _rect && argb32Pixels.Length == rowsRect.Width * rowsRect.Height)
            {
                if (GetPixels() != null) throw new InvalidOperationException();
                SetPixels(_memoryMgr.CreateBuffer(argb32Pixels, new Rectangle(0, 0, rowsRect.Width, rowsRect.Height)));
                return;
            }

            // Otherwise a rect-sized buffer is created on the first callback, and only the rows
            // that overlap _rect are copied into it.
            BufferedList<int> image = (GetPixels() ?? _memoryMgr.CreateArray(_rect, true, 0, BufferStorage.FlatArray));
            Rectangle r = Rectangle.Intersect(rowsRect, _rect);
            for (int i = r.Y; i < r.Bottom; i++)
            {
                // Example: _rect (0,0,100,50) and rowsRect (0,10,100,5) give, for row 12, dest
                // 1200 and source 200.
                int destIndex = (i - _rect.Y) * _rect.Width + (r.X - _rect.X);
                int sourceIndex = (i - rowsRect.Y) * rowsRect.Width + (r.X - rowsRect.X);
                image.GetWriter()(destIndex, argb32Pixels, sourceIndex, rowsRect.Width);
            }
            SetPixels(image);
        }

        private void ScanForTransparentPixels(int[] argb32Pixels)
        {

            // Scanning runs only while no transparent pixel has been found yet.
            if (!GetHasAlpha())
            {
                foreach (int item in argb32Pixels)
                {
                    // Alpha is the top byte; any value other than 255, such as 0x80 in 0x80FF0000,
                    // counts as transparency.
                    if ((byte)(item >> 24) != 255)
                    {
                        SetHasAlpha(true);
                        break;
                    }
                }
            }
        }


    }




}
