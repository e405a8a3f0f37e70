/*
 * Visits drawing nodes and writes them through a ContentEncoder onto an OutputStream that wraps
 * the given stream. Most shape visits hand the element to encoder.ahjs().asea, and matching end
 * visits close it. Lines are rebuilt as ShapeElement4 lines and revisited, and left- or
 * right-aligned images are first rendered into a DrawingGroup and revisited. GetState and SetState
 * read and restore encoder state between visits.
 */
using System.Drawing;
using System.IO;

internal sealed class GraphicsStreamWriter : ReportVisitor
{
    private readonly OutputStream output;
    private readonly ContentEncoder encoder;
    private readonly EncoderOptions options;
    private string label = null;

    public GraphicsStreamWriter(RenderContext4 parent, Stream stream) : base(parent)
    {
        options = new EncoderOptions(9);

        output = new OutputStream(stream);
        // The encoder takes both the output and the options, so these must be created first.
        encoder = new ContentEncoder(output, options);

        SetVisible(true);
    }

    #region VisualOutputter Members

    public override void VisitBegin(IDrawable node)
    {
        node.mmc(this);
    }

    public override void VisitBegin()
    {
        // The encoder call comes before output.paw(), so the encoder acts first and the output
        // second.
        encoder.ahjn();
        output.paw();
    }
    #region Shapes

    public override void VisitBegin(SizedBlock mls)
    {
        encoder.ahjn(mls.Width(), mls.Height());
        encoder.ahjn(mls.Size());
    }

    public override void VisitEnd(SizedBlock mls)
    {
        encoder.ahjo();
    }

    public override void VisitBegin(DrawingGroup rectangle)
    {
        encoder.ahjs().asea(rectangle);
    }

    public override void VisitEnd(DrawingGroup rectangle)
    {
        encoder.ahjs().aseb();
    }

    public override void VisitBegin(TextElement ellipse)
    {
        encoder.ahjs().asea(ellipse);
    }

    public override void VisitBegin(ShapeElement4 shape)
    {
        encoder.ahjs().asea(shape);
    }

    public override void VisitEnd(ShapeElement4 shape)
    {
        encoder.ahjs().asec();
    }

    #endregion

    public override void VisitBegin(PointPair line)
    {
        // The line is rebuilt as a shape that keeps its style, so it goes through the
        // ShapeElement4 visit path.
        ShapeElement4 start = ShapeElement4.CreateLine(line.Start, line.GetEnd());
        start.SetStyle(line.GetStyle());
        start.Accept(this);
    }

    public override void VisitBegin(ImageElement text)
    {
        // A null image writes nothing.
        if (text != null)
        {
            // Only left- and right-aligned images are rendered to a frame; all other formats go
            // straight to the encoder.
            if (text.atzi() == ImageFormatCode.LeftAlign || text.atzi() == ImageFormatCode.RightAlign)
            {
                ImageRenderer3 newText = new ImageRenderer3(GetSource());
                DrawingGroup textFrame = newText.RenderToImage(text, IsActive());
                textFrame.bkdu(text.atzk());
                // Revisits the frame with this writer, so it is encoded as a DrawingGroup.
                textFrame.mmc(this);
            }
            else
            {
                encoder.ahjs().asea(text);
            }
        }
    }

    /// <summary>
    /// The body is empty, so visiting a GroupNode3 writes nothing.
    /// </summary>
    public override void VisitBegin(GroupNode3 hyperlink)
    {
    }

    #endregion

    public RecordInfo GetState()
    {
        return encoder.ahjt();
    }

    public void SetState(RecordInfo matrix)
    {
        encoder.ahjn(matrix);
    }

    public OutputStream GetWriter()
    {
        return output;
    }

    public string GetLabel()
    {
        return label;
    }

    public void SetLabel(string path)
    {
        label = path;
    }
}
