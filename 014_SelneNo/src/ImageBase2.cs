/*
 * Base class for images that come from files or streams. Static methods test whether a registered
 * loader accepts a stream, detect a file format, and load an image through the loader registry,
 * keeping the source container for saving back later. Format detection first asks the registered
 * loaders and, when none accepts, falls back to a general format probe. Instances derive size and
 * bounds from the abstract Width and Height, route palette changes through changing and changed
 * hooks, and on release may clear caches and restore the font registry list saved at load.
 */
using System;
using System.Collections.Generic;
using System.IO;
using SelneNo;

[Tag]
internal abstract class ImageBase2 : SelneNo.DataStreamSupporter, SelneNo.IObjectWithBounds
{
    /// <summary>
    /// Parent image set through SetContainer; while it is non-null, SaveWithContainer throws.
    /// </summary>
    private ImageBase2 container;
    private SelneNo.IColorPalette palette;
    /// <summary>
    /// Options given to Load; ReleaseManagedResources reads them to decide on cache release and
    /// font restore.
    /// </summary>
    protected ExportSettings2 loadOptions;
    /// <summary>
    /// Font file list the registry held before ApplyLinkedFiles replaced it;
    /// ReleaseManagedResources may write it back.
    /// </summary>
    protected string[] linkedFiles;
    /// <summary>
    /// Starts as Inch; the public UnitType property only reads it, so derived classes set it.
    /// </summary>
    protected SelneNo.FileFormats.Dxf.Cad.ImageOptions.UnitType unitType = SelneNo.FileFormats.Dxf.Cad.ImageOptions.UnitType.Inch;
    private object tag;

    protected ImageBase2()
    {
    }

    protected ImageBase2(SelneNo.IColorPalette palette)
    {
        this.palette = palette;
    }

    /// <summary>
    /// Always placed at (0,0) with the image size, e.g. a 640 by 480 image gives a rectangle from
    /// (0,0) to (640,480).
    /// </summary>
    public SelneNo.Rectangle Bounds
    {
        get
        {
            VerifyNotDisposed();
            return new SelneNo.Rectangle(SelneNo.Point.Empty, Size);
        }
    }

    public ImageBase2 Container
    {
        get
        {
            return this.container;
        }
    }

    public SelneNo.IColorPalette Palette
    {
        get
        {
            return this.palette;
        }

        set
        {
            // Hooks run only when the reference changes; OnPaletteChanging runs while the old
            // palette is still stored, OnPaletteChanged after the new one is stored, and both get
            // old and new values.
            if (this.palette != value)
            {
                SelneNo.IColorPalette previousValue = this.palette;
                this.OnPaletteChanging(previousValue, value);
                this.palette = value;
                this.OnPaletteChanged(previousValue, value);
            }
        }
    }

    //
    // Summary:
    //     Gets the height.
    public abstract int Height
    {
        get;
    }

    //
    // Summary:
    //     Gets the size.
    public SelneNo.Size Size
    {
        get
        {
            VerifyNotDisposed();
            return new SelneNo.Size(Width, Height);
        }
    }

    //
    // Summary:
    //     Gets the width.
    public abstract int Width
    {
        get;
    }

    //
    // Summary:
    //     Indicates that image has background color.
    [Obsolete]
    public virtual bool HasBackgroundColor
    {
        // The base always reports false and ignores sets.
        get
        {
            return false;
        }
        set
        {
        }
    }

    //
    // Summary:
    //     Gets a background color index. If image has background color <see cref="P:SelneNo.Image.HasBackgroundColor" />
    //     is true.
    [Obsolete]
    public virtual SelneNo.Color BackgroundColor
    {
        get
        {
            // Fixed at White in the base, and the setter discards values.
            return SelneNo.Color.White;
        }
        set
        {
        }
    }

    public SelneNo.FileFormats.Dxf.Cad.ImageOptions.UnitType UnitType
    {
        get
        {
            return this.unitType;
        }
    }

    public virtual SelneNo.FileFormats.Dxf.Cad.ImageOptions.UnitType UnitlessDefaultUnitType
    {
        get
        {
            return SelneNo.FileFormats.Dxf.Cad.ImageOptions.UnitType.Inch;
        }
    }

    protected string[] GetLinkedFiles()
    {
        return this.linkedFiles;
    }

    protected void SetLinkedFiles(string[] value)
    {
        linkedFiles = value;
    }

