/*
 * Writes and reads a fixed set of drawing-command objects to a binary stream. Write emits a
 * presence flag and the runtime type's assembly-qualified name, then dispatches on the exact type
 * to a per-type helper. Read reads the same two items, constructs that exact type and passes it to
 * the matching reader. Field values go either through converters from SerializerRegistry3 or
 * straight through BinaryWriter. Each helper ends in one of three shared tails: a stroke style, a
 * brush, or nothing extra, and each tail finishes with four graphics-setting integers. The stream
 * carries no field tags, so each Read helper must consume exactly what its Write helper produced,
 * in the same order.
 */
using System;
using System.IO;
using ZenviNor;

/// <summary>
/// Has no fields, so one instance can serve any number of calls; the stream position is the only
/// thing that carries over from one helper to the next.
/// </summary>
internal sealed class ShapeSerializer6 : IBinarySerializer
{
    public void Write(object value, BinaryWriter writer)
    {
        // BinaryWriter stores the bool as one byte, so a null value costs exactly one zero byte,
        // and Read returns null after consuming only that byte.
        writer.Write(value != null);
        if (value == null)
            return;

        Type type = value.GetType();

        // The runtime type is recorded, not the declared one, so a DrawingEmitter sent through
        // WriteCurve comes back as a DrawingEmitter. The assembly-qualified form lets Type.GetType
        // in Read locate the type outside the calling assembly.
        writer.Write(type.AssemblyQualifiedName);

        // Matching uses == on Type, so a subclass of a listed type that is not itself listed falls
        // through to the exception. Several types share one helper by being cast to the base type
        // it takes. For example, RasterPreviewRenderer and Renderer2 both go through
        // WriteImageRenderer, and StyleApplier3 goes through WriteColoredPrimitive.
        if (type == typeof(StyleApplier3)) WriteColoredPrimitive((ColoredPrimitive)value, writer);
        else if (type == typeof(BoundedShape)) WriteBoundedShape((BoundedShape)value, writer);
        else if (type == typeof(QuadPrimitive)) WriteQuad((QuadPrimitive)value, writer);
        else if (type == typeof(CurveCommand) || type == typeof(DrawingEmitter)) WriteCurve((CurveCommand)value, writer);
        else if (type == typeof(BoundsStyleApplier)) WriteBoundsStyle((BoundsStyleApplier)value, writer);
        else if (type == typeof(ImageRenderer) || type == typeof(RasterPreviewRenderer) || type == typeof(Renderer2)) WriteImageRenderer((ImageRenderer)value, writer);
        else if (type == typeof(PathDrawCommand)) WritePathDraw((PathDrawCommand)value, writer);
        else if (type == typeof(PointPairShape)) WritePointPair((PointPairShape)value, writer);
        else if (type == typeof(SourceWriter)) WriteSourceWriter((SourceWriter)value, writer);
        else if (type == typeof(RectangleShape2)) WriteRectangleShape((RectangleShape2)value, writer);
        else if (type == typeof(PolylineGraphic)) WritePolyline((PolylineGraphic)value, writer);
        else if (type == typeof(BoundsRegion)) WriteBoundsRegion((BoundsRegion)value, writer);
        else if (type == typeof(AlignedText) || type == typeof(PageRenderer3)) WriteAlignedText((AlignedText)value, writer);
        else if (type == typeof(StrokedPath)) WriteStrokedPath((StrokedPath)value, writer);
        else if (type == typeof(BoundedElement)) WriteBoundedElement((BoundedElement)value, writer);
        else if (type == typeof(ResourceDrawNode)) WriteResourceNode((ResourceDrawNode)value, writer);
        else if (type == typeof(BoundedDrawable)) WriteBoundedDrawable((BoundedDrawable)value, writer);
        else if (type == typeof(CadPointsWriter)) WritePointsWriter((CadPointsWriter)value, writer);
        else if (type == typeof(BoundedLayer)) WriteBoundedLayer((BoundedLayer)value, writer);
        else if (type == typeof(ImageRenderer4)) WriteContentRenderer((ImageRenderer4)value, writer);
        else if (type == typeof(PrependPipelineStep)) WritePipelineStep((PrependPipelineStep)value, writer);
        else throw new NotSupportedException(string.Format(ResourceStrings2.GetString(-923689195), GetType().FullName, type.FullName));
    }

