/// <summary>
/// Replays a parsed record stream into a painter. Run builds an instance, reads every record
/// through its parser, and fills the painter with the collected result. The parser is given this
/// instance, and IsAvailable handles its current record. Image transfer records are added as images
/// together with a copy of the current transform, and drawing, region, text and blending records
/// are marked by index. Every record then updates the resource cache, and the method returns true
/// only while the record index is below the export options' count.
/// </summary>
internal sealed class ScriptInterpreter : RecordPlayerBase, IAvailability
{
    private readonly RecordParser parser;
    private readonly ResourceCache cache;
    private readonly ExportOptions options;

    private ScriptInterpreter(RenderOptions renderOptions, ExportOptions options, IPainter2 painter) : 
        base(painter)
    {
        this.parser = new RecordParser(renderOptions.GetSource(), this);
        this.options = options;
        this.cache = new ResourceCache(renderOptions, true);
    }

    public static void Run(RenderOptions renderOptions, ExportOptions options, IPainter2 painter)
    {
        ScriptInterpreter interpreter = new ScriptInterpreter(renderOptions, options, painter);
        interpreter.parser.ReadAll();
        painter.Fill(interpreter.GetResult());
    }

    bool IAvailability.IsAvailable()
    {
        switch (this.parser.GetCurrentRecord().GetCode())
        {
            case CommandCode.BitBlt:
            case CommandCode.StretchBlt:
            case CommandCode.StretchDIBits:
            {
                ImageRegion region = new CommandImageRegion(this.parser.GetCurrentRecord().GetImage());
                // The transform is cloned so that the image keeps the transform in force at this
                // record even after later records update the cache state.
                this.AddImage(this.parser.GetCurrentRecord().GetIndex(), region, this.cache.GetState().GetTransform().Clone());
                break;
            }

            case CommandCode.PolyBezier:
            case CommandCode.Polygon:
            case CommandCode.Polyline:
            case CommandCode.PolyBezierTo:
            case CommandCode.PolylineTo:
            case CommandCode.PolyPolyline:
            case CommandCode.PolyPolygon:
            case CommandCode.SetPixelV:
            case CommandCode.Ellipse:
            case CommandCode.Rectangle:
            case CommandCode.RoundRect:
            case CommandCode.Arc:
            case CommandCode.Chord:
            case CommandCode.Pie:
            case CommandCode.LineTo:
            case CommandCode.ArcTo:
            case CommandCode.PolyDraw:
            case CommandCode.FillPath:
            case CommandCode.StrokeAndFillPath:
            case CommandCode.StrokePath:
            case CommandCode.FillRgn:
            case CommandCode.FrameRgn:
            case CommandCode.InvertRgn:
            case CommandCode.PaintRgn:
            case CommandCode.ExtTextOutA:
            case CommandCode.ExtTextOutW:
            case CommandCode.PolyBezier16:
            case CommandCode.Polygon16:
            case CommandCode.Polyline16:
            case CommandCode.PolyBezierTo16:
            case CommandCode.PolylineTo16:
            case CommandCode.PolyPolyline16:
            case CommandCode.PolyPolygon16:
            case CommandCode.PolyDraw16:
            case CommandCode.PolyTextOutA:
            case CommandCode.PolyTextOutW:
            case CommandCode.SmallTextOut:
            case CommandCode.AlphaBlend:
            case CommandCode.GradientFill:
            {
                this.MarkRecord(this.parser.GetCurrentRecord().GetIndex());
                break;
            }
        }

        // The cache is updated after the image or mark step, so that step sees the state from
        // before this record.
        this.cache.Update(this.parser.GetCurrentRecord());
        return (this.parser.GetCurrentRecord().GetIndex() < this.options.GetCount());
    }
}
