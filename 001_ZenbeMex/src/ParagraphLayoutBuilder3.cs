/*
 * Lays out the paragraphs found among the children of a text frame, making one shape group for
 * each drawable that ShadingCollector returns for a paragraph. BuildLines starts three parallel
 * lists. For each non-empty paragraph, the layout engine splits every drawable into lines. Each
 * line is shifted to its baseline, turned into path objects and scaled, then added to the group
 * while its bounds are unioned. Entry i of the paragraph, rectangle and alignment lists belongs to
 * the same drawable, and the getters return null until BuildLines has run.
 */
using ZenbeMex;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

internal sealed class ParagraphLayoutBuilder3
{
    private System.Collections.Generic.List<Drawable> paragraphs;
    private System.Collections.Generic.List<RectangleF> rectangles;
    private System.Collections.Generic.List<ParagraphAlignment> alignments;

    private readonly ZenbeMex.Shading shading;
    private readonly TextFrameShape frame;
    private readonly IFontFactory fontFactory;
    private readonly ILogSink logSink;

    internal ParagraphLayoutBuilder3 ( TextFrameShape frame, ZenbeMex.Shading shading, IFontFactory fontFactory, ILogSink logSink )
    {
        this.frame = frame;
        this.shading = shading;
        this.fontFactory = fontFactory;
        this.logSink = logSink;
    }

    internal void BuildLines ( int[] paragraphIndexes )
    {
        // Fresh lists are made on every call, so a second BuildLines replaces the earlier results
        // instead of appending to them.
        this.SetParagraphs ( new List<Drawable> () );
        this.SetRectangles ( new List<RectangleF> () );
        this.SetAlignments ( new List<ParagraphAlignment> () );

        foreach (Node node in this.frame.dqgz ().GetChildNodes ( NodeType.Any, false ))
        {
            if (node.NodeType == NodeType.Paragraph)
            {
                this.AddParagraph ( (Paragraph)node, paragraphIndexes );
            }
        }
    }

    private void AddParagraph ( Paragraph para, int[] paragraphIndexes )
    {
        // A paragraph with no child nodes adds no entry to any of the three lists.
        if (!para.HasChildNodes)
        {
            return;
        }

        List<Drawable> paragraphRuns = ShadingCollector.CollectShadings ( para, shading, paragraphIndexes );

        // One converter, one bounds calculator and one layout engine serve all drawables of this
        // paragraph.
        ScalingVisitor runConverter = new ScalingVisitor ();
        BoundsCalculator runRenderer = new BoundsCalculator ();
        dlo textLayoutEngine = new dlo ();
        for (int runIndex = 0; runIndex < paragraphRuns.Count; runIndex++)
        {
            var group = new ShapeGroup ( null );

            List<ShapeNode2> lines = textLayoutEngine.ckva ( paragraphRuns[runIndex] );

            // The first line's bounds replace Empty instead of joining it, so the origin is not
            // drawn into the bounds.
            var paragraphRect = RectangleF.Empty;
            foreach (ShapeNode2 line in lines)
            {
                paragraphRect = AddLine ( group, paragraphRect, line, runConverter, runRenderer );
            }

            GetParagraphs ().Add ( group );
            GetRectangles ().Add ( paragraphRect );
            // Every drawable of a paragraph gets that paragraph's alignment, which keeps the three
            // lists the same length.
            GetAlignments ().Add ( para.fhfa ().emkn () );
        }
    }

    private RectangleF AddLine ( ShapeGroup rgoup, RectangleF paragraphRect, ShapeNode2 line, ScalingVisitor runConverter,
        BoundsCalculator runRenderer )
    {
        float shift = GetBaselineShift ( line ); // baseline alignment
        // Keeps the line's x from ebpy and sets its y to the baseline shift before the paths are
        // built, so the objects come out shifted.
        line.ebpl ( new PointF ( line.ebpy (), shift ) );

        var objects = TextPathBuilder.BuildFromShape ( line, fontFactory, logSink, false );
        foreach (var obj in objects)
        {
            runConverter.ScaleByRatio ( obj, (ContextOptions2)1, (ContextOptions2)12700 );
        }

        rgoup.ahst ( objects );

        var rect = runRenderer.dtwu ( objects );
        // Takes the shift back out of the bounds; for example, bounds at Y 10 with a shift of 3
        // are recorded at Y 7.
        rect = new RectangleF ( rect.X, rect.Y - shift, rect.Width, rect.Height );
        paragraphRect = paragraphRect == RectangleF.Empty ? rect : RectangleF.Union ( paragraphRect, rect );

        return paragraphRect;
    }

    /// <summary>
    /// The shift is a weighted difference of two values returned by ebpm().cfvs, one for the adcd
    /// and one for the adce of ebpm().cfvr().
    /// </summary>
    static float GetBaselineShift ( ShapeNode2 line ) => line.ebpm ()
        .cfvs ( line.ebpm ().cfvr ().adcd () ) * 0.34897205f - line.ebpm ().cfvs ( line.ebpm ()
                  .cfvr ().adce () ) * 0.65132874f;

    internal System.Collections.Generic.List<Drawable> GetParagraphs () => this.paragraphs;

    private void SetParagraphs ( System.Collections.Generic.List<Drawable> value ) => this.paragraphs = value;

    internal System.Collections.Generic.List<RectangleF> GetRectangles () => this.rectangles;

    private void SetRectangles ( System.Collections.Generic.List<RectangleF> value ) => this.rectangles = value;

    internal System.Collections.Generic.List<ParagraphAlignment> GetAlignments () => this.alignments;

    private void SetAlignments ( System.Collections.Generic.List<ParagraphAlignment> value ) => this.alignments = value;
}
