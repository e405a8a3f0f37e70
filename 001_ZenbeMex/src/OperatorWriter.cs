/// <summary>
/// Writes pen and brush settings through the emitter of the shared document context's session. Each
/// setting is emitted as its value, then its operand tag, then an opcode, so the order of writes
/// inside each method matters. A pen emits width, cap and join, plus a miter limit or dash when
/// they apply. A fill dispatches on brush kind: image and hatch brushes become raster patterns,
/// while gradient kinds are reduced to one color and a warning is logged.
/// </summary>
internal sealed class OperatorWriter
{
    [ZenbeMex.XAttr.LinkAttribute]
    private readonly DocumentContext context;

    internal OperatorWriter(DocumentContext d)
    {
        this.context = d;
    }

    internal void WritePath(NodeWriter2 d, global::System.Drawing.RectangleF e)
    {
        // A null pen, or a pen whose fill is null or empty, selects the null pen source and writes
        // no pen attributes.
        if (OperatorWriter.IsEmptyPen(d))
        {
            this.WriteClipMode(true);
            return;
        }

        this.WritePen(d);
        // The pen's fill is written as the pen source, with e as the bounds for texture brushes.
        this.WriteFill(d.GetFill(), true, e);
    }

    internal void WriteShape(FillSource2 d, global::System.Drawing.RectangleF e)
    {
        // A null or empty fill selects the null brush source instead.
        if (OperatorWriter.IsEmptyFill(d))
        {
            this.WriteClipMode(false);
            return;
        }

        this.WriteFill(d, false, e);
    }

    internal void WriteColor(ColorValue2 d, bool e)
    {
        // The empty rectangle means no bounds warning is logged for a plain color.
        this.WriteFill(new SolidFill(d), e, global::System.Drawing.RectangleF.Empty);
    }

    internal void WriteClipMode(bool d)
    {
        // Writes the value 0, then the null pen or null brush operand, then the matching
        // set-source opcode.
        this.GetEmitter().WriteValue((byte)0);
        this.GetEmitter().Write(d ? Operand.NullPen : Operand.NullBrush);
        this.GetEmitter().Write(d ? Opcode.SetPenSource : Opcode.SetBrushSource);
    }

    private void WritePen(NodeWriter2 d)
    {
        this.GetEmitter().Write(PenValues.ToUnits(d.GetWidth()));
        this.GetEmitter().Write(Operand.PenWidth);
        this.GetEmitter().Write(Opcode.SetPenWidth);
        this.GetEmitter().WriteValue(PenValues.GetLineCap(d));
        this.GetEmitter().Write(Operand.LineCapStyle);
        this.GetEmitter().Write(Opcode.SetLineCap);
        this.GetEmitter().WriteValue(PenValues.GetLineJoin(d));
        this.GetEmitter().Write(Operand.LineJoinStyle);
        this.GetEmitter().Write(Opcode.SetLineJoin);
        // The miter limit is written only for the two miter joins; other joins skip it.
        if (d.GetLineJoin() == System.Drawing.Drawing2D.LineJoin.Miter || d.GetLineJoin() == System.Drawing.Drawing2D.LineJoin.MiterClipped)
        {
            this.GetEmitter().Write(PenValues.ToUnits(d.GetMiterLimit()));
            this.GetEmitter().Write(Operand.MiterLength);
            this.GetEmitter().Write(Opcode.SetMiterLimit);
        }

        // For a non-solid dash, the offset and the dash array are both written before the single
        // dash opcode.
        if (d.GetDashStyle() != DashKind.Solid)
        {
            this.GetEmitter().Write(PenValues.ToUnits(d.GetDashOffset()));
            this.GetEmitter().Write(Operand.DashOffset);
            this.GetEmitter().Write(PenValues.GetDashArray(d));
            this.GetEmitter().Write(Operand.LineDashStyle);
            this.GetEmitter().Write(Opcode.SetLineDash);
        }
    }

    private void WriteFill(FillSource2 d, bool e, global::System.Drawing.RectangleF x)
    {
        this.WriteBrush(d, x);
        // The brush value must come before the opcode that makes it the pen or brush source.
        this.GetEmitter().Write(e ? Opcode.SetPenSource : Opcode.SetBrushSource);
    }