    /// <summary>
    /// Returns null without reading a type name when the flag is false. Otherwise it constructs the
    /// recorded type with its parameterless constructor and hands the instance to the reader that
    /// mirrors the write path.
    /// </summary>
    public object Read(BinaryReader reader)
    {
        if (reader.ReadBoolean() == false)
            return null;

        // Type.GetType returns null for a name it cannot resolve. No listed type matches null, so
        // the final throw is reached.
        Type type = System.Type.GetType(reader.ReadString());

        // Each branch tests equality, so at most one can match and branch order does not affect
        // the result. Types that share a writer get separate branches here so that the correct
        // concrete class is instantiated.
        if (type == typeof(StyleApplier3))
        {
            StyleApplier3 result = new StyleApplier3();
            ReadColoredPrimitive(result, reader);
            return result;
        }
        if (type == typeof(BoundedShape))
        {
            BoundedShape result = new BoundedShape();
            ReadBoundedShape(result, reader);
            return result;
        }
        if (type == typeof(QuadPrimitive))
        {
            QuadPrimitive result = new QuadPrimitive();
            ReadQuad(result, reader);
            return result;
        }
        // DrawingEmitter and CurveCommand share the curve layout; only the constructed class
        // differs.
        if (type == typeof(DrawingEmitter))
        {
            DrawingEmitter result = new DrawingEmitter();
            ReadCurve(result, reader);
            return result;
        }
        if (type == typeof(CurveCommand))
        {
            CurveCommand result = new CurveCommand();
            ReadCurve(result, reader);
            return result;
        }
        if (type == typeof(BoundsStyleApplier))
        {
            BoundsStyleApplier result = new BoundsStyleApplier();
            ReadBoundsStyle(result, reader);
            return result;
        }
        if (type == typeof(ImageRenderer))
        {
            ImageRenderer result = new ImageRenderer();
            ReadImageRenderer(result, reader);
            return result;
        }
        if (type == typeof(PathDrawCommand))
        {
            PathDrawCommand result = new PathDrawCommand();
            ReadPathDraw(result, reader);
            return result;
        }
        // RasterPreviewRenderer and Renderer2 below reuse the ImageRenderer layout, mirroring
        // their shared branch in Write.
        if (type == typeof(RasterPreviewRenderer))
        {
            RasterPreviewRenderer result = new RasterPreviewRenderer();
            ReadImageRenderer(result, reader);
            return result;
        }
        if (type == typeof(Renderer2))
        {
            Renderer2 result = new Renderer2();
            ReadImageRenderer(result, reader);
            return result;
        }
        if (type == typeof(PointPairShape))
        {
            PointPairShape result = new PointPairShape();
            ReadPointPair(result, reader);
            return result;
        }
        if (type == typeof(SourceWriter))
        {
            SourceWriter result = new SourceWriter();
            ReadSourceWriter(result, reader);
            return result;
        }
        if (type == typeof(RectangleShape2))
        {
            RectangleShape2 result = new RectangleShape2();
            ReadRectangleShape(result, reader);
            return result;
        }
        if (type == typeof(PolylineGraphic))
        {
            PolylineGraphic result = new PolylineGraphic();
            ReadPolyline(result, reader);
            return result;
        }
        if (type == typeof(BoundsRegion))
        {
            BoundsRegion result = new BoundsRegion();
            ReadBoundsRegion(result, reader);
            return result;
        }
        if (type == typeof(AlignedText))
        {
            AlignedText result = new AlignedText();
            ReadAlignedText(result, reader);
            return result;
        }
        // PageRenderer3 records use the AlignedText layout, as in Write.
        if (type == typeof(PageRenderer3))
        {
            PageRenderer3 result = new PageRenderer3();
            ReadAlignedText(result, reader);
            return result;
        }
        if (type == typeof(StrokedPath))
        {
            StrokedPath result = new StrokedPath();
            ReadStrokedPath(result, reader);
            return result;
        }
        if (type == typeof(BoundedElement))
        {
            BoundedElement result = new BoundedElement();
            ReadBoundedElement(result, reader);
            return result;
        }
        if (type == typeof(ResourceDrawNode))
        {
            ResourceDrawNode result = new ResourceDrawNode();
            ReadResourceNode(result, reader);
            return result;
        }
        if (type == typeof(BoundedDrawable))
        {
            BoundedDrawable result = new BoundedDrawable();
            ReadBoundedDrawable(result, reader);
            return result;
        }

