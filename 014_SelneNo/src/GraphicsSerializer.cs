/*
 * Converts drawing records (stroked and filled shapes, images, text, transforms and graphics
 * state) to and from a binary stream. WriteObject writes a presence flag and the object's
 * assembly-qualified type name, then hands off to a per-type writer. ReadObject reads the same two
 * items, builds a fresh instance of the named type and fills it through the matching reader. Each
 * writer emits its geometry through serializers looked up in ConverterRegistry and most end with a
 * shared tail of pen or brush data plus four render-setting integers. Readers consume fields in
 * exactly the writer's order, so a change on one side must be mirrored on the other.
 */
using System;
using System.IO;

using SelneNo;

internal sealed partial class GraphicsSerializer : IBinarySerializer, IPixelSource
{
    /// <summary>
    /// Stays null until assigned through MemoryMgr. ReadImageDrawing then uses a buffer size hint
    /// of 0, and ReadBrushData passes the null on to ObjectSerializer unchanged.
    /// </summary>
    private BufferPool2 bufferPool;

    /// <summary>
    /// Only the read paths consult this pool; none of the writers use it.
    /// </summary>
    public BufferPool2 MemoryMgr
    {
        get => bufferPool;
        set => bufferPool = value;
    }


    /// <summary>
    /// Record layout is a bool presence flag, then for non-null objects the assembly-qualified type
    /// name as a length-prefixed string, then the type-specific body. Matching uses exact type
    /// equality, not assignability, so a subclass of a listed type matches no branch and reaches
    /// the NotSupportedException at the end.
    /// </summary>
    public void WriteObject(object obj, BinaryWriter bw)
    {
        // Null is encoded as a single false value with nothing after it, which ReadObject turns
        // back into null.
        bw.Write(obj != null);
        if (obj == null)
        {
            return;
        }

        global::System.Type type = obj.GetType();

        // The concrete type name goes ahead of the body so the reader can construct the same
        // class. For example, a RasterImageDrawer written through the shared image-block writer is
        // rebuilt as a RasterImageDrawer rather than an ImageBlockRenderer.
        bw.Write(type.AssemblyQualifiedName);

        // ImageFiller is matched by its own type but written through the FillShape cast: a colour
        // followed by the render settings.
        if (type == typeof(ImageFiller))
        {
            WriteFill((FillShape)obj, bw);
            return;
        }

        if (type == typeof(ArcGraphic))
        {
            WriteArc((ArcGraphic)obj, bw);
            return;
        }

        if (type == typeof(BezierSegment2))
        {
            WriteBezier((BezierSegment2)obj, bw);
            return;
        }

        // PolygonDrawer is written through the CurvePrimitive cast, so both types share one body:
        // control points, tension, then pen data.
        if (type == typeof(PolygonDrawer) || type == typeof(CurvePrimitive))
        {
            WriteCurve((CurvePrimitive)obj, bw);
            return;
        }

        if (type == typeof(EllipseShape2))
        {
            WriteEllipse((EllipseShape2)obj, bw);
            return;
        }

        // These three types share one body layout. ImageDrawing has its own branch because it
        // stores a corner-point array where these store a destination rectangle.
        if (type == typeof(ImageBlockRenderer) || type == typeof(RasterImageDrawer) || type == typeof(ImageDrawer))
        {
            WriteImageBlock((ImageBlockRenderer)obj, bw);
            return;
        }

        if (type == typeof(ImageDrawing))
        {
            WriteImageDrawing((ImageDrawing)obj, bw);
            return;
        }

        if (type == typeof(LineSegment4))
        {
            WriteLine((LineSegment4)obj, bw);
            return;
        }

        if (type == typeof(PathShape))
        {
            WritePath((PathShape)obj, bw);
            return;
        }

        if (type == typeof(PieShape2))
        {
            WritePie((PieShape2)obj, bw);
            return;
        }

        if (type == typeof(PolygonShape3))
        {
            WritePolygon((PolygonShape3)obj, bw);
            return;
        }

        if (type == typeof(RectangleShape3))
        {
            WriteRectangle((RectangleShape3)obj, bw);
            return;
        }

        // TextPathRenderer goes through the TextDrawing writer, so both carry layout rectangle,
        // font, string format, text and brush data.
        if (type == typeof(TextDrawing) || type == typeof(TextPathRenderer))
        {
            WriteText((TextDrawing)obj, bw);
            return;
        }

        if (type == typeof(CurveShape2))
        {
            WriteFilledCurve((CurveShape2)obj, bw);
            return;
        }

        if (type == typeof(RectangleShape2))
        {
            WriteFilledRectangle((RectangleShape2)obj, bw);
            return;
        }

        if (type == typeof(GraphicsPathShape))
        {
            WriteFilledPath((GraphicsPathShape)obj, bw);
            return;
        }

        if (type == typeof(ImageRegion))
        {
            WriteFilledPie((ImageRegion)obj, bw);
            return;
        }

        if (type == typeof(PolygonShape4))
        {
            WriteFilledPolygon((PolygonShape4)obj, bw);
            return;
        }

        if (type == typeof(MarkerSerializer))
        {
            WriteMarker((MarkerSerializer)obj, bw);
            return;
        }

        if (type == typeof(RegionShape))
        {
            WriteRegion((RegionShape)obj, bw);
            return;
        }

        if (type == typeof(MatrixTransform))
        {
            WriteTransform((MatrixTransform)obj, bw);
            return;
        }

        if (type == typeof(GraphicsState2))
        {
            WriteGraphicsState((GraphicsState2)obj, bw);
            return;
        }

        // Reached for any type not matched above. The message is formatted with this serializer's
        // full type name and the rejected object's full type name.
        throw new global::System.NotSupportedException(global::System.String.Format(StringDecoder.DecodeString(312512077), GetType().FullName, type.FullName));
    }


