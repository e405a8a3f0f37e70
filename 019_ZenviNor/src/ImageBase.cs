using System;
using System.IO;
using ZenviNor.ImageOptions;
using ZenviNor.Sources;
using XmpPacketWrapper = ZenviNor.XmpPacketWrapper;

/// <summary>
/// Base class for all Image classes for this format. Implements all basic stuff for image manipulating.
/// </summary>
internal abstract class ImageBase : ZenviNor.DisposableObject
{
    private bool _flag;

    /// <summary>
    /// List of colors
    /// </summary>
    private ZenviNor.IColorPalette _palette;

    /// <summary>
    /// Source
    /// </summary>
    private ZenviNor.Source _source;

    /// <summary>
    /// Image resolution
    /// </summary>
    private ZenviNor.ResolutionSetting _resolutionSetting;

    private RenderSettings2 _loader;

    /// <summary>
    /// The page number
    /// </summary>
    private int _pageIndex;

    /// <summary>
    /// The multipage options
    /// </summary>
    private ZenviNor.ImageOptions.MultiPageOptions multiPageOptions;

    /// <summary>
    /// The XMP packet wrapper
    /// </summary>
    protected ZenviNor.XmpPacketWrapper XmpPacketWrapper;

    private bool _isStale;

    private bool _isCached;

    private ElementHandler2 _formatInfo;

