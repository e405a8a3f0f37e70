using System;
using System.Collections.Generic;
using System.IO;
using SelneNo;
using SelneNo.CoreExceptions;
using SelneNo.FileFormats.Dxf.Cad;
using SelneNo.FileFormats.Dxf.Cad.FileFormats;

#pragma warning disable 1591
#pragma warning disable SA1564

/// <summary>
/// The base class for all image types.
/// </summary>
[LabelAttribute]
internal abstract class ImageBase : DataStreamSupporter, IObjectWithBounds
{
    #region Fields

    /// <summary>
    /// The unit type of the image.
    /// </summary>
    protected ImageOptions.UnitType unitType = ImageOptions.UnitType.Inch;

    /// <summary>
    /// The parent image for this image. <c>null</c> if an image has no parent.
    /// </summary>
    private ImageBase parent;

    private IColorPalette palette;

    protected RenderOptions3 loadOptions;

    protected string[] tempFiles;

    /// <summary>
    /// The user data attached to this image.
    /// </summary>
    private object userData;

    #endregion Fields

    /// <summary>
    /// Initializes a new instance of the <see cref="ImageBase" /> class.
    /// </summary>
    protected ImageBase()
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="ImageBase"/> class.
    /// </summary>
    /// <param name="palette"><see cref="IColorPalette"/> for current image</param>
    protected ImageBase(IColorPalette palette)
    {
        this.palette = palette;
    }

    #region Properties

    /// <summary>
    /// Gets image bounds
    /// </summary>
    public Rectangle Bounds
    {
        get
        {
            VerifyNotDisposed();
            return new Rectangle(Point.Empty, Size);
        }
    }

    /// <summary>
    /// Gets image height. To get the next image layers height use a Height property.
    /// </summary>
    /// <value>Image height</value>
    public abstract int Height { get; }

    /// <summary>
    /// Gets the parent image. <c>null</c> if the is no parent for this image.
    /// </summary>
    public ImageBase GetParent()
    {
        return parent;
    }

    /// <summary>
    /// Gets/Sets color palette of the image
    /// </summary>
    public IColorPalette GetPalette()
    {
        return palette;
    }

    /// <summary>
    /// Gets/Sets color palette of the image
    /// </summary>
    public void SetPalette(IColorPalette value)
    {
        if (palette != value)
        {
            IColorPalette old = palette;
            OnPaletteChanging(old, value);
            palette = value;
            OnPaletteChanged(old, value);
        }
    }

    /// <summary>
    /// Gets the size of the image in pixels.
    /// </summary>
    public Size Size
    {
        get
        {
            VerifyNotDisposed();
            return new Size(Width, Height);
        }
    }

    /// <summary>
    /// Gets a value indicating whether the image has an alpha channel.
    /// </summary>
    public virtual bool HasAlpha()
    {
        return false;
    }

    /// <summary>
    /// Sets a value indicating whether the image has an alpha channel.
    /// </summary>
    public virtual void SetHasAlpha(bool value)
    {
    }

    /// <summary>
    /// Gets the background color of the image.
    /// </summary>
    public virtual Color GetBackgroundColor()
    {
        return Color.White;
    }

    /// <summary>
    /// Sets the background color of the image.
    /// </summary>
    public virtual void SetBackgroundColor(Color value)
    {
    }

    /// <summary>
    /// Gets image width. To get the next image layers width use a <see cref="Bounds" /> property.
    /// </summary>
    /// <value>Image width</value>
    public abstract int Width { get; }

    /// <summary>
    /// Gets the unit type of the image.
    /// </summary>
    public ImageOptions.UnitType GetUnitType()
    {
        return unitType;
    }

    /// <summary>
    /// Gets the default unit type.
    /// </summary>
    public virtual ImageOptions.UnitType GetDefaultUnitType()
    {
        return ImageOptions.UnitType.Inch;
    }

    protected string[] GetTempFiles()
    {
        return tempFiles;
    }

    protected void SetTempFiles(string[] value)
    {
        tempFiles = value;
    }

    #endregion Properties

    public static bool CanLoad(string imagePath)
    {
        return CanLoad(imagePath, null);
    }

    public static bool CanLoad(string imagePath, RenderOptions3 loadOptions1)
    {
        using (FileStream fs = File.OpenRead(imagePath))
        {
            return CanLoad(fs);
        }
    }

    /// <summary>
    /// Check is stream image.
    /// </summary>
    /// <param name="stream">Image stream</param>
    public static bool CanLoad(Stream stream)
    {
        return CanLoad(stream, null);
    }