    /// <summary>
    /// Mirrors WriteObject: reads the flag and type name, creates a new instance with the
    /// parameterless constructor and fills it field by field. Types that share a writer are split
    /// into separate branches here so each gets an instance of its own concrete class.
    /// </summary>
    public object ReadObject(BinaryReader br)
    {
        if (!br.ReadBoolean())
        {
            return null;
        }

        // Type.GetType returns null when the stored name cannot be resolved in the running
        // process. Null matches no branch and falls through to the exception, whose message uses
        // type?.FullName to tolerate it.
        global::System.Type type = global::System.Type.GetType(br.ReadString());

        if (type == typeof(ImageFiller))
        {
            ImageFiller filler = new ImageFiller();
            ReadFill(filler, br);
            return filler;
        }

        if (type == typeof(ArcGraphic))
        {
            ArcGraphic arc = new ArcGraphic();
            ReadArc(arc, br);
            return arc;
        }

        if (type == typeof(BezierSegment2))
        {
            BezierSegment2 bezier = new BezierSegment2();
            ReadBezier(bezier, br);
            return bezier;
        }

        // Read with the same curve reader that WriteObject used for this type.
        if (type == typeof(PolygonDrawer))
        {
            PolygonDrawer drawer = new PolygonDrawer();
            ReadCurve(drawer, br);
            return drawer;
        }

        if (type == typeof(CurvePrimitive))
        {
            CurvePrimitive curve = new CurvePrimitive();
            ReadCurve(curve, br);
            return curve;
        }

        if (type == typeof(EllipseShape2))
        {
            EllipseShape2 ellipse = new EllipseShape2();
            ReadEllipse(ellipse, br);
            return ellipse;
        }

        if (type == typeof(ImageBlockRenderer))
        {
            ImageBlockRenderer block = new ImageBlockRenderer();
            ReadImageBlock(block, br);
            return block;
        }

        if (type == typeof(ImageDrawing))
        {
            ImageDrawing ib = new ImageDrawing();
            ReadImageDrawing(ib, br);
            return ib;
        }

        // RasterImageDrawer and ImageDrawer use the image-block reader, matching the shared branch
        // in WriteObject.
        if (type == typeof(RasterImageDrawer))
        {
            RasterImageDrawer rasterDrawer = new RasterImageDrawer();
            ReadImageBlock(rasterDrawer, br);
            return rasterDrawer;
        }

