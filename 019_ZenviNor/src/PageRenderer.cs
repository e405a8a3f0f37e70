/*
 * Holds the image writer, stroke recorder, painter and style applier it is given, rejecting any
 * null one with ArgumentNullException before any field is assigned, and creates its own
 * DitheringPipeline.
 */
using System;

internal sealed class PageRenderer
{
    private readonly FloatPropertyWriter image;
    private readonly StrokeRecorder graphics;
    private readonly CadEntityPainter palette;
    private readonly ShapeStyleApplier drawService;
    private readonly DitheringPipeline pipeline;

    /// <summary>
    /// Initializes a new instance of the page renderer.
    /// </summary>
    /// <exception cref="ArgumentNullException">
    /// Argument errors
    /// </exception>
    public PageRenderer(FloatPropertyWriter image, StrokeRecorder graphics, CadEntityPainter palette, ShapeStyleApplier drawService)
    {
        if (image == null)
        {
            throw new ArgumentNullException(nameof(image));
        }
        if (graphics == null)
        {
            throw new ArgumentNullException(nameof(graphics));
        }
        if (palette == null)
        {
            throw new ArgumentNullException(nameof(palette));
        }
        if (drawService == null)
        {
            throw new ArgumentNullException(nameof(drawService));
        }
        this.image = image;
        this.graphics = graphics;
        this.palette = palette;
        this.drawService = drawService;
        // The pipeline is the only collaborator created here rather than passed in, so each
        // renderer owns a separate instance.
        this.pipeline = new DitheringPipeline();
    }

    public void Prepare()
    {
    }
}