    public static bool CanLoad(Stream stream, RenderOptions3 loadOptions1)
    {
        RecoverableStream dataResources = null;
        try
        {
            dataResources = ImageStreamCache.GetInstance().Acquire(stream);
            lock (dataResources.SyncRoot)
            {
                return ImageCodecRegistry.FindLoader(dataResources, loadOptions1) != null;
            }
        }
        finally
        {
            ImageStreamCache.GetInstance().Release(dataResources);
        }
    }

    /// <summary>
    /// Loads file format from the specified file.
    /// </summary>
    /// <param name="imagePath">The image path.</param>
    /// <returns>Returns instance of <see cref="FileFormat" /></returns>
    public static FileFormat DetectFormat(string imagePath)
    {
        FileStream stream = File.Open(imagePath, FileMode.Open, FileAccess.Read, FileShare.Read);
        RecoverableStream container = ImageStreamCache.GetInstance().Acquire(stream);
        try
        {
            return DetectFormat(container);
        }
        finally
        {
            if (container.GetReferenceCount() <= 0)
            {
                container.Dispose();
            }
        }
    }

    public virtual string[] GetExtensions()
    {
        return new string[0];
    }

    /// <summary>
    /// Determines which image format is stored in the specified <see cref="Stream" />.
    /// </summary>
    /// <param name="stream">Stream containing image data.</param>
    /// <returns>
    ///     <see cref="FileFormat" /> value that indicates the format of the image data contained in the specified
    ///     <see cref="Stream" />.
    /// </returns>
    public static FileFormat DetectFormat(Stream stream)
    {
        IImageFormatDetector imageDataReader = null;

        // try to recognize special vector formats
        StreamContainer dataReaderContainer = new StreamContainer(stream);
        lock (dataReaderContainer.SyncRoot)
        {
            try
            {
                List<IImageFormatDetector> vectorImageFormats = new List<IImageFormatDetector>();

                vectorImageFormats.AddRange(ImageCodecRegistry.GetFormatDetectors());

                for (int i = vectorImageFormats.Count - 1; i >= 0; i--)
                {
                    IImageFormatDetector imageFormat = vectorImageFormats[i];
                    dataReaderContainer.SeekBegin();
                    if (imageFormat.IsMatch(dataReaderContainer, null))
                    {
                        imageDataReader = imageFormat;
                        break;
                    }
                }
            }
            finally
            {
                CloseContainer(dataReaderContainer);
            }
        }

        if (imageDataReader == null)
        {
            // try to recognize bitmap formats
            dataReaderContainer = new StreamContainer(stream);
            lock (dataReaderContainer.SyncRoot)
            {
                try
                {
                    dataReaderContainer.SeekBegin();
                    return ConvertToLocalFormat(Image.GetFileFormat(stream));
                }
                finally
                {
                    CloseContainer(dataReaderContainer);
                }
            }
        }

        StreamContainer dataReaderContainer2 = new StreamContainer(stream);
        lock (dataReaderContainer2)
        {
            try
            {
                return imageDataReader.Detect(stream);
            }
            finally
            {
                CloseContainer(dataReaderContainer2);
            }
        }
    }

    private static void CloseContainer(StreamContainer container)
    {
        if (!container.IsStreamDisposedOnClose)
        {
            RecoverableStream recoverable;
            if (RecoverableStream.TryFindRecoverable(container, out recoverable))
            {
                ImageStreamCache.GetInstance().Release(recoverable);
            }
        }

        container.SeekBegin();
        container.Dispose();
    }

    private static FileFormat ConvertToLocalFormat(FileFormat fileFormat)
    {
        switch (fileFormat)
        {
            case FileFormat.Bmp:
                return FileFormat.Bmp;
            case FileFormat.Gif:
                return FileFormat.Gif;
            case FileFormat.Jpeg:
                return FileFormat.Jpeg;
            case FileFormat.Jpeg2000:
                return FileFormat.Jpeg2000;
            case FileFormat.Png:
                return FileFormat.Png;
            case FileFormat.Psd:
                return FileFormat.Psd;
            case FileFormat.Tiff:
                return FileFormat.Tiff;
            case FileFormat.Unknown:
            case FileFormat.Wmf:
            case FileFormat.Emf:
            case FileFormat.Webp:
                return FileFormat.Unknown;
        }
        return FileFormat.Unknown;
    }