    //
    // Summary:
    //     Determines whether specified file is valid image file and current license allows
    //     recognition it's file format
    //
    // Parameters:
    //   filePath:
    //     The image file path.
    public static bool CanLoad(string filePath)
    {
        return CanLoad(filePath, null);
    }

    public static bool CanLoad(string filePath, ExportSettings2 options)
    {
        // The file is opened read-only and closed when the check ends, whatever the result.
        using (FileStream stream = File.OpenRead(filePath))
        {
            return CanLoad(stream, options);
        }
    }

    //
    // Summary:
    //     Determines whether specified stream is valid image and current license allows
    //     recognition it's file format. Stream's position will not be changed.
    //
    // Parameters:
    //   stream:
    //     The image stream.
    public static bool CanLoad(Stream stream)
    {
        return CanLoad(stream, null);
    }

    public static bool CanLoad(Stream stream, ExportSettings2 options)
    {
        StreamWrapper streamContainer = null;
        try
        {
            // The cached wrapper is released in finally even when the lookup throws, and the
            // lookup runs under the wrapper's SyncRoot so callers sharing it take turns.
            streamContainer = ImageStreamCache.GetInstance().LoadImage(stream);
            lock (streamContainer.SyncRoot)
            {
                // A stream counts as loadable only when some registered loader is found for it.
                return ImageLoaderRegistry.FindLoader((Stream)streamContainer, options) != null;
            }
        }
        finally
        {
            ImageStreamCache.GetInstance().ReleaseImage(streamContainer);
        }
    }

    //
    // Summary:
    //     Determines the file format of the given image file (bitmap or vector). If the
    //     reading of file header is successful, returns specified format.
    //
    // Parameters:
    //   imagePath:
    //     The image path
    public static FileFormat DetectFormat(string imagePath)
    {
        // FileShare.Read lets other readers keep the file open at the same time.
        Stream imageStream = File.Open(imagePath, FileMode.Open, FileAccess.Read, FileShare.Read);
        var streamContainer = ImageStreamCache.GetInstance().LoadImage(imageStream);
        try
        {
            return DetectFormat((Stream)streamContainer);
        }
        finally
        {
            // The container is disposed only when its reference count shows no remaining holders.
            if (streamContainer.GetReferenceCount() <= 0)
            {
                streamContainer.Dispose();
            }
        }
    }

    //
    // Summary:
    //     Gets the supported file paths.
    //
    // Returns:
    //     The paths
    public virtual string[] GetSupportedFilePaths()
    {
        // The base reports no paths, as an empty array rather than null.
        var result = new string[0];
        return result;
    }

    //
    // Summary:
    //     Determines the file format of the given image stream (bitmap or vector). If the
    //     reading of file header is successful, returns specified format.
    //
    // Parameters:
    //   imageStream:
    //     The image stream.
    public static FileFormat DetectFormat(Stream imageStream)
    {
        // If a registered loader accepts the stream, that loader's own DetectFormat gives the
        // answer; otherwise Image.GetFileFormat probes the stream and MapFileFormat keeps only
        // Bmp, Gif, Jpeg, Jpeg2000, Png, Psd or Tiff, with Unknown for anything else.
        var result = FileFormat.Unknown;
        var streamContainer = new StreamContainer(imageStream);
        ImageFormatBase imageFormatDetector = null;
        lock (streamContainer.SyncRoot)
        {
            try
            {
                var imageFormatDetectors = new List<ImageFormatBase>();
                imageFormatDetectors.AddRange(ImageLoaderRegistry.GetLoaders());

                // Loaders are tried from the end of the list backward, so a later entry takes
                // precedence over an earlier one that would also accept the stream.
                for (int i = imageFormatDetectors.Count - 1; i >= 0; i--)
                {
                    ImageFormatBase formatDetector = imageFormatDetectors[i];
                    // Each test starts from the beginning because an earlier CanLoad may have read
                    // past the header.
                    streamContainer.SeekBegin();
                    if (formatDetector.CanLoad(streamContainer, null))
                    {
                        imageFormatDetector = formatDetector;
                        break;
                    }
                }
            }
            finally
            {
                // Each stage releases the cached wrapper only when the container does not dispose
                // the stream on close, then rewinds to the start and disposes the container.
                if (!streamContainer.IsStreamDisposedOnClose)
                {
                    StreamWrapper stream = null;
                    if (StreamWrapper.TryUnwrap(streamContainer, out stream))
                        ImageStreamCache.GetInstance().ReleaseImage(stream);
                }

                streamContainer.SeekBegin();
                streamContainer.Dispose();
            }
        }

        if (imageFormatDetector == null)
        {
            streamContainer = new StreamContainer(imageStream);
            lock (streamContainer.SyncRoot)
            {
                try
                {
                    streamContainer.SeekBegin();
                    // GetFileFormat is given the raw imageStream, after the container has rewound
                    // it.
                    var fileFormat = MapFileFormat(Image.GetFileFormat(imageStream));

                    if (fileFormat != FileFormat.Unknown)
                    {
                        return fileFormat;
                    }
                    else
                    {
                        return result;
                    }
                }
                finally
                {
                    if (!streamContainer.IsStreamDisposedOnClose)
                    {
                        StreamWrapper stream = null;
                        if (StreamWrapper.TryUnwrap(streamContainer, out stream))
                            ImageStreamCache.GetInstance().ReleaseImage(stream);
                    }

                    streamContainer.SeekBegin();
                    streamContainer.Dispose();
                }
            }
        }

        streamContainer = new StreamContainer(imageStream);
        lock (streamContainer)
        {
            try
            {
                // The chosen loader reads the original stream directly.
                return imageFormatDetector.DetectFormat(imageStream);
            }
            finally
            {
                if (!streamContainer.IsStreamDisposedOnClose)
                {
                    StreamWrapper stream = null;
                    if (StreamWrapper.TryUnwrap(streamContainer, out stream))
                        ImageStreamCache.GetInstance().ReleaseImage(stream);
                }

                streamContainer.SeekBegin();
                streamContainer.Dispose();
            }
        }
    }

