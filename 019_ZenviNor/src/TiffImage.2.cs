/*
 * Keeps an ordered list of TIFF pages and an active page within one container. Resolution, the
 * modified flag, EXIF and options are read from or written to the active page, and TiffImageProxy
 * renders from it. Every page in the list has this container as its owner. The add, insert and
 * replace methods refuse pages owned by another container, and removed or replaced pages are
 * detached. Saving writes a TIFF header and then each page in list order, flagging the final page.
 */
using ZenviNor;
using ZenviNor.CadExceptions.ImageFormats;
using ZenviNor.Exif;
using ZenviNor.FileFormats.Tiff;
using ZenviNor.FileFormats.Tiff.Enums;
using ZenviNor.FileFormats.Tiff.FileManagement;
using System;
using System.Collections.Generic;
using System.IO;

internal sealed class TiffImage : ImageBase2, IImageContainer, IImageContainer2
{
    /// <summary>
    /// List order is the order pages are written when saving, and GetPages hands out copies of it.
    /// </summary>
    private readonly List<TiffRasterImage> pages = new List<TiffRasterImage>();

    /// <summary>
    /// Taken from the first frame's TIFF options in the constructors, and changeable through
    /// SetByteOrder. SaveData uses it to create the writer.
    /// </summary>
    private TiffByteOrder byteOrder = TiffByteOrder.LittleEndian;

    /// <summary>
    /// This is null after construction from an empty array and after ReleaseManagedResources.
    /// GetActivePage throws in that state, but several members read this field directly.
    /// </summary>
    private TiffRasterImage activePage;

    #region Constructors

    /// <summary>
    /// AddPage must run before SetActivePage, because SetActivePage rejects a frame whose container
    /// is not this instance.
    /// </summary>
    public TiffImage(TiffRasterImage frame)
    {
        if (frame == null)
        {
            throw new ArgumentNullException(StringTable.GetString(-933782315));
        }

        this.AddPage(frame);
        this.byteOrder = frame.GetTiffImage().ByteOrder;
        this.SetActivePage(frame);
        this.SetBitmapSource(new TiffImageProxy(this));
        this.SetEventsEnabled(false);
    }

    /// <summary>
    /// With an empty array, no page is active and the byte order stays little-endian. GetActivePage
    /// throws until a page is added and made active.
    /// </summary>
    public TiffImage(TiffRasterImage[] frames)
    {
        if (frames == null)
        {
            throw new ArgumentNullException(StringTable.GetString(-933782354));
        }

        if (frames.Length != 0)
        {
            this.AddPageRange(frames);
            this.SetActivePage(frames[0]);
            this.byteOrder = this.GetActivePage().GetTiffImage().ByteOrder;
        }

        this.SetBitmapSource(new TiffImageProxy(this));
        this.SetEventsEnabled(false);
    }

    #endregion Constructors

    #region Methods

    public override ImageFormat GetFileFormat()
    {
        return ImageFormat.Tiff;
    }

    /// <summary>
    /// The modified state is stored as MultiPageOptimization on the active page's TIFF options. The
    /// setter also calls SyncSubImageSettings on that page.
    /// </summary>
    public override bool GetIsModified()
    {
        return this.GetActivePage().GetTiffImage().MultiPageOptimization;
    }

    public override void SetIsModified(bool value)
    {
        this.GetActivePage().GetTiffImage().MultiPageOptimization = value;
        this.GetActivePage().SyncSubImageSettings();
    }

    public TiffByteOrder GetByteOrder()
    {
        this.VerifyNotDisposed();
        return this.byteOrder;
    }

    /// <summary>
    /// The new order takes effect at the next save, which is why the image is marked dirty.
    /// </summary>
    public void SetByteOrder(TiffByteOrder value)
    {
        this.VerifyNotDisposed();
        this.byteOrder = value;
        this.SetIsDirty(true);
    }

    /// <summary>
    /// Uses the base resolution when the active page has no XResolution.
    /// </summary>
    public override double GetHorizontalResolution()
    {
        return this.GetActivePage().GetTiffImage().XResolution == null
                   ? base.GetHorizontalResolution()
                   : this.GetActivePage().GetTiffImage().XResolution.Value;
    }

