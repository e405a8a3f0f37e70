/*
 * Converts a fixed set of drawing-operation objects to and from a binary stream, and defines a
 * fixed-size binary record. Serialize writes a presence flag and the assembly-qualified type name,
 * then picks a type-specific Write by exact runtime type. Deserialize reads both back, constructs
 * a new instance of the named type and fills it with the matching Read. Each Write and Read pair
 * must keep the same field order, and most bodies end with pen or brush data followed by four
 * render-setting integers. The MemoryTracker in serializationContext feeds brush deserialization
 * and the image buffer size hint.
 */
using System;
using System.IO;
using System.Text;
using SelneNo;
using SelneNo.Effects;
internal sealed partial class ObjectSerializer : ISerializer, IDisposableRaster
{
    /// <summary>
    /// Stays null until SetSerializationContext is called. The TransformedImage reader then uses a
    /// buffer size hint of 0, and ReadBrushData passes the null on unchanged.
    /// </summary>
    private MemoryTracker serializationContext;
    public ObjectSerializer()
    {
    }
    public MemoryTracker GetSerializationContext()
    {
        return serializationContext;
    }
    public void SetSerializationContext(MemoryTracker value)
    {
        serializationContext = value;
    }
    /// <summary>
    /// Stream layout is a bool, then for non-null objects a type-name string, then a type-specific
    /// body. A null object writes only false. Types are matched with ==, not by inheritance, so a
    /// subclass missing from this list throws even when its base is listed.
    /// </summary>
    public void Serialize(object obj, BinaryWriter writer)
    {
        // This flag lets Deserialize return null for an absent object before it reads anything
        // else.
        writer.Write(obj != null);
        if (obj == null)
            return;
        Type type = obj.GetType();
        // The full assembly-qualified name lets Type.GetType resolve the type on read. Deserialize
        // then compares the resolved type against its own list, so the two lists must name the
        // same types.
        writer.Write(type.AssemblyQualifiedName);
        if (type == typeof(ColorShape)) Write((ColorRendererBase)obj, writer);
        else if (type == typeof(ArcShape2)) Write((ArcShape2)obj, writer);
        else if (type == typeof(BezierShape2)) Write((BezierShape2)obj, writer);
        else if (type == typeof(CurveShape2) || type == typeof(ClosedCurvePainter)) Write((CurveShape2)obj, writer);
        else if (type == typeof(RectangleStrokeShape)) Write((RectangleStrokeShape)obj, writer);
        else if (type == typeof(ImageDrawable) || type == typeof(CachedImageDrawer) || type == typeof(ImageRasterizer)) Write((ImageDrawable)obj, writer);
        else if (type == typeof(TransformedImage)) Write((TransformedImage)obj, writer);
        else if (type == typeof(LineShape)) Write((LineShape)obj, writer);
        else if (type == typeof(GraphicsPathShape)) Write((GraphicsPathShape)obj, writer);
        else if (type == typeof(PieShape3)) Write((PieShape3)obj, writer);
        else if (type == typeof(PointPolygon)) Write((PointPolygon)obj, writer);
        else if (type == typeof(RectangleBoundsShape)) Write((RectangleBoundsShape)obj, writer);
        else if (type == typeof(TextBoxElement) || type == typeof(TextPathRenderer)) Write((TextBoxElement)obj, writer);
        else if (type == typeof(PolygonShape2)) Write((PolygonShape2)obj, writer);
        else if (type == typeof(RectangleBrushShape)) Write((RectangleBrushShape)obj, writer);
        else if (type == typeof(PathShape2)) Write((PathShape2)obj, writer);
        else if (type == typeof(PieShape2)) Write((PieShape2)obj, writer);
        else if (type == typeof(PolygonShape3)) Write((PolygonShape3)obj, writer);
        else if (type == typeof(RectangleShape2)) Write((RectangleShape2)obj, writer);
        else if (type == typeof(RegionBrush)) Write((RegionBrush)obj, writer);
        else if (type == typeof(TransformShape)) Write((TransformShape)obj, writer);
        else if (type == typeof(ClipRegion)) Write((ClipRegion)obj, writer);
        else throw new NotSupportedException(string.Format(StringTable.GetString(1522913031),
            this.GetType().FullName, type.FullName));
    }
    /// <summary>
    /// Reads the flag first: false returns null without reading further. Type.GetType returns null
    /// when the stored name cannot be resolved. No branch then matches, so the final throw receives
    /// a null type name through type?.FullName.
    /// </summary>
    public object Deserialize(BinaryReader reader)
    {
        if (!reader.ReadBoolean()) return null;
        Type type = Type.GetType(reader.ReadString());