        if (type == typeof(ImageDrawer))
        {
            ImageDrawer imageDrawer = new ImageDrawer();
            ReadImageBlock(imageDrawer, br);
            return imageDrawer;
        }

        if (type == typeof(LineSegment4))
        {
            LineSegment4 l = new LineSegment4();
            ReadLine(l, br);
            return l;
        }

        if (type == typeof(PathShape))
        {
            PathShape p = new PathShape();
            ReadPath(p, br);
            return p;
        }

        if (type == typeof(PieShape2))
        {
            PieShape2 pie = new PieShape2();
            ReadPie(pie, br);
            return pie;
        }

        if (type == typeof(PolygonShape3))
        {
            PolygonShape3 polygon = new PolygonShape3();
            ReadPolygon(polygon, br);
            return polygon;
        }

        if (type == typeof(RectangleShape3))
        {
            RectangleShape3 r = new RectangleShape3();
            ReadRectangle(r, br);
            return r;
        }

        if (type == typeof(TextDrawing))
        {
            TextDrawing text = new TextDrawing();
            ReadText(text, br);
            return text;
        }

        if (type == typeof(TextPathRenderer))
        {
            TextPathRenderer textPath = new TextPathRenderer();
            ReadText(textPath, br);
            return textPath;
        }

        if (type == typeof(CurveShape2))
        {
            CurveShape2 fc = new CurveShape2();
            ReadFilledCurve(fc, br);
            return fc;
        }

        if (type == typeof(RectangleShape2))
        {
            RectangleShape2 fr = new RectangleShape2();
            ReadFilledRectangle(fr, br);
            return fr;
        }

        if (type == typeof(GraphicsPathShape))
        {
            GraphicsPathShape vp = new GraphicsPathShape();
            ReadFilledPath(vp, br);
            return vp;
        }

        if (type == typeof(ImageRegion))
        {
            ImageRegion s = new ImageRegion();
            ReadFilledPie(s, br);
            return s;
        }

        if (type == typeof(PolygonShape4))
        {
            PolygonShape4 sp = new PolygonShape4();
            ReadFilledPolygon(sp, br);
            return sp;
        }

        if (type == typeof(MarkerSerializer))
        {
            MarkerSerializer marker = new MarkerSerializer();
            ReadMarker(marker, br);
            return marker;
        }

        if (type == typeof(RegionShape))
        {
            RegionShape gr = new RegionShape();
            ReadRegion(gr, br);
            return gr;
        }

        if (type == typeof(MatrixTransform))
        {
            MatrixTransform m = new MatrixTransform();
            ReadTransform(m, br);
            return m;
        }

        if (type == typeof(GraphicsState2))
        {
            GraphicsState2 gs = new GraphicsState2();
            ReadGraphicsState(gs, br);
            return gs;

        }

        // Unlike the write side, the type name in this message can be null when the stored name
        // did not resolve.
        throw new global::System.NotSupportedException(global::System.String.Format(StringDecoder.DecodeString(312512029), GetType().FullName, type?.FullName));
    }

    /// <summary>
    /// Arc body is a bounds rectangle, start angle, sweep angle and pen data. ReadArc reads the
    /// angles back with ReadSingle, so they must stay four-byte floats.
    /// </summary>
    private void WriteArc(ArcGraphic arc, BinaryWriter bw)
    {
        ConverterRegistry.Resolve(typeof(RectangleF)).WriteObject(arc.GetBounds(), bw);
        bw.Write(arc.GetStartAngle());
        bw.Write(arc.GetSweepAngle());
        WritePenData(arc, bw);
    }

    /// <summary>
    /// Point order is start, end, first control, second control. ReadBezier assigns them in that
    /// same order, so the two methods must change together.
    /// </summary>
    private void WriteBezier(BezierSegment2 bezier, BinaryWriter bw)
    {
        IBinarySerializer os = ConverterRegistry.Resolve(typeof(PointF));
        os.WriteObject(bezier.GetStartPoint(), bw);
        os.WriteObject(bezier.GetEndPoint(), bw);
        os.WriteObject(bezier.GetControl1(), bw);
        os.WriteObject(bezier.GetControl2(), bw);
        WritePenData(bezier, bw);
    }