        if (type == typeof(CadPointsWriter))
        {
            CadPointsWriter result = new CadPointsWriter();
            ReadPointsWriter(result, reader);
            return result;
        }

        if (type == typeof(BoundedLayer))
        {
            BoundedLayer result = new BoundedLayer();
            ReadBoundedLayer(result, reader);
            return result;
        }
        if (type == typeof(ImageRenderer4))
        {
            ImageRenderer4 result = new ImageRenderer4();
            ReadContentRenderer(result, reader);
            return result;
        }
        if (type == typeof(PrependPipelineStep))
        {
            PrependPipelineStep result = new PrependPipelineStep();
            ReadPipelineStep(result, reader);
            return result;
        }

        // The message is formatted with this serializer's full name and the resolved type's full
        // name.
        throw new NotSupportedException(string.Format(ResourceStrings2.GetString(-923692891), GetType().FullName, type?.FullName));
    }

    /// <summary>
    /// Layout is the bounds rectangle, then horizontal and vertical spacing written directly, then
    /// the stroke-style tail. ReadBoundedShape reads these back in this exact order.
    /// </summary>
    private void WriteBoundedShape(BoundedShape item, BinaryWriter writer)
    {
        SerializerRegistry3.GetConverter(typeof(ZenviNor.RectangleF)).Write(item.GetBounds(), writer);
        writer.Write(item.GetHorizontalSpacing());
        writer.Write(item.GetVerticalSpacing());

        WriteStrokeResource(item, writer);
    }

    /// <summary>
    /// One point converter writes all four corners. Because they share a type, reading them in a
    /// different order would silently swap corners instead of failing.
    /// </summary>
    private void WriteQuad(QuadPrimitive item, BinaryWriter writer)
    {
        var pointSerializer = SerializerRegistry3.GetConverter(typeof(ZenviNor.PointF));
        pointSerializer.Write(item.GetFirstCorner(), writer);
        pointSerializer.Write(item.GetSecondCorner(), writer);
        pointSerializer.Write(item.GetThirdCorner(), writer);
        pointSerializer.Write(item.GetFourthCorner(), writer);
        WriteStrokeResource(item, writer);
    }
    /// <summary>
    /// Serves both CurveCommand and DrawingEmitter. The point array goes through the PointF[]
    /// converter, then the tension is written with the overload chosen by its getter's type;
    /// ReadCurve reads the tension with ReadSingle.
    /// </summary>
    private void WriteCurve(CurveCommand item, BinaryWriter writer)
    {
        SerializerRegistry3.GetConverter(typeof(ZenviNor.PointF[])).Write(item.GetPoints(), writer);
        writer.Write(item.GetTension());
        WriteStrokeResource(item, writer);
    }
    /// <summary>
    /// Bounds then the stroke tail, the same layout as WriteBoundsRegion.
    /// </summary>
    private void WriteBoundsStyle(BoundsStyleApplier item, BinaryWriter writer)
    {
        SerializerRegistry3.GetConverter(typeof(ZenviNor.RectangleF)).Write(item.GetBounds(), writer);
        WriteStrokeResource(item, writer);
    }

    private void WriteBoundsRegion(BoundsRegion item, BinaryWriter writer)
    {
        SerializerRegistry3.GetConverter(typeof(ZenviNor.RectangleF)).Write(item.GetBounds(), writer);
        WriteStrokeResource(item, writer);
    }

