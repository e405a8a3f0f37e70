using Newtonsoft.Json;
using System;
using SelneNo;

/// <summary>
/// Represents the base class for in-memory images
/// </summary>
[JsonObject(MemberSerialization.OptIn)]
internal abstract class RasterDataImage<T0> : RasterImageLoaderBase, IRasterConverter, IImageLoader2, IPixelWriter, SelneNo.IRasterImageArgb32PixelLoader, SelneNo.IRasterImageRawDataLoader, IMemoryUsage, ICacheProvider<T0>
{
	/// <summary>
	/// Serialization is opt-in, so only these five fields are written to JSON.
	/// </summary>
	[JsonProperty]
	private PixelBuffer3<T0> dataContainer = default(PixelBuffer3<T0>);
    [JsonProperty]
	private int width;
    [JsonProperty]
	private int height;
    [JsonProperty]
	private BufferPool2 memoryManager;
    [JsonProperty]
	private int bitsPerPixel;

	/// <summary>
    /// Saves the Argb32 pixels data to user provided buffer.
    /// The pixels data is located in the area of the defined <paramref name="rectangle"/> value.
    /// </summary>
    /// <param name="rectangle">The rectangle area to save the pixels from.</param>
    /// <param name="pixels">Pixels buffer.</param>
	public abstract void SaveArgb32Pixels(Rectangle rectangle, int[] pixels);

    public abstract IImageLoader2 Convert(RasterImage image);

    internal RasterDataImage(int width, int height, BufferPool2 memoryManager, int bitsPerPixel)
    {
        this.width = width;
        this.height = height;
        this.bitsPerPixel = bitsPerPixel;
        // CreateDataContainer runs before derived constructor bodies and before the memoryManager
        // field is set. Overrides must use the passed memoryManager.
        this.dataContainer = this.CreateDataContainer(width, height, memoryManager);
        this.memoryManager = memoryManager;
    }
    internal RasterDataImage(int width, int height, BufferPool2 memoryManager, int bitsPerPixel, int[] indexOfPixels)
    {
        this.width = width;
        this.height = height;
        this.bitsPerPixel = bitsPerPixel;
        // Meaningful only when Int32Raster is a PixelBuffer3<T0>. Otherwise the as cast leaves
        // dataContainer null.
        this.dataContainer = (object)new Int32Raster(width, height, memoryManager, indexOfPixels) as PixelBuffer3<T0>;
        this.memoryManager = memoryManager;
    }

    /// <summary>
    /// Gets the bits per pixel of the image data.
    /// </summary>
    public int GetBitsPerPixel() => this.bitsPerPixel;

	/// <summary>
	/// Gets a value indicating whether raw data is available.
	/// </summary>
	/// <value>
	///   <c>true</c> if raw data is available; otherwise, <c>false</c>.
	/// </value>
	public override bool IsRawDataAvailable
	{             
        get
        {
            // True only when the container reports empty, keeps the default fill color and uses
            // 4-byte pixels.
            if (!this.dataContainer.IsEmpty())
            {
                return false;
            }
            if (!this.dataContainer.IsFillColorDefault())
            {
                return false;
            }
            return this.dataContainer.PixelSize == 4;
        }
	}

	/// <summary>
    /// Gets raw data access settings.
    /// </summary>
	[JsonIgnore]
	public override RawDataSettings RawDataSettings
	{
		get
		{
            // Only 4-byte pixels are described. Anything else throws.
            if (this.dataContainer.PixelSize != 4)
            {
                // Not supported
                throw new NotImplementedException();
            }

            // LineSize is four bytes per pixel, so a width of 100 gives 400 bytes.
            var settings = new RawDataSettings
            {
                PixelDataFormat = PixelDataFormat.Rgb32Bpp,
                LineSize =  this.dataContainer.GetWidth() * 4
            };
			return settings;
		}
	}

    internal PixelBuffer3<T0> GetDataContainer() => this.dataContainer;

	public void AttachObserver(PixelLoaderBase3 colorPalette) => this.dataContainer.ApplyPalette(colorPalette);

	/// <summary>
	/// Loads raw data for the defined rectangle using the specified raw data loader.
	/// </summary>
	/// <param name="rectangle">The area to load raw data for.</param>
	/// <param name="rawDataSettings">The user raw data buffer settings.</param>
	/// <param name="rawDataLoader">Raw data loader to use instead of the default data loader.</param>
	public override void LoadRawData(Rectangle rectangle, RawDataSettings rawDataSettings, IPartialRawDataLoader rawDataLoader) => this.ParentImage.GetDefaultRawData(rectangle, rawDataLoader, rawDataSettings);

    /// <summary>
    /// Loads partial image data to 'out' parameter. Image data area is specified by area calue.
    /// </summary>
    /// <param name="rectangle">The rectangle area to load the pixels from.</param>
    /// <param name="pixelLoader">The partial pixel loader.</param>
    public override void LoadPartialArgb32Pixels(Rectangle rectangle, IPartialArgb32PixelLoader pixelLoader) => Resources.dje_zXXHNNR89AMAT662UWJHPA4PLYG2P5H9F9HG37299C9S25HGJ4FXS86942FCA_ejd().cxwg(Resources.OpenResource(), "m5?dY1,CVS", new object[]{this, rectangle, pixelLoader}, null, new Type[]{typeof(T0)}, null);
	
	public PixelBuffer3<T0> GetLookup() => this.dataContainer;

	protected override void ReleaseManagedResources()
	{
		// The container is disposed before the base release. Afterwards GetDataContainer and
		// GetLookup still return it.
		this.dataContainer.Dispose();
		base.ReleaseManagedResources();
	}

    protected abstract ChunkedRasterLoader<T0> CreateCache(bool lastInstance, PixelBuffer3<T0> oldDataContainer);

    /// <summary>
    /// Called from the first constructor, before the memoryManager field is set.
    /// </summary>
    protected abstract PixelBuffer3<T0> CreateDataContainer(int width, int height, BufferPool2 memoryManager);
}