    /// <summary>
    /// ReadCurve expects control points, then tension as a Single, then pen data.
    /// </summary>
    private void WriteCurve(CurvePrimitive curve, BinaryWriter bw)
    {
        ConverterRegistry.Resolve(typeof(PointF[])).WriteObject(curve.GetControlPoints(), bw);
        bw.Write(curve.GetTension());
        WritePenData(curve, bw);
    }

    private void WriteEllipse(EllipseShape2 ellipse, BinaryWriter bw)
    {
        ConverterRegistry.Resolve(typeof(RectangleF)).WriteObject(ellipse.GetBounds(), bw);
        WritePenData(ellipse, bw);
    }

    private void WriteRectangle(RectangleShape3 r, BinaryWriter bw)
    {
        ConverterRegistry.Resolve(typeof(RectangleF)).WriteObject(r.GetBounds(), bw);
        WritePenData(r, bw);
    }

    /// <summary>
    /// Order is image attributes, unit as Int32, source rectangle, destination rectangle, the image
    /// itself, then render settings. A single RectangleF serializer is resolved once and used for
    /// both rectangles.
    /// </summary>
    private void WriteImageBlock(ImageBlockRenderer sb, BinaryWriter bw)
    {
        ConverterRegistry.Resolve(typeof(ImageAttributes)).WriteObject(sb.GetImageAttributes(), bw);
        bw.Write((int)sb.GetUnits());
        IBinarySerializer os = ConverterRegistry.Resolve(typeof(RectangleF));
        os.WriteObject(sb.GetSourceRect(), bw);
        os.WriteObject(sb.GetDestRect(), bw);
        ConverterRegistry.Resolve(typeof(Image)).WriteObject(sb.GetImage(), bw);
        WriteRenderSettings(sb, bw);
    }

    /// <summary>
    /// Same layout as WriteImageBlock except that a PointF array of destination corners replaces
    /// the destination rectangle. ReadImageDrawing depends on this order.
    /// </summary>
    private void WriteImageDrawing(ImageDrawing ib, BinaryWriter bw)
    {
        ConverterRegistry.Resolve(typeof(ImageAttributes)).WriteObject(ib.GetImageAttributes(), bw);
        bw.Write((int)ib.GetUnits());
        ConverterRegistry.Resolve(typeof(RectangleF)).WriteObject(ib.GetSourceRect(), bw);
        ConverterRegistry.Resolve(typeof(PointF[])).WriteObject(ib.GetCorners(), bw);
        ConverterRegistry.Resolve(typeof(Image)).WriteObject(ib.GetImage(), bw);
        WriteRenderSettings(ib, bw);
    }

    private void WriteLine(LineSegment4 l, BinaryWriter bw)
    {
        IBinarySerializer os = ConverterRegistry.Resolve(typeof(PointF));
        os.WriteObject(l.GetStartPoint(), bw);
        os.WriteObject(l.GetEndPoint(), bw);
        WritePenData(l, bw);
    }

    private void WritePath(PathShape p, BinaryWriter bw)
    {
        ConverterRegistry.Resolve(typeof(GraphicsPath)).WriteObject(p.GetPath(), bw);
        WritePenData(p, bw);
    }

    /// <summary>
    /// Same body layout as WriteArc: bounds, start angle, sweep angle, pen data.
    /// </summary>
    private void WritePie(PieShape2 r, BinaryWriter bw)
    {
        ConverterRegistry.Resolve(typeof(RectangleF)).WriteObject(r.GetBounds(), bw);
        bw.Write(r.GetStartAngle());
        bw.Write(r.GetSweepAngle());
        WritePenData(r, bw);
    }

    private void WritePolygon(PolygonShape3 polygon, BinaryWriter bw)
    {
        ConverterRegistry.Resolve(typeof(PointF[])).WriteObject(polygon.GetPoints(), bw);
        WritePenData(polygon, bw);
    }

    /// <summary>
    /// On this type ReadBounds is the getter; ReadFilledRectangle restores the value through
    /// WriteBounds.
    /// </summary>
    private void WriteFilledRectangle(RectangleShape2 b, BinaryWriter bw)
    {
        ConverterRegistry.Resolve(typeof(RectangleF)).WriteObject(b.ReadBounds(), bw);
        WriteBrushData(b, bw);
    }

