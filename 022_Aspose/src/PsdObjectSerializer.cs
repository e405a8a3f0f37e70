/*
 * Implements IBinarySerializer for a fixed set of drawing-operation types. WriteObject writes a
 * presence flag, the assembly-qualified type name, and then a payload chosen by exact runtime
 * type. ReadObject reads the flag and the name, resolves the type, creates a fresh instance and
 * fills it through the matching Deserialize overload. Each Serialize overload writes its own
 * fields, either through serializers from FormatterRegistry or as raw primitives. It then chains
 * to a shared part (PenRenderer, BrushItem or ColoredRasterRenderer) that ends with
 * RenderSettingsBase, so every write order must match its paired read order exactly. The stored
 * context is passed on when brushes and ImageEffect images are read.
 */
using System;
using System.IO;
using Aspose.PSD;
using Aspose.PSD.Effects;
using Aspose.PSD.RegionActions;

internal sealed partial class PsdObjectSerializer : IBinarySerializer
{
    /// <summary>
    /// Read only through Context(), which is passed to the brush and ImageEffect image readers; it
    /// must be set before ReadObject for those reads to see it.
    /// </summary>
    private BlockKind context;

    public PsdObjectSerializer()
    {
    }

    public BlockKind Context()
    {
        return context;
    }

    public void SetContext(BlockKind value)
    {
        context = value;
    }

    /// <summary>
    /// Stream layout: a bool, then, only when it is true, the type name string and the payload.
    /// Matching uses exact type equality, so an unlisted subclass throws NotSupportedException even
    /// when its base class is listed. Several types share one payload: ClosedCurveRenderer uses
    /// CurveShape's, both image-adjustment types use ImageDrawOperation's, TextItemVariant uses
    /// TextRenderer's, and BackgroundFiller uses ColoredRasterRenderer's.
    /// </summary>
    public void WriteObject(object o, BinaryWriter bw)
    {
        bw.Write(o != null);
        if (o == null) {
            return;
        }

        Type oType = o.GetType();
        // ReadObject passes this name to Type.GetType, so the reading side must be able to load
        // the type from it.
        bw.Write(oType.AssemblyQualifiedName);

        // BackgroundFiller is written through the ColoredRasterRenderer overload, which writes the
        // fill color and then the render settings.
        if (oType == typeof(BackgroundFiller))
            Serialize((ColoredRasterRenderer)o, bw);
        else if (oType == typeof(ArcShape))
            Serialize((ArcShape)o, bw);
        else if (oType == typeof(BezierShape))
            Serialize((BezierShape)o, bw);
        else if (oType == typeof(CurveShape) || oType == typeof(ClosedCurveRenderer))
            Serialize((CurveShape)o, bw);
        else if (oType == typeof(EllipseShape3))
            Serialize((EllipseShape3)o, bw);
        else if (oType == typeof(ImageDrawOperation) || oType == typeof(ImageAdjustmentVariant) || oType == typeof(ImageAdjustmentAlternate))
            Serialize((ImageDrawOperation)o, bw);
        else if (oType == typeof(ImageEffect))
            Serialize((ImageEffect)o, bw);
        else if (oType == typeof(LineShape))
            Serialize((LineShape)o, bw);
        else if (oType == typeof(PathShape2))
            Serialize((PathShape2)o, bw);
        else if (oType == typeof(PieShape))
            Serialize((PieShape)o, bw);
        else if (oType == typeof(PointsShape))
            Serialize((PointsShape)o, bw);
        else if (oType == typeof(RectangleBounds))
            Serialize((RectangleBounds)o, bw);
        else if (oType == typeof(TextRenderer) || oType == typeof(TextItemVariant))
            Serialize((TextRenderer)o, bw);
        else if (oType == typeof(FilledPath))
            Serialize((FilledPath)o, bw);
        else if (oType == typeof(EllipseShape2))
            Serialize((EllipseShape2)o, bw);
        else if (oType == typeof(PathFill))
            Serialize((PathFill)o, bw);
        else if (oType == typeof(PieShapeRenderer))
            Serialize((PieShapeRenderer)o, bw);
        else if (oType == typeof(PolygonFill))
            Serialize((PolygonFill)o, bw);
        else if (oType == typeof(RectangleFillRenderer))
            Serialize((RectangleFillRenderer)o, bw);
        else if (oType == typeof(RegionFillStyle))
            Serialize((RegionFillStyle)o, bw);
        else if (oType == typeof(TransformFilter))
            Serialize((TransformFilter)o, bw);
        else if (oType == typeof(ClipRegion))
            Serialize((ClipRegion)o, bw);
        else
            throw new NotSupportedException(string.Format(StringTable.DecodeString(2109624029), this.GetType().FullName, oType.FullName));
    }

