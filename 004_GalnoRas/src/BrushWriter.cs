/// <summary>
/// Serializes pens and brushes into the binary record stream obtained from the coordinator. Each
/// setting is written as its operand, then a record marker, then a record code. Pens emit width,
/// cap and join records, plus optional miter and dash records, before their source; brushes emit
/// only a source. Solid brushes become an RGB color, and texture and hatch brushes become a raster
/// pattern that is defined and then selected. Gradients fall back to one solid color and log a
/// warning.
/// </summary>
internal sealed class BrushWriter {
    /// <summary>
    /// Supplies both the record writer and the warning channel; the image encoder is also built
    /// from its GetCore().
    /// </summary>
    [Index]
    private readonly Coordinator coordinator;
    internal BrushWriter(Coordinator coordinator) {
        this.coordinator = coordinator;
    }

    internal void WritePen(Pen2 pen) {
        // A null pen, or one whose brush is null or empty, becomes a single null-pen source record
        // with no width, cap or join records.
        if (IsEmpty(pen)) {
            WriteBoolFlag(true);
            return;
        }

        this.WritePenAttributes(pen);
        // The pen's brush is written after its attributes and is closed with SetPenSource rather
        // than SetBrushSource.
        WriteBrushSource(pen.Brush(), true);
    }

    internal void WriteBrush(Brush2 brush) {
        // A null or empty brush is written as a null-brush source record.
        if (IsEmpty(brush)) {
            WriteBoolFlag(false);
            return;
        }

        WriteBrushSource(brush, false);
    }

    internal void WriteColorBrush(ArgbColor3 color, bool isPen) {
        // Wrapping the color in TargetHolder lets it pass through WriteBrushSource like any other
        // brush.
        WriteBrushSource(new TargetHolder(color), isPen);
    }

    /// <summary>
    /// The flag selects pen or brush: true writes NullPen and SetPenSource, false writes NullBrush
    /// and SetBrushSource, both with a zero tagged byte as operand.
    /// </summary>
    internal void WriteBoolFlag(bool isPen) {
        this.GetWriter().WriteTaggedByte((byte)0);
        this.GetWriter().WriteEnumValue(isPen ? RecordMarker.NullPen : RecordMarker.NullBrush);
        this.GetWriter().WriteEnum(isPen ? RecordCode.SetPenSource : RecordCode.SetBrushSource);
    }

    private void WritePenAttributes(Pen2 pen) {
        // PaperSizeHelper narrows the width to an unsigned short before its PenWidth marker and
        // SetPenWidth code.
        this.GetWriter().WriteUShort(PaperSizeHelper.ToUnsignedShort(pen.Width()));
        this.GetWriter().WriteEnumValue(RecordMarker.PenWidth);
        this.GetWriter().WriteEnum(RecordCode.SetPenWidth);
        this.GetWriter().WriteTaggedByte(PaperSizeHelper.GetLineCapCode(pen));
        this.GetWriter().WriteEnumValue(RecordMarker.LineCapStyle);
        this.GetWriter().WriteEnum(RecordCode.SetLineCap);
        this.GetWriter().WriteTaggedByte(PaperSizeHelper.GetLineJoinCode(pen));
        this.GetWriter().WriteEnumValue(RecordMarker.LineJoinStyle);
        this.GetWriter().WriteEnum(RecordCode.SetLineJoin);

        // A miter limit only matters for mitered joins, so other joins write no SetMiterLimit
        // record.
        if (pen.LineJoin() == System.Drawing.Drawing2D.LineJoin.Miter || pen.LineJoin() == System.Drawing.Drawing2D.LineJoin.MiterClipped) {
            this.GetWriter().WriteUShort(PaperSizeHelper.ToUnsignedShort(pen.MiterLimit()));
            this.GetWriter().WriteEnumValue(RecordMarker.MiterLength);
            this.GetWriter().WriteEnum(RecordCode.SetMiterLimit);
        }

        // Solid lines write no dash record; otherwise the offset and the dash array each get their
        // own marker and share one SetLineDash code.
        if (pen.DashStyle() != System.Drawing.Drawing2D.DashStyle.Solid) {
            this.GetWriter().WriteUShort(PaperSizeHelper.ToUnsignedShort(pen.DashOffset()));
            this.GetWriter().WriteEnumValue(RecordMarker.DashOffset);
            this.GetWriter().WriteUShortArray(PaperSizeHelper.GetDashArray(pen));
            this.GetWriter().WriteEnumValue(RecordMarker.LineDashStyle);
            this.GetWriter().WriteEnum(RecordCode.SetLineDash);
        }
    }

    private void WriteBrushSource(Brush2 brush, bool isPen) {
        this.WriteBrushContent(brush);
        this.GetWriter().WriteEnum(isPen ? RecordCode.SetPenSource : RecordCode.SetBrushSource);
    }

