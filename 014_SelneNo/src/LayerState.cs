using System;
using SelneNo;
using SelneNo.Extensions;
using SelneNo.FileFormats.Webp;

/// <summary>
/// Represents webP frame with image data.
/// </summary>
[Configuration(FormatKind.Never)]
internal sealed partial class LayerState : DisposableObject
{
    private RasterBuffer2<int> pixels;
    private int width;
    private int height;
    private int frameDelay;
    private bool isTransparent;

    private bool clearsBeforeDraw;

    private bool usesAlphaBlending;

    private int offsetX;

    private int offsetY;

    private readonly MemoryTracker codec;

    /// <summary>
    /// Initializes a new instance of the <see cref="LayerState"/> class.
    /// </summary>
    [DefaultConstructor]
    private LayerState()
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="LayerState"/> class.
    /// </summary>
    /// <param name="cachedWebPContext">The context contains cached data.</param>
    public LayerState(MemoryTracker cachedWebPContext)
    {
        codec = cachedWebPContext;
    }

    /// <summary>
    /// The pixels data represents in ARGB format.
    /// </summary>
    public RasterBuffer2<int> GetPixels()
    {
        return pixels;
    }
    private void SetPixels(RasterBuffer2<int> value)
    {
        pixels = value;
    }

    /// <summary>
    /// Gets the Width of this <see cref="LayerState"/>
    /// </summary>
    [Serialized]
    public int Width
    {
        get { return width; }
        private set { width = value; }
    }

    /// <summary>
    /// Gets the Height of this <see cref="LayerState"/>
    /// </summary>
    [Serialized]
    public int Height
    {
        get { return height; }
        private set { height = value; }
    }

    /// <summary>
    /// Gets the frame time of this <see cref="LayerState"/>
    /// </summary>
    [Serialized]
    public int FrameDelay
    {
        get { return frameDelay; }
        private set { frameDelay = value; }
    }

    /// <summary>
    /// Gets a value indicating whether this frame has transparency.
    /// </summary>
    [Serialized]
    public bool IsTransparent
    {
        get { return isTransparent; }
        private set { isTransparent = value; }
    }

    /// <summary>
    /// Gets or sets a value indicating whether disposal method reset the canvas to the Frame's background color.
    /// </summary>
    [Serialized]
    public bool ClearsBeforeDraw
    {
        get { return clearsBeforeDraw; }
        set { clearsBeforeDraw = value; }
    }

    /// <summary>
    /// Gets or sets a value indicating whether animation blends with the canvas.
    /// </summary>
    [Serialized]
    public bool UsesAlphaBlending
    {
        get { return usesAlphaBlending; }
        set { usesAlphaBlending = value; }
    }

    /// <summary>
    /// Gets or sets the frame left.
    /// </summary>
    [Serialized]
    public int OffsetX
    {
        get { return offsetX; }
        set { offsetX = value; }
    }

    /// <summary>
    /// Gets or sets the frame top.
    /// </summary>
    [Serialized]
    public int OffsetY
    {
        get { return offsetY; }
        set { offsetY = value; }
    }

    /// <summary>
    /// Gets the cached WebP context.
    /// </summary>
    [Serialized]
    public MemoryTracker Codec
    {
        get { return codec; }
    }

    /// <summary>
    /// Gets the frame rectangle.
    /// </summary>
    /// <returns>The <see cref="Rectangle"/>.</returns>
    public Rectangle GetBounds()
    {
        return new Rectangle(OffsetX, OffsetY, Width, Height);
    }

    /// <summary>
    /// Sets the frame rectangle.
    /// </summary>
    /// <param name="rectangle">The frame rectangle.</param>
    public void SetBounds(Rectangle rectangle)
    {
        OffsetX = rectangle.X;
        OffsetY = rectangle.Y;
        Width = rectangle.Width;
        Height = rectangle.Height;
    }