        // Each branch builds the object with its parameterless constructor and lets Read fill it.
        // The Read overload is chosen at compile time from the variable's declared type. A type
        // without its own overload, such as ClosedCurvePainter, reaches the most specific base
        // overload, which must read what Serialize's shared Write produced.
        if (type == typeof(ColorShape)) { var obj = new ColorShape(); Read(obj, reader); return obj; }
        if (type == typeof(ArcShape2)) { var obj = new ArcShape2(); Read(obj, reader); return obj; }
        if (type == typeof(BezierShape2)) { var obj = new BezierShape2(); Read(obj, reader); return obj; }
        if (type == typeof(ClosedCurvePainter)) { var obj = new ClosedCurvePainter(); Read(obj, reader); return obj; }
        if (type == typeof(CurveShape2)) { var obj = new CurveShape2(); Read(obj, reader); return obj; }
        if (type == typeof(RectangleStrokeShape)) { var obj = new RectangleStrokeShape(); Read(obj, reader); return obj; }
        if (type == typeof(ImageDrawable)) { var obj = new ImageDrawable(); Read(obj, reader); return obj; }
        if (type == typeof(TransformedImage)) { var obj = new TransformedImage(); Read(obj, reader); return obj; }
        if (type == typeof(CachedImageDrawer)) { var obj = new CachedImageDrawer(); Read(obj, reader); return obj; }
        if (type == typeof(ImageRasterizer)) { var obj = new ImageRasterizer(); Read(obj, reader); return obj; }
        if (type == typeof(LineShape)) { var obj = new LineShape(); Read(obj, reader); return obj; }
        if (type == typeof(GraphicsPathShape)) { var obj = new GraphicsPathShape(); Read(obj, reader); return obj; }
        if (type == typeof(PieShape3)) { var obj = new PieShape3(); Read(obj, reader); return obj; }
        if (type == typeof(PointPolygon)) { var obj = new PointPolygon(); Read(obj, reader); return obj; }
        if (type == typeof(RectangleBoundsShape)) { var obj = new RectangleBoundsShape(); Read(obj, reader); return obj; }
        if (type == typeof(TextBoxElement)) { var obj = new TextBoxElement(); Read(obj, reader); return obj; }
        if (type == typeof(TextPathRenderer)) { var obj = new TextPathRenderer(); Read(obj, reader); return obj; }
        if (type == typeof(PolygonShape2)) { var obj = new PolygonShape2(); Read(obj, reader); return obj; }
        if (type == typeof(RectangleBrushShape)) { var obj = new RectangleBrushShape(); Read(obj, reader); return obj; }
        if (type == typeof(PathShape2)) { var obj = new PathShape2(); Read(obj, reader); return obj; }
        if (type == typeof(PieShape2)) { var obj = new PieShape2(); Read(obj, reader); return obj; }
        if (type == typeof(PolygonShape3)) { var obj = new PolygonShape3(); Read(obj, reader); return obj; }
        if (type == typeof(RectangleShape2)) { var obj = new RectangleShape2(); Read(obj, reader); return obj; }
        if (type == typeof(RegionBrush)) { var obj = new RegionBrush(); Read(obj, reader); return obj; }
        if (type == typeof(TransformShape)) { var obj = new TransformShape(); Read(obj, reader); return obj; }
        if (type == typeof(ClipRegion)) { var obj = new ClipRegion(); Read(obj, reader); return obj; }