    /// <summary>
    /// Same geometry as a pie but followed by brush data instead of pen data.
    /// </summary>
    private void WriteFilledPie(ImageRegion s, BinaryWriter bw)
    {
        ConverterRegistry.Resolve(typeof(RectangleF)).WriteObject(s.GetBounds(), bw);
        bw.Write(s.GetStartAngle());
        bw.Write(s.GetSweepAngle());
        WriteBrushData(s, bw);
    }

    private void WriteRegion(RegionShape gr, BinaryWriter bw)
    {
        ConverterRegistry.Resolve(typeof(Region)).WriteObject(gr.GetRegion(), bw);
        WriteBrushData(gr, bw);
    }

    private void WriteFilledPath(GraphicsPathShape vp, BinaryWriter bw)
    {
        ConverterRegistry.Resolve(typeof(GraphicsPath)).WriteObject(vp.GetOutline(), bw);
        WriteBrushData(vp, bw);
    }

    /// <summary>
    /// Fill mode is written first as an Int32, ahead of the point array, and ReadFilledPolygon
    /// reads it first.
    /// </summary>
    private void WriteFilledPolygon(PolygonShape4 sp, BinaryWriter bw)
    {
        bw.Write((int)sp.GetFillMode());
        ConverterRegistry.Resolve(typeof(PointF[])).WriteObject(sp.GetPoints(), bw);
        WriteBrushData(sp, bw);
    }

    private void WriteMarker(MarkerSerializer pl, BinaryWriter bw)
    {
        ConverterRegistry.Resolve(typeof(RectangleF)).WriteObject(pl.GetBounds(), bw);
        WriteBrushData(pl, bw);
    }

    /// <summary>
    /// Transforms carry no render settings. The body is the matrix, the multiplication order and
    /// the combine mode, each written through its own registry serializer.
    /// </summary>
    private void WriteTransform(MatrixTransform m, BinaryWriter bw)
    {
        IBinarySerializer os = ConverterRegistry.Resolve(typeof(Matrix));
        os.WriteObject(m.GetMatrix(), bw);
        ConverterRegistry.Resolve(typeof(MatrixOrder)).WriteObject(m.GetOrder(), bw);
        ConverterRegistry.Resolve(typeof(BlendMode)).WriteObject(m.GetCombineMode(), bw);
    }

    /// <summary>
    /// Unlike the other writers, the state is encoded as JSON into a memory buffer and written as a
    /// 64-bit length followed by the raw bytes. For example, a 120-byte JSON payload takes 8 + 120
    /// = 128 bytes in the stream.
    /// </summary>
    private void WriteGraphicsState(GraphicsState2 gs, BinaryWriter bw)
    {
        // Null Action and Clip are replaced with a new InfiniteAction and a new Region before
        // encoding, so the payload always contains both. This changes the object the caller passed
        // in.
        if (gs.Action == null)
        {
            gs.Action = new InfiniteAction();
        }

        if (gs.Clip == null)
        {
            gs.Clip = new Region();
        }

        using (MemoryStream ms = new MemoryStream())
        {
            JsonHelper.SerializeToStream<GraphicsState2>(gs, ms);
            // ToArray copies out exactly the bytes written, so the length prefix matches the
            // payload that follows it.
            byte[] data = ms.ToArray();
            bw.Write((long)data.Length);
            bw.Write(data);
        }
    }

    private void ReadArc(ArcGraphic arc, BinaryReader br)
    {
        // Every reader relies on the registry serializer for each type consuming exactly as many
        // bytes as its writer produced. Otherwise every later field is misaligned.
        arc.SetBounds((RectangleF)ConverterRegistry.Resolve(typeof(RectangleF)).ReadObject(br));
        arc.SetStartAngle(br.ReadSingle());
        arc.SetSweepAngle(br.ReadSingle());
        ReadPenData(arc, br);
    }

    private void ReadBezier(BezierSegment2 bezier, BinaryReader br)
    {
        IBinarySerializer os = ConverterRegistry.Resolve(typeof(PointF));
        bezier.SetStartPoint((PointF)os.ReadObject(br));
        bezier.SetEndPoint((PointF)os.ReadObject(br));
        bezier.SetControl1((PointF)os.ReadObject(br));
        bezier.SetControl2((PointF)os.ReadObject(br));
        ReadPenData(bezier, br);
    }

