using SelneNo;

/// <summary>
///  Represents segment (part of image) based on <see cref="T:SelneNo.RasterImage" />
/// </summary>
internal sealed class CachedRasterImage : RasterImage
{
    /// <summary>
    /// The width and height are kept here rather than taken from the source image, so the segment
    /// reports its own size.
    /// </summary>
    int width, height;
    IRasterImageData pixelLoader;
    /// <summary>
    /// Initializes a new instance of the <see cref="CachedRasterImage" />  class.
    /// </summary>
    /// <param name="image">The image.</param>
    /// <param name="width">The width.</param>
    /// <param name="height">The height.</param>
    internal CachedRasterImage(RasterImage image, int width, int height)
    {
        // The size is stored before initialization so that InitializeFrom already sees the
        // segment's dimensions.
        this.width = width;
        this.height = height;

        // InitializeFrom receives both this segment and the source image, so any state copied from
        // the source is set during construction.
        InitializeFrom(image);
    }

    /// <param name="image">The image.</param>
    private void InitializeFrom(RasterImage image)
    {
        // The work is delegated to a shared engine, with this segment and the source image passed
        // as arguments.
        ScriptResourceLoader.GetSharedEngine().nzs(ScriptResourceLoader.GetResourceStream(), "Peb/R`5T`q", new object[] { this, image }); }

    /// <summary>
    /// Gets the width of the image.
    /// </summary>
    public override int Width 
    { 
      get
      {
        return this.width;
      }
    }
    /// <summary>
    /// Gets the height of the image.
    /// </summary>
    public override int Height 
    { 
      get
      {
        return this.height;
      }
    }

    /// <summary>
    /// Gets a pixel data format of this image.
    /// </summary>
    public override int BitsPerPixel 
    { 
      get
      {
        // The segment always reports 32 bits per pixel, whatever the source image's format,
        // matching the ARGB32 pixels handed to the pixel loader.
        return 32;
      }
    }

    /// <summary>
    /// Gets a value indicating whether this instance caches data.
    /// </summary>
    public override bool IsCached 
    { 
      get
      {
        // The segment always reports itself as cached, so callers never need to call CacheData,
        // which throws here.
        return true;
      }
    }

    /// <summary>
    /// Dithers image to specific pixel data format.
    /// </summary>
    /// <param name="ditheringMethod">The dithering algorithm.</param>
    /// <param name="bitsPerPixel">The target pixel data format.</param>
    /// <param name="colorPalette">The palette.</param>
    public override void Dither(DitheringMethod ditheringMethod, int bitsPerPixel, IColorPalette colorPalette)
    {
        // Dithering, caching, rotation, flipping and cropping all throw on this segment, so
        // callers must do such work on the source image.
        throw new System.NotImplementedException();
    }

    /// <summary>
    /// Caches all image data in memory.
    /// </summary>
    public override void CacheData()
    {
        throw new System.NotImplementedException();
    }

    /// <summary>
    /// Rotates, flips, or rotates and flips the image.
    /// </summary>
    /// <param name="rotateFlipType">Type of rotation and flip.</param>
    public override void RotateFlip(RotateFlipType rotateFlipType)
    {
        throw new System.NotImplementedException();
    }

    /// <summary>
    /// Rotates the image by specified angle in degrees
    /// </summary>
    /// <param name="angle">Rotation angle in degrees. Positive values rotate clockwise.</param><param name="resizeProportionally">Indicates if image boundaries should be saved when rotating or cropped</param>
    /// <param name="backgroundColor">Color used for background filling. </param>
    public override void Rotate(float angle, bool resizeProportionally, Color backgroundColor)
    {
        throw new System.NotImplementedException();
    }

    /// <summary>
    /// Rotates the image by specified angle in degrees
    /// </summary>
    /// <param name="angle">Rotation angle in degrees. Positive values rotate clockwise.</param>
    public override void Rotate(float angle)
    {
        throw new System.NotImplementedException();
    }