        // Reached for unresolvable names and for resolvable types outside the list.
        throw new NotSupportedException(string.Format(StringTable.GetString(1522913207),
            this.GetType().FullName, type?.FullName));
    }
    /// <summary>
    /// Arc layout: bounds through the registry's RectangleF serializer, then start and sweep
    /// angles, then pen data. The reader takes the angles back with ReadSingle, so both must stay
    /// floats. PieShape3 uses the same layout.
    /// </summary>
    private void Write(ArcShape2 graphicsObject, System.IO.BinaryWriter writer)
    {
        SerializerRegistry2.ResolveSerializer(typeof(RectangleF)).Serialize(graphicsObject.GetBounds(), writer);
        writer.Write(graphicsObject.GetStartAngle());
        writer.Write(graphicsObject.GetSweepAngle());
        WritePenData(graphicsObject, writer);
    }
    /// <summary>
    /// The four Bezier points are written in A, B, C, D order, and Read assigns them in that same
    /// order.
    /// </summary>
    private void Write(BezierShape2 graphicsObject, System.IO.BinaryWriter writer)
    {
        var argsf = SerializerRegistry2.ResolveSerializer(typeof(PointF));
        argsf.Serialize(graphicsObject.GetPointA(), writer);
        argsf.Serialize(graphicsObject.GetPointB(), writer);
        argsf.Serialize(graphicsObject.GetPointC(), writer);
        argsf.Serialize(graphicsObject.GetPointD(), writer);
        WritePenData(graphicsObject, writer);
    }
    /// <summary>
    /// Points array, then tension, then pen data. The reader pulls the tension back with
    /// ReadSingle.
    /// </summary>
    private void Write(CurveShape2 graphicsObject, System.IO.BinaryWriter writer)
    {
        SerializerRegistry2.ResolveSerializer(typeof(PointF[])).Serialize(graphicsObject.GetPoints(), writer);
        writer.Write(graphicsObject.GetTension());
        WritePenData(graphicsObject, writer);
    }
    private void Write(RectangleStrokeShape graphicsObject, System.IO.BinaryWriter writer)
    {
        SerializerRegistry2.ResolveSerializer(typeof(RectangleF)).Serialize(graphicsObject.wgq(), writer);
        WritePenData(graphicsObject, writer);
    }
    private void Write(RectangleBoundsShape graphicsObject, System.IO.BinaryWriter writer)
    {
        SerializerRegistry2.ResolveSerializer(typeof(RectangleF)).Serialize(graphicsObject.crxn(), writer);
        WritePenData(graphicsObject, writer);
    }
    /// <summary>
    /// The image body has no pen or brush. It holds ImageAttributes, the unit written as an int and
    /// cast back to GraphicsUnit on read, two rectangles, the image, then render settings.
    /// </summary>
    private void Write(ImageDrawable drawImageObject, System.IO.BinaryWriter writer)
    {
        SerializerRegistry2.ResolveSerializer(typeof(ImageAttributes)).Serialize(drawImageObject.crxw(), writer);
        writer.Write((int)drawImageObject.crxy());
        var argrf = SerializerRegistry2.ResolveSerializer(typeof(RectangleF));
        argrf.Serialize(drawImageObject.crya(), writer);
        argrf.Serialize(drawImageObject.cryc(), writer);
        SerializerRegistry2.ResolveSerializer(typeof(Image)).Serialize(drawImageObject.crye(), writer);
        WriteRenderSettings(drawImageObject, writer);
    }
    /// <summary>
    /// Unlike ImageDrawable, this writes a PointF[] where the second rectangle would be. The reader
    /// may read the image through ImageSerializer.ReadImage rather than Deserialize, so the bytes
    /// written here must suit that path.
    /// </summary>
    private void Write(TransformedImage drawImageObject, System.IO.BinaryWriter writer)
    {
        SerializerRegistry2.ResolveSerializer(typeof(ImageAttributes)).Serialize(drawImageObject.crxw(), writer);
        writer.Write((int)drawImageObject.crxy());
        SerializerRegistry2.ResolveSerializer(typeof(RectangleF)).Serialize(drawImageObject.crya(), writer);
        SerializerRegistry2.ResolveSerializer(typeof(PointF[])).Serialize(drawImageObject.Points(), writer);
        SerializerRegistry2.ResolveSerializer(typeof(Image)).Serialize(drawImageObject.crye(), writer);
        WriteRenderSettings(drawImageObject, writer);
    }
    /// <summary>
    /// Text layout: bounds, font, string format, text, then brush data. All four values go through
    /// registry serializers, including the string.
    /// </summary>
    private void Write(TextBoxElement drawStringObject, System.IO.BinaryWriter writer)
    {
        SerializerRegistry2.ResolveSerializer(typeof(RectangleF)).Serialize(drawStringObject.GetBounds2(), writer);
        SerializerRegistry2.ResolveSerializer(typeof(Font)).Serialize(drawStringObject.GetFont(), writer);
        SerializerRegistry2.ResolveSerializer(typeof(StringFormat)).Serialize(drawStringObject.GetFormat(), writer);
        SerializerRegistry2.ResolveSerializer(typeof(String)).Serialize(drawStringObject.GetText(), writer);
        WriteBrushData(drawStringObject, writer);
    }
    private void Write(LineShape graphicsObject, System.IO.BinaryWriter writer)
    {
        var argsf = SerializerRegistry2.ResolveSerializer(typeof(PointF));
        argsf.Serialize(graphicsObject.GetStartPoint(), writer);
        argsf.Serialize(graphicsObject.GetEndPoint(), writer);
        WritePenData(graphicsObject, writer);
    }
    private void Write(GraphicsPathShape graphicsObject, System.IO.BinaryWriter writer)
    {
        SerializerRegistry2.ResolveSerializer(typeof(GraphicsPath)).Serialize(graphicsObject.GetPath(), writer);
        WritePenData(graphicsObject, writer);
    }
    private void Write(PieShape3 graphicsObject, System.IO.BinaryWriter writer)
    {
        SerializerRegistry2.ResolveSerializer(typeof(RectangleF)).Serialize(graphicsObject.GetBounds(), writer);
        writer.Write(graphicsObject.GetStartAngle());
        writer.Write(graphicsObject.GetSweepAngle());
        WritePenData(graphicsObject, writer);
    }
    private void Write(PointPolygon graphicsObject, System.IO.BinaryWriter writer)
    {
        SerializerRegistry2.ResolveSerializer(typeof(PointF[])).Serialize(graphicsObject.Points(), writer);
        WritePenData(graphicsObject, writer);
    }
    private void Write(RectangleBrushShape graphicsObject, System.IO.BinaryWriter writer)
    {
        SerializerRegistry2.ResolveSerializer(typeof(RectangleF)).Serialize(graphicsObject.csuc(), writer);
        WriteBrushData(graphicsObject, writer);
    }
    private void Write(RectangleShape2 graphicsObject, System.IO.BinaryWriter writer)
    {
        SerializerRegistry2.ResolveSerializer(typeof(RectangleF)).Serialize(graphicsObject.GetBounds(), writer);
        WriteBrushData(graphicsObject, writer);
    }
    /// <summary>
    /// PolygonShape2 writes fill mode, points, tension, then brush. PolygonShape3 below writes no
    /// tension, so the two bodies differ in length and must not be swapped.
    /// </summary>
    private void Write(PolygonShape2 graphicsObject, System.IO.BinaryWriter writer)
    {
        writer.Write((int)graphicsObject.GetFillMode());
        SerializerRegistry2.ResolveSerializer(typeof(PointF[])).Serialize(graphicsObject.GetPoints(), writer);
        writer.Write(graphicsObject.GetTension());
        WriteBrushData(graphicsObject, writer);
    }
    private void Write(PathShape2 graphicsObject, System.IO.BinaryWriter writer)
    {
        SerializerRegistry2.ResolveSerializer(typeof(GraphicsPath)).Serialize(graphicsObject.GetPath(), writer);
        WriteBrushData(graphicsObject, writer);
    }
    private void Write(PieShape2 graphicsObject, System.IO.BinaryWriter writer)
    {
        SerializerRegistry2.ResolveSerializer(typeof(RectangleF)).Serialize(graphicsObject.GetBounds(), writer);
        writer.Write(graphicsObject.GetStartAngle());
        writer.Write(graphicsObject.GetSweepAngle());
        WriteBrushData(graphicsObject, writer);
    }
    private void Write(RegionBrush graphicsObject, System.IO.BinaryWriter writer)
    {
        SerializerRegistry2.ResolveSerializer(typeof(Region)).Serialize(graphicsObject.GetRegion(), writer);
        WriteBrushData(graphicsObject, writer);
    }
    /// <summary>
    /// TransformShape writes only matrix, matrix order and transform type, with no render settings.
    /// Its reader likewise skips ReadRenderSettings.
    /// </summary>
    private void Write(TransformShape graphicsObject, System.IO.BinaryWriter writer)
    {
        SerializerRegistry2.ResolveSerializer(typeof(Matrix)).Serialize(graphicsObject.GetTransformMatrix(), writer);
        SerializerRegistry2.ResolveSerializer(typeof(MatrixOrder)).Serialize(graphicsObject.GetMatrixOrder(), writer);
        SerializerRegistry2.ResolveSerializer(typeof(TransformType)).Serialize(graphicsObject.GetTransformType(), writer);
    }
    /// <summary>
    /// Missing members are filled in on the object itself before it is written: a
    /// MakeInfiniteRegionAction and a new Region. Serializing a ClipRegion therefore changes it.
    /// </summary>
    private void Write(ClipRegion clipRegion, System.IO.BinaryWriter writer)
    {
        if (clipRegion.djyk() == null)
            clipRegion.djyl(new SelneNo.RegionActions.MakeInfiniteRegionAction());
        if (clipRegion.djym() == null)
            clipRegion.djyn(new Region());

        using (MemoryStream ms = new MemoryStream())
        {
            // The object is serialized into a separate MemoryStream so its byte count is known
            // before anything reaches the writer.
            Serializer.Serialize<ClipRegion>(clipRegion, ms);
            byte[] buf = ms.ToArray();
            long len = buf.Length;
            // The length is written as an 8-byte long ahead of the payload. For example, a
            // 300-byte payload becomes the long 300 followed by those 300 bytes.
            writer.Write(len);
            writer.Write(buf);
        }
    }
    private void Write(PolygonShape3 graphicsObject, System.IO.BinaryWriter writer)
    {
        writer.Write((int)graphicsObject.FillMode());
        SerializerRegistry2.ResolveSerializer(typeof(PointF[])).Serialize(graphicsObject.Points(), writer);
        WriteBrushData(graphicsObject, writer);
    }

