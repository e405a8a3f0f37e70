/*
 * Holds a multi-frame image as a list of frame objects, one selected frame, and a decode state
 * whose flags value is used as the frame count. The frame is built either from a width and height,
 * giving one frame, or via Open from a stream read by RecordReader23, which also supplies the
 * pixel storage. AddFrame, InsertFrame and RemoveFrame keep the list, the counter and each frame's
 * channel index in step. Pixel writes and the rendering proxy act only on the selected frame,
 * while SaveData writes every frame in list order. Many overrides only forward to the base class.
 */
using System;
using System.Collections.Generic;
using System.IO;
using ZenviNor;

internal sealed class DicomImage : CompositeLayer, IRenderableEntity, ISceneNode
{
    /// <summary>
    /// GetFlags/SetFlags on this object serve as the frame counter; GetChildCount reads it rather
    /// than frames.Count.
    /// </summary>
    private ImageDecodeState decodeState;

    private List<DicomRasterImage> frames;

    /// <summary>
    /// This is the target of WritePixelBlock and FrameRenderProxy; it may be null after the last
    /// frame is removed.
    /// </summary>
    private DicomRasterImage selectedFrame;

    /// <summary>
    /// Set from the reader's current record when opened from a stream, and disposed in
    /// ReleaseManagedResources.
    /// </summary>
    private ImageCodecBase pixelStorage;

    public DicomImage(DicomExport export, int width, int height)
    {
        this.decodeState = ImageDecodeState.Create();
        this.Initialize(width, height);
        this.SetDataSource(new FrameRenderProxy(this));
    }

    /// <summary>
    /// A null options is replaced by a new EntityAppearance, which is then stored as user data and
    /// handed to every frame. DataStreamContainer must be set before Initialize, which reads its
    /// stream.
    /// </summary>
    private DicomImage(StreamContainer dataContainer, EntityAppearance options)
    {
        this.decodeState = ImageDecodeState.Create();
        if (options == null) options = new EntityAppearance();
        else this.SetUserData(options);
        this.SetDataSource(new FrameRenderProxy(this));
        this.DataStreamContainer = dataContainer;
        this.Initialize(options);
        this.SetUserData(options);
    }

    public override int GetChildCount()
    {
        return this.decodeState.GetFlags();
    }

    /// <summary>
    /// The array is sized from the counter, not from the list, so it depends on both holding the
    /// same count.
    /// </summary>
    public override CadRasterImage2[] GetChildren()
    {
        if (this.frames == null)
        {
            return null;
        }

        CadRasterImage2[] result = new CadRasterImage2[this.GetChildCount()];
        int i = 0;
        foreach (DicomRasterImage frame in this.frames)
        {
            result[i++] = frame;
        }

        return result;
    }

    /// <summary>
    /// Returns the selected frame, which is not necessarily frames[0].
    /// </summary>
    public override CadRasterImage2 GetFirstChild()
    {
        return this.SelectedFrame();
    }

    public ImageDecodeState FrameIndexCounter()
    {
        return this.decodeState;
    }

    public DicomRasterImage[] ListFrames()
    {
        this.VerifyNotDisposed();
        return this.frames.ToArray();
    }

    public DicomRasterImage SelectedFrame()
    {
        this.VerifyNotDisposed();
        return this.selectedFrame;
    }