    /// <summary>
    /// Mirrors WriteObject. Each branch creates the exact recorded type with its parameterless
    /// constructor, then casts it to the same overload the writer used, so the object keeps its
    /// concrete type while reading the shared payload.
    /// </summary>
    public object ReadObject(BinaryReader br)
    {
        bool hasObj = br.ReadBoolean();
        if (!hasObj) {
            return null;
        }

        string typeName = br.ReadString();
        // An unknown or unresolvable name yields null here. It matches no branch and reaches the
        // final throw.
        Type type = Type.GetType(typeName);
        // A BackgroundFiller is filled through the ColoredRasterRenderer reader, matching the
        // write side.
        if (type == typeof(BackgroundFiller)) {
            BackgroundFiller result = new BackgroundFiller();
            Deserialize((ColoredRasterRenderer)result, br);
            return result;
        }

        if (type == typeof(ArcShape)) {
            ArcShape result = new ArcShape();
            Deserialize(result, br);
            return result;
        }

        if (type == typeof(BezierShape)) {
            BezierShape result = new BezierShape();
            Deserialize(result, br);
            return result;
        }

        // ClosedCurveRenderer needs its own branch because matching is by exact type; it reads the
        // CurveShape payload.
        if (type == typeof(ClosedCurveRenderer)) {
            ClosedCurveRenderer result = new ClosedCurveRenderer();
            Deserialize((CurveShape)result, br);
            return result;
        }

        if (type == typeof(CurveShape)) {
            CurveShape result = new CurveShape();
            Deserialize(result, br);
            return result;
        }

        if (type == typeof(EllipseShape3)) {
            EllipseShape3 result = new EllipseShape3();
            Deserialize(result, br);
            return result;
        }

        if (type == typeof(ImageDrawOperation)) {
            ImageDrawOperation result = new ImageDrawOperation();
            Deserialize(result, br);
            return result;
        }

        if (type == typeof(ImageEffect)) {
            ImageEffect result = new ImageEffect();
            Deserialize(result, br);
            return result;
        }

        // Both image-adjustment types read the ImageDrawOperation payload that WriteObject wrote
        // for them.
        if (type == typeof(ImageAdjustmentVariant)) {
            ImageAdjustmentVariant result = new ImageAdjustmentVariant();
            Deserialize((ImageDrawOperation)result, br);
            return result;
        }

        if (type == typeof(ImageAdjustmentAlternate)) {
            ImageAdjustmentAlternate result = new ImageAdjustmentAlternate();
            Deserialize((ImageDrawOperation)result, br);
            return result;
        }

        if (type == typeof(LineShape)) {
            LineShape result = new LineShape();
            Deserialize(result, br);
            return result;
        }

        if (type == typeof(PathShape2)) {
            PathShape2 result = new PathShape2();
            Deserialize(result, br);
            return result;
        }

        if (type == typeof(PieShape)) {
            PieShape result = new PieShape();
            Deserialize(result, br);
            return result;
        }

        if (type == typeof(PointsShape)) {
            PointsShape result = new PointsShape();
            Deserialize(result, br);
            return result;
        }

        if (type == typeof(RectangleBounds)) {
            RectangleBounds result = new RectangleBounds();
            Deserialize(result, br);
            return result;
        }

        if (type == typeof(TextRenderer)) {
            TextRenderer result = new TextRenderer();
            Deserialize(result, br);
            return result;
        }

        // TextItemVariant reads the TextRenderer payload, matching the write side.
        if (type == typeof(TextItemVariant)) {
            TextItemVariant result = new TextItemVariant();
            Deserialize((TextRenderer)result, br);
            return result;
        }