    /// <summary>
    /// Body for ColorShape: the fill color, then render settings, with no pen or brush.
    /// </summary>
    private void Write(ColorRendererBase brushObj, System.IO.BinaryWriter writer)
    {
        SerializerRegistry2.ResolveSerializer(typeof(Color)).Serialize(brushObj.GetFillColor(), writer);
        WriteRenderSettings(brushObj, writer);
    }

    /// <summary>
    /// Every outline shape ends with this: the pen through the registry's Pen serializer, then the
    /// render settings.
    /// </summary>
    private void WritePenData(PenRendererBase perimeterObj, System.IO.BinaryWriter writer)
    {
        SerializerRegistry2.ResolveSerializer(typeof(Pen)).Serialize(perimeterObj.GetPen(), writer);
        WriteRenderSettings(perimeterObj, writer);
    }
    /// <summary>
    /// The brush goes through TypedObjectSerializer with Brush as its declared type, not through
    /// the registry. ReadBrushData passes the serialization context back on the same path.
    /// </summary>
    private void WriteBrushData(BrushedDrawOperation dusObj, System.IO.BinaryWriter writer)
    {
        TypedObjectSerializer.Serialize(dusObj.GetBrush(), typeof(Brush), writer);
        WriteRenderSettings(dusObj, writer);
    }