    /// <summary>
    /// Crops an image to the specified rectangle. </summary>
    /// <param name="rectangle">The rectangle to crop the image.</param>
    public sealed override void Crop(Rectangle rectangle)
    {
        throw new System.NotImplementedException();
    }

    /// <summary>
    /// Crops the image according to the specified coordinates
    /// </summary>
    /// <param name="x1">Left coordinate of the cropping area</param><param name="y1">Top coordinate of the cropping area</param><param name="x2">Right coordinate of the cropping area</param><param name="y2">Bottom coordinate of the cropping area</param>
    public override void Crop(int x1, int y1, int x2, int y2)
    {
        throw new System.NotImplementedException();
    }

    /// <summary>
    /// See <see cref="SaveData" />  method.
    /// </summary>
    /// <param name="stream">The stream.</param>
    protected override void SaveData(System.IO.Stream stream)
    {
        // The segment cannot be saved to a stream; its pixels are written only through
        // SavePixelRegion.
        throw new System.NotImplementedException("Image is not bound to real image");
    }

    /// <summary>
    /// Saves the pixels of the given region through the pixel loader.
    /// </summary>
    /// <param name="rectangle">The region.</param>
    /// <param name="pixels">The pixels.</param>
    private protected override void SavePixelRegion(Rectangle rectangle, int[] pixels)
    {
        // Pixels go to the pixel loader in ARGB32 form, matching the 32 bits per pixel reported
        // above.
        this.pixelLoader.SaveArgb32Pixels(rectangle, pixels);
    }

    /// <summary>
    /// Updates the image dimensions.
    /// </summary>
    /// <param name="width">The width.</param>
    /// <param name="height">The height.</param>
    protected override void UpdateDimensions(int width, int height)
    {
        // The stored size is replaced first, so Width and Height report the new values before the
        // follow-up call runs.
        this.width = width;
        this.height = height;
        this.docc(NullStubs.NullText());
    }

    /// <summary>
    /// Called when palette has been changed.
    /// </summary>
    /// <param name="oldPalette">The old palette.</param>
    /// <param name="newPalette">The new palette.</param>
    protected override void OnPaletteChanged(IColorPalette oldPalette, IColorPalette newPalette)
    {
        // The pixel loader gets the new palette before the base class raises the change, so it
        // already matches when observers react.
        this.pixelLoader.abrt(newPalette);
        base.OnPaletteChanged(oldPalette, newPalette);
    }

    /// <param name="bitsPerPixel">The bits per pixel.</param>
    internal override void NotifyIndexChanged(int bitsPerPixel)
    {
        // Index and value change notifications are handed to the shared engine together with this
        // segment.
        ScriptResourceLoader.GetSharedEngine().nzs(ScriptResourceLoader.GetResourceStream(), "l+k0R`5Ta'", new object[] { this, bitsPerPixel }); }

    /// <param name="pixels">The pixels.</param>
    internal override void NotifyValueChanged(object pixels)
    {
        ScriptResourceLoader.GetSharedEngine().nzs(ScriptResourceLoader.GetResourceStream(), "gq^eE`5Ta-", new object[] { this, pixels }); }

    /// <param name="loadOptions">The load options.</param>
    /// <returns>Returns the System.Boolean.</returns>
    internal override bool CanReuseFor(NeverEqualComparer loadOptions)
    {
        // The engine's result is cast to bool, so it must always return a boolean value.
        return (bool)ScriptResourceLoader.GetSharedEngine().nsu(ScriptResourceLoader.GetResourceStream(), "6,:@T`5Ta,", new object[] { this, loadOptions }); }

    /// <param name="copySrc">The copy source.</param>
    private void CopyFrom(Image copySrc)
    {
        ScriptResourceLoader.GetSharedEngine().nzs(ScriptResourceLoader.GetResourceStream(), "3P`ML`5Ta+", new object[] { this, copySrc }); }
}