    /// <summary>
    /// Acts as a filter: the seven listed formats pass through unchanged and every other value
    /// becomes Unknown.
    /// </summary>
    private static FileFormat MapFileFormat(FileFormat format)
    {
        switch (format)
        {
            case FileFormat.Bmp:
            {
                return FileFormat.Bmp;
            }

            case FileFormat.Gif:
            {
                return FileFormat.Gif;
            }

            case FileFormat.Jpeg:
            {
                return FileFormat.Jpeg;
            }

            case FileFormat.Jpeg2000:
            {
                return FileFormat.Jpeg2000;
            }

            case FileFormat.Png:
            {
                return FileFormat.Png;
            }

            case FileFormat.Psd:
            {
                return FileFormat.Psd;
            }

            case FileFormat.Tiff:
            {
                return FileFormat.Tiff;
            }
        }

        return FileFormat.Unknown;
    }

    //
    // Summary:
    //     Determines whether the area is empty of overflows the image
    protected static Rectangle ClipRectangle(Rectangle area, int width, int height)
    {
        // Clips area to the image rectangle at the origin, using absolute width and height; e.g.
        // area (-10,-10,50,50) on a 30 by 20 image gives (0,0,30,20).
        var intersectedArea = Rectangle.Intersect(area, new Rectangle(default(Point), new SelneNo.Size(Math.Abs(width), Math.Abs(height))));
        // An empty or disjoint intersection is an error, not a zero-size result.
        if ((intersectedArea.Width <= 0) || (intersectedArea.Height <= 0))
            throw new ArgumentException(StringDecoder.DecodeString(312937172));

        return intersectedArea;
    }

    protected static Rectangle ClipRectangle(Rectangle area, int[] devicePixels, int imageWidth, int imageHeight)
    {
        if (devicePixels == null)
            throw new ArgumentNullException(StringDecoder.DecodeString(312937107));

        var intersectedArea = ClipRectangle(area, imageWidth, imageHeight);
        // The pixel array needs at least one entry per clipped pixel, e.g. 600 for a 30 by 20
        // clip; more entries are allowed.
        if (devicePixels.Length < (intersectedArea.Width * intersectedArea.Height))
        {
            throw new SelneNo.CoreExceptions.ImageException(
                string.Format(StringDecoder.DecodeString(312937126), intersectedArea.Width * intersectedArea.Height, devicePixels.Length));
        }

        return intersectedArea;
    }

    public static ImageBase2 Load(string path, ExportSettings2 options)
    {
        // Path overloads wrap the file in a FileStreamContainer and stream overloads wrap the
        // stream in a StreamContainer at offset 0; all four reach LoadFromContainer.
        return LoadFromContainer(FileStreamContainer.CreateFromFile(path, true), options);
    }

    public static ImageBase2 Load(string path)
    {
        return LoadFromContainer(FileStreamContainer.CreateFromFile(path, true), null);
    }

    public static ImageBase2 Load(Stream imageStream, ExportSettings2 options)
    {
        return LoadFromContainer(new StreamContainer(imageStream, 0L, false), options);
    }