    protected static Rectangle ClipRectangle(Rectangle sourceRectangle, int bufferWidth, int bufferHeight)
    {
        Rectangle rect = Rectangle.Intersect(sourceRectangle, new Rectangle(new Point(), new Size(Math.Abs(bufferWidth), Math.Abs(bufferHeight))));
        if (rect.Width <= 0 || rect.Height <= 0)
        {
            throw new ArgumentException(@"Source buffer bounds does not intersect with image bounds.");
        }

        return rect;
    }

    protected static Rectangle ClipRectangle(Rectangle sourceRectangle, int[] sourceArray, int bufferWidth, int bufferHeight)
    {
        if (sourceArray == null)
        {
            throw new ArgumentNullException(@"Source array is null.");
        }

        Rectangle normalizedRectangle = ClipRectangle(sourceRectangle, bufferWidth, bufferHeight);
        if (sourceArray.Length < normalizedRectangle.Width * normalizedRectangle.Height)
        {
            throw new ImageException(string.Format(@"Source object's size is out of bounds( {0} < {1})", normalizedRectangle.Width * normalizedRectangle.Height, sourceArray.Length));
        }

        return normalizedRectangle;
    }

    public static ImageBase Load(string cadDocumentPath, RenderOptions3 loadOptions)
    {
        return LoadFromContainer(FileStreamContainer.OpenStreamReadOnly(cadDocumentPath, true), loadOptions);
    }
    public static ImageBase Load(string cadDocumentPath)
    {
        return LoadFromContainer(FileStreamContainer.OpenStreamReadOnly(cadDocumentPath, true), null);
    }
    public static ImageBase Load(Stream stream, RenderOptions3 loadOptions)
    {
        return LoadFromContainer(new StreamContainer(stream, 0, false), loadOptions);
    }
    public static ImageBase Load(Stream stream)
    {
        return Load(stream, null);
    }

    /// <summary>
    /// Checks is exportable to specific image options.
    /// </summary>
    /// <param name="options">Image options to export.</param>
    /// <returns><c>true</c> if image is exportable to specific image options; otherwise, <c>false</c>.</returns>
    /// <exception cref="System.ArgumentNullException">options</exception>
    public bool CanSave(ImageOptionsBase options)
    {
        if (options == null)
        {
            throw new ArgumentNullException("options");
        }

        VerifyNotDisposed();
        return ImageExportResolver.FindExporter(this, options) != null;
    }

    #region Methods
    /// <summary>
    /// Saves this image.
    /// </summary>
    public sealed override void Save()
    {
        ScriptResourceLoader.GetSharedEngine().Execute(ScriptResourceLoader.GetResourceStream(), "", this);
    }

    internal void SaveToContainer()
    {
        if (parent != null)
        {
            throw new FrameworkException("Operation is not allowed for this image.");
        }

        base.Save();
        if (DataStreamContainer != null)
        {
            SaveToDataStream(DataStreamContainer.Stream);
        }
    }

    /// <exception cref="ImageSaveException">Internal image saving error.</exception>
    /// <exception cref="ArgumentNullException">options</exception>
    public virtual void SaveAs(string filePath, ImageOptionsBase options)
    {
        SaveToFile(filePath, options);
    }

    /// <exception cref="ImageSaveException">Internal image saving error.</exception>
    /// <exception cref="ArgumentNullException">options</exception>
    internal virtual void SaveToFile(string filePath, ImageOptionsBase options)
    {
        VerifyNotDisposed();
        if (options == null)
        {
            throw new ArgumentNullException(nameof(options));
        }

        try
        {
            using (FileStream stream = File.Create(filePath))
            {
                SaveToStream(stream, options);
                stream.Flush();
            }
        }
        catch (Exception ex)
        {
            throw new ImageSaveException("Cannot save image to the specified path.", ex);
        }
    }

    public void SaveAs(Stream stream, ImageOptionsBase options)
    {
        SaveToStream(stream, options);
    }

    internal virtual void SaveToStream(Stream stream, ImageOptionsBase options)
    {
    }

    /// <summary>
    /// Sets the user data attached to this image.
    /// </summary>
    /// <param name="value">The user data.</param>
    internal void SetUserData(object value)
    {
        userData = value;
    }

    /// <summary>
    /// Gets the user data attached to this image.
    /// </summary>
    /// <returns>The user data.</returns>
    internal object GetUserData()
    {
        return userData;
    }

    /// <summary>
    /// Sets the parent image for this image.
    /// </summary>
    /// <param name="value">The parent image for this image.</param>
    internal void SetParent(ImageBase value)
    {
        parent = value;
    }

    protected Rectangle ClipToBounds(Rectangle sourceRectangle)
    {
        return ClipRectangle(sourceRectangle, Width, Height);
    }