    /// <summary>
    /// SetResolution always writes both axes, so the current vertical value is passed through. The
    /// base value is used when YResolution is absent.
    /// </summary>
    public override void SetHorizontalResolution(double value)
    {
        if (this.GetActivePage().GetTiffImage().YResolution == null)
        {
            this.SetResolution(value, base.GetVerticalResolution());
        }
        else
        {
            this.SetResolution(value, this.GetActivePage().GetTiffImage().YResolution.Value);
        }

        this.SetIsDirty(true);
    }

    public override double GetVerticalResolution()
    {
        return this.GetActivePage().GetTiffImage().YResolution == null
                   ? base.GetVerticalResolution()
                   : this.GetActivePage().GetTiffImage().YResolution.Value;
    }

    /// <summary>
    /// Mirrors SetHorizontalResolution, keeping the current horizontal value or the base one.
    /// </summary>
    public override void SetVerticalResolution(double value)
    {
        if (this.GetActivePage().GetTiffImage().XResolution == null)
        {
            this.SetResolution(base.GetHorizontalResolution(), value);
        }
        else
        {
            this.SetResolution(this.GetActivePage().GetTiffImage().XResolution.Value, value);
        }

        this.SetIsDirty(true);
    }

    public TiffRasterImage GetActivePage()
    {
        this.VerifyNotDisposed();
        if (this.activePage == null)
        {
            throw new TiffImageException(StringTable.GetString(-933782365));
        }

        return this.activePage;
    }

    /// <summary>
    /// Null is accepted and clears the active page. A non-null frame must already be owned by this
    /// container.
    /// </summary>
    public void SetActivePage(TiffRasterImage frame)
    {
        this.VerifyNotDisposed();
        if (frame != null)
        {
            if (frame.GetContainer() != this)
            {
                throw new TiffImageException(StringTable.GetString(-933782374));
            }
        }

        this.activePage = frame;
    }

    /// <summary>
    /// Returns a copy, so changing the array does not change the page list.
    /// </summary>
    public TiffRasterImage[] GetPages()
    {
        this.VerifyNotDisposed();
        var newArray = new TiffRasterImage[this.pages.Count];
        this.pages.CopyTo(newArray, 0);
        return newArray;
    }

    public ExifData GetExifData()
    {
        return this.activePage.GetExifData();
    }

    public void SetExifData(ExifData value)
    {
        this.activePage.SetExifData(value);
    }

    /// <summary>
    /// Counts a fresh copy of the page list.
    /// </summary>
    public override int GetPageCount()
    {
        return this.GetPages().Length;
    }

    public override ExportImage[] GetImages()
    {
        ExportImage[] images = this.GetPages();
        return images;
    }

    public override ExportImage GetActiveImage()
    {
        return this.GetActivePage();
    }

    public override bool GetIsLoaded()
    {
        return base.GetIsLoaded();
    }

    /// <summary>
    /// Prefers the active page's options, then falls back to the first page. The exception is
    /// thrown only when there is no active page and no pages.
    /// </summary>
    public override ParentFrame GetOptions()
    {
        if (this.activePage != null)
        {
            return this.activePage.GetTiffImage();
        }
        else if (this.GetImages() != null && this.GetImages().Length > 0)
        {
            var frame = this.GetPages()[0];
            return frame.GetTiffImage();
        }

        throw new TiffImageException(StringTable.GetString(-933788847));
    }

    /// <summary>
    /// Wraps the raster image in a new TIFF page and appends it through AddPage, which sets its
    /// container.
    /// </summary>
    public void AddPageFromImage(RasterImage image)
    {
        if (image == null)
        {
            throw new ArgumentNullException(StringTable.GetString(-933788691));
        }

        this.AddPage(new TiffRasterImage(image));
    }

    /// <summary>
    /// Only normalizes the resolution of each page.
    /// </summary>
    public void FlushPages()
    {
        foreach (var img in this.GetPages())
        {
            img.NormalizeResolution();
        }
    }

    /// <summary>
    ///     Sets absolute resolution.
    /// </summary>
    /// <param name="xResolution">Horizontal resolution.</param>
    /// <param name="yResolution">Vertical resolution.</param>
    public override void SetResolution(double xResolution, double yResolution)
    {
        // Only the active page is changed. Convert.ToUInt32 rounds half to even, so 72.5 becomes
        // 72 and 72.6 becomes 73, and it throws OverflowException for negative or too-large
        // values.
        this.GetActivePage().GetTiffImage().XResolution = new TiffRational(Convert.ToUInt32(xResolution));
        this.GetActivePage().GetTiffImage().YResolution = new TiffRational(Convert.ToUInt32(yResolution));
    }