    private void ReadCurve(CurvePrimitive curve, BinaryReader br)
    {
        curve.SetControlPoints((PointF[])ConverterRegistry.Resolve(typeof(PointF[])).ReadObject(br));
        curve.SetTension(br.ReadSingle());
        ReadPenData(curve, br);
    }

    private void ReadEllipse(EllipseShape2 ellipse, BinaryReader br)
    {
        ellipse.SetBounds((RectangleF)ConverterRegistry.Resolve(typeof(RectangleF)).ReadObject(br));
        ReadPenData(ellipse, br);
    }

    /// <summary>
    /// Mirrors WriteImageBlock field for field. The unit Int32 is cast to GraphicsUnit without a
    /// range check, so an unknown stored value comes back as an undefined enum value.
    /// </summary>
    private void ReadImageBlock(ImageBlockRenderer sb, BinaryReader br)
    {
        sb.SetImageAttributes((ImageAttributes)ConverterRegistry.Resolve(typeof(ImageAttributes)).ReadObject(br));
        sb.SetUnits((GraphicsUnit)br.ReadInt32());
        IBinarySerializer os = ConverterRegistry.Resolve(typeof(RectangleF));
        sb.SetSourceRect((RectangleF)os.ReadObject(br));
        sb.SetDestRect((RectangleF)os.ReadObject(br));
        sb.SetImage((Image)ConverterRegistry.Resolve(typeof(Image)).ReadObject(br));
        // The image was just created from the stream rather than handed in by a caller, so the
        // record is flagged as owning it.
        sb.SetImageOwned(true);
        ReadRenderSettings(sb, br);
    }

    /// <summary>
    /// Reads in WriteText's order: layout rectangle, font, string format, text, then brush data.
    /// </summary>
    private void ReadText(TextDrawing e, BinaryReader br)
    {
        e.SetLayoutRect((RectangleF)ConverterRegistry.Resolve(typeof(RectangleF)).ReadObject(br));
        e.SetFont((Font)ConverterRegistry.Resolve(typeof(Font)).ReadObject(br));
        e.SetStringFormat((StringFormat)ConverterRegistry.Resolve(typeof(StringFormat)).ReadObject(br));
        e.SetText((string)ConverterRegistry.Resolve(typeof(string)).ReadObject(br));
        ReadBrushData(e, br);
    }

    private void ReadImageDrawing(ImageDrawing ib, BinaryReader br)
    {
        ImageSerializer3 ii;

        ib.SetImageAttributes((ImageAttributes)ConverterRegistry.Resolve(typeof(ImageAttributes)).ReadObject(br));
        ib.SetUnits((GraphicsUnit)br.ReadInt32());
        ib.SetSourceRect((RectangleF)ConverterRegistry.Resolve(typeof(RectangleF)).ReadObject(br));
        ib.SetCorners((PointF[])ConverterRegistry.Resolve(typeof(PointF[])).ReadObject(br));

        // When the registered image serializer is an ImageSerializer3, its overload taking
        // LoadOptions is used with the pool's buffer size hint, or 0 when MemoryMgr is unset. Any
        // other serializer gets the plain call. ReadImageBlock has no such branch and always uses
        // the plain call.
        if ((ii = ConverterRegistry.Resolve(typeof(Image)) as ImageSerializer3) != default) ib.SetImage((Image)ii.ReadObject(br, new LoadOptions { BufferSizeHint = MemoryMgr?.GetBufferSizeHint() ?? 0 }));
        else ib.SetImage((Image)ConverterRegistry.Resolve(typeof(Image)).ReadObject(br));

        ib.SetImageOwned(true);
        ReadRenderSettings(ib, br);
    }

    /// <summary>
    /// Fill mode Int32, points, then tension as a Single, which is the order WriteFilledCurve
    /// produces.
    /// </summary>
    private void ReadFilledCurve(CurveShape2 fe, BinaryReader br)
    {
        fe.SetFillMode((FillMode)br.ReadInt32());
        fe.SetPoints((PointF[])ConverterRegistry.Resolve(typeof(PointF[])).ReadObject(br));
        fe.SetTension(br.ReadSingle());
        ReadBrushData(fe, br);
    }

