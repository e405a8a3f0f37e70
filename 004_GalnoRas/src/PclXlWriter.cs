/*
 * Turns a drawing element tree into a PCL XL byte stream. The constructor writes the PJL switch
 * into PCL XL and opens the session. WriteDocument renders the element into pages, and their
 * visitor callbacks emit page, graphics-state, clip, paint, cursor and text records. WriteTrailer
 * closes the session, so the calls must come in that order. The BinaryRecordWriter is shared with
 * the path writer and the text emitter through the coordinator. Each operator is written after its
 * attributes: a value, then its marker, then the operator code.
 */
using System;
using System.Drawing;
using System.IO;

internal sealed class PclXlWriter : NodeVisitor
{
    private readonly ViewState2 viewState;
    private Coordinator coordinator;
    private BinaryRecordWriter writer;
    private PathRecordWriter pathWriter;
    private TextRunEmitter textEmitter;

    /// <summary>
    /// Writes the job header and the session start into the stream at once, so bytes reach it
    /// before any document is written.
    /// </summary>
    public PclXlWriter(Stream stream, ViewState2 viewState)
    {
        this.viewState = viewState;
        this.Initialize(stream, viewState);
    }

    public void WriteDocument(DrawingElement2 element)
    {
        DrawingElement2 source = element;
        // Render builds the page tree for the view state, and Accept walks it, calling the Visit
        // and Leave overloads below.
        PageRenderVisitor.Render(source, this.viewState).Accept(this);
    }

    public void WriteTrailer()
    {
        this.EndSession();
    }

    public override void Visit(SizeDescriptor page)
    {
        this.BeginPage(page);
    }

    public override void Leave(SizeDescriptor page)
    {
        this.EndPage();
    }

    public override void Visit(CloneableNode image)
    {
        this.PushState(image, false);
    }

    public override void Leave(CloneableNode image)
    {
        this.PopState(image, false);
    }

    /// <summary>
    /// Push and pop are forced here, so the color space, clip, fill and style set for this chart
    /// are undone before the next element.
    /// </summary>
    public override void Visit(AnnotationShape chart)
    {
        this.PushState(chart, true);
        this.writer.WriteTaggedByte(2);
        this.writer.WriteEnumValue(RecordMarker.ColorSpace);
        this.writer.WriteEnum(RecordCode.SetColorSpace);
        if (EmptyChecks.HasNestedContent(chart))
        {
            this.SetClip(chart.Target());
        }
        coordinator.GetDispatcher().Apply(chart.GetFill());
        coordinator.GetDispatcher().Apply(chart.GetStyle());
        chart.GetGeometry().Paint(pathWriter);
        // Paints the path the geometry just built, using the fill and style applied above.
        this.writer.WriteEnum(RecordCode.PaintPath);
        PopState(chart, true);
    }

    public override void Visit(DrawingShape shape)
    {
        // Positions the cursor at the shape's location before the renderer writes its records.
        this.SetCursor(shape.Location());
        ImageFrameRenderer shapeDrawer = this.coordinator.GetHandler().CreateRenderer(shape);
        shapeDrawer.WriteOnce(this.writer);
        shapeDrawer.WriteCentralHeader(this.writer);
    }

    public override void Visit(StyledText text)
    {
        this.PushState(text, false);
        // Character scale, shear and angle go out before the run so that they apply to its glyphs.
        this.WriteTextTransform(text.Format());
        this.textEmitter.EmitTextRun(text);
        this.PopState(text, false);
    }

    private void Initialize(Stream stream, ViewState2 state)
    {
        // Fails before any byte is written or any renlevextor is built.
        if (stream == null)
        {
            throw new ArgumentNullException("stream");
        }
        // Build order matters: the coordinator wraps the writer and the view state, and both the
        // path writer and the text emitter are built on that coordinator.
        this.writer = new BinaryRecordWriter(stream);
        this.coordinator = new Coordinator(writer, state);
        this.pathWriter = new PathRecordWriter(coordinator);
        this.textEmitter = new TextRunEmitter(coordinator);
        this.WriteJobHeader();
        this.BeginSession();
    }

    private void WriteJobHeader()
    {
        // ESC followed by %-12345X is the PJL universal exit language sequence, and the ENTER
        // LANGUAGE line ends in CR LF.
        this.writer.WriteByte(27);
        this.writer.WriteAscii("%-12345X");
        this.writer.WriteAscii("@PJL ENTER LANGUAGE = PCLXL");
        writer.WriteByte(13);
        writer.WriteByte(10);
        writer.WriteHeader();
    }

    private void BeginSession()
    {
        this.writer.WriteTaggedByte(0);
        this.writer.WriteEnumValue(RecordMarker.Measure);
        // Sets a session grid of 600 by 600 units per measure, and GetPageScale maps page units
        // onto it.
        this.writer.WriteUShortPair(600, 600);
        writer.WriteEnumValue(RecordMarker.UnitsPerMeasure);
        writer.WriteTaggedByte(2);
        writer.WriteEnumValue(RecordMarker.ErrorReport);
        writer.WriteEnum(RecordCode.BeginSession);
    }

    /// <summary>
    /// Unless the push is forced, a unit without content gets no PushGS. PopState tests the same
    /// condition, so each push meets one pop.
    /// </summary>
    private void PushState(IAxcProvider drawingUnit, bool drawSavedState)
    {
        if (!drawSavedState && (!EmptyChecks.HasContent(drawingUnit)))
        {
            return;
        }
        writer.WriteEnum(RecordCode.PushGS);
        if (EmptyChecks.HasNestedContent(drawingUnit))
        {
            this.SetClip(drawingUnit.Target());
        }
    }

