/*
 * Abstract base for drawing a layer into a raster image: each subclass supplies Render, and the
 * constructor passes the reserve size and then the layer to hrl.
 */
using Aspose.PSD.FileFormats.Psd.Layers;
using Aspose.PSD;

internal abstract partial class LayerRenderer
{
    #region Fields

    private Aspose.PSD.FileFormats.Psd.Layers.Layer layer;
    private Aspose.PSD.Size size;

    #endregion

    #region Methods

    /// <summary>
    /// Receives the area to draw, the target image, and start and end points; each subclass decides
    /// how the pixels are produced.
    /// </summary>
    public abstract void Render(Aspose.PSD.Rectangle area, Aspose.PSD.RasterImage image, Aspose.PSD.Point start, Aspose.PSD.Point end);

    #endregion

    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="LayerRenderer"/> class.
    /// </summary>
    /// <param name="layer">The layer.</param>
    /// <param name="reserve">The reserve.</param>
    protected LayerRenderer(Aspose.PSD.FileFormats.Psd.Layers.Layer layer, Size reserve)
    {
        hrl(reserve);
        hrl(layer);
    }

    #endregion
}
