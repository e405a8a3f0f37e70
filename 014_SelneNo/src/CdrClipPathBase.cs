using SelneNo.FileFormats.Cdr.Objects;
using Aspose.Rendering;

/// <summary>
/// The CDR graphic object base class that draws through a clip path.
/// </summary>
/// <seealso cref="CdrTreeRenderer" />
internal abstract class CdrClipPathBase : CdrTreeRenderer
{
    /// <summary>
    /// The shape path.
    /// </summary>
    private GarmenixPath clipPath;

    /// <summary>
    /// Initializes a new instance of the <see cref="CdrClipPathBase"/> class.
    /// </summary>
    protected CdrClipPathBase()
    {
    }

    /// <summary>
    /// Creates the shape draw path.
    /// </summary>
    /// <param name="cdrObject">The CDR object.</param>
    /// <param name="rasterizer">The CDR rasterizer.</param>
    /// <returns>The shape path.</returns>
    protected abstract GarmenixPath CreateClipPath(CdrObject cdrObject, CdrRasterizer rasterizer);

    /// <summary>
    /// Caches the shape draw path.
    /// </summary>
    /// <param name="cdrObject">The CDR object.</param>
    /// <param name="rasterizer">The CDR rasterizer.</param>
    internal void BuildClipPath(CdrObject cdrObject, CdrRasterizer rasterizer)
    {
        // The path must be built before BeginObject or UpdateBounds runs; until then both of them
        // do nothing.
        this.clipPath = this.CreateClipPath(cdrObject, rasterizer);
    }

    /// <summary>
    /// Draws the cached path and its power clip.
    /// </summary>
    /// <param name="rasterizer">The CDR rasterizer.</param>
    /// <param name="cdrObject">The CDR object.</param>
    internal override void BeginObject(CdrRasterizer rasterizer, CdrObject cdrObject)
    {
        if (this.clipPath == null)
        {
            return;
        }

        rasterizer.GetOptions()
            .dgea(this.clipPath);
        // The cast assumes the object is a CdrGraphicObject.
        this.DrawPowerClip((CdrGraphicObject)cdrObject, rasterizer);
    }

    /// <summary>
    /// Calculates bounds.
    /// </summary>
    /// <param name="graphicObject">The CDR graphic object.</param>
    /// <param name="rasterizer">The CDR rasterizer.</param>
    internal override void UpdateBounds(CdrGraphicObject graphicObject, CdrRasterizer rasterizer)
    {
        if (this.clipPath == null)
        {
            return;
        }

        graphicObject.BoundsInPixels = CdrPathBuilder.ayju(this.clipPath);
    }

    /// <summary>
    /// Draws the clip.
    /// </summary>
    /// <param name="graphicObject">The CDR graphic object.</param>
    /// <param name="rasterizer">The CDR rasterizer.</param>
    private void DrawPowerClip(CdrGraphicObject graphicObject, CdrRasterizer rasterizer)
    {
        GarmenixPath path = this.clipPath;

        // A ClipId of 0 means there is no power clip. An id that is not in the power-clip table is
        // ignored.
        if (graphicObject.ClipId != 0 && rasterizer.GetPowerClips()
                .ContainsKey(graphicObject.ClipId))
        {
            // The current transform is copied so it can be put back after the clip contents are
            // drawn.
            Transform2D transform = rasterizer.GetOptions()
                .dgdq()
                .Clone();

            // Documents with a Version of 2200 or more draw clip contents with an identity
            // transform, and the saved transform is restored at the end.
            if (rasterizer.GetDocument()
                    .Version >= 2200)
            {
                rasterizer.GetOptions()
                    .dgdr(new Transform2D());
            }

            rasterizer.GetOptions()
                .dgdv(null);
            rasterizer.GetOptions()
                .dgdu(path);

            CdrListObjects powerClip = rasterizer.GetPowerClips()[graphicObject.ClipId];

            if (powerClip != null)
            {
                foreach (CdrObject child in powerClip.Childs)
                {
                    // Each child's parent is rendered rather than the child itself, so a parent
                    // shared by several children is rendered once for each of them.
                    CdrObjectContainer parent = child.Parent;
                    CdrTreeRenderer renderer = CdrObjectFactory3.CreateHandler(parent);
                    var state = new liy();
                    state.cxzz(true);
                    renderer.RenderRecursive(rasterizer, parent, state);
                }
            }

            rasterizer.GetOptions()
                .dgdw();
            if (rasterizer.GetDocument()
                    .Version >= 2200)
            {
                rasterizer.GetOptions()
                    .dgdr(transform);
            }
        }
    }
}