        if (type == typeof(FilledPath)) {
            FilledPath result = new FilledPath();
            Deserialize(result, br);
            return result;
        }

        if (type == typeof(EllipseShape2)) {
            EllipseShape2 result = new EllipseShape2();
            Deserialize(result, br);
            return result;
        }

        if (type == typeof(PathFill)) {
            PathFill result = new PathFill();
            Deserialize(result, br);
            return result;
        }

        if (type == typeof(PieShapeRenderer)) {
            PieShapeRenderer result = new PieShapeRenderer();
            Deserialize(result, br);
            return result;
        }

        if (type == typeof(PolygonFill)) {
            PolygonFill result = new PolygonFill();
            Deserialize(result, br);
            return result;
        }

        if (type == typeof(RectangleFillRenderer)) {
            RectangleFillRenderer result = new RectangleFillRenderer();
            Deserialize(result, br);
            return result;
        }

        if (type == typeof(RegionFillStyle)) {
            RegionFillStyle result = new RegionFillStyle();
            Deserialize(result, br);
            return result;
        }

        if (type == typeof(TransformFilter)) {
            TransformFilter result = new TransformFilter();
            Deserialize(result, br);
            return result;
        }

        if (type == typeof(ClipRegion)) {
            ClipRegion result = new ClipRegion();
            Deserialize(result, br);
            return result;
        }

        // When the name did not resolve, type is null and the message receives a null type name.
        throw new NotSupportedException(string.Format(StringTable.DecodeString(2109623821), this.GetType().FullName, type?.FullName));
    }

    /// <summary>
    /// Layout: bounds through the RectangleF serializer, then start and sweep angles as raw values
    /// that the reader takes back with ReadSingle, then the pen part.
    /// </summary>
    private void Serialize(ArcShape arc, BinaryWriter bw)
    {
        FormatterRegistry.Resolve(typeof(RectangleF)).WriteObject(arc.Bounds, bw);
        bw.Write(arc.StartAngle);
        bw.Write(arc.SweepAngle);
        Serialize((PenRenderer)arc, bw);
    }

    /// <summary>
    /// The four points are written as start, end, control 1, control 2; Deserialize reads them in
    /// the same order with the same PointF serializer.
    /// </summary>
    private void Serialize(BezierShape bezier, BinaryWriter bw)
    {
        IBinarySerializer serializer = FormatterRegistry.Resolve(typeof(PointF));
        serializer.WriteObject(bezier.GetStartPoint(), bw);
        serializer.WriteObject(bezier.GetEndPoint(), bw);
        serializer.WriteObject(bezier.GetControlPoint1(), bw);
        serializer.WriteObject(bezier.GetControlPoint2(), bw);
        Serialize((PenRenderer)bezier, bw);
    }

    /// <summary>
    /// Layout: the point array, the tension as a raw value, then the pen part. ClosedCurveRenderer
    /// objects use this same layout.
    /// </summary>
    private void Serialize(CurveShape curve, BinaryWriter bw)
    {
        FormatterRegistry.Resolve(typeof(PointF[])).WriteObject(curve.Points, bw);
        bw.Write(curve.Tension);
        Serialize((PenRenderer)curve, bw);
    }

    /// <summary>
    /// Bounds, then the pen part; RectangleBounds below writes the same layout.
    /// </summary>
    private void Serialize(EllipseShape3 ellipse, BinaryWriter bw)
    {
        FormatterRegistry.Resolve(typeof(RectangleF)).WriteObject(ellipse.GetBounds(), bw);
        Serialize((PenRenderer)ellipse, bw);
    }

    private void Serialize(RectangleBounds rectangle, BinaryWriter bw)
    {
        FormatterRegistry.Resolve(typeof(RectangleF)).WriteObject(rectangle.GetBounds(), bw);
        Serialize((PenRenderer)rectangle, bw);
    }