    public static ImageBase2 Load(Stream imageStream)
    {
        return Load(imageStream, null);
    }

    //
    // Summary:
    //     Determines whether this image instance will be saved to the specified System.IO.StreamContainer
    //     with the specified image options
    //
    // Parameters:
    //   options:
    //     The image options.
    //
    // Returns:
    //     True if the image can be saved to the specified format
    public bool CanSave(SelneNo.ImageOptionsBase options)
    {
        if (options == null)
        {
            throw new ArgumentNullException(StringDecoder.DecodeString(312936985));
        }

        VerifyNotDisposed();
        // Saving is possible when the exporter registry has a handler for this image with these
        // options.
        return ExporterRegistry.FindHandler(this, options) != null;
    }

    //
    // Summary:
    //     Saves image frames to the original file.
    public sealed override void Save()
    {
        // The work is handed to a BridgeInvoker, given the resource stream, the key string and
        // this image as its only argument.
        BridgeInvoker invoker = Resources.CreateInvoker();
        System.IO.Stream stream = Resources.OpenResource();
        string methodKey = "0fCjG1,CV1";
        object[] arguments = new object[] { this };
        invoker.Invoke(stream, methodKey, arguments);
    }

    internal void SaveWithContainer()
    {
        // An image with a container throws here; otherwise the base Save runs first, then the
        // image is written back to its data stream if one is attached.
        if (this.container != null)
            throw new SelneNo.CoreExceptions.FrameworkException(StringDecoder.DecodeString(312937004));

        base.Save();

        if (DataStreamContainer != null)
            SaveToOriginal(DataStreamContainer.Stream);
    }

    //
    // Summary:
    //     Saves image to the specified file with the specified image options
    //
    // Parameters:
    //   path:
    //     The image file path.
    //
    //   options:
    //     The image options.
    //
    // Exceptions:
    //   T:System.ArgumentNullException:
    //     options
    //
    //   T:SelneNo.Exceptions.Saving.ImageSaveException
    public virtual void Save2(string path, SelneNo.ImageOptionsBase options)
    {
        this.SaveToFile(path, options);
    }

    internal virtual void SaveToFile(string path, SelneNo.ImageOptionsBase options)
    {
        VerifyNotDisposed();
        // The null check sits outside the try, so missing options surface as ArgumentNullException
        // rather than being wrapped.
        if (options == null)
        {
            throw new ArgumentNullException(StringDecoder.DecodeString(312937914));
        }

        try
        {
            // File.Create overwrites an existing file; any failure, including from SaveToStream,
            // is rethrown as ImageSaveException with the original as the inner exception.
            using (var fs = File.Create(path))
            {
                this.SaveToStream(fs, options);
                fs.Flush();
            }
        }
        catch (Exception ex)
        {
            throw new SelneNo.CoreExceptions.ImageSaveException(StringDecoder.DecodeString(312937905), ex);
        }
    }

    //
    // Summary:
    //     Saves this image to the specified stream with the specified image options
    //
    // Parameters:
    //   stream:
    //     The image stream.
    //
    //   options:
    //     The image options.
    public void Save3(System.IO.Stream stream, SelneNo.ImageOptionsBase options)
    {
        this.SaveToStream(stream, options);
    }

    /// <summary>
    /// The base writes nothing; derived image types override this to write their data.
    /// </summary>
    internal virtual void SaveToStream(System.IO.Stream stream, SelneNo.ImageOptionsBase options)
    {
    }

    internal void SetTag(object obj)
    {
        tag = obj;
    }

    internal object GetTag()
    {
        return tag;
    }

    internal void SetContainer(ImageBase2 container)
    {
        this.container = container;
    }

    protected Rectangle GetClippedBounds(Rectangle r)
    {
        return ClipRectangle(r, this.Width, this.Height);
    }

    protected Rectangle GetClippedBounds(Rectangle r, int[] devicePixels)
    {
        return ClipRectangle(r, devicePixels, this.Width, Height);
    }

    protected virtual void OnPaletteChanged(SelneNo.IColorPalette previousValue, SelneNo.IColorPalette value)
    {
    }

    protected virtual void OnPaletteChanging(SelneNo.IColorPalette previousValue, SelneNo.IColorPalette value)
    {
    }