    private void WriteText(TextDrawing e, BinaryWriter bw)
    {
        ConverterRegistry.Resolve(typeof(RectangleF)).WriteObject(e.GetLayoutRect(), bw);
        ConverterRegistry.Resolve(typeof(Font)).WriteObject(e.GetFont(), bw);
        ConverterRegistry.Resolve(typeof(StringFormat)).WriteObject(e.GetStringFormat(), bw);
        ConverterRegistry.Resolve(typeof(string)).WriteObject(e.GetText(), bw);
        WriteBrushData(e, bw);
    }
    /// <summary>
    /// Fill mode leads, as in WriteFilledPolygon, and tension follows the points as in WriteCurve.
    /// </summary>
    private void WriteFilledCurve(CurveShape2 fe, BinaryWriter bw)
    {
        bw.Write((int)fe.GetFillMode());
        ConverterRegistry.Resolve(typeof(PointF[])).WriteObject(fe.GetPoints(), bw);
        bw.Write(fe.GetTension());
        WriteBrushData(fe, bw);
    }
    private void ReadPath(PathShape p, BinaryReader br)
    {
        p.SetPath((GraphicsPath)ConverterRegistry.Resolve(typeof(GraphicsPath)).ReadObject(br));
        ReadPenData(p, br);
    }

    private void ReadPie(PieShape2 r, BinaryReader br)
    {
        r.SetBounds((RectangleF)ConverterRegistry.Resolve(typeof(RectangleF)).ReadObject(br));
        r.SetStartAngle(br.ReadSingle());
        r.SetSweepAngle(br.ReadSingle());
        ReadPenData(r, br);
    }

    private void ReadPolygon(PolygonShape3 fr, BinaryReader br)
    {
        fr.SetPoints((PointF[])ConverterRegistry.Resolve(typeof(PointF[])).ReadObject(br));
        ReadPenData(fr, br);
    }

    private void ReadRectangle(RectangleShape3 qb, BinaryReader br)
    {
        qb.SetBounds((RectangleF)ConverterRegistry.Resolve(typeof(RectangleF)).ReadObject(br));
        ReadPenData(qb, br);
    }

    /// <summary>
    /// WriteBounds is the setter paired with the ReadBounds getter used in WriteFilledRectangle.
    /// </summary>
    private void ReadFilledRectangle(RectangleShape2 b, BinaryReader br)
    {
        b.WriteBounds((RectangleF)ConverterRegistry.Resolve(typeof(RectangleF)).ReadObject(br));
        ReadBrushData(b, br);
    }

    private void ReadLine(LineSegment4 l, BinaryReader br)
    {
        IBinarySerializer os = ConverterRegistry.Resolve(typeof(PointF));
        l.SetStartPoint((PointF)os.ReadObject(br));
        l.SetEndPoint((PointF)os.ReadObject(br));
        ReadPenData(l, br);
    }

    private void ReadMarker(MarkerSerializer p, BinaryReader br)
    {
        p.SetBounds((RectangleF)ConverterRegistry.Resolve(typeof(RectangleF)).ReadObject(br));
        ReadBrushData(p, br);
    }

    private void ReadFilledPie(ImageRegion s, BinaryReader br)
    {
        s.SetBounds((RectangleF)ConverterRegistry.Resolve(typeof(RectangleF)).ReadObject(br));
        s.SetStartAngle(br.ReadSingle());
        s.SetSweepAngle(br.ReadSingle());
        ReadBrushData(s, br);
    }

    private void ReadRegion(RegionShape gr, BinaryReader br)
    {
        gr.SetRegion((Region)ConverterRegistry.Resolve(typeof(Region)).ReadObject(br));
        ReadBrushData(gr, br);
    }

    private void ReadFilledPath(GraphicsPathShape vp, BinaryReader br)
    {
        vp.SetOutline((GraphicsPath)ConverterRegistry.Resolve(typeof(GraphicsPath)).ReadObject(br));
        ReadBrushData(vp, br);
    }