    /// <summary>
    /// Layout: attributes, unit as Int32, destination rectangle before source rectangle, image,
    /// render settings. Swapping the two rectangles here without changing the reader would swap
    /// them on load.
    /// </summary>
    private void Serialize(ImageDrawOperation operation, BinaryWriter bw)
    {
        FormatterRegistry.Resolve(typeof(ImageAttributes)).WriteObject(operation.GetAttributes(), bw);
        bw.Write((int)operation.GetUnit());

        IBinarySerializer rectangleSerializer = FormatterRegistry.Resolve(typeof(RectangleF));
        rectangleSerializer.WriteObject(operation.GetDestRect(), bw);
        rectangleSerializer.WriteObject(operation.GetSourceRect(), bw);

        FormatterRegistry.Resolve(typeof(Image)).WriteObject(operation.GetImage(), bw);
        Serialize((RenderSettingsBase)operation, bw);
    }

    /// <summary>
    /// The image is written with the registry's Image serializer, while the reader may use
    /// ImageSerializer.ReadImageWithOptions instead, so both read paths must consume what this
    /// write produces.
    /// </summary>
    private void Serialize(ImageEffect effect, BinaryWriter bw)
    {
        FormatterRegistry.Resolve(typeof(ImageAttributes)).WriteObject(effect.GetAttributes(), bw);
        bw.Write((int)effect.GetUnit());
        FormatterRegistry.Resolve(typeof(RectangleF)).WriteObject(effect.GetArea(), bw);
        FormatterRegistry.Resolve(typeof(PointF[])).WriteObject(effect.GetPoints(), bw);
        FormatterRegistry.Resolve(typeof(Image)).WriteObject(effect.GetImage(), bw);
        Serialize((RenderSettingsBase)effect, bw);
    }

    /// <summary>
    /// Text chains to the brush part, not the pen part: bounds, font, format, string, then the
    /// brush and render settings.
    /// </summary>
    private void Serialize(TextRenderer text, BinaryWriter bw)
    {
        FormatterRegistry.Resolve(typeof(RectangleF)).WriteObject(text.Bounds, bw);
        FormatterRegistry.Resolve(typeof(Font)).WriteObject(text.Font, bw);
        FormatterRegistry.Resolve(typeof(StringFormat)).WriteObject(text.Format, bw);
        FormatterRegistry.Resolve(typeof(string)).WriteObject(text.Text, bw);
        Serialize((BrushItem)text, bw);
    }

    /// <summary>
    /// Start point, then end point, then the pen part.
    /// </summary>
    private void Serialize(LineShape line, BinaryWriter bw)
    {
        IBinarySerializer serializer = FormatterRegistry.Resolve(typeof(PointF));
        serializer.WriteObject(line.StartPoint, bw);
        serializer.WriteObject(line.EndPoint, bw);
        Serialize((PenRenderer)line, bw);
    }

    /// <summary>
    /// The GraphicsPath goes through its registry serializer, followed by the pen part.
    /// </summary>
    private void Serialize(PathShape2 path, BinaryWriter bw)
    {
        FormatterRegistry.Resolve(typeof(GraphicsPath)).WriteObject(path.GetPath(), bw);
        Serialize((PenRenderer)path, bw);
    }

    /// <summary>
    /// Bounds, start angle, sweep angle, pen part; the same field order as ArcShape, but read
    /// through getters and setters.
    /// </summary>
    private void Serialize(PieShape pie, BinaryWriter bw)
    {
        FormatterRegistry.Resolve(typeof(RectangleF)).WriteObject(pie.GetBounds(), bw);
        bw.Write(pie.GetStartAngle());
        bw.Write(pie.GetSweepAngle());
        Serialize((PenRenderer)pie, bw);
    }

    /// <summary>
    /// Point array, then the pen part.
    /// </summary>
    private void Serialize(PointsShape shape, BinaryWriter bw)
    {
        FormatterRegistry.Resolve(typeof(PointF[])).WriteObject(shape.GetPoints(), bw);
        Serialize((PenRenderer)shape, bw);
    }

    /// <summary>
    /// Bounds, then the brush part; RectangleFillRenderer below writes the same layout.
    /// </summary>
    private void Serialize(EllipseShape2 ellipse, BinaryWriter bw)
    {
        FormatterRegistry.Resolve(typeof(RectangleF)).WriteObject(ellipse.GetBounds(), bw);
        Serialize((BrushItem)ellipse, bw);
    }