    /// <summary>
    /// Shared by ImageRenderer, RasterPreviewRenderer and Renderer2. Attributes are stored as an
    /// int32. Target bounds come before source bounds through the same converter, so if the reader
    /// changed that order the two rectangles would trade places unnoticed. This path has no stroke
    /// or brush and ends directly with the graphics settings.
    /// </summary>
    private void WriteImageRenderer(ImageRenderer item, BinaryWriter writer)
    {
        SerializerRegistry3.GetConverter(typeof(GraphicsRecorder)).Write(item.GetClipPath(), writer);
        writer.Write((int)item.GetAttributes());
        var rectangleSerializer = SerializerRegistry3.GetConverter(typeof(ZenviNor.RectangleF));
        rectangleSerializer.Write(item.GetTargetBounds(), writer);
        rectangleSerializer.Write(item.GetSourceBounds(), writer);
        SerializerRegistry3.GetConverter(typeof(CadRasterImage2)).Write(item.GetRenderTarget(), writer);

        WriteGraphicsSettings(item, writer);
    }

    /// <summary>
    /// Starts and ends with the same converter types as WriteImageRenderer, a GraphicsRecorder and
    /// a CadRasterImage2. Between them come the line style as an int32, the bounds and a point
    /// array, followed by the settings with no stroke or brush.
    /// </summary>
    private void WritePathDraw(PathDrawCommand item, BinaryWriter writer)
    {
        SerializerRegistry3.GetConverter(typeof(GraphicsRecorder)).Write(item.GetTransform(), writer);
        writer.Write((int)item.GetLineStyle());
        SerializerRegistry3.GetConverter(typeof(ZenviNor.RectangleF)).Write(item.GetBounds(), writer);
        SerializerRegistry3.GetConverter(typeof(ZenviNor.PointF[])).Write(item.GetPoints(), writer);
        SerializerRegistry3.GetConverter(typeof(CadRasterImage2)).Write(item.GetTextStyle(), writer);

        WriteGraphicsSettings(item, writer);
    }

    /// <summary>
    /// Shared with PageRenderer3. The text goes through the registry's string converter rather than
    /// BinaryWriter.Write(string), so ReadAlignedText must use that same converter to stay aligned.
    /// </summary>
    private void WriteAlignedText(AlignedText item, BinaryWriter writer)
    {
        SerializerRegistry3.GetConverter(typeof(ZenviNor.RectangleF)).Write(item.GetBounds(), writer);
        SerializerRegistry3.GetConverter(typeof(FontSpec)).Write(item.GetFont(), writer);
        SerializerRegistry3.GetConverter(typeof(TextFormat3)).Write(item.GetAlignment(), writer);
        SerializerRegistry3.GetConverter(typeof(string)).Write(item.GetText(), writer);

        WriteOperationBrush(item, writer);
    }
    /// <summary>
    /// Start point then end point through one converter, followed by the stroke tail.
    /// </summary>
    private void WritePointPair(PointPairShape item, BinaryWriter writer)
    {
        var pointSerializer = SerializerRegistry3.GetConverter(typeof(ZenviNor.PointF));
        pointSerializer.Write(item.GetStartPoint(), writer);
        pointSerializer.Write(item.GetEndPoint(), writer);
        WriteStrokeResource(item, writer);
    }

    /// <summary>
    /// The source goes through the GraphicGroup converter, then the stroke tail.
    /// </summary>
    private void WriteSourceWriter(SourceWriter item, BinaryWriter writer)
    {
        SerializerRegistry3.GetConverter(typeof(GraphicGroup)).Write(item.GetSource(), writer);
        WriteStrokeResource(item, writer);
    }

    /// <summary>
    /// The X and Y offsets follow the bounds, in the same pattern as the spacing pair in
    /// WriteBoundedShape.
    /// </summary>
    private void WriteRectangleShape(RectangleShape2 item, BinaryWriter writer)
    {
        SerializerRegistry3.GetConverter(typeof(ZenviNor.RectangleF)).Write(item.GetBounds(), writer);
        writer.Write(item.GetOffsetX());
        writer.Write(item.GetOffsetY());
        WriteStrokeResource(item, writer);
    }

    /// <summary>
    /// Points array, then the stroke tail.
    /// </summary>
    private void WritePolyline(PolylineGraphic item, BinaryWriter writer)
    {
        SerializerRegistry3.GetConverter(typeof(ZenviNor.PointF[])).Write(item.GetPoints(), writer);
        WriteStrokeResource(item, writer);
    }