    protected Rectangle ClipToBounds(Rectangle sourceRectangle, int[] sourceArray)
    {
        return ClipRectangle(sourceRectangle, sourceArray, Width, Height);
    }

    /// <summary>
    /// Called when [palette changed].
    /// </summary>
    /// <param name="oldPalette">The old palette.</param>
    /// <param name="newPalette">The new palette.</param>
    protected virtual void OnPaletteChanged(IColorPalette oldPalette, IColorPalette newPalette)
    {
    }

    /// <summary>
    /// Called when [palette changing].
    /// </summary>
    /// <param name="oldPalette">The old palette.</param>
    /// <param name="newPalette">The new palette.</param>
    protected virtual void OnPaletteChanging(IColorPalette oldPalette, IColorPalette newPalette)
    {
    }

    /// <summary>
    /// Releases all resources used by this object.
    /// </summary>
    protected override void ReleaseManagedResources()
    {
        parent = null;

        palette = null;

        // Call the base class implementation.
        base.ReleaseManagedResources();

        if ((loadOptions == null) || loadOptions.GetFillEnabled())
        {
            ReleaseCache();

            // Make some effort to clean some of released image leftovers
            GC.Collect(3);
            GC.WaitForPendingFinalizers();
            GC.Collect(3);
        }

        if (loadOptions != null && loadOptions.GetFontNames() != null && loadOptions.GetFontNames().Length > 0)
        {
            if (loadOptions.GetClipPath() == FontFolderMode.Default || loadOptions.GetClipPath() == FontFolderMode.ReadWrite)
            {
                FontFactory2.GetInstance().ResetFontFolders();
                FontFactory2.GetInstance().SetFontFolders(tempFiles, true);
            }
        }
    }

    /// <summary>
    /// Releases unmanaged resources held by an instance of this class.
    /// </summary>
    protected virtual void ReleaseCache()
    {
    }

    protected static void ApplyLoadOptions(ImageBase imageObject, RenderOptions3 loadOptions)
    {
        if (loadOptions != null)
        {
            if (loadOptions.GetFontNames() != null)
            {
                if (loadOptions.GetFontNames().Length > 0)
                {
                    // Copying original values because we need to restore them
                    imageObject.SetTempFiles(FontFactory2.GetInstance().GetFontFolders());

                    List<string> args = new List<string>();
                    // inject external codec/loader arguments
                    args.AddRange(loadOptions.GetFontNames());

                    if (loadOptions.GetClipPath() == FontFolderMode.Read || loadOptions.GetClipPath() == FontFolderMode.Default)
                    {
                        args.AddRange(FontFactory2.GetInstance().GetFontFolders());
                    }
                    else
                    {
                        FontFactory2.GetInstance().ResetFontFolders();
                    }

                    FontFactory2.GetInstance().SetFontFolders(args.ToArray(), true);
                }
            }
            else
            {
                FontFactory2.GetInstance().ResetFontFolders();
            }
        }
    }

    private static ImageBase LoadFromContainer(StreamContainer dataContainer, RenderOptions3 loadOptions)
    {
        try
        {
            lock (dataContainer.SyncRoot)
            {
                IImageDecoder2 imageDataReader = ImageCodecRegistry.FindDecoder(dataContainer, loadOptions);
                if (imageDataReader == null)
                {
                    // try to recognize native vector formats
                    EldeTixFormat? eldeTixFormat = ImageCodecRegistry.GetEldeTixFormat(dataContainer as FileStreamContainer);
                    if (eldeTixFormat.HasValue)
                    {
                        throw new CadFormatErrorFactory().CreateUnsupportedFormatError(eldeTixFormat.Value);
                    }

                    throw new ImageLoadException("Cannot load image from the specified source.");
                }

                ImageBase i = imageDataReader.Decode(dataContainer, loadOptions);
                i.loadOptions = loadOptions;
                i.AttachDataStreamContainer(dataContainer);

                ApplyLoadOptions(i, loadOptions);
                return i;
            }
        }
        catch (Exception cex)
        {
            ((ImageStreamCache)ImageStreamCache.GetInstance()).ReleaseContainer(dataContainer);
            throw new ImageLoadException($"Cannot load image from the specified source. {cex.Message}", cex);
        }
    }

    /// <summary>
    /// Saves the image data to the specified data stream.
    /// </summary>
    /// <param name="dataStream">THe data stream</param>
    private void SaveToDataStream(Stream dataStream)
    {
        ScriptResourceLoader.GetSharedEngine().Execute(ScriptResourceLoader.GetResourceStream(), "", this, dataStream);
    }
    #endregion
}