    private void Serialize(RectangleFillRenderer rectangle, BinaryWriter bw)
    {
        FormatterRegistry.Resolve(typeof(RectangleF)).WriteObject(rectangle.GetBounds(), bw);
        Serialize((BrushItem)rectangle, bw);
    }

    /// <summary>
    /// Fill mode is written first as Int32, then the points and the tension, then the brush part;
    /// PolygonFill uses the same start but has no tension.
    /// </summary>
    private void Serialize(FilledPath path, BinaryWriter bw)
    {
        bw.Write((int)path.GetFillMode());
        FormatterRegistry.Resolve(typeof(PointF[])).WriteObject(path.GetPoints(), bw);
        bw.Write(path.GetTension());
        Serialize((BrushItem)path, bw);
    }

    /// <summary>
    /// The path, then the brush part.
    /// </summary>
    private void Serialize(PathFill fill, BinaryWriter bw)
    {
        FormatterRegistry.Resolve(typeof(GraphicsPath)).WriteObject(fill.Path, bw);
        Serialize((BrushItem)fill, bw);
    }

    /// <summary>
    /// Bounds, start angle, sweep angle, then the brush part, where the pen-based pie writes the
    /// pen part.
    /// </summary>
    private void Serialize(PieShapeRenderer pie, BinaryWriter bw)
    {
        FormatterRegistry.Resolve(typeof(RectangleF)).WriteObject(pie.Bounds, bw);
        bw.Write(pie.StartAngle);
        bw.Write(pie.SweepAngle);
        Serialize((BrushItem)pie, bw);
    }

    /// <summary>
    /// The region goes through the Region serializer, then the brush part.
    /// </summary>
    private void Serialize(RegionFillStyle style, BinaryWriter bw)
    {
        FormatterRegistry.Resolve(typeof(Region)).WriteObject(style.Region, bw);
        Serialize((BrushItem)style, bw);
    }

    /// <summary>
    /// Matrix order and effect type are written through registry serializers rather than as raw
    /// ints, and the reader resolves the same serializers.
    /// </summary>
    private void Serialize(TransformFilter filter, BinaryWriter bw)
    {
        FormatterRegistry.Resolve(typeof(Matrix)).WriteObject(filter.GetTransform(), bw);
        FormatterRegistry.Resolve(typeof(MatrixOrder)).WriteObject(filter.GetMatrixOrder(), bw);
        FormatterRegistry.Resolve(typeof(TransformEffectType)).WriteObject(filter.GetEffectType(), bw);
        Serialize((RenderSettingsBase)filter, bw);
    }

    /// <summary>
    /// Unlike the other overloads, this one writes no RenderSettingsBase part. A null action or
    /// region is first replaced on the passed object itself, so the caller's instance is changed by
    /// serializing it.
    /// </summary>
    private void Serialize(ClipRegion re, BinaryWriter bw)
    {
        if (re.GetAction() == null) {
            re.SetAction(new MakeInfiniteRegionAction());
        }

        if (re.GetRegion() == null)
        {
            re.SetRegion(new Region());
        }

        using (MemoryStream memoryStream = new MemoryStream())
        {
            // The region is serialized into a memory buffer first so that its byte count can be
            // written ahead of it: an Int64 length, then the bytes. A 120-byte result writes 8
            // bytes holding 120, followed by the 120 bytes.
            StreamSerializer.WriteObject<ClipRegion>(re, memoryStream);
            byte[] resultBytes = memoryStream.ToArray();
            long length = resultBytes.Length;
            bw.Write(length);
            bw.Write(resultBytes);
        }
    }

    /// <summary>
    /// Fill mode as Int32, then the points, then the brush part.
    /// </summary>
    private void Serialize(PolygonFill polygon, BinaryWriter bw)
    {
        bw.Write((int)polygon.GetFillMode());
        FormatterRegistry.Resolve(typeof(PointF[])).WriteObject(polygon.GetPoints(), bw);
        Serialize((BrushItem)polygon, bw);
    }

