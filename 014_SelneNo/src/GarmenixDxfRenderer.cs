/*
 * Renders a page into a ConfigBundle by walking it as a visitor and passing each callback on to a
 * GarmenixCanvasRenderer that shares that bundle. Render starts the walk and then writes the
 * bundle's content to the given writer, so everything the converter produced during the visit
 * reaches the output in one step. Transforms are pushed on entering a canvas, glyph run or path
 * and popped on leaving it, so each push has its matching pop.
 */
using System;
using System.Drawing;
using System.IO;
using SelneNo;

internal sealed class GarmenixDxfRenderer : RenderVisitor
{
    private readonly Aspose.Rendering.GarmenixPage page;
    private readonly ConfigBundle documentWriter;
    private readonly GarmenixCanvasRenderer elementConverter;

    /// <summary>
    /// Both arguments are required: a null page or an empty font resource address throws before any
    /// state is created.
    /// </summary>
    public GarmenixDxfRenderer(Aspose.Rendering.GarmenixPage page, string fontResourceAddress)
    {
        if (page == null)
            throw new ArgumentNullException(StringTable.GetString(1522696607));

        if (string.IsNullOrEmpty(fontResourceAddress))
            throw new ArgumentException(StringTable.GetString(1522696576));

        this.page = page;
        // The converter gets the same bundle that Render writes out, which is how drawing calls
        // reach the output.
        this.documentWriter = new ConfigBundle();
        this.elementConverter = new GarmenixCanvasRenderer(this.documentWriter, fontResourceAddress);
    }

    /// <summary>
    /// Renders the page and writes the result to the output.
    /// </summary>
    /// <param name="image">Page image.</param>
    /// <param name="outputTextWriter">Output writer.</param>
    public void Render(SelneNo.Image image, StreamWriter outputTextWriter)
    {
        // Visiting the page fires the overrides below, and the bundle has to be complete before
        // WriteTo runs.
        this.page.Visit(this);

        this.RenderImage(image);
        this.documentWriter.WriteTo(outputTextWriter);
    }

    public override void BeginPage(Aspose.Rendering.GarmenixPage page)
    {
        this.elementConverter.SetCanvasSize(page.dpte());
    }

    public override void BeginCanvas(Aspose.Rendering.GarmenixCanvas canvas)
    {
        this.elementConverter.PushTransform(canvas);
        this.elementConverter.ApplyCanvasClip(canvas, this);
    }

    public override void EndCanvas(Aspose.Rendering.GarmenixCanvas canvas)
    {
        this.elementConverter.PopTransform(canvas);
        this.elementConverter.EndCanvasClip(canvas);
    }

    public override void DrawGlyphs(Aspose.Rendering.GarmenixGlyphs glyphs)
    {
        this.elementConverter.PushTransform(glyphs);
        this.elementConverter.DrawGlyphs(glyphs);
        this.elementConverter.PopTransform(glyphs);
    }

    /// <summary>
    /// The converter's EndPath runs when the path is entered. Its BeginPath, stroke and fill run
    /// only in the visitor's EndPath, after the path's figures and segments have been visited.
    /// </summary>
    public override void BeginPath(Aspose.Rendering.GarmenixPath pathData)
    {
        this.elementConverter.PushTransform(pathData);
        this.elementConverter.EndPath();
    }

    public override void EndPath(Aspose.Rendering.GarmenixPath pathData)
    {
        this.elementConverter.BeginPath(pathData);
        this.elementConverter.StrokePath(pathData);
        this.elementConverter.FillPath(pathData);
        this.elementConverter.PopTransform(pathData);
    }

    /// <summary>
    /// Each figure resets the converter's path state on entry and is passed over as a whole on
    /// exit.
    /// </summary>
    public override void BeginFigure(Aspose.Rendering.GarmenixPathFigure pathFigure)
    {
        this.elementConverter.ResetPathState();
    }

    public override void EndFigure(Aspose.Rendering.GarmenixPathFigure pathFigure)
    {
        this.elementConverter.BeginFigure(pathFigure);
    }

    public override void DrawSegment(Aspose.Rendering.GarmenixPolyLineSegment polyLineSegment)
    {
        this.elementConverter.DrawPoints(polyLineSegment.dput());
    }

    public override void DrawItem(BezierNode bezier)
    {
        this.elementConverter.DrawPathData(bezier.GetCurve());
    }

    public override void DrawShape(RasterImageNode image)
    {
        // The image extent is rounded before the image is drawn at its origin.
        System.Drawing.SizeF rsize = SizeRounding.RoundSize(image.GetExtent());
        this.elementConverter.DrawImage(image.GetOrigin(), rsize, image.GetSource());
    }

    public override void EndPage(Aspose.Rendering.GarmenixPage page)
    {
        this.elementConverter.BeginGroup();
    }

    private void RenderImage(SelneNo.Image image)
    {
    }
}
