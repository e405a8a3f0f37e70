using SelneNo;
using SelneNo.FileFormats.Psd;
using SelneNo.Sources;

internal abstract class PsdImageLoaderBase : IImageLoader3, IPageProvider
{
    private readonly PsdImageFormat format;
    private readonly IPsdReader reader;

    /// <summary>
    /// Decodes the required mode.
    /// </summary>
    /// <param name="colorPalette">The color palette instance.</param>
    protected abstract IIntBlockWriter CreateBlockWriter(IColorPalette colorPalette);


    /// <summary>	
    /// Initializes a new instance of the <see cref="PsdImageLoaderBase"/> class.	
    /// </summary>	
    /// <param name="imageMode">The image mode.</param>	
    /// <param name="channelsCount">The channels count.</param>	
    /// <param name="sourceCodec">The source codec.</param>
    protected PsdImageLoaderBase(ColorModes imageMode, int channelsCount, IPsdReader sourceCodec) {
        // The compression is taken from the codec once, here, so every page returned shares this
        // single format instance.
        format = new PsdImageFormat(imageMode, sourceCodec.GetCompression(), channelsCount);
        reader = sourceCodec;
    }

    /// <summary>	
    /// Gets the image format.	
    /// </summary>	
    /// <value>The image format.</value>	
    public PsdImageFormat CreatePage()
    {
        return format;
    }

    /// <summary>	
    /// Loads the image data.	
    /// </summary>	
    /// <param name="container">Stream container.</param>	
    /// <param name="startPosition">Start position in the stream.</param>	
    /// <param name="header">The file header.</param>	
    /// <param name="colorPalette">Color palette.</param>	
    /// <param name="pixelDataSource">The pixel data source.</param>	
    /// <param name="alphaDataSource">The alpha data source.</param>	
    /// <param name="loadOptions">The loading options.</param>	
    /// <returns>	
    /// Loaded image.	
    /// </returns>	
    public Image2 Load(StreamContainer container, long startPosition, PsdHeader header, IColorPalette colorPalette,
        StreamSource pixelDataSource, StreamSource alphaDataSource, LoadOptions loadOptions) {
        // A new block writer is built from the palette on every load, and the image is rewound
        // before it is returned regardless of where reading stopped.
        Image2 image = reader.ReadLayers(
            container,
            startPosition,
            header,
            CreateBlockWriter(colorPalette),
            pixelDataSource,
            alphaDataSource,
            loadOptions);
        image.Rewind();
        return image;
    }
}