    /// <summary>
    /// Bounds then the brush tail; WriteBoundedLayer below has the identical layout.
    /// </summary>
    private void WriteBoundedElement(BoundedElement item, BinaryWriter writer)
    {
        SerializerRegistry3.GetConverter(typeof(ZenviNor.RectangleF)).Write(item.GetBounds(), writer);
        WriteOperationBrush(item, writer);
    }

    private void WriteBoundedLayer(BoundedLayer item, BinaryWriter writer)
    {
        SerializerRegistry3.GetConverter(typeof(ZenviNor.RectangleF)).Write(item.GetBounds(), writer);
        WriteOperationBrush(item, writer);
    }

    /// <summary>
    /// The brush value is written first as an int32, then the points, then the width, then the
    /// brush tail; ReadStrokedPath converts the int back to FlagKind3.
    /// </summary>
    private void WriteStrokedPath(StrokedPath item, BinaryWriter writer)
    {
        writer.Write((int)item.GetBrush());
        SerializerRegistry3.GetConverter(typeof(ZenviNor.PointF[])).Write(item.GetPoints(), writer);
        writer.Write(item.GetWidth());
        WriteOperationBrush(item, writer);
    }

    /// <summary>
    /// The resource goes through the GraphicGroup converter, then the brush tail.
    /// </summary>
    private void WriteResourceNode(ResourceDrawNode item, BinaryWriter writer)
    {
        SerializerRegistry3.GetConverter(typeof(GraphicGroup)).Write(item.GetResource(), writer);
        WriteOperationBrush(item, writer);
    }

    /// <summary>
    /// Scale X then scale Y follow the bounds, before the brush tail.
    /// </summary>
    private void WriteBoundedDrawable(BoundedDrawable item, BinaryWriter writer)
    {
        SerializerRegistry3.GetConverter(typeof(ZenviNor.RectangleF)).Write(item.GetBounds(), writer);
        writer.Write(item.GetScaleX());
        writer.Write(item.GetScaleY());
        WriteOperationBrush(item, writer);
    }

    /// <summary>
    /// The content goes through the ShapeBuilder converter, then the brush tail.
    /// </summary>
    private void WriteContentRenderer(ImageRenderer4 item, BinaryWriter writer)
    {
        SerializerRegistry3.GetConverter(typeof(ShapeBuilder)).Write(item.GetContent(), writer);
        WriteOperationBrush(item, writer);
    }

    /// <summary>
    /// Three converter-backed fields in source, order, filter sequence, then the settings with no
    /// stroke or brush.
    /// </summary>
    private void WritePipelineStep(PrependPipelineStep item, BinaryWriter writer)
    {
        SerializerRegistry3.GetConverter(typeof(AffineMatrix7)).Write(item.GetSource(), writer);
        SerializerRegistry3.GetConverter(typeof(InsertMode)).Write(item.GetOrder(), writer);
        SerializerRegistry3.GetConverter(typeof(BlendMode5)).Write(item.GetFilter(), writer);

        WriteGraphicsSettings(item, writer);
    }

    /// <summary>
    /// Same layout as WriteStrokedPath without the width field.
    /// </summary>
    private void WritePointsWriter(CadPointsWriter item, BinaryWriter writer)
    {
        writer.Write((int)item.GetBrush());
        SerializerRegistry3.GetConverter(typeof(ZenviNor.PointF[])).Write(item.GetPoints(), writer);
        WriteOperationBrush(item, writer);
    }

    /// <summary>
    /// Reached for StyleApplier3: the colour through its converter, then the settings directly.
    /// </summary>
    private void WriteColoredPrimitive(ColoredPrimitive item, BinaryWriter writer)
    {
        SerializerRegistry3.GetConverter(typeof(ZenviNor.Color)).Write(item.GetColor(), writer);

        WriteGraphicsSettings(item, writer);
    }

    /// <summary>
    /// Shared tail for stroke-based shapes: the stroke style through its converter, then the
    /// settings. It takes CadDrawingWriterBase, so each type routed here must derive from it.
    /// </summary>
    private void WriteStrokeResource(CadDrawingWriterBase item, BinaryWriter writer)
    {
        SerializerRegistry3.GetConverter(typeof(StrokeStyle3)).Write(item.GetResource(), writer);

        WriteGraphicsSettings(item, writer);
    }