    protected override void ReleaseManagedResources()
    {
        container = null;
        palette = null;
        base.ReleaseManagedResources();

        // With no load options, or with options that report enabled, caches are released and a
        // full collection runs twice around a wait for finalizers, so objects freed by finalizers
        // are collected too.
        if (this.loadOptions == null || this.loadOptions.GetEnabled())
        {
            ReleaseCaches();
            GC.Collect();
            GC.WaitForPendingFinalizers();
            GC.Collect();
        }

        // When load-time GetLabels paths were given and the converter is GlobalPath or
        // CopyGlobalToLocalPaths, fonts are reloaded and the file list saved at load is put back.
        if (this.loadOptions != null && this.loadOptions.GetLabels() != null && this.loadOptions.GetLabels().Length > 0)
        {
            if (this.loadOptions.GetConverter() == ColorConverter2.GlobalPath || this.loadOptions.GetConverter() == ColorConverter2.CopyGlobalToLocalPaths)
            {
                FontRegistry2.GetDefaultInstance().LoadFonts();
                FontRegistry2.GetDefaultInstance().SetFontFiles(linkedFiles, true);
            }
        }
    }

    protected virtual void ReleaseCaches()
    {
    }

    /// <summary>
    /// With GetLabels paths present, the registry's current list is saved on the image, then the
    /// new list is those paths plus, for CopyLocalToGlobalPaths or GlobalPath, the old registry
    /// files; in other modes fonts are reloaded and only the paths are set. An empty array changes
    /// nothing, null GetLabels only reloads fonts, and null options do nothing.
    /// </summary>
    protected static void ApplyLinkedFiles(ImageBase2 image, ExportSettings2 options)
    {
        if (options != null)
        {
            if (options.GetLabels() != null)
            {
                if (options.GetLabels().Length > 0)
                {
                    // This runs before SetFontFiles below, so the list captured is the one in
                    // force before this load.
                    image.SetLinkedFiles(FontRegistry2.GetDefaultInstance().GetFontFiles());

                    var paths = new List<string>();
                    paths.AddRange(options.GetLabels());

                    if (options.GetConverter() == ColorConverter2.CopyLocalToGlobalPaths || options.GetConverter() == ColorConverter2.GlobalPath)
                        paths.AddRange(FontRegistry2.GetDefaultInstance().GetFontFiles());
                    else
                        FontRegistry2.GetDefaultInstance().LoadFonts();

                    FontRegistry2.GetDefaultInstance().SetFontFiles(paths.ToArray(), true);
                }
            }
            else
            {
                FontRegistry2.GetDefaultInstance().LoadFonts();
            }
        }
    }

    /// <summary>
    /// The registry picks a loader under the container's lock; when none fits, a detected CAD
    /// format raises that format's own error, otherwise a generic ImageLoadException is thrown.
    /// </summary>
    private static ImageBase2 LoadFromContainer(StreamContainer stream, ExportSettings2 options)
    {
        try
        {
            lock (stream.SyncRoot)
            {
                var loader = ImageLoaderRegistry.CreateImage((Stream)stream, options);
                if (loader == null) 
                {
                    // The as-cast gives null for the plain StreamContainer built by the stream
                    // overloads.
                    var cadFormat = ImageLoaderRegistry.DetectCadFormat(stream as FileStreamContainer);
                    if (cadFormat.HasValue)
                        throw new FormatErrorFactory().CreateFormatError(cadFormat.Value);
                    throw new SelneNo.CoreExceptions.ImageLoadException(StringDecoder.DecodeString(312937812));
                }

                // The image keeps its options and container, which SaveWithContainer later writes
                // back to, and linked font files are applied last.
                var image = loader.Load(stream, options);
                image.loadOptions = options;
                image.SetDataStreamContainer(stream);
                ImageBase2.ApplyLinkedFiles(image, options);
                return image;
            }
        }
        catch (Exception ex)
        {
            // Any failure, including the not-found errors above, releases the container from the
            // cache and is rethrown as ImageLoadException carrying the inner message.
            ImageStreamCache.GetInstance().ReleaseContainer(stream);
            throw new SelneNo.CoreExceptions.ImageLoadException(string.Format(StringDecoder.DecodeString(312937790), ex.Message), ex);
        }
    }

    private void SaveToOriginal(Stream originalStream)
    {
        // Same bridge call as Save, with a different key and the original stream as the second
        // argument.
        BridgeInvoker invoker = Resources.CreateInvoker();
        System.IO.Stream stream = Resources.OpenResource();
        string methodKey = "!]Dkm1,CV1";
        object[] arguments = new object[] { this, originalStream };
        invoker.Invoke(stream, methodKey, arguments);
    }
}