    /// <summary>
    /// Fill color through the Color serializer, then the render settings directly, with no pen or
    /// brush.
    /// </summary>
    private void Serialize(ColoredRasterRenderer renderer, BinaryWriter bw)
    {
        FormatterRegistry.Resolve(typeof(Color)).WriteObject(renderer.GetFillColor(), bw);
        Serialize((RenderSettingsBase)renderer, bw);
    }

    /// <summary>
    /// Shared pen part for the outline shapes: the pen through its registry serializer, then the
    /// render settings.
    /// </summary>
    private void Serialize(PenRenderer renderer, BinaryWriter bw)
    {
        FormatterRegistry.Resolve(typeof(Pen)).WriteObject(renderer.Pen, bw);
        Serialize((RenderSettingsBase)renderer, bw);
    }

    /// <summary>
    /// Shared brush part: the brush goes through WritePolymorphic with Brush as its declared type
    /// and is read back by ReadPolymorphic, which also receives Context().
    /// </summary>
    private void Serialize(BrushItem item, BinaryWriter bw)
    {
        ObjectSerializer.WritePolymorphic(item.GetBrush(), typeof(Brush), bw);
        Serialize((RenderSettingsBase)item, bw);
    }

    /// <summary>
    /// Final step of every chain except ClipRegion: four enums as Int32 (16 bytes) in the fixed
    /// order compositing quality, interpolation, smoothing, text rendering.
    /// </summary>
    private void Serialize(RenderSettingsBase attr, BinaryWriter bw)
    {
        bw.Write((int)attr.GetCompositingQuality());
        bw.Write((int)attr.GetInterpolation());
        bw.Write((int)attr.GetSmoothing());
        bw.Write((int)attr.GetTextRendering());
    }

    /// <summary>
    /// Reads fields in the order Serialize(ArcShape) wrote them; the angles come back with
    /// ReadSingle.
    /// </summary>
    private void Deserialize(ArcShape arc, BinaryReader br)
    {
        arc.Bounds = (RectangleF)FormatterRegistry.Resolve(typeof(RectangleF)).ReadObject(br);
        arc.StartAngle = br.ReadSingle();
        arc.SweepAngle = br.ReadSingle();
        Deserialize((PenRenderer)arc, br);
    }

    /// <summary>
    /// Same point order as the writer: start, end, control 1, control 2.
    /// </summary>
    private void Deserialize(BezierShape bezier, BinaryReader br)
    {
        IBinarySerializer serializer = FormatterRegistry.Resolve(typeof(PointF));
        bezier.SetStartPoint((PointF)serializer.ReadObject(br));
        bezier.SetEndPoint((PointF)serializer.ReadObject(br));
        bezier.SetControlPoint1((PointF)serializer.ReadObject(br));
        bezier.SetControlPoint2((PointF)serializer.ReadObject(br));
        Deserialize((PenRenderer)bezier, br);
    }

    /// <summary>
    /// Also fills ClosedCurveRenderer instances, which ReadObject casts to CurveShape.
    /// </summary>
    private void Deserialize(CurveShape curve, BinaryReader br)
    {
        curve.Points = (PointF[])FormatterRegistry.Resolve(typeof(PointF[])).ReadObject(br);
        curve.Tension = br.ReadSingle();
        Deserialize((PenRenderer)curve, br);
    }

    private void Deserialize(EllipseShape3 ellipse, BinaryReader br)
    {
        ellipse.SetBounds((RectangleF)FormatterRegistry.Resolve(typeof(RectangleF)).ReadObject(br));
        Deserialize((PenRenderer)ellipse, br);
    }

    private void Deserialize(RectangleBounds rectangle, BinaryReader br)
    {
        rectangle.SetBounds((RectangleF)FormatterRegistry.Resolve(typeof(RectangleF)).ReadObject(br));
        Deserialize((PenRenderer)rectangle, br);
    }