    /// <summary>
    /// Shared tail for brush-based operations. The brush goes through TypedValueSerializer with
    /// ScalarBase as the declared type, and ReadOperationBrush passes the same declared type when
    /// reading.
    /// </summary>
    private void WriteOperationBrush(DrawingOperation item, BinaryWriter writer)
    {
        TypedValueSerializer.WriteValue(item.Brush(), typeof(ScalarBase), writer);

        WriteGraphicsSettings(item, writer);
    }

    /// <summary>
    /// Ends every record written here. Four enum values are each written as an int32, for 16 bytes
    /// in the order compositing, interpolation, smoothing, text hint. For example, a null value
    /// costs 1 byte, while every non-null record finishes with these 16.
    /// </summary>
    private void WriteGraphicsSettings(GraphicsRendererBase item, BinaryWriter writer)
    {
        writer.Write((int)item.GetCompositing());
        writer.Write((int)item.GetInterpolationMode());
        writer.Write((int)item.GetSmoothingMode());
        writer.Write((int)item.GetTextRenderingHint());
    }

    /// <summary>
    /// Mirror of WriteBoundedShape: bounds, two ReadSingle calls for the spacings, then the stroke
    /// tail.
    /// </summary>
    private void ReadBoundedShape(BoundedShape item, BinaryReader reader)
    {
        item.SetBounds((RectangleF)SerializerRegistry3.GetConverter(typeof(RectangleF)).Read(reader));
        item.SetHorizontalSpacing(reader.ReadSingle());
        item.SetVerticalSpacing(reader.ReadSingle());
        ReadStrokeResource(item, reader);
    }

    /// <summary>
    /// Reuses one converter and fills the corners first to fourth, matching the write order.
    /// </summary>
    private void ReadQuad(QuadPrimitive item, BinaryReader reader)
    {
        var pointSerializer = SerializerRegistry3.GetConverter(typeof(ZenviNor.PointF));
        item.SetFirstCorner((PointF)pointSerializer.Read(reader));
        item.SetSecondCorner((PointF)pointSerializer.Read(reader));
        item.SetThirdCorner((PointF)pointSerializer.Read(reader));
        item.SetFourthCorner((PointF)pointSerializer.Read(reader));
        ReadStrokeResource(item, reader);
    }

    /// <summary>
    /// Called for both CurveCommand and DrawingEmitter; Read has already created the concrete
    /// object.
    /// </summary>
    private void ReadCurve(CurveCommand item, BinaryReader reader)
    {
        item.SetPoints((PointF[])SerializerRegistry3.GetConverter(typeof(ZenviNor.PointF[])).Read(reader));
        item.SetTension(reader.ReadSingle());
        ReadStrokeResource(item, reader);
    }

    private void ReadBoundsStyle(BoundsStyleApplier item, BinaryReader reader)
    {
        item.SetBounds((RectangleF)SerializerRegistry3.GetConverter(typeof(ZenviNor.RectangleF)).Read(reader));
        ReadStrokeResource(item, reader);
    }

    private void ReadBoundsRegion(BoundsRegion item, BinaryReader reader)
    {
        item.SetBounds((RectangleF)SerializerRegistry3.GetConverter(typeof(ZenviNor.RectangleF)).Read(reader));
        ReadStrokeResource(item, reader);
    }

    /// <summary>
    /// The int32 attributes value is cast to GraphicsUnit. C# does not range-check such casts, so
    /// an unknown number becomes an undefined enum value rather than an error.
    /// </summary>
    private void ReadImageRenderer(ImageRenderer item, BinaryReader reader)
    {
        item.SetClipPath((GraphicsRecorder)SerializerRegistry3.GetConverter(typeof(GraphicsRecorder)).Read(reader));
        item.SetAttributes((GraphicsUnit)reader.ReadInt32());
        var rectangleSerializer = SerializerRegistry3.GetConverter(typeof(ZenviNor.RectangleF));
        item.SetTargetBounds((RectangleF)rectangleSerializer.Read(reader));
        item.SetSourceBounds((RectangleF)rectangleSerializer.Read(reader));

        item.SetRenderTarget((CadRasterImage2)SerializerRegistry3.GetConverter(typeof(CadRasterImage2)).Read(reader));

        ReadGraphicsSettings(item, reader);
    }