    /// <summary>
    ///     Sets background color
    /// </summary>
    /// <param name="isBackgroundColorUsed">flag to use background color</param>
    /// <param name="backgroundColor">The background color</param>
    public override void SetBackgroundColor(bool isBackgroundColorUsed, Color backgroundColor)
    {
        // The exclusive lock plus WaitSyncOperation holds off other sync operations while every
        // page is updated. The finally block releases the operation even if a page throws.
        lock (this.SyncExclusiveOperation())
        {
            try
            {
                this.WaitSyncOperation();
                foreach (TiffRasterImage frame in this.GetPages())
                {
                    frame.SetBackgroundColor(isBackgroundColorUsed, backgroundColor);
                }
            }
            finally
            {
                this.ReleaseSyncOperation();
            }
        }
    }

    /// <summary>
    /// A frame already owned by this container is accepted and appended again, so the list can then
    /// hold it twice.
    /// </summary>
    public void AddPage(TiffRasterImage frame)
    {
        this.VerifyNotDisposed();
        if (frame.GetContainer() == null || frame.GetContainer() == this)
        {
            frame.SetContainer(this);
            this.pages.Add(frame);
        }
        else
        {
            throw new TiffImageException(StringTable.GetString(-933788698));
        }
    }

    /// <summary>
    /// Each non-null source page is cloned, so the source image keeps ownership of its own pages.
    /// </summary>
    public void AddPagesFrom(TiffImage image)
    {
        var length = image.pages.Count;
        for (var i = 0; i < length; i++)
        {
            var image1 = image.pages[i];
            if (image1 != null)
            {
                var image2 = TiffRasterImage.CloneImage(image1);
                this.AddPage(image2);
            }
        }
    }

    /// <summary>
    /// Every frame is checked before any container is set or any page added, so one bad element
    /// leaves the page list unchanged.
    /// </summary>
    public void AddPageRange(TiffRasterImage[] frames)
    {
        this.VerifyNotDisposed();
        if (frames == null)
        {
            throw new TiffImageException(StringTable.GetString(-933788733));
        }

        for (var i = 0; i < frames.Length; i++)
        {
            if (frames[i] == null)
            {
                throw new TiffImageException(StringTable.GetString(-933788768));
            }

            if (frames[i].GetContainer() != this && frames[i].GetContainer() != null)
            {
                throw new TiffImageException(StringTable.GetString(-933788698));
            }
        }

        foreach (var frame in frames)
        {
            frame.SetContainer(this);
        }

        this.pages.AddRange(frames);
    }

    /// <summary>
    /// The index must name an existing page, 0 to Count − 1. Appending at the end, or inserting
    /// into an empty container, is therefore rejected.
    /// </summary>
    public void InsertPage(int index, TiffRasterImage frame)
    {
        this.VerifyNotDisposed();
        if (frame == null)
        {
            throw new TiffImageException(StringTable.GetString(-933788774));
        }

        if (frame.GetContainer() != this && frame.GetContainer() != null)
        {
            throw new TiffImageException(StringTable.GetString(-933788698));
        }

        if (this.pages.Count <= index || index < 0)
        {
            throw new TiffImageException(StringTable.GetString(-933789082));
        }

        this.pages.Insert(index, frame);
        frame.SetContainer(this);
    }

    /// <summary>
    /// The replaced page is detached and returned. The replacement takes the same position in the
    /// list.
    /// </summary>
    public TiffRasterImage ReplacePage(int index, TiffRasterImage newFrame)
    {
        this.VerifyNotDisposed();
        if (newFrame == null)
        {
            throw new TiffImageException(StringTable.GetString(-933788774));
        }

        if (newFrame.GetContainer() != this && newFrame.GetContainer() != null)
        {
            throw new TiffImageException(StringTable.GetString(-933788698));
        }

        if (this.pages.Count <= index || index < 0)
        {
            throw new TiffImageException(StringTable.GetString(-933789091));
        }

        newFrame.SetContainer(this);
        var result = this.pages[index];
        this.pages.RemoveAt(index);
        this.pages.Insert(index, newFrame);

        // if the target frame was active, then we should change it
        if (this.GetActivePage() == result)
        {
            // Page 0 becomes active instead. When index is 0, that is the new frame itself.
            this.SetActivePage(this.pages[0]);
        }

        result.SetContainer(null);
        return result;
    }