    private void PopState(IAxcProvider drawingUnit, bool drawSavedState)
    {
        bool force = drawSavedState;
        if (force || EmptyChecks.HasContent(drawingUnit))
            writer.WriteEnum(RecordCode.PopGS);
    }

    private void EndSession()
    {
        this.writer.WriteEnum(RecordCode.EndSession);
        this.writer.WriteByte(27);
        this.writer.WriteAscii("%-12345X");
    }

    private void BeginPage(SizeDescriptor page)
    {
        this.writer.WriteTaggedByte(0);
        this.writer.WriteEnumValue(RecordMarker.SourceType);
        this.writer.WriteTaggedByte(1);
        this.writer.WriteEnumValue(RecordMarker.DataOrg);
        this.writer.WriteEnum(RecordCode.OpenDataSource);
        this.writer.WriteTaggedByte(page.IsRotated() ? (byte)1 : (byte)0);
        this.writer.WriteEnumValue(RecordMarker.Orientation);
        this.WriteMediaSize(page);
        this.writer.WriteTaggedByte(0);
        this.writer.WriteEnumValue(RecordMarker.SimplexPageMode);
        // The cast keeps the low 8 bits, so a page index of 256 is written as 0.
        this.writer.WriteTaggedByte((byte)page.PageIndex());
        this.writer.WriteEnumValue(RecordMarker.MediaSource);
        this.writer.WriteEnum(RecordCode.BeginPage);
        this.writer.WriteUShortPair(0, 0);
        this.writer.WriteEnumValue(RecordMarker.PageOrigin);
        this.writer.WriteEnum(RecordCode.SetPageOrigin);
        this.writer.WriteFloatPair(GetPageScale(), GetPageScale());
        this.writer.WriteEnumValue(RecordMarker.PageScale);
        this.writer.WriteEnum(RecordCode.SetPageScale);
    }

    private void WriteMediaSize(SizeDescriptor page)
    {
        SizeF size = page.Size();
        int width = UnitConverter5.PointsToTwips(size.Width);
        PaperSize2 paperSize =
            PaperSizeHelper.FindPaperSize(width, UnitConverter5.PointsToTwips((size = page.Size()).Height), page.IsRotated());
        // No standard paper matched the width and height in twips, so the size is sent as a custom
        // size in millimeters, with units byte 1.
        if (paperSize == PaperSize2.Unknown)
        {
            var target = this.writer;
            var customSize = page.Size();
            var customWidth = (double)UnitConverter5.PointsToMillimeters(customSize.Width);
            var customHeight = (double)UnitConverter5.PointsToMillimeters(page.Size().Height);
            target.WriteFloatPair((float)customWidth, (float)customHeight);
            this.writer.WriteEnumValue(RecordMarker.CustomMediaSize);
            this.writer.WriteTaggedByte(1);
            this.writer.WriteEnumValue(RecordMarker.CustomMediaSizeUnits);
        }
        else
        {
            this.writer.WriteTaggedByte((byte)paperSize);
            this.writer.WriteEnumValue(RecordMarker.MediaSize);
        }
    }

    /// <summary>
    /// 8.333333 is 600/72, so 72 page units scale to the 600 units per measure set in BeginSession.
    /// </summary>
    private static float GetPageScale()
    {
        return 8.333333f;
    }

    private void EndPage()
    {
        this.writer.WriteUShort(1);
        this.writer.WriteEnumValue(RecordMarker.PageCopies);
        this.writer.WriteEnum(RecordCode.EndPage);
        // Closes the data source opened in BeginPage, so each page opens and closes its own.
        writer.WriteEnum(RecordCode.CloseDataSource);
    }

    private void WriteTextTransform(TransformMatrix pathData)
    {
        // Null, identity and empty matrices write nothing. Otherwise, elements {1, 1, 0.2, 15}
        // give a character scale of (1, 1), a shear of (0.2, 0) and an angle of -15.
        if ((pathData == null || pathData.IsIdentity()) || pathData.IsEmpty())
            return;
        float[] elements = pathData.GetElements();
        writer.WriteFloatPair(elements[0], elements[1]);
        this.writer.WriteEnumValue(RecordMarker.CharScale);
        this.writer.WriteEnum(RecordCode.SetCharScale);
        writer.WriteFloatPair(elements[2], 0f);
        writer.WriteEnumValue(RecordMarker.CharShear);
        this.writer.WriteEnum(RecordCode.SetCharShear);
        writer.WriteFloat(-elements[3]);
        this.writer.WriteEnumValue(RecordMarker.CharAngle);
        this.writer.WriteEnum(RecordCode.SetCharAngle);
    }

    private void SetCursor(PointF point)
    {
        this.writer.WritePoint(point);
        this.writer.WriteEnumValue(RecordMarker.Point);
        writer.WriteEnum(RecordCode.SetCursor);
    }

    private void SetClip(PathBuilder path)
    {
        // The NewPath before painting keeps earlier path segments out of the clip, and the NewPath
        // after it leaves an empty path for the next paint.
        this.writer.WriteEnum(RecordCode.NewPath);
        path.Paint(pathWriter);
        this.writer.WriteTaggedByte(0);
        this.writer.WriteEnumValue(RecordMarker.ClipRegion);
        this.writer.WriteEnum(RecordCode.SetClipReplace);
        writer.WriteEnum(RecordCode.NewPath);
    }
}