    /// <summary>
    /// Reads the three transform parts with no render settings after them, matching WriteTransform.
    /// </summary>
    private void ReadTransform(MatrixTransform m, BinaryReader br)
    {
        m.SetMatrix((Matrix)ConverterRegistry.Resolve(typeof(Matrix)).ReadObject(br));
        m.SetOrder((MatrixOrder)ConverterRegistry.Resolve(typeof(MatrixOrder)).ReadObject(br));
        m.SetCombineMode((BlendMode)ConverterRegistry.Resolve(typeof(BlendMode)).ReadObject(br));
    }

    private void ReadFilledPolygon(PolygonShape4 sp, BinaryReader br)
    {
        sp.SetFillMode((FillMode)br.ReadInt32());
        sp.SetPoints((PointF[])ConverterRegistry.Resolve(typeof(PointF[])).ReadObject(br));
        ReadBrushData(sp, br);
    }

    /// <summary>
    /// Colour then render settings; fills store no pen or brush.
    /// </summary>
    private void ReadFill(FillShape sb, BinaryReader br)
    {
        sb.SetColor((Color)ConverterRegistry.Resolve(typeof(Color)).ReadObject(br));
        ReadRenderSettings(sb, br);
    }

    /// <summary>
    /// Shared tail for stroked shapes: a Pen from its registry serializer, then the four render
    /// settings.
    /// </summary>
    private void ReadPenData(PenRenderer gef, BinaryReader br)
    {
        gef.SetPen((Pen)ConverterRegistry.Resolve(typeof(Pen)).ReadObject(br));
        ReadRenderSettings(gef, br);
    }

    private void ReadBrushData(BrushPainter gef, BinaryReader br)
    {
        // Brushes go through ObjectSerializer with the declared type Brush instead of a registry
        // lookup, and the buffer pool is passed along, possibly null.
        gef.SetBrush((Brush)ObjectSerializer.ReadObject(typeof(Brush), br, MemoryMgr));
        ReadRenderSettings(gef, br);
    }

    /// <summary>
    /// Consumes exactly four Int32s (16 bytes) in the order compositing quality, interpolation
    /// mode, smoothing mode, text rendering hint. Each is cast to its enum without validation.
    /// </summary>
    private void ReadRenderSettings(RenderSurfaceBase graf, BinaryReader br)
    {
        graf.SetCompositingQuality((CompositingQuality)br.ReadInt32());
        graf.SetInterpolationMode((InterpolationMode)br.ReadInt32());
        graf.SetSmoothingMode((SmoothingMode)br.ReadInt32());
        graf.SetTextRenderingHint((TextRenderingHint)br.ReadInt32());
    }

    void WriteFill(FillShape brush, BinaryWriter bw)
    {
        ConverterRegistry.Resolve(typeof(Color)).WriteObject(brush.GetColor(), bw);
        WriteRenderSettings(brush, bw);
    }
    /// <summary>
    /// Shared tail for stroked shapes, read back by ReadPenData in the same order.
    /// </summary>
    void WritePenData(PenRenderer gef, BinaryWriter bw)
    {
        ConverterRegistry.Resolve(typeof(Pen)).WriteObject(gef.GetPen(), bw);
        WriteRenderSettings(gef, bw);
    }
    /// <summary>
    /// Brushes are written with typeof(Brush) as the declared type, which ReadBrushData requests
    /// again on the way back.
    /// </summary>
    void WriteBrushData(BrushPainter gef, BinaryWriter bw)
    {
        ObjectSerializer.WriteObject(gef.GetBrush(), typeof(Brush), bw);
        WriteRenderSettings(gef, bw);
    }

    /// <summary>
    /// Every writer except WriteTransform and WriteGraphicsState ends by calling this, so these 16
    /// bytes close most record bodies.
    /// </summary>
    void WriteRenderSettings(RenderSurfaceBase graf, BinaryWriter bw)
    {
        bw.Write((int)graf.GetCompositingQuality());
        bw.Write((int)graf.GetInterpolationMode());
        bw.Write((int)graf.GetSmoothingMode());
        bw.Write((int)graf.GetTextRenderingHint());
    }

}