    /// <summary>
    /// Writes four ints in a fixed order: compositing quality, interpolation mode, smoothing mode,
    /// text rendering hint. ReadRenderSettings must read them back in exactly this order, as 16
    /// bytes in all.
    /// </summary>
    private void WriteRenderSettings(RasterRenderer obj, System.IO.BinaryWriter writer)
    {
        writer.Write((int)obj.GetCompositingQuality());
        writer.Write((int)obj.GetInterpolationMode());
        writer.Write((int)obj.GetSmoothingMode());
        writer.Write((int)obj.GetTextRenderingHint());
    }

    /// <summary>
    /// Mirrors Write(ArcShape2) field for field. Any change in one must be made in the other, or
    /// every later read in the stream is misaligned.
    /// </summary>
    private void Read(ArcShape2 graphicsObject, System.IO.BinaryReader reader)
    {
        graphicsObject.SetBounds((RectangleF)SerializerRegistry2.ResolveSerializer(typeof(RectangleF)).Deserialize(reader));
        graphicsObject.SetStartAngle(reader.ReadSingle());
        graphicsObject.SetSweepAngle(reader.ReadSingle());
        ReadPenData(graphicsObject, reader);
    }
    private void Read(BezierShape2 graphicsObject, System.IO.BinaryReader reader)
    {
        var argsf = SerializerRegistry2.ResolveSerializer(typeof(PointF));
        graphicsObject.SetPointA((PointF)argsf.Deserialize(reader));
        graphicsObject.SetPointB((PointF)argsf.Deserialize(reader));
        graphicsObject.SetPointC((PointF)argsf.Deserialize(reader));
        graphicsObject.SetPointD((PointF)argsf.Deserialize(reader));
        ReadPenData(graphicsObject, reader);
    }
    private void Read(CurveShape2 graphicsObject, System.IO.BinaryReader reader)
    {
        graphicsObject.SetPoints((PointF[])SerializerRegistry2.ResolveSerializer(typeof(PointF[])).Deserialize(reader));
        graphicsObject.SetTension(reader.ReadSingle());
        ReadPenData(graphicsObject, reader);
    }
    private void Read(RectangleStrokeShape graphicsObject, System.IO.BinaryReader reader)
    {
        graphicsObject.wgr((RectangleF)SerializerRegistry2.ResolveSerializer(typeof(RectangleF)).Deserialize(reader));
        ReadPenData(graphicsObject, reader);
    }
    private void Read(RectangleBoundsShape graphicsObject, System.IO.BinaryReader reader)
    {
        graphicsObject.crxo((RectangleF)SerializerRegistry2.ResolveSerializer(typeof(RectangleF)).Deserialize(reader));
        ReadPenData(graphicsObject, reader);
    }
    private void Read(ImageDrawable drawImageObject, System.IO.BinaryReader reader)
    {
        // The int is cast straight back to GraphicsUnit without checking its range.
        drawImageObject.crxx((ImageAttributes)SerializerRegistry2.ResolveSerializer(typeof(ImageAttributes)).Deserialize(reader));
        drawImageObject.crxz((GraphicsUnit)reader.ReadInt32());
        var argrf = SerializerRegistry2.ResolveSerializer(typeof(RectangleF));
        drawImageObject.cryb((RectangleF)argrf.Deserialize(reader));
        drawImageObject.cryd((RectangleF)argrf.Deserialize(reader));
        drawImageObject.cryf((Image)SerializerRegistry2.ResolveSerializer(typeof(Image)).Deserialize(reader));
        drawImageObject.cryh(true);
        ReadRenderSettings(drawImageObject, reader);
    }
    private void Read(TransformedImage drawImageObject, System.IO.BinaryReader reader)
    {
        drawImageObject.crxx((ImageAttributes)SerializerRegistry2.ResolveSerializer(typeof(ImageAttributes)).Deserialize(reader));
        drawImageObject.crxz((GraphicsUnit)reader.ReadInt32());
        drawImageObject.cryb((RectangleF)SerializerRegistry2.ResolveSerializer(typeof(RectangleF)).Deserialize(reader));
        drawImageObject.SetPoints((PointF[])SerializerRegistry2.ResolveSerializer(typeof(PointF[])).Deserialize(reader));
        // Only TransformedImage uses this path. When the registry's Image serializer is an
        // ImageSerializer, the image is read with a BufferSizeHint taken from the context's memory
        // limit, or 0 without a context. Otherwise it falls back to plain Deserialize, as
        // ImageDrawable always does.
        if (SerializerRegistry2.ResolveSerializer(typeof(Image)) is ImageSerializer imageSerializer)
        {
            drawImageObject.cryf((Image)imageSerializer.ReadImage(reader, new LoadOptions() { BufferSizeHint = GetSerializationContext()?.GetMemoryLimit() ?? 0 }));
        }
        else
            drawImageObject.cryf((Image)SerializerRegistry2.ResolveSerializer(typeof(Image)).Deserialize(reader));
        drawImageObject.cryh(true);
        ReadRenderSettings(drawImageObject, reader);
    }
    private void Read(TextBoxElement drawStringObject, System.IO.BinaryReader reader)
    {
        // Reads bounds, font, format and text in the order Write(TextBoxElement) wrote them, then
        // brush data.
        drawStringObject.SetBounds((RectangleF)SerializerRegistry2.ResolveSerializer(typeof(RectangleF)).Deserialize(reader));
        drawStringObject.SetFont((Font)SerializerRegistry2.ResolveSerializer(typeof(Font)).Deserialize(reader));
        drawStringObject.SetFormat((StringFormat)SerializerRegistry2.ResolveSerializer(typeof(StringFormat)).Deserialize(reader));
        drawStringObject.SetText((String)SerializerRegistry2.ResolveSerializer(typeof(String)).Deserialize(reader));
        ReadBrushData(drawStringObject, reader);
    }
    private void Read(LineShape graphicsObject, System.IO.BinaryReader reader)
    {
        var argsf = SerializerRegistry2.ResolveSerializer(typeof(PointF));
        graphicsObject.SetStartPoint((PointF)argsf.Deserialize(reader));
        graphicsObject.SetEndPoint((PointF)argsf.Deserialize(reader));
        ReadPenData(graphicsObject, reader);
    }
    private void Read(GraphicsPathShape graphicsObject, System.IO.BinaryReader reader)
    {
        graphicsObject.SetPath((GraphicsPath)SerializerRegistry2.ResolveSerializer(typeof(GraphicsPath)).Deserialize(reader));
        ReadPenData(graphicsObject, reader);
    }
    private void Read(PieShape3 graphicsObject, System.IO.BinaryReader reader)
    {
        graphicsObject.SetBounds((RectangleF)SerializerRegistry2.ResolveSerializer(typeof(RectangleF)).Deserialize(reader));
        graphicsObject.SetStartAngle(reader.ReadSingle());
        graphicsObject.SetSweepAngle(reader.ReadSingle());
        ReadPenData(graphicsObject, reader);
    }
    private void Read(PointPolygon graphicsObject, System.IO.BinaryReader reader)
    {
        graphicsObject.Points((PointF[])SerializerRegistry2.ResolveSerializer(typeof(PointF[])).Deserialize(reader));
        ReadPenData(graphicsObject, reader);
    }
    private void Read(RectangleBrushShape graphicsObject, System.IO.BinaryReader reader)
    {
        graphicsObject.csud((RectangleF)SerializerRegistry2.ResolveSerializer(typeof(RectangleF)).Deserialize(reader));
        ReadBrushData(graphicsObject, reader);
    }
    private void Read(RectangleShape2 graphicsObject, System.IO.BinaryReader reader)
    {
        graphicsObject.SetBounds((RectangleF)SerializerRegistry2.ResolveSerializer(typeof(RectangleF)).Deserialize(reader));
        ReadBrushData(graphicsObject, reader);
    }
    private void Read(PolygonShape2 graphicsObject, System.IO.BinaryReader reader)
    {
        // Fill mode is read before the points and tension, matching the write order. Any int value
        // is accepted by the cast.
        graphicsObject.SetFillMode((FillMode)reader.ReadInt32());
        graphicsObject.SetPoints((PointF[])SerializerRegistry2.ResolveSerializer(typeof(PointF[])).Deserialize(reader));
        graphicsObject.SetTension(reader.ReadSingle());
        ReadBrushData(graphicsObject, reader);
    }
    private void Read(PathShape2 graphicsObject, System.IO.BinaryReader reader)
    {
        graphicsObject.SetPath((GraphicsPath)SerializerRegistry2.ResolveSerializer(typeof(GraphicsPath)).Deserialize(reader));
        ReadBrushData(graphicsObject, reader);
    }
    private void Read(PieShape2 graphicsObject, System.IO.BinaryReader reader)
    {
        graphicsObject.SetBounds((RectangleF)SerializerRegistry2.ResolveSerializer(typeof(RectangleF)).Deserialize(reader));
        graphicsObject.SetStartAngle(reader.ReadSingle());
        graphicsObject.SetSweepAngle(reader.ReadSingle());
        ReadBrushData(graphicsObject, reader);
    }
    private void Read(RegionBrush graphicsObject, System.IO.BinaryReader reader)
    {
        graphicsObject.SetRegion((Region)SerializerRegistry2.ResolveSerializer(typeof(Region)).Deserialize(reader));
        ReadBrushData(graphicsObject, reader);
    }
    /// <summary>
    /// There is no ReadRenderSettings call here, matching Write(TransformShape). Adding one on only
    /// one side would shift the stream.
    /// </summary>
    private void Read(TransformShape graphicsObject, System.IO.BinaryReader reader)
    {
        graphicsObject.SetTransformMatrix((Matrix)SerializerRegistry2.ResolveSerializer(typeof(Matrix)).Deserialize(reader));
        graphicsObject.SetMatrixOrder((MatrixOrder)SerializerRegistry2.ResolveSerializer(typeof(MatrixOrder)).Deserialize(reader));
        graphicsObject.SetTransformType((TransformType)SerializerRegistry2.ResolveSerializer(typeof(TransformType)).Deserialize(reader));
    }
    private void Read(PolygonShape3 graphicsObject, System.IO.BinaryReader reader)
    {
        graphicsObject.SetFillMode((FillMode)reader.ReadInt32());
        graphicsObject.SetPoints((PointF[])SerializerRegistry2.ResolveSerializer(typeof(PointF[])).Deserialize(reader));
        ReadBrushData(graphicsObject, reader);
    }