    /// <summary>
    /// Also fills both image-adjustment types; the unit comes back from its Int32 form.
    /// </summary>
    private void Deserialize(ImageDrawOperation operation, BinaryReader br)
    {
        operation.SetAttributes((ImageAttributes)FormatterRegistry.Resolve(typeof(ImageAttributes)).ReadObject(br));
        operation.SetUnit((GraphicsUnit)br.ReadInt32());

        IBinarySerializer rectangleSerializer = FormatterRegistry.Resolve(typeof(RectangleF));
        operation.SetDestRect((RectangleF)rectangleSerializer.ReadObject(br));
        operation.SetSourceRect((RectangleF)rectangleSerializer.ReadObject(br));

        operation.SetImage((Image)FormatterRegistry.Resolve(typeof(Image)).ReadObject(br));
        Deserialize((RenderSettingsBase)operation, br);
    }

    private void Deserialize(ImageEffect effect, BinaryReader br)
    {
        effect.SetAttributes((ImageAttributes)FormatterRegistry.Resolve(typeof(ImageAttributes)).ReadObject(br));
        effect.SetUnit((GraphicsUnit)br.ReadInt32());
        effect.SetArea((RectangleF)FormatterRegistry.Resolve(typeof(RectangleF)).ReadObject(br));
        effect.SetPoints((PointF[])FormatterRegistry.Resolve(typeof(PointF[])).ReadObject(br));

        // When the registry's Image serializer is an ImageSerializer, the image is read with
        // LoadOptions carrying Context(); otherwise it is read through the plain ReadObject path.
        IBinarySerializer serializer = FormatterRegistry.Resolve(typeof(Image));
        ImageSerializer imageSerializer = serializer as ImageSerializer;
        if (imageSerializer != null)
        {
            LoadOptions options = new LoadOptions();
            options.SerializationContext = Context();
            effect.SetImage((Image)imageSerializer.ReadImageWithOptions(br, options));
        }
        else
        {
            effect.SetImage((Image)FormatterRegistry.Resolve(typeof(Image)).ReadObject(br));
        }

        Deserialize((RenderSettingsBase)effect, br);
    }

    /// <summary>
    /// Also fills TextItemVariant instances; chains to the brush reader to match the writer.
    /// </summary>
    private void Deserialize(TextRenderer text, BinaryReader br)
    {
        text.Bounds = (RectangleF)FormatterRegistry.Resolve(typeof(RectangleF)).ReadObject(br);
        text.Font = (Font)FormatterRegistry.Resolve(typeof(Font)).ReadObject(br);
        text.Format = (StringFormat)FormatterRegistry.Resolve(typeof(StringFormat)).ReadObject(br);
        text.Text = (string)FormatterRegistry.Resolve(typeof(string)).ReadObject(br);
        Deserialize((BrushItem)text, br);
    }

    private void Deserialize(LineShape line, BinaryReader br)
    {
        IBinarySerializer serializer = FormatterRegistry.Resolve(typeof(PointF));
        line.StartPoint = (PointF)serializer.ReadObject(br);
        line.EndPoint = (PointF)serializer.ReadObject(br);
        Deserialize((PenRenderer)line, br);
    }

    private void Deserialize(PathShape2 path, BinaryReader br)
    {
        path.SetPath((GraphicsPath)FormatterRegistry.Resolve(typeof(GraphicsPath)).ReadObject(br));
        Deserialize((PenRenderer)path, br);
    }

    private void Deserialize(PieShape pie, BinaryReader br)
    {
        pie.SetBounds((RectangleF)FormatterRegistry.Resolve(typeof(RectangleF)).ReadObject(br));
        pie.SetStartAngle(br.ReadSingle());
        pie.SetSweepAngle(br.ReadSingle());
        Deserialize((PenRenderer)pie, br);
    }

    private void Deserialize(PointsShape shape, BinaryReader br)
    {
        shape.SetPoints((PointF[])FormatterRegistry.Resolve(typeof(PointF[])).ReadObject(br));
        Deserialize((PenRenderer)shape, br);
    }

    private void Deserialize(EllipseShape2 ellipse, BinaryReader br)
    {
        ellipse.SetBounds((RectangleF)FormatterRegistry.Resolve(typeof(RectangleF)).ReadObject(br));
        Deserialize((BrushItem)ellipse, br);
    }

    private void Deserialize(RectangleFillRenderer rectangle, BinaryReader br)
    {
        rectangle.SetBounds((RectangleF)FormatterRegistry.Resolve(typeof(RectangleF)).ReadObject(br));
        Deserialize((BrushItem)rectangle, br);
    }