    /// <summary>
    /// Mirrors WritePathDraw field by field; the line-style int32 is cast without a range check.
    /// </summary>
    private void ReadPathDraw(PathDrawCommand item, BinaryReader reader)
    {
        item.SetTransform((GraphicsRecorder)SerializerRegistry3.GetConverter(typeof(GraphicsRecorder)).Read(reader));
        item.SetLineStyle((GraphicsUnit)reader.ReadInt32());
        item.SetBounds((RectangleF)SerializerRegistry3.GetConverter(typeof(ZenviNor.RectangleF)).Read(reader));
        item.SetPoints((PointF[])SerializerRegistry3.GetConverter(typeof(ZenviNor.PointF[])).Read(reader));

        item.SetTextStyle((CadRasterImage2)SerializerRegistry3.GetConverter(typeof(CadRasterImage2)).Read(reader));

        ReadGraphicsSettings(item, reader);
    }

    /// <summary>
    /// Used for both AlignedText and PageRenderer3, in the same order as WriteAlignedText.
    /// </summary>
    private void ReadAlignedText(AlignedText item, BinaryReader reader)
    {
        item.SetBounds((RectangleF)SerializerRegistry3.GetConverter(typeof(ZenviNor.RectangleF)).Read(reader));
        item.SetFont((FontSpec)SerializerRegistry3.GetConverter(typeof(FontSpec)).Read(reader));
        item.SetAlignment((TextFormat3)SerializerRegistry3.GetConverter(typeof(TextFormat3)).Read(reader));
        item.SetText((string)SerializerRegistry3.GetConverter(typeof(string)).Read(reader));

        ReadOperationBrush(item, reader);
    }

    /// <summary>
    /// Start point is read before end point, as written.
    /// </summary>
    private void ReadPointPair(PointPairShape item, BinaryReader reader)
    {
        var pointSerializer = SerializerRegistry3.GetConverter(typeof(ZenviNor.PointF));
        item.SetStartPoint((PointF)pointSerializer.Read(reader));
        item.SetEndPoint((PointF)pointSerializer.Read(reader));
        ReadStrokeResource(item, reader);
    }

    private void ReadSourceWriter(SourceWriter item, BinaryReader reader)
    {
        item.SetSource((GraphicGroup)SerializerRegistry3.GetConverter(typeof(GraphicGroup)).Read(reader));
        ReadStrokeResource(item, reader);
    }

    /// <summary>
    /// Offset X is read before offset Y, as written.
    /// </summary>
    private void ReadRectangleShape(RectangleShape2 item, BinaryReader reader)
    {
        item.SetBounds((RectangleF)SerializerRegistry3.GetConverter(typeof(ZenviNor.RectangleF)).Read(reader));
        item.SetOffsetX(reader.ReadSingle());
        item.SetOffsetY(reader.ReadSingle());
        ReadStrokeResource(item, reader);
    }

    private void ReadPolyline(PolylineGraphic item, BinaryReader reader)
    {
        item.SetPoints((PointF[])SerializerRegistry3.GetConverter(typeof(ZenviNor.PointF[])).Read(reader));
        ReadStrokeResource(item, reader);
    }

    private void ReadBoundedElement(BoundedElement item, BinaryReader reader)
    {
        item.SetBounds((RectangleF)SerializerRegistry3.GetConverter(typeof(ZenviNor.RectangleF)).Read(reader));
        ReadOperationBrush(item, reader);
    }

    private void ReadBoundedLayer(BoundedLayer item, BinaryReader reader)
    {
        item.SetBounds((RectangleF)SerializerRegistry3.GetConverter(typeof(ZenviNor.RectangleF)).Read(reader));
        ReadOperationBrush(item, reader);
    }

    /// <summary>
    /// The int32 is cast to FlagKind3 unchecked before the points and width are read.
    /// </summary>
    private void ReadStrokedPath(StrokedPath item, BinaryReader reader)
    {
        item.SetBrush((FlagKind3)reader.ReadInt32());
        item.SetPoints((PointF[])SerializerRegistry3.GetConverter(typeof(ZenviNor.PointF[])).Read(reader));

        item.SetWidth(reader.ReadSingle());
        ReadOperationBrush(item, reader);
    }

