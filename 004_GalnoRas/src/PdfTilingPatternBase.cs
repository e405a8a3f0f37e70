/*
 * Base for PDF tiling patterns whose cell size comes from PatternWidth and PatternHeight in
 * subclasses. It writes the pattern dictionary, its resources and the given matrix, and gives
 * subclasses a resource registry and an image writer for drawing the cell.
 */
using System;

internal abstract class PdfTilingPatternBase : ContentStreamWriter3, ITextRenderer
{
    private PdfResourceRegistry resources;
    private ImageWriter writer;
    private readonly TransformMatrix matrix;
    protected abstract int PatternWidth();

    protected abstract int PatternHeight();

    protected PdfTilingPatternBase(FormFieldContext context, TransformMatrix patternMatrix) : base(context)
    {
        matrix = patternMatrix;
        resources = new PdfResourceRegistry(context);
        // The resources must be assigned first, because the writer is built with GetResources().
        writer = new ImageWriter(bkrm(), GetResources(), this);
    }

    internal override void WriteDictionaryEntries(PdfWriter pdfWriter)
    {
        pdfWriter.cawu("/Type", "/Pattern");
        // PatternType 1 is a tiling pattern, PaintType 1 a colored one, and TilingType 3 gives
        // constant spacing with faster tiling. Setting XStep and YStep to the BBox size places the
        // tiles edge to edge.
        pdfWriter.caws("/PatternType", 1);
        pdfWriter.caws("/PaintType", 1);
        pdfWriter.caws("/TilingType", 3);
        pdfWriter.caws("/BBox", new System.Drawing.RectangleF(0f, 0f, (float)PatternWidth(), (float)PatternHeight()));
        pdfWriter.caws("/XStep", PatternWidth());
        pdfWriter.caws("/YStep", PatternHeight());
        pdfWriter.caws("/Resources");
        GetResources().WriteResources(pdfWriter);
        pdfWriter.caws("/Matrix", matrix);
    }

    protected PdfResourceRegistry GetResources() => resources;

    protected void SetResources(PdfResourceRegistry value)
    {
        resources = value;
    }

    protected ImageWriter GetWriter2() => writer;

    protected void SetWriter(ImageWriter value)
    {
        writer = value;
    }

    protected TransformMatrix GetMatrix() => matrix;

    public bool TryRender(Brush2 brush, TransformMatrix transform)
    {
        return false;
    }
}