    /// <summary>
    /// Initializes a new instance of the <see cref="ImageBase" /> class.
    /// </summary>
    /// <param name="original">The original image.</param>
    /// <exception cref="ArgumentNullException">original</exception>
    protected ImageBase(ImageBase original)
    {
        // Copies palette, flag and resolution only; source, loader, page index and cache state
        // stay at their defaults.
        if (original is null)
        {
            throw new ArgumentNullException("original");
        }

        _flag = original._flag;
        _palette = original._palette;
        // Resolution is taken through the virtual getter, so an override on the original decides
        // the copied value.
        _resolutionSetting = original.GetResolutionSetting();
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="ImageBase" /> class.
    /// </summary>
    /// <param name="image">The image.</param>
    /// <exception cref="ArgumentNullException">image</exception>
    protected ImageBase(CadRasterImage2 image)
    {
        // Only the palette is taken from the raster image; every other field keeps its default.
        if (image is null)
        {
            throw new ArgumentNullException(nameof(image));
        }

        _palette = image.GetPalette();
    }

    /// <inheritdoc/>
    public virtual XmpPacketWrapper GetXmpPacket()
    {
        // No XMP packet by default; the setter ignores its value unless overridden.
        return null;
    }

    /// <inheritdoc/>
    public virtual void SetXmpPacket(ZenviNor.XmpPacketWrapper value)
    {
    }

    /// <summary>
    /// Retrieves source of the image instance
    /// </summary>
    public ZenviNor.Source GetSource()
    {
        return this._source;
    }

    /// <summary>
    /// Sets source of the image instance
    /// </summary>
    public void SetSource(ZenviNor.Source value)
    {
        // Replacing the source releases the old stream's cache reference first, so one instance
        // never holds two references.
        ZenviNor.Sources.StreamSource streamSource;

        // disposing old source if this is StreamSource
        ReleaseSource(this._source);

        // Assigning the same source again still works: the old reference is released, then a new
        // one is taken below.
        this._source = value;
        streamSource = this._source as ZenviNor.Sources.StreamSource;

        if (streamSource != null)
        {
            SharedStream sourceStream;

            // A stream that is already shared gains a reference; a raw stream is loaded into the
            // image cache and replaced by the shared wrapper.
            if (SharedStream.TryUnwrap(streamSource.Stream, out sourceStream))
            {
                sourceStream.AddRef();
            } else
            {
                sourceStream = ImageCache.GetInstance().Load(streamSource.Stream);
            }

            // The source ends up holding the shared wrapper, which ReleaseSource later expects to
            // find.
            streamSource.Stream = sourceStream;
        }
    }

    /// <summary>
    /// Retrieves color palette of the image instance
    /// </summary>
    public virtual ZenviNor.IColorPalette GetColorPalette()
    {
        return this._palette;
    }

    /// <summary>
    /// Sets color palette of the image instance
    /// </summary>
    public virtual void SetColorPalette(ZenviNor.IColorPalette value)
    {
        this._palette = value;
    }

    /// <summary>
    /// Gets image resolution settings for this instance
    /// </summary>
    public virtual ZenviNor.ResolutionSetting GetResolutionSetting()
    {
        return this._resolutionSetting;
    }

    /// <summary>
    /// Sets image resolution settings for this instance
    /// </summary>
    public virtual void SetResolutionSetting(ZenviNor.ResolutionSetting value)
    {
        this._resolutionSetting = value;
    }

    internal bool GetIsStale()
    {
        return this._isStale;
    }

    internal void SetIsStale(bool value)
    {
        this._isStale = value;
    }

    public RenderSettings2 GetLoader()
    {
        return this._loader;
    }

    public void SetLoader(RenderSettings2 value)
    {
        this._loader = value;
    }

    /// <summary>
    /// Gets the index of the page.
    /// </summary>
    public int GetPageIndex()
    {
        return this._pageIndex;
    }

    /// <summary>
    /// Sets the index of the page.
    /// </summary>
    public void SetPageIndex(int value)
    {
        this._pageIndex = value;
    }

    /// <summary>
    /// Gets multipage options.
    /// </summary>
    public ZenviNor.ImageOptions.MultiPageOptions GetMultiPageOptions()
    {
        return this.multiPageOptions;
    }

    /// <summary>
    /// Sets multipage options.
    /// </summary>
    public void SetMultiPageOptions(ZenviNor.ImageOptions.MultiPageOptions value)
    {
        this.multiPageOptions = value;
    }

    public bool GetIsCached()
    {
        return this._isCached;
    }

    public void SetIsCached(bool value)
    {
        this._isCached = value;
    }

    public ElementHandler2 GetFormatInfo()
    {
        return this._formatInfo;
    }

    public void SetFormatInfo(ElementHandler2 value)
    {
        this._formatInfo = value;
    }

    /// <summary>
    /// Determines whether the type name of this image starts with the given format name.
    /// </summary>
    /// <param name="id">The identifier.</param>
    /// <returns>
    ///   <c>true</c> if the type name starts with the format name; otherwise, <c>false</c>.
    /// </returns>
    internal bool HasTypeNamePrefix(ImageFormat5 id)
    {
        // Ordinal prefix match on the runtime type name, so the result depends on the concrete
        // subclass name.
        return this.GetType().Name.ToString().StartsWith(id.ToString(), StringComparison.Ordinal);
    }

    /// <summary>Releases managed resources when this instance is disposed.</summary>
    protected override void ReleaseManagedResources()
    {
        // The source reference is released before base disposal.
        this.ReleaseSource(this.GetSource());
        base.ReleaseManagedResources();
    }

    private void ReleaseSource(ZenviNor.Source value)
    {
        ZenviNor.Sources.StreamSource streamSource = value as ZenviNor.Sources.StreamSource;
        // Non-stream sources and null hold no cache reference, so there is nothing to release.
        if (streamSource is null)
        {
            //The source is not stream source
            return;
        }

        try
        {
            SharedStream buffStream = streamSource.Stream as SharedStream;
            // A wrapper whose inner stream is already null is skipped and not released again.
            if (buffStream != null && buffStream.GetInnerStream() != null)
            {
                ImageCache.GetInstance().Release(buffStream);
            }
        }
        catch (System.ObjectDisposedException)
        {
        }
    }

    /// <summary>
    /// Create copy of current image.
    /// </summary>
    /// <returns>
    /// Copy of current instance.
    /// </returns>
    public virtual ImageBase Clone()
    {
        // Shallow copy: the clone shares the source, palette and loader, and no extra cache
        // reference is added for the shared source stream.
        return this.MemberwiseClone() as ImageBase;
    }
}