    /// <summary>
    /// Loads frame from WebP image data.
    /// </summary>
    /// <param name="imageData">The image data.</param>
    public void CopyFrom(DecodingState imageData)
    {
        OffsetX = imageData.GetStride();
        OffsetY = imageData.GetBlockCount();
        Width = imageData.GetCurrentRow();
        Height = imageData.GetCurrentColumn();
        FrameDelay = imageData.GetSampleCount();
        ClearsBeforeDraw = imageData.GetIsLastPass();
        UsesAlphaBlending = imageData.GetIsFirstPass();
        DecodeWebPInformation(Width, Height);
        imageData.WriteRow(GetPixels());
        IsTransparent = imageData.GetHasTransparency();
    }

    /// <summary>
    /// Loads frame from image.
    /// </summary>
    /// <param name="image">The image.</param>
    /// <param name="imageRect">The image rectangle.</param>
    /// <param name="canvasRect">The canvas rectangle.</param>
    /// <param name="isStaticImage">Image is not an <see cref="SelneNo.IAnimationFrame"/>.</param>
    public void LoadFromImage(RasterImage image, Rectangle imageRect, Rectangle canvasRect, bool isStaticImage)
    {
        PixelLoader processor;
        var intersectRect = Rectangle.Intersect(ImageBounds.GetFrameBounds(image), canvasRect);
        var webPFrame = image as WebPFrameBlock;
        if (webPFrame != null)
        {
            ApplyFrameProperties(webPFrame, imageRect, canvasRect, out intersectRect);
        }
        else if (!isStaticImage)
        {
            var frame = image as IAnimationFrame;
            if (frame != null)
            {
                ApplyFrameProperties(frame, imageRect, canvasRect, out intersectRect);
            }
            else
            {
                OffsetX = 0;
                OffsetY = 0;
                FrameDelay = 10;
                UsesAlphaBlending = image.HasAlpha || image.HasTransparentColor;
            }
        }

        Width = intersectRect.Width;
        Height = intersectRect.Height;

        processor = new PixelLoader(intersectRect, Codec);
        int maximumPartialSize = image.RequiresPartialLoading() ? 1 << 22 : int.MaxValue;

        foreach (var rect in RectangleExtensions.SplitByMaxArea(intersectRect, maximumPartialSize))
        {
            image.LoadPartialArgb32Pixels(rect, processor);
        }

        GetPixels()?.Dispose();
        SetPixels(processor.GetPixels());
        IsTransparent = processor.HasNonOpaque();
    }

    /// <summary>
    /// Renders this <see cref="LayerState" /> to the specified buffer.
    /// </summary>
    /// <param name="previousFrame">The previous frame.</param>
    /// <param name="target">The target buffer.</param>
    public void Compose(LayerState previousFrame, WebpFileInfo target)
    {
        if (!target.GetHasAnimation())
        {
            return;
        }

        var prevTransparentColor = target.GetHasAlpha() && IsTransparent ? 0 : target.GetFrameOffsetY();

        var bounds = new Rectangle(0, 0, target.GetQuantizer(), target.GetPartitionCount());
        RasterBuffer2<int> argb = Codec.AllocateBuffer(bounds, true, prevTransparentColor, PixelOrder.FlatArray);

        if (previousFrame != null && !previousFrame.ClearsBeforeDraw)
        {
            ArrayCopier.CopyList<int>(previousFrame.GetPixels(), argb, argb.Count);
        }

        if (previousFrame != null && UsesAlphaBlending)
        {
            UnpackARGB32WithBlending(argb);
        }
        else
        {
            UnpackARGB32WithoutBlending(argb);
        }

        GetPixels().Dispose();
        SetPixels(argb);
        SetBounds(bounds);
    }

    /// <summary>
    /// Releases unmanaged and - optionally - managed resources.
    /// </summary>
    protected override void ReleaseManagedResources()
    {
        GetPixels()?.Dispose();
        base.ReleaseManagedResources();
    }