    private void WriteBrushContent(Brush2 brush) {
        // Each cast assumes the kind reported by GetKind matches the concrete brush type; an
        // unrecognized kind throws ArgumentOutOfRangeException.
        switch (brush.GetKind()) {
            case BrushKind.Solid:
                WriteColor(((TargetHolder)brush).GetTarget());
                break;
            case BrushKind.Texture:
                WriteTextureBrush((ElementNode5)brush);
                break;
            case BrushKind.Hatch:
                WriteHatchBrush((HatchBrushSettings)brush);
                break;
            case BrushKind.LinearGradient:
                WriteLinearGradientBrush((BoundedElement2)brush);
                break;
            case BrushKind.PathGradient:
                WritePathGradientBrush((PatternBrush)brush);
                break;
            default:
                throw new System.ArgumentOutOfRangeException();
        }
    }

    private void WriteColor(ArgbColor3 color) {
        // Only red, green and blue are written, so alpha is dropped.
        this.GetWriter().WriteByteArray(new byte[3] { (byte)color.Red2(), (byte)color.Green2(), (byte)color.Blue2() });
        this.GetWriter().WriteEnumValue(RecordMarker.RgbColor);
    }

    private void WriteTextureBrush(ElementNode5 brush) {
        WriteImageBrush(brush.GetImageData(), brush.GetImageArea(), brush.GetBrush());
    }

    private void WriteHatchBrush(HatchBrushSettings brush) {
        byte[] image = HatchMasks.CreateImage(brush);
        // The hatch mask is passed with an empty area and no transform, so neither warning in
        // WriteImageBrush fires.
        WriteImageBrush(image, System.Drawing.RectangleF.Empty, null);
    }

    private void WriteImageBrush(byte[] image, System.Drawing.RectangleF area, TransformMatrix transform) {
        // An unsupported transform or image area only logs a warning; the pattern is still written
        // from the full image.
        if (transform != null && !transform.IsIdentity()) {
            coordinator.Notify(LogLevel3.Warning, "Brush transform is not supported");
        }

        if (!area.IsEmpty) {
            coordinator.Notify(LogLevel3.Warning, "Brush image area is not supported");
        }

        ImageRecordEncoder encoder = new ImageRecordEncoder(coordinator.GetCore());
        // The image is decoded here only to obtain its size for the encoder.
        encoder.LoadImage(image, null, ImageDecoder.Decode(image).GetSize());
        encoder.WriteImageAttributes();
        // Pattern id 1 with persistence flag 1; WritePatternSelect later selects the same id 1, so
        // every image brush defines and selects id 1.
        this.GetWriter().WriteShort((short)1);
        this.GetWriter().WriteEnumValue(RecordMarker.PatternDefineId);
        this.GetWriter().WriteTaggedByte((byte)1);
        this.GetWriter().WriteEnumValue(RecordMarker.PatternPersistence);
        // Order: pattern header, encoder color info, ReadRastPattern, encoder pixel data,
        // EndRastPattern, then the pattern select.
        this.GetWriter().WriteEnum(RecordCode.BeginRastPattern);
        encoder.WriteColorInfo();
        this.GetWriter().WriteEnum(RecordCode.ReadRastPattern);
        encoder.WriteImageData();
        this.GetWriter().WriteEnum(RecordCode.EndRastPattern);
        WritePatternSelect();
    }

    private void WriteLinearGradientBrush(BoundedElement2 brush) {
        coordinator.Notify(LogLevel3.Warning, "Linear gradient brush is not supported. Using solid brush instead.");
        // A linear gradient collapses to its anchor color.
        WriteColor(brush.GetAnchor());
    }

    private void WritePathGradientBrush(PatternBrush brush) {
        coordinator.Notify(LogLevel3.Warning, "Path gradient brush is not supported. Using solid brush instead.");
        WriteColor(GetFirstColor(brush));
    }

    private static ArgbColor3 GetFirstColor(PatternBrush brush) {
        // A path gradient with no children falls back to ArgbColor3.Empty.
        if (brush.GetChildren() == null || brush.GetChildren().Length == 0) {
            return ArgbColor3.Empty;
        }

        return brush.GetChildren()[0].GetColor();
    }

    private void WritePatternSelect() {
        this.GetWriter().WriteShort((short)1);
        this.GetWriter().WriteEnumValue(RecordMarker.PatternSelectId);
    }

    private static bool IsEmpty(Brush2 brush) {
        return brush?.IsEmpty() ?? true;
    }

    private static bool IsEmpty(Pen2 pen) {
        // A pen counts as empty when its brush does, so a pen with an empty brush writes no
        // attributes.
        return pen == null || IsEmpty(pen.Brush());
    }

    private BinaryRecordWriter GetWriter() {
        return coordinator.GetCore();
    }
}