    private void WriteBrush(FillSource2 d, global::System.Drawing.RectangleF e)
    {
        // An unknown kind throws ArgumentOutOfRangeException. A texture brush is first converted
        // to an image brush using the bounds e.
        switch (d.GetKind())
        {
            case ShapeKind2.Solid:
                this.WriteRgb(((SolidFill)d).GetColor());
                return;
            case ShapeKind2.Image:
                this.WriteImageBrush((BrushTarget)d);
                return;
            case ShapeKind2.Hatch:
                this.WriteHatch((HatchBrushData)d);
                return;
            case ShapeKind2.Gradient:
                this.WriteGradient((GradientSource)d);
                return;
            case ShapeKind2.Texture:
                this.WriteImageBrush(BrushFactory.ToImageBrush((TextureBrush2)d, e));
                return;
            case ShapeKind2.PathGradient:
                this.WriteBitmap((BitmapImage)d);
                return;
            default:
                throw new global::System.ArgumentOutOfRangeException();
        }
    }

    private void WriteRgb(ColorValue2 d)
    {
        // Writes three bytes in red, green, blue order. Each cast keeps only the low eight bits of
        // its component.
        this.GetEmitter().WriteValue(new byte[]
        {
            (byte)d.GetRed(),
            (byte)d.GetGreen(),
            (byte)d.GetBlue()
        });
        this.GetEmitter().Write(Operand.RgbColor);
    }

    private void WriteImageBrush(BrushTarget d)
    {
        this.WritePattern(d.GetImageBytes(), d.GetBounds(), d.GetTransform());
    }

    private void WriteHatch(HatchBrushData d)
    {
        byte[] bytes;
        bytes = ImageEncoder2.EncodeHatch(d);
        this.WritePattern(bytes, global::System.Drawing.RectangleF.Empty, null);
    }

    private void WritePattern(byte[] d, global::System.Drawing.RectangleF e, TransformMatrix x)
    {
        // The transform and the bounds are not applied. A non-identity transform or non-empty
        // bounds only logs a warning, and the pattern is written the same way regardless.
        if (x != null && !x.IsIdentity())
        {
            this.context.WriteLog(LogLevel.Warning, StringTable2.Lookup(-2076964666));
        }

        if (!e.IsEmpty)
        {
            this.context.WriteLog(LogLevel.Warning, StringTable2.Lookup(-2076964065));
        }

        BlockEmitterImpl emitter;
        emitter = new BlockEmitterImpl(this.context.GetSession());
        // The image bytes are decoded once here, only to get the image size.
        emitter.Prepare(d, (CropRectangle)null, (global::System.Drawing.SizeF)ImageCodecHelper.LoadFromBytes(d).GetSize());
        emitter.WriteAttributes();
        // Defines pattern id 1 with persistence 1, and then SelectPattern selects id 1. The steps
        // run as begin, block attributes, read opcode, data, end, select.
        this.GetEmitter().Write((short)1);
        this.GetEmitter().Write(Operand.PatternDefineId);
        this.GetEmitter().WriteValue((byte)1);
        this.GetEmitter().Write(Operand.PatternPersistence);
        this.GetEmitter().Write(Opcode.BeginRastPattern);
        emitter.WriteBlockAttributes();
        this.GetEmitter().Write(Opcode.ReadRastPattern);
        emitter.WriteData();
        this.GetEmitter().Write(Opcode.EndRastPattern);
        this.SelectPattern();
    }

    private void WriteGradient(GradientSource d)
    {
        this.context.WriteLog(LogLevel.Warning, StringTable2.Lookup(-2076964041));
        this.WriteRgb(d.GetColor());
    }

    private void WriteBitmap(BitmapImage d)
    {
        this.context.WriteLog(LogLevel.Warning, StringTable2.Lookup(-2076963986));
        this.WriteRgb(OperatorWriter.GetFirstColor(d));
    }

    private static ColorValue2 GetFirstColor(BitmapImage d)
    {
        // A null or empty color list gives the default color; otherwise the first entry's color is
        // used.
        if (d.GetColors() == null || d.GetColors().Length == 0)
        {
            return ColorValue2.Default;
        }

        return d.GetColors()[0].GetColor();
    }

    private void SelectPattern()
    {
        this.GetEmitter().Write((short)1);
        this.GetEmitter().Write(Operand.PatternSelectId);
    }

    private static bool IsEmptyFill(FillSource2 d)
    {
        return d == null || d.IsEmpty();
    }

    private static bool IsEmptyPen(NodeWriter2 d)
    {
        return d == null || OperatorWriter.IsEmptyFill(d.GetFill());
    }

    private ByteEmitter GetEmitter()
    {
        return this.context.GetSession();
    }
}