    private static void BlendPixel(byte[] backdrop, byte[] source, byte[] finalColor)
    {
        double inv = 1 - backdrop[0] / 255.0;
        double alphaD = backdrop[0] + source[0] * inv;
        var alpha = (byte)Math.Round(alphaD);

        if (alpha == 0)
        {
            Array.Clear(finalColor, 0, 4);
            return;
        }

        finalColor[0] = alpha;
        finalColor[1] = (byte)Math.Round(((backdrop[1] * backdrop[0]) + (source[1] * source[0] * inv))
                                  / alphaD);
        finalColor[2] = (byte)Math.Round(((backdrop[2] * backdrop[0]) + (source[2] * source[0] * inv))
                                  / alphaD);
        finalColor[3] = (byte)Math.Round(((backdrop[3] * backdrop[0]) + (source[3] * source[0] * inv))
                                  / alphaD);

    }

    private void ApplyFrameProperties(IAnimationFrame frame, Rectangle imageRect, Rectangle canvasRect, out Rectangle intersectRect)
    {
        var frameRect = ImageBounds.GetFrameBounds((Image)frame);

        intersectRect = Rectangle.Intersect(frameRect, canvasRect);
        OffsetX = intersectRect.X - imageRect.X;
        OffsetY = intersectRect.Y - imageRect.Y;
        FrameDelay = frame.FrameTime;
        ClearsBeforeDraw = frame.DisposalMethod == AnimationDisposalMethods.Background;
        UsesAlphaBlending = frame.UseAlphaBlending;
        intersectRect.Offset(-frame.FrameLeft, -frame.FrameTop);
    }

    private sealed class PixelLoader : IPartialArgb32PixelLoader
    {
        private readonly Rectangle rect;
        private readonly MemoryTracker memoryTracker;
        private bool hasNonOpaque;
        private RasterBuffer2<int> pixels;

        public PixelLoader(Rectangle rect, MemoryTracker memoryTracker)
        {
            this.rect = rect;
            this.memoryTracker = memoryTracker;
        }

        public bool HasNonOpaque()
        {
            return hasNonOpaque;
        }

        private void SetHasNonOpaque(bool value)
        {
            hasNonOpaque = value;
        }

        public RasterBuffer2<int> GetPixels()
        {
            return pixels;
        }

        private void SetPixels(RasterBuffer2<int> value)
        {
            pixels = value;
        }

        public void Process(Rectangle pixelsRectangle, int[] argb, Point start, Point end)
        {
            CheckTransparency(argb);
            Rectangle available = rect, inbound = pixelsRectangle;

            if (inbound == available && argb.Length == inbound.Width * inbound.Height)
            {
                if (GetPixels() != null)
                {
                    throw new InvalidOperationException();
                }

                SetPixels((RasterBuffer2<int>)memoryTracker.CreateBufferInRect(argb, new Rectangle(0, 0, inbound.Width, inbound.Height)));
                return;
            }

            RasterBuffer2<int> frameDataBuffer = GetPixels() ?? memoryTracker.AllocateBuffer(available, true, 0, PixelOrder.FlatArray);

            var intersectRect = Rectangle.Intersect(inbound, available);

            for (int y = intersectRect.Y; y < intersectRect.Bottom; y++)
            {
                var ptr = (y - available.Y) * available.Width + (intersectRect.X - available.X);
                var argbPtr = (y - inbound.Y) * inbound.Width + (intersectRect.X - inbound.X);

                frameDataBuffer.CreateWriter().Invoke(ptr, argb, argbPtr, inbound.Width);
            }

            SetPixels(frameDataBuffer);
        }

        private void CheckTransparency(int[] argb)
        {
            if (!HasNonOpaque())
            {
                foreach (var value in argb)
                {
                    if ((byte)(value >> 24) != 255)
                    {
                        SetHasNonOpaque(true);
                        break;
                    }
                }
            }
        }
    }
}