    /// <summary>
    /// Fill mode is read first, then the points and the tension, matching Serialize(FilledPath).
    /// </summary>
    private void Deserialize(FilledPath path, BinaryReader br)
    {
        path.SetFillMode((FillMode)br.ReadInt32());
        path.SetPoints((PointF[])FormatterRegistry.Resolve(typeof(PointF[])).ReadObject(br));
        path.SetTension(br.ReadSingle());
        Deserialize((BrushItem)path, br);
    }

    private void Deserialize(PathFill fill, BinaryReader br)
    {
        fill.Path = (GraphicsPath)FormatterRegistry.Resolve(typeof(GraphicsPath)).ReadObject(br);
        Deserialize((BrushItem)fill, br);
    }

    private void Deserialize(PieShapeRenderer pie, BinaryReader br)
    {
        pie.Bounds = (RectangleF)FormatterRegistry.Resolve(typeof(RectangleF)).ReadObject(br);
        pie.StartAngle = br.ReadSingle();
        pie.SweepAngle = br.ReadSingle();
        Deserialize((BrushItem)pie, br);
    }

    private void Deserialize(RegionFillStyle style, BinaryReader br)
    {
        style.Region = (Region)FormatterRegistry.Resolve(typeof(Region)).ReadObject(br);
        Deserialize((BrushItem)style, br);
    }

    /// <summary>
    /// Matrix order and effect type are read through the same registry serializers the writer used,
    /// not as raw ints.
    /// </summary>
    private void Deserialize(TransformFilter filter, BinaryReader br)
    {
        filter.SetTransform((Matrix)FormatterRegistry.Resolve(typeof(Matrix)).ReadObject(br));
        filter.SetMatrixOrder((MatrixOrder)FormatterRegistry.Resolve(typeof(MatrixOrder)).ReadObject(br));
        filter.SetEffectType((TransformEffectType)FormatterRegistry.Resolve(typeof(TransformEffectType)).ReadObject(br));
        Deserialize((RenderSettingsBase)filter, br);
    }

    /// <summary>
    /// Fill mode, then the points, then the brush part; there is no tension here.
    /// </summary>
    private void Deserialize(PolygonFill polygon, BinaryReader br)
    {
        polygon.SetFillMode((FillMode)br.ReadInt32());
        polygon.SetPoints((PointF[])FormatterRegistry.Resolve(typeof(PointF[])).ReadObject(br));
        Deserialize((BrushItem)polygon, br);
    }

    /// <summary>
    /// Used for BackgroundFiller: the color, then the render settings.
    /// </summary>
    private void Deserialize(ColoredRasterRenderer renderer, BinaryReader br)
    {
        renderer.SetFillColor((Color)FormatterRegistry.Resolve(typeof(Color)).ReadObject(br));
        Deserialize((RenderSettingsBase)renderer, br);
    }

    private void Deserialize(PenRenderer renderer, BinaryReader br)
    {
        renderer.Pen = (Pen)FormatterRegistry.Resolve(typeof(Pen)).ReadObject(br);
        Deserialize((RenderSettingsBase)renderer, br);
    }

    /// <summary>
    /// The brush read receives Context(), so the context must be set before ReadObject for it to
    /// affect brush loading.
    /// </summary>
    private void Deserialize(BrushItem item, BinaryReader br)
    {
        item.SetBrush((Brush)ObjectSerializer.ReadPolymorphic(typeof(Brush), br, Context()));
        Deserialize((RenderSettingsBase)item, br);
    }

    /// <summary>
    /// Reads the four Int32 values in the writer's order and casts each one to its enum.
    /// </summary>
    private void Deserialize(RenderSettingsBase attr, BinaryReader br)
    {
        attr.SetCompositingQuality((CompositingQuality)br.ReadInt32());
        attr.SetInterpolation((InterpolationMode)br.ReadInt32());
        attr.SetSmoothing((SmoothingMode)br.ReadInt32());
        attr.SetTextRendering((TextRenderingHint)br.ReadInt32());
    }
}