    private void ReadResourceNode(ResourceDrawNode item, BinaryReader reader)
    {
        item.SetResource((GraphicGroup)SerializerRegistry3.GetConverter(typeof(GraphicGroup)).Read(reader));
        ReadOperationBrush(item, reader);
    }

    /// <summary>
    /// Scale X is read before scale Y, then the brush tail.
    /// </summary>
    private void ReadBoundedDrawable(BoundedDrawable item, BinaryReader reader)
    {
        item.SetBounds((RectangleF)SerializerRegistry3.GetConverter(typeof(ZenviNor.RectangleF)).Read(reader));
        item.SetScaleX(reader.ReadSingle());
        item.SetScaleY(reader.ReadSingle());
        ReadOperationBrush(item, reader);
    }

    private void ReadContentRenderer(ImageRenderer4 item, BinaryReader reader)
    {
        item.SetContent((ShapeBuilder)SerializerRegistry3.GetConverter(typeof(ShapeBuilder)).Read(reader));
        ReadOperationBrush(item, reader);
    }

    /// <summary>
    /// Each converter result is cast to the setter's type; a converter returning another type makes
    /// the cast throw InvalidCastException.
    /// </summary>
    private void ReadPipelineStep(PrependPipelineStep item, BinaryReader reader)
    {
        item.SetSource((AffineMatrix7)SerializerRegistry3.GetConverter(typeof(AffineMatrix7)).Read(reader));
        item.SetOrder((InsertMode)SerializerRegistry3.GetConverter(typeof(InsertMode)).Read(reader));
        item.SetFilter((BlendMode5)SerializerRegistry3.GetConverter(typeof(BlendMode5)).Read(reader));

        ReadGraphicsSettings(item, reader);
    }

    /// <summary>
    /// Same as ReadStrokedPath without the width.
    /// </summary>
    private void ReadPointsWriter(CadPointsWriter item, BinaryReader reader)
    {
        item.SetBrush((FlagKind3)reader.ReadInt32());
        item.SetPoints((PointF[])SerializerRegistry3.GetConverter(typeof(ZenviNor.PointF[])).Read(reader));

        ReadOperationBrush(item, reader);
    }

    /// <summary>
    /// Fills the colour of a StyleApplier3 and then its settings, mirroring WriteColoredPrimitive.
    /// </summary>
    private void ReadColoredPrimitive(ColoredPrimitive name, BinaryReader br)
    {
        name.SetColor((Color)SerializerRegistry3.GetConverter(typeof(Color)).Read(br));

        ReadGraphicsSettings(name, br);
    }

    /// <summary>
    /// Reads the stroke style and then the settings, mirroring WriteStrokeResource.
    /// </summary>
    private void ReadStrokeResource(CadDrawingWriterBase name, BinaryReader br)
    {
        name.SetResource((StrokeStyle3)SerializerRegistry3.GetConverter(typeof(StrokeStyle3)).Read(br));

        ReadGraphicsSettings(name, br);
    }

    /// <summary>
    /// Reads the brush with the same ScalarBase declared type used on write, then the settings.
    /// </summary>
    private void ReadOperationBrush(DrawingOperation item, BinaryReader reader)
    {
        item.SetBrush((ScalarBase)TypedValueSerializer.ReadValue(typeof(ScalarBase), reader));

        ReadGraphicsSettings(item, reader);
    }

    /// <summary>
    /// Reads the four int32 values in the order WriteGraphicsSettings wrote them, with unchecked
    /// enum casts. A stream that ends early makes ReadInt32 throw EndOfStreamException.
    /// </summary>
    private void ReadGraphicsSettings(GraphicsRendererBase item, BinaryReader reader)
    {
        item.SetCompositing((FillBrush)reader.ReadInt32());
        item.SetInterpolationMode((InterpolationMode)reader.ReadInt32());
        item.SetSmoothingMode((SmoothingMode)reader.ReadInt32());
        item.SetTextRenderingHint((TextRenderingHint)reader.ReadInt32());
    }
}