    /// <summary>
    /// Neither the active page nor the only remaining page can be removed. An index outside
    /// 0..Count − 1 throws.
    /// </summary>
    public TiffRasterImage RemovePageAt(int index)
    {
        this.VerifyNotDisposed();
        if (index >= 0 && index < this.pages.Count)
        {
            var target = this.pages[index];
            if (this.GetActivePage() == target)
            {
                throw new TiffImageException(StringTable.GetString(-933789143));
            }

            if (this.pages.Count > 1)
            {
                this.pages.RemoveAt(index);
            }
            else
            {
                throw new TiffImageException(StringTable.GetString(-933789180));
            }

            target.SetContainer(null);
            return target;
        }

        throw new TiffImageException(StringTable.GetString(-933789091));
    }

    /// <summary>
    /// Same rules as RemovePageAt, but the page is found by reference and must be owned by this
    /// container.
    /// </summary>
    public void RemovePage(TiffRasterImage frame)
    {
        this.VerifyNotDisposed();
        if (frame == null)
        {
            throw new ArgumentNullException(StringTable.GetString(-933788954));
        }

        if (frame.GetContainer() != this)
        {
            throw new ArgumentOutOfRangeException(StringTable.GetString(-933788933), StringTable.GetString(-933788980));
        }

        if (this.GetActivePage() == frame)
        {
            throw new TiffImageException(StringTable.GetString(-933789143));
        }

        if (this.pages.Count > 1)
        {
            this.pages.Remove(frame);
            frame.SetContainer(null);
        }
        else
        {
            throw new TiffImageException(StringTable.GetString(-933789180));
        }
    }

    /// <summary>
    /// Every page is scaled by the same ratio as the container, with +0.5 rounding. For example, a
    /// container 200 wide and a target of 100 give sx = 0.5, so a 151-wide page becomes (int)(75.5
    /// + 0.5) = 76.
    /// </summary>
    public void ResizePages(int targetWidth, int targetHeight, InterpolationMode2 resizeType)
    {
        var sx = ((double)targetWidth) / this.Width;
        var sy = ((double)targetHeight) / this.Height;

        foreach (var frame in this.pages)
        {
            var w = (int)(sx * frame.Width + 0.5);
            var h = (int)(sy * frame.Height + 0.5);
            frame.Resize(w, h, resizeType);
        }
    }

    /// <summary>
    /// This override and the ones below pass their arguments unchanged to the base implementation.
    /// </summary>
    public override void Rotate(int angleInDegree, InterpolationMode2 resizeType)
    {
        base.Rotate(angleInDegree, resizeType);
    }

    public override void Composite(int angleInDegree, InterpolationMode2 resizeType)
    {
        base.Composite(angleInDegree, resizeType);
    }

    public override void RotateFlip(RotateFlipType rotateFlipType)
    {
        base.RotateFlip(rotateFlipType);
    }

    public override void ImportPalette(ArgbPixelData pixelData, int index, IColorPalette colorPalette)
    {
        base.ImportPalette(pixelData, index, colorPalette);
    }

    public override void ApplyColorFilter(float widthOffset, bool offsetIsRight, Color backgroundColor)
    {
        base.ApplyColorFilter(widthOffset, offsetIsRight, backgroundColor);
    }

    public override void DrawRectangle(Rectangle rectangle)
    {
        base.DrawRectangle(rectangle);
    }

    public override void DrawRectangle(int left, int top, int right, int bottom)
    {
        base.DrawRectangle(left, top, right, bottom);
    }

    public override void SetAlpha(byte alpha)
    {
        base.SetAlpha(alpha);
    }

    public override void Normalize()
    {
        base.Normalize();
    }

    public override void Sharpen(double factor, int level)
    {
        base.Sharpen(factor, level);
    }

    public override void Dither()
    {
        base.Dither();
    }

    public override void AdjustGamma(float factor)
    {
        base.AdjustGamma(factor);
    }

    public override void AdjustGamma(float redFactor, float greenFactor, float blueFactor)
    {
        base.AdjustGamma(redFactor, greenFactor, blueFactor);
    }

    public override void SetQuality(int level)
    {
        base.SetQuality(level);
    }