    /// <summary>
    /// Only frames owned by this image are accepted: null throws ArgumentNullException and a
    /// foreign frame throws InvalidFrameException.
    /// </summary>
    public void SetSelectedFrame(DicomRasterImage frame)
    {
        this.VerifyNotDisposed();
        if (frame == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923691822));
        }

        if (!object.ReferenceEquals(frame.GetOwner(), this))
        {
            throw new InvalidFrameException(ResourceStrings2.GetString(-923691871));
        }

        this.selectedFrame = frame;
    }

    /// <summary>
    /// Returns -1 with no selection; otherwise the frame's channel index, which the frame methods
    /// keep equal to its list position.
    /// </summary>
    public int SelectedFrameIndex()
    {
        this.VerifyNotDisposed();
        DicomRasterImage frame = this.SelectedFrame();
        if (frame == null)
        {
            return -1;
        }

        return frame.GetChannelIndex();
    }

    public override ImageFormat5 GetFileFormat()
    {
        return ImageFormat5.Dicom;
    }

    public override bool IsMultiPage2()
    {
        return base.IsMultiPage2();
    }

    public override EntityHandler2 GetLayout()
    {
        return null;
    }

    public override void SetLayout(EntityHandler2 layout)
    {
        throw new NotSupportedException(ResourceStrings2.GetString(-923691923));
    }

    internal ImageCodecBase PixelStorage()
    {
        return this.pixelStorage;
    }

    private void SetPixelStorage(ImageCodecBase storage)
    {
        this.pixelStorage = storage;
    }

    /// <summary>
    /// Appends a new frame and fills it with the canvas colors over the canvas bounds; the
    /// selection is left unchanged.
    /// </summary>
    public void Render(RasterCanvas canvas)
    {
        if (canvas == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923691944));
        }

        DicomRasterImage frame = this.AddFrame();
        Rectangle bounds = canvas.GetBounds();
        Color[] colors = canvas.ReadColors(bounds);
        frame.WriteColors(bounds, colors);
    }

    /// <summary>
    /// Each frame is saved under its 1-based number prepended to key, so key "x.png" gives
    /// "1x.png", "2x.png" and so on.
    /// </summary>
    public void SaveFrames(string key, ImageBase options)
    {
        this.VerifyNotDisposed();
        int i = 1;
        foreach (DicomRasterImage frame in this.ListFrames())
        {
            frame.Save3(string.Concat(i.ToString(), key), options);
            i++;
        }

        this.DoAfterSave(this.DataStreamContainer.Stream);
    }

    public override void SetResolution(double dpiX, double dpiY)
    {
        throw new NotImplementedException(ResourceStrings2.GetString(-923691987));
    }

    /// <summary>
    /// Scale factors are the new size divided by the image's DPI values; each frame target is that
    /// factor times the frame's DPI, rounded by adding 0.5 before truncation. Example: newWidth 200
    /// with image DpiX 100 gives factor 2, so a frame with DpiX 50 gets width (int)100.5 = 100.
    /// </summary>
    public void ResizeFrames(int newWidth, int newHeight, ImageTransform transform)
    {
        this.VerifyNotDisposed();
        double xCoeff = (double)newWidth / (double)this.GetDpiX();
        double yCoeff = (double)newHeight / (double)this.GetDpiY();

        foreach (DicomRasterImage frameImage in this.ListFrames())
        {
            int newFrameWidth = (int)(xCoeff * frameImage.GetDpiX() + 0.5);
            int newFrameHeight = (int)(yCoeff * frameImage.GetDpiY() + 0.5);
            frameImage.Resize(newFrameWidth, newFrameHeight, transform);
        }
    }

    /// <summary>
    ///     Returns new empty image frame.
    /// </summary>
    /// <returns>
    ///     <see cref="DicomRasterImage" />.
    /// </returns>
    public DicomRasterImage AddFrame()
    {
        // The channel index is set to the counter before it is incremented, so a new frame at the
        // end gets its list position: a count of 3 gives index 3 and a new count of 4.
        this.VerifyNotDisposed();
        DicomRasterImage result = DicomRasterImage.Create(this);
        result.SetChannelIndex(this.FrameIndexCounter().GetFlags());
        ImageDecodeState state = this.FrameIndexCounter();
        int count = state.GetFlags();
        state.SetFlags(count + 1);
        this.frames.Add(result);
        return result;
    }

    /// <summary>
    /// Index may equal the count, which appends. After the insert, frames from index onward get
    /// their list position as channel index. Example: with 3 frames, inserting at 1 gives the new
    /// frame 1, shifts the old 1 and 2 to 2 and 3, and sets the counter to 4.
    /// </summary>
    public DicomRasterImage InsertFrame(int index)
    {
        this.VerifyNotDisposed();
        if (index < 0)
        {
            throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923692023), ResourceStrings2.GetString(-923692002));
        }

        if (index > this.GetChildCount())
        {
            throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923691523), ResourceStrings2.GetString(-923691582));
        }

        DicomRasterImage result = DicomRasterImage.Create(this);
        this.frames.Insert(index, result);
        int i = 0;
        foreach (DicomRasterImage frame in this.frames)
        {
            if (i >= index)
            {
                frame.SetChannelIndex(i);
            }

            i++;
        }

        ImageDecodeState state = this.FrameIndexCounter();
        int count = state.GetFlags();
        state.SetFlags(count + 1);
        return result;
    }

    /// <summary>
    /// The selected index is read before the frame is disposed and removed. Later frames then shift
    /// down by one. A removed selected frame is replaced by frames[0], or by null when no frames
    /// remain. If the selected frame came after index, it stays selected with a smaller index.
    /// </summary>
    public void RemoveFrame(int index)
    {
        this.VerifyNotDisposed();
        if (index < 0)
        {
            throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923691594), ResourceStrings2.GetString(-923692002));
        }

        if (index >= this.GetChildCount())
        {
            throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923691589), ResourceStrings2.GetString(-923691648));
        }

        int selectedIndex = this.SelectedFrameIndex();
        this.frames[index].Dispose();
        this.frames.RemoveAt(index);
        ImageDecodeState state = this.FrameIndexCounter();
        int count = state.GetFlags();
        state.SetFlags(count - 1);
        int i = 0;
        foreach (DicomRasterImage frame in this.frames)
        {
            if (i >= index)
            {
                frame.SetChannelIndex(i);
            }

            i++;
        }

        if (selectedIndex == index)
        {
            this.selectedFrame = this.FrameIndexCounter().GetFlags() > 0 ? this.frames[0] : null;
        }
    }

    /// <summary>
    /// The overrides from here through CacheData only forward to the base class.
    /// </summary>
    public override void AdjustBrightness(float value, bool flag, Color color)
    {
        base.AdjustBrightness(value, flag, color);
    }

    public override void ResizeLayer(int newWidth, int newHeight, ImageTransform transform)
    {
        base.ResizeLayer(newWidth, newHeight, transform);
    }

    public override void ApplyTransformAt(int index, ImageTransform transform)
    {
        base.ApplyTransformAt(index, transform);
    }

    public override void ApplyOffset(int offset, ImageTransform transform)
    {
        base.ApplyOffset(offset, transform);
    }

    public override void RotateFlip(RotateFlipType rotateFlipType)
    {
        base.RotateFlip(rotateFlipType);
    }

    public override void LoadPixelsWithPalette(DocumentModel model, int index, IColorPalette palette)
    {
        base.LoadPixelsWithPalette(model, index, palette);
    }

    public override void FillRect(Rectangle rectangle)
    {
        base.FillRect(rectangle);
    }

    public override void FillRect(int x, int y, int width, int height)
    {
        base.FillRect(x, y, width, height);
    }

    public override void SetByteValue(byte value)
    {
        base.SetByteValue(value);
    }

    public override void Commit()
    {
        base.Commit();
    }

    public override void SetScale(double scale, int mode)
    {
        base.SetScale(scale, mode);
    }

    public override void Reset()
    {
        base.Reset();
    }

    public override void SetColor(float value)
    {
        base.SetColor(value);
    }

    public override void SetColor(float first, float second, float third)
    {
        base.SetColor(first, second, third);
    }

    public override void SetIndex(int index)
    {
        base.SetIndex(index);
    }

    public override void SetAlpha(float alpha)
    {
        base.SetAlpha(alpha);
    }

    public override void RenderRegion(Rectangle rectangle, IDrawOptions options)
    {
        base.RenderRegion(rectangle, options);
    }

    public override void ResizeLayer(int newWidth, int newHeight, ExportOptions2 options)
    {
        base.ResizeLayer(newWidth, newHeight, options);
    }

    public override void Save4(Stream stream, ImageBase options, Rectangle bounds)
    {
        base.Save4(stream, options, bounds);
    }

    public override void CacheData()
    {
        base.CacheData();
    }

    internal static DicomImage Open(StreamContainer dicomStreamContainer, EntityAppearance options)
    {
        return new DicomImage(dicomStreamContainer, options);
    }

    /// <summary>
    /// Resize notifications are ignored.
    /// </summary>
    protected override void NotifyResized(int width, int height)
    {
    }

    /// <summary>
    /// Writes go only to the selected frame and are dropped without error when none is selected.
    /// </summary>
    protected override void WritePixelBlock(Rectangle rectangle, int[] pixels)
    {
        this.VerifyNotDisposed();
        DicomRasterImage frame = this.SelectedFrame();
        if (frame == null)
        {
            return;
        }

        frame.Layout(rectangle, pixels);
    }

    /// <summary>
    /// Fresh default DICOM export settings are used on every save. Write is called once before the
    /// per-frame blocks and Finish once after them, with frames in list order.
    /// </summary>
    protected override void SaveData(Stream stream)
    {
        DicomExport export = DicomCompressionDefaults.CreateDefault();
        TileWriter writer = new TileWriter(stream, this.GetBounds(), this.GetMemoryStrategy(), export, this.GetChildCount(), this.FrameIndexCounter().GetEntries());
        writer.Write();
        foreach (DicomRasterImage frame in this.frames)
        {
            writer.WriteBlock(frame);
        }

        writer.Finish();
    }

    /// <summary>
    /// The pixel storage is disposed before the base class releases its own resources.
    /// </summary>
    protected override void ReleaseManagedResources()
    {
        if (this.PixelStorage() != null)
        {
            this.PixelStorage().Dispose();
        }

        base.ReleaseManagedResources();
    }

    /// <summary>
    /// The reader shares decodeState, whose flags start at 1. The frame count is read back from it
    /// after BeginRecord, falling back to 1 when it is zero or negative. This guarantees at least
    /// one frame, so selecting frames[0] cannot fail.
    /// </summary>
    private void Initialize(EntityAppearance options)
    {
        if (this.DataStreamContainer.Stream == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923691656));
        }

        this.decodeState = ImageDecodeState.Create();
        this.decodeState.SetFlags(1);
        RecordReader23 reader = new RecordReader23(this.DataStreamContainer.Stream, this.decodeState);
        reader.BeginRecord();
        this.SetPixelStorage(reader.GetCurrentRecord());
        int frameCount = 1;
        if (this.FrameIndexCounter().GetFlags() > 0)
        {
            frameCount = this.FrameIndexCounter().GetFlags();
        }

        this.frames = new List<DicomRasterImage>(frameCount);
        for (int i = 0; i < frameCount; i++)
        {
            this.frames.Add(new DicomRasterImage(this, i, options));
        }

        this.selectedFrame = this.frames[0];
    }

    /// <summary>
    /// Width and height are stored as the decode state's left and top; the counter starts at 1 with
    /// a single selected frame at index 0.
    /// </summary>
    private void Initialize(int width, int height)
    {
        this.decodeState = ImageDecodeState.Create();
        this.decodeState.SetLeft(width);
        this.decodeState.SetTop(height);
        this.decodeState.SetFlags(1);
        this.selectedFrame = DicomRasterImage.Create(this);
        this.selectedFrame.SetChannelIndex(0);
        this.frames = new List<DicomRasterImage>() { this.selectedFrame };
    }

    /// <summary>
    /// Serves bounds and region rendering for the image by reading the owner's selectedFrame field
    /// on each call through a TypedWeakReference.
    /// </summary>
    private sealed class FrameRenderProxy : IBoundsHandler, IRegionRenderer
    {
        private readonly TypedWeakReference<DicomImage> owner;

        public FrameRenderProxy(DicomImage image)
        {
            this.owner = new TypedWeakReference<DicomImage>(image);
        }

        /// <summary>
        /// Having no selected frame is reported as not empty.
        /// </summary>
        public bool GetIsEmpty()
        {
            DicomRasterImage frame = this.owner.Get().selectedFrame;
            if (frame == null)
            {
                return false;
            }

            return frame.GetIsEmpty();
        }

        public RenderOptions6 GetRegion()
        {
            DicomRasterImage frame = this.owner.Get().selectedFrame;
            if (frame == null)
            {
                return null;
            }

            return frame.GetRegion();
        }

        /// <summary>
        /// Disposal is checked before forwarding; with no selected frame nothing is drawn.
        /// </summary>
        public void Draw(Rectangle rectangle, IRegionFiller filler)
        {
            DicomImage image = this.owner.Get();
            image.VerifyNotDisposed();
            DicomRasterImage frame = image.selectedFrame;
            if (frame == null)
            {
                return;
            }

            frame.Draw(rectangle, filler);
        }

        /// <summary>
        /// Like Draw, this checks disposal, then forwards to the selected frame or returns when
        /// there is none.
        /// </summary>
        public void Render(Rectangle rectangle, RenderOptions6 region, IRenderOptions2 options)
        {
            DicomImage image = this.owner.Get();
            image.VerifyNotDisposed();
            DicomRasterImage frame = image.selectedFrame;
            if (frame == null)
            {
                return;
            }

            frame.Render(rectangle, region, options);
        }
    }
}