    private void Read(ColorRendererBase brushObj, System.IO.BinaryReader reader)
    {
        brushObj.SetFillColor((Color)SerializerRegistry2.ResolveSerializer(typeof(Color)).Deserialize(reader));
        ReadRenderSettings(brushObj, reader);
    }
    /// <summary>
    /// Reads the pen and then the render settings, the tail that every outline shape's Read ends
    /// with.
    /// </summary>
    private void ReadPenData(PenRendererBase perimeterObj, System.IO.BinaryReader reader)
    {
        perimeterObj.SetPen((Pen)SerializerRegistry2.ResolveSerializer(typeof(Pen)).Deserialize(reader));
        ReadRenderSettings(perimeterObj, reader);
    }
    /// <summary>
    /// The serialization context is passed on even when it is null.
    /// </summary>
    private void ReadBrushData(BrushedDrawOperation dusObj, System.IO.BinaryReader reader)
    {
        dusObj.SetBrush((Brush)TypedObjectSerializer.Deserialize(typeof(Brush), reader, GetSerializationContext()));
        ReadRenderSettings(dusObj, reader);
    }
    /// <summary>
    /// The four enums are cast from raw ints in the order WriteRenderSettings wrote them;
    /// out-of-range values are not rejected here.
    /// </summary>
    private void ReadRenderSettings(RasterRenderer obj, System.IO.BinaryReader reader)
    {
        obj.SetCompositingQuality((CompositingQuality)reader.ReadInt32());
        obj.SetInterpolationMode((InterpolationMode)reader.ReadInt32());
        obj.SetSmoothingMode((SmoothingMode)reader.ReadInt32());
        obj.SetTextRenderingHint((TextRenderingHint)reader.ReadInt32());
    }
}
/// <summary>
/// Binary record with four serialized fields. WriteData sets the stream order, not the order in
/// which the fields are declared: Width, Resolution, a zero byte, Offset, then Height.
/// </summary>
[Configuration(FormatKind.Binary)]
[Label]
internal sealed class ScreenDescriptorBlock : BinaryRecord
{
    private Int16 width;
    private Byte resolution;
    private Int32 offset;
    private Int16 height;
    [DefaultConstructor]
    public ScreenDescriptorBlock()
    {
        SetFlags(10000);
    }
    public override int GetDataLength()
    {
        // 10 matches WriteData: Int16 (2) + Byte (1) + padding (1) + Int32 (4) + Int16 (2).
        return 10;
    }
    public override int GetFixedLength()
    {
        return 5;
    }
    [Serialized]
    public Int16 Width
    {
        get { return width; }
        set { width = value; }
    }
    [Serialized]
    public Byte Resolution
    {
        get { return resolution; }
        set { resolution = value; }
    }
    [Serialized]
    public Int32 Offset
    {
        get { return offset; }
        set { offset = value; }
    }
    [Serialized]
    public Int16 Height
    {
        get { return height; }
        set { height = value; }
    }
    protected override void WriteData(SelneNo.StreamContainer stream)
    {
        stream.Write(BigEndianConverter.GetBytesBigEndianInt16(Width));
        stream.WriteByte(Resolution);
        // This zero byte sits between Resolution and Offset. Without it the record would be 9
        // bytes and disagree with GetDataLength.
        stream.WriteByte(0);
        stream.Write(BigEndianConverter.GetBytesBigEndianInt32(Offset));
        stream.Write(BigEndianConverter.GetBytesBigEndianInt16(Height));
    }
}