    public override void SetOpacity(float factor)
    {
        base.SetOpacity(factor);
    }

    public override void ApplyEffect(Rectangle rectangle, FillStyle fillStyle)
    {
        base.ApplyEffect(rectangle, fillStyle);
    }

    public override void DrawImage(int newWidth, int newHeight, InterpolationMode2 interpolationMode)
    {
        base.DrawImage(newWidth, newHeight, interpolationMode);
    }

    public override void DrawImage(int newWidth, int newHeight, BrushStyle brushStyle)
    {
        base.DrawImage(newWidth, newHeight, brushStyle);
    }

    /// <summary>
    /// DeleteChangedFramesTemp runs before writing. The writer uses the current byte order, and the
    /// StreamContainer is disposed once DoSaveData returns.
    /// </summary>
    protected override void SaveData(Stream stream)
    {
        this.VerifyNotDisposed();
        this.DeleteChangedFramesTemp();
        using (var sc = new StreamContainer(stream))
        {
            var writer = TiffStreamWriterFactory.CreateTiffWriter(sc, this.byteOrder);
            this.DoSaveData(writer);
        }
    }

    /// <summary>
    /// Disposes every page, then empties the list and clears the active page before the base
    /// releases its own resources.
    /// </summary>
    protected override void ReleaseManagedResources()
    {
        this.VerifyNotDisposed();
        foreach (var frame in this.pages)
        {
            frame.Dispose();
        }

        this.pages.Clear();
        this.activePage = null;
        base.ReleaseManagedResources();
    }

    /// <summary>
    /// Nothing is loaded here; pages come from the constructors and the add methods.
    /// </summary>
    protected override void LoadData(int width, int height)
    {
    }

    /// <summary>
    /// The base is notified first, then each page in list order.
    /// </summary>
    internal override void NotifyPages(object owner)
    {
        base.NotifyPages(owner);
        foreach (var frame in this.pages)
        {
            frame.NotifyPages(owner);
        }
    }

    /// <summary>
    /// The writer is rewound to the start before the header, so the output always begins at
    /// position 0. The last-page argument is true only for the final page. The saving and saved
    /// hooks surround each page's write with its index.
    /// </summary>
    private void DoSaveData(TiffStreamWriter writer)
    {
        this.VerifyNotDisposed();
        writer.Position = 0;
        TiffHeader.Write(writer);
        for (var i = 0; i < this.pages.Count; i++)
        {
            var frame = this.pages[i];
            this.TiffImageOnFrameSaving(i, frame);
            TiffRasterImage.WriteTiffData(
                frame,
                writer,
                i == this.pages.Count - 1,
                frame.GetTiffImage(),
                frame.GetExifData(),
                frame.XmpPacket,
                frame.Bounds);
            this.TiffImageOnFrameSaved(i, frame);
        }
    }

    #endregion Methods

    /// <summary>
    /// Set as the container's bitmap source. Each call reads the owner's activePage field at call
    /// time, so rendering and frame info follow whichever page is active then.
    /// </summary>
    private sealed class TiffImageProxy : IBitmapSource, ICacheable
    {
        public TiffImageProxy(TiffImage tiffImage)
        {
            this.owner = new OwnerReference<TiffImage>(tiffImage);
        }

        public bool GetIsAvailable()
        {
            return this.owner.GetInstance().activePage.GetIsAvailable();
        }

        public ColorSpaceInfo GetFrameInfo()
        {
            return this.owner.GetInstance().activePage.GetFrameInfo();
        }

        /// <summary>
        /// Only the render methods check for disposal before using the active page.
        /// </summary>
        public void RenderRegion(Rectangle rectangle, IPixelSink pixelSink)
        {
            var rasterImage = this.owner.GetInstance();
            rasterImage.VerifyNotDisposed();
            rasterImage.activePage.RenderRegion(rectangle, pixelSink);
        }

        public void RenderRegionWithOptions(Rectangle rectangle, ColorSpaceInfo colorSpaceInfo, ClipRegion2 clipRegion)
        {
            var rasterImage = this.owner.GetInstance();
            rasterImage.VerifyNotDisposed();
            rasterImage.activePage.RenderRegionWithOptions(rectangle, colorSpaceInfo, clipRegion);
        }

        private readonly OwnerReference<TiffImage> owner;
    }
}
