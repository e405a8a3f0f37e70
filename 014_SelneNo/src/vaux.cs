/*
 * Holds several helpers that share one file. A renderer turns drawing calls into scene nodes on a
 * page sized in points and exports that page as an SVG image. A chunk reads its annotation text
 * only when it is first asked for. A visitor sorts render states into a root container and a table
 * list, and an image wrapper reports no raw data below 8 bits per pixel. A tree walker matches
 * parsed patterns against any tree reached through an accessor: each pattern method parses its
 * text into NamedNodeQuery nodes, visits only nodes at the query root's position, and then checks
 * their structure recursively in MatchesQuery. A base writer encodes an image region and writes it
 * after its length, and a descriptor lists the known values for a SpeakAs property.
 */
using System.Collections.Generic;

/// <summary>
/// Pen, brush, color and font are kept between calls and read when each shape is drawn. Each draw
/// call wraps its shape in a group scaled from device pixels to points and adds that group to the
/// root group; ExportSvg serializes the whole page.
/// </summary>
internal sealed class SvgPageRenderer
{
    /// <summary>
    /// Device resolution in dots per inch. AddToPage divides 72 by it to turn pixel coordinates
    /// into points, and SetFont uses it for Display font units.
    /// </summary>
    private int dpi;
    private PaperSettings page;
    private ShapeGroup2 rootGroup;
    private StrokeStyle pen;
    private BrushDescriptor brush;
    private ArgbColor color;
    private FontSpec font;

    /// <summary>
    /// The page size is converted from pixels to points and rounded to the nearest point. For
    /// example, 2480 x 3508 pixels at 300 dpi gives 595.2 x 841.92, which is stored as 595 x 842.
    /// </summary>
    public SvgPageRenderer(int width, int height, int resolution)
    {
        int pageWidth = (int)System.Math.Round(width * 72F / resolution);
        int pageHeight = (int)System.Math.Round(height * 72F / resolution);
        this.page = new PaperSettings(pageWidth, pageHeight);
        this.rootGroup = new ShapeGroup2();
        this.page.AddChild(this.rootGroup);
        this.dpi = resolution;
    }

    /// <summary>
    /// Re-adds the source page's children, in order, under a fresh root group on a new page of the
    /// same width and height. This constructor takes the size as it is, with no pixel-to-point
    /// conversion, while later draws are still scaled by 72 divided by resolution.
    /// </summary>
    public SvgPageRenderer(PaperSettings source, int resolution)
    {
        ShapeGroup2 group = new ShapeGroup2();
        for (int i = 0; i < source.ChildCount(); i++)
        {
            group.AddChild(source[i]);
        }

        this.page = new PaperSettings(source.GetWidth(), source.GetHeight());
        this.rootGroup = group;
        this.page.AddChild(group);
        this.dpi = resolution;
    }

    /// <summary>
    /// The pen is converted once, when it is set. A pen with no brush gives a null stroke style,
    /// and a brush that is not solid throws NotSupportedException here rather than at draw time.
    /// </summary>
    public void SetPen(SelneNo.Pen value)
    {
        this.pen = ToStrokeStyle(value);
    }

    public void SetBrush(SelneNo.Brush value)
    {
        this.brush = ToBrushDescriptor(value);
    }

    /// <summary>
    /// DrawString passes this color for both of the text shape's color arguments.
    /// </summary>
    public void SetColor(SelneNo.Color value)
    {
        this.color = ToArgbColor(value);
    }

    /// <summary>
    /// The font size is converted to points with the current dpi. Call this before DrawString,
    /// which dereferences the stored font straight away to measure text.
    /// </summary>
    public void SetFont(SelneNo.Font value)
    {
        this.font = ToFontSpec(value, this.dpi);
    }

    /// <summary>
    /// Encodes the raster image into a memory stream and rewinds it so reading starts at byte 0.
    /// The image's own Size is passed on so that the source rectangle can be compared with the full
    /// image.
    /// </summary>
    public void DrawImage(SelneNo.RectangleF source, SelneNo.RectangleF destination, SelneNo.RasterImage image)
    {
        using (System.IO.Stream stream = ImageConverter.ToMemoryStream(image))
        {
            stream.Position = 0;
            this.DrawImage(source, destination, image.Size, stream);
        }
    }

    private void DrawImage(SelneNo.RectangleF source, SelneNo.RectangleF destination, SelneNo.Size imageSize, System.IO.Stream stream)
    {
        // The array is sized to stream.Length, so it holds the whole content only when the caller
        // has already rewound the stream to position 0.
        byte[] data = new byte[stream.Length];
        stream.Read(data, 0, data.Length);
        this.DrawImage(source, destination, imageSize, data);
    }

    private void DrawImage(SelneNo.RectangleF source, SelneNo.RectangleF destination, SelneNo.Size imageSize, byte[] data)
    {
        float left;
        float top;
        float right;
        float bottom;
        // The picture is placed at the destination rectangle in unscaled pixel units and keeps its
        // own MemoryStream over the bytes; AddToPage applies the scaling to points.
        PictureShape picture = new PictureShape(GeometryConverter2.ToDrawing(destination.Location), GeometryConverter2.ToDrawing(destination.Size), new System.IO.MemoryStream(data));
        // A crop is set only when the source differs from the full image, and each edge becomes
        // the fraction of the image cut off on that side. For a 200 x 100 image and a source of
        // (50, 10, 100, 80): left is 50/200 = 0.25, right is (200 - 150)/200 = 0.25, top is 10/100
        // = 0.1 and bottom is (100 - 90)/100 = 0.1. A source that reaches past an edge gives a
        // negative fraction, which is clamped to 0.
        if (source.X != 0 || source.Y != 0 || source.Width != imageSize.Width || source.Height != imageSize.Height)
        {
            left = source.X / imageSize.Width;
            if (left < 0) { left = 0; }

            right = (imageSize.Width - (source.X + source.Width)) / imageSize.Width;
            if (right < 0) { right = 0; }

            top = source.Y / imageSize.Height;
            if (top < 0) { top = 0; }

            bottom = (imageSize.Height - (source.Y + source.Height)) / imageSize.Height;
            if (bottom < 0) { bottom = 0; }

            picture.Crop = new CropSettings(left, right, top, bottom);
        }

        this.AddToPage(picture);
    }

    /// <summary>
    /// Builds a single arc segment inside the bounds, starting at startAngle and spanning
    /// sweepAngle. No straight or corner segments are added around it.
    /// </summary>
    public void DrawRoundedRectangle(SelneNo.Rectangle bounds, float startAngle, float sweepAngle, bool fill)
    {
        ArcGeometry arc = new ArcGeometry(GeometryConverter2.ToDrawing(bounds), startAngle, sweepAngle);
        ClosedShape shape = new ClosedShape();
        shape.AddSegments(arc);
        this.AddShape(shape, fill);
    }

    /// <summary>
    /// The points go straight to AddBezierSegments. The shape is stroked with the current pen, is
    /// never filled, and SetIsClosed is not called.
    /// </summary>
    public void DrawCurve(SelneNo.PointF[] points)
    {
        ClosedShape shape = new ClosedShape();
        shape.AddBezierSegments(GeometryConverter2.ToDrawing(points));
        this.AddShape(shape, false);
    }

    /// <summary>
    /// Adds all points as one polyline that is stroked but not filled; SetIsClosed is not called.
    /// </summary>
    public void DrawPolygon(SelneNo.PointF[] points)
    {
        ClosedShape shape = new ClosedShape();
        shape.AddPolyline(GeometryConverter2.ToDrawing(points));
        this.AddShape(shape, false);
    }

    /// <summary>
    /// Closing is set explicitly so the last corner joins back to the first. The corners run
    /// top-left, top-right, bottom-right, bottom-left.
    /// </summary>
    public void DrawRectangle(SelneNo.RectangleF rectangle, bool fill)
    {
        ClosedShape shape = new ClosedShape();
        shape.SetIsClosed(true);
        var corners = new System.Drawing.PointF[]
        {
            new System.Drawing.PointF(rectangle.Left, rectangle.Top), 
            new System.Drawing.PointF(rectangle.Right, rectangle.Top), 
            new System.Drawing.PointF(rectangle.Right, rectangle.Bottom),
            new System.Drawing.PointF(rectangle.Left, rectangle.Bottom)
        };
        shape.AddPolyline(corners);
        this.AddShape(shape, fill);
    }

    /// <summary>
    /// All figures of the path end up in one composite, so the pen, and the brush when fill is
    /// true, apply to every figure alike.
    /// </summary>
    public void DrawPath(SelneNo.GraphicsPath path, bool fill)
    {
        CompositeShape shape = this.ConvertPath(path);
        shape.SetPen(this.pen);
        if (fill) 
        { 
            shape.SetBrush(this.brush); 
        }

        this.AddToPage(shape);
    }

    /// <summary>
    /// Measures the text with the current font and hands that size to the text shape. The location
    /// is in pixels and is scaled in AddToPage like every other node.
    /// </summary>
    public void DrawString(string text, SelneNo.Point location)
    {
        System.Drawing.SizeF size = this.font.akku(text);
        TextShape2 shape = new TextShape2(this.font, this.color, this.color, GeometryConverter2.ToDrawing(location), text, size, 0F, ShapeKind3.bmri);
        this.AddToPage(shape);
    }

    /// <summary>
    /// Used by the primitive draw methods. It wraps one geometry in a composite that carries the
    /// current pen and, when filling, the current brush. The setters replace these fields with new
    /// objects, so shapes that are already drawn keep the style they were given.
    /// </summary>
    private void AddShape(ClosedShape geometry, bool fill)
    {
        CompositeShape shape = new CompositeShape();
        shape.SetPen(this.pen);
        if (fill) 
        { 
            shape.SetBrush(this.brush); 
        }

        shape.AddChild(geometry);
        this.AddToPage(shape);
    }

    /// <summary>
    /// Each node gets its own group with a uniform scale of 72 / dpi and no translation, so drawing
    /// coordinates stay in device pixels. At 300 dpi the scale is 0.24, so x = 1000 px maps to 240
    /// pt. Groups are appended to the root in draw order, which is the order they are written on
    /// export.
    /// </summary>
    private void AddToPage(SceneNode node)
    {
        float scale = 72.0F / this.dpi;
        ShapeGroup2 group = new ShapeGroup2();
        group.SetRenderTransform(new TransformMatrix(scale, 0.0F, 0.0F, scale, 0.0F, 0.0F));
        group.AddChild(node);
        this.rootGroup.AddChild(group);
    }

    /// <summary>
    /// Only a solid brush can become a stroke: its color is copied as a packed ARGB value together
    /// with the pen width.
    /// </summary>
    private static StrokeStyle ToStrokeStyle(SelneNo.Pen value)
    {
        if (value.Brush == null)
        {
            return null;
        }
        else if (value.Brush is SelneNo.Brushes.SolidBrush)
        {
            return new StrokeStyle(new ArgbColor(((SelneNo.Brushes.SolidBrush)value.Brush).Color.ToArgb()), value.Width);
        }
        else
        {
            throw new System.NotSupportedException(StringDecoder.DecodeString(312876488));
        }
    }

    /// <summary>
    /// Only solid brushes are accepted. Any other brush kind, including null, fails the type test
    /// and throws NotSupportedException.
    /// </summary>
    private static BrushDescriptor ToBrushDescriptor(SelneNo.Brush value)
    {
        if (value is SelneNo.Brushes.SolidBrush)
        {
            return new SolidFill(new ArgbColor(((SelneNo.Brushes.SolidBrush)value).Color.ToArgb()));
        }
        else
        {
            throw new System.NotSupportedException(StringDecoder.DecodeString(312876424));
        }
    }

    /// <summary>
    /// Each figure becomes one ClosedShape child. It is added to the result before its segments are
    /// filled in and takes the figure's own closed flag. Arc, Bezier, polygon and rectangle shapes
    /// are appended in path order. Any other shape type throws NotImplementedException, so one
    /// unsupported shape stops the whole conversion.
    /// </summary>
    private CompositeShape ConvertPath(SelneNo.GraphicsPath path)
    {
        ClosedShape figureShape;
        SelneNo.Shapes.ArcShape arcShape;
        CompositeShape result = new CompositeShape();
        foreach (SelneNo.Figure figure in path.Figures)
        {
            figureShape = new ClosedShape();
            result.AddChild(figureShape);
            figureShape.SetIsClosed(figure.IsClosed);
            foreach (SelneNo.Shape shape in figure.Shapes)
            {
                if (shape is SelneNo.Shapes.ArcShape)
                {
                    arcShape = (SelneNo.Shapes.ArcShape)shape;
                    ArcGeometry arc = new ArcGeometry(GeometryConverter2.ToDrawing(arcShape.Bounds), arcShape.StartAngle, arcShape.SweepAngle);
                    figureShape.AddSegments(arc);
                }
                else if (shape is SelneNo.Shapes.BezierShape)
                {
                    SelneNo.Shapes.BezierShape bezierShape = (SelneNo.Shapes.BezierShape)shape;
                    figureShape.AddBezierSegments(GeometryConverter2.ToDrawing(bezierShape.Points));
                }
                else if (shape is SelneNo.Shapes.PolygonShape)
                {
                    SelneNo.Shapes.PolygonShape polygonShape = (SelneNo.Shapes.PolygonShape)shape;
                    figureShape.AddPolyline(GeometryConverter2.ToDrawing(polygonShape.Points));
                }
                else if (shape is SelneNo.Shapes.RectangleShape)
                {
                    SelneNo.Shapes.RectangleShape rectangleShape = (SelneNo.Shapes.RectangleShape)shape;
                    figureShape.AddRectangle(GeometryConverter2.ToDrawing(rectangleShape.Bounds));
                }
                else
                {
                    throw new System.NotImplementedException();
                }
            }
        }

        return result;
    }

    /// <summary>
    /// The size is converted to points and the style flags are mapped before the font is created
    /// through the default registry instance.
    /// </summary>
    private static FontSpec ToFontSpec(SelneNo.Font value, int resolution)
    {
        float size = ToPoints(value.Size, value.Unit, resolution);
        System.Drawing.FontStyle style = ToDrawingFontStyle(value.Style);
        return FontRegistry2.GetDefaultInstance().CreateFont(value.Name, size, style);
    }
    
    /// <summary>
    /// Point and World sizes come back unchanged. Display uses the renderer's resolution, Document
    /// passes a fixed 300 instead, and Pixel calls the one-argument overload. Any other unit value
    /// throws InvalidOperationException.
    /// </summary>
    private static float ToPoints(float size, SelneNo.GraphicsUnit unit, int resolution)
    {
        switch (unit)
        {
            case SelneNo.GraphicsUnit.Point:
                return size;
            case SelneNo.GraphicsUnit.Inch:
                return (float)MathHelper.aodx(size);
            case SelneNo.GraphicsUnit.Millimeter:
                return (float)MathHelper.aodz(size);
            case SelneNo.GraphicsUnit.Display:
                return (float)MathHelper.aodt(size, resolution);
            case SelneNo.GraphicsUnit.Pixel:
                return (float)MathHelper.aodt(size);
            case SelneNo.GraphicsUnit.Document:
                return (float)MathHelper.aodt(size, 300);
            case SelneNo.GraphicsUnit.World:
                return size;
            default:
                throw new System.InvalidOperationException(StringDecoder.DecodeString(312610527));
        }
    }

    /// <summary>
    /// Each of the four flags is tested on its own and ORed in, so combinations such as Bold with
    /// Italic are kept. No flags gives Regular, and flags outside these four are dropped.
    /// </summary>
    private static System.Drawing.FontStyle ToDrawingFontStyle(SelneNo.FontStyle style)
    {
        System.Drawing.FontStyle result = System.Drawing.FontStyle.Regular;

        if ((style & SelneNo.FontStyle.Italic) == SelneNo.FontStyle.Italic) 
        { 
            result |= System.Drawing.FontStyle.Italic; 
        }

        if ((style & SelneNo.FontStyle.Bold) == SelneNo.FontStyle.Bold) 
        { 
            result |= System.Drawing.FontStyle.Bold; 
        }

        if ((style & SelneNo.FontStyle.Strikeout) == SelneNo.FontStyle.Strikeout) 
        { 
            result |= System.Drawing.FontStyle.Strikeout; 
        }

        if ((style & SelneNo.FontStyle.Underline) == SelneNo.FontStyle.Underline) 
        { 
            result |= System.Drawing.FontStyle.Underline; 
        }

        return result;
    }

    /// <summary>
    /// Copies the four channels in alpha, red, green, blue order.
    /// </summary>
    private static ArgbColor ToArgbColor(SelneNo.Color value)
    {
        return ArgbColor.FromArgb(value.A, value.R, value.G, value.B);
    }

    public SelneNo.FileFormats.Svg.SvgImage ExportSvg()
    {
        using (ChunkedMemoryStream stream = new ChunkedMemoryStream(32768))
        {
            SvgExporter.WriteDocument(this.page, false, stream, new RenderOptions());

            // Writing leaves the position at the end of the output, so the stream is rewound
            // before SvgImage reads it.
            stream.Seek(0, System.IO.SeekOrigin.Begin);
            SelneNo.FileFormats.Svg.SvgImage image = new SelneNo.FileFormats.Svg.SvgImage(stream);
            image.__n2b78658c7cac2abb00703677(image.cweu());
            return image;
        }
    }
}

[Newtonsoft.Json.JsonObject(Newtonsoft.Json.MemberSerialization.OptIn)]
internal abstract partial class AnnotatedRecord : DjvuChunk
{
    /// <summary>
    /// Serialization is opt-in and stores both the body offset and any annotations already loaded,
    /// so a deserialized record can still load lazily or reuse the stored list.
    /// </summary>
    [Newtonsoft.Json.JsonProperty]
    private long dataLocation;

    [Newtonsoft.Json.JsonProperty]
    private CallExpression[] annotations;

    /// <summary>
    /// Subclasses return a reader positioned at the given offset; LoadAnnotations disposes it once
    /// the text has been read.
    /// </summary>
    protected abstract SerializableBinaryReader OpenStream(long position);

    /// <summary>
    /// The first call reads the annotations and caches them in the field; later calls return the
    /// same array.
    /// </summary>
    public CallExpression[] GetAnnotations()
    {
        if (this.annotations == null)
        {
            this.annotations = this.LoadAnnotations();
        }

        return this.annotations;
    }

    /// <summary>
    /// Calls GetAnnotations for the comparison, so a record whose annotations were never loaded
    /// reads them from the stream first. The field changes only when the new array is a different
    /// reference.
    /// </summary>
    private void SetAnnotations(CallExpression[] value)
    {
        if (this.GetAnnotations() != value)
        {
            this.annotations = value;
        }
    }

    /// <summary>
    /// The body is not decoded during parsing: only its start offset is saved, and the reader skips
    /// GetLength() bytes, leaving the text for LoadAnnotations.
    /// </summary>
    protected override void ParseBody(SerializableBinaryReader reader)
    {
        this.dataLocation = reader.CurrentPosition();
        reader.SeekTo(reader.CurrentPosition() + this.GetLength());
    }

    /// <summary>
    /// A zero-length body gives an empty array without opening a stream. Otherwise the text is read
    /// from the saved offset with ReadRemainingUtf8 and handed to abxw, and the reader is disposed
    /// before returning.
    /// </summary>
    private CallExpression[] LoadAnnotations()
    {
        string text;
        CallExpression[] result;
        if (this.GetLength() == 0)
        {
            return new CallExpression[0];
        }

        using (SerializableBinaryReader reader = this.OpenStream(this.dataLocation))
        {
            text = reader.ReadRemainingUtf8();
            result = this.abxw(text);
        }

        return result;
    }

    [System.Serializable]
    private sealed class AnnotationCacheHolder
    {
        public static readonly AnnotationCacheHolder Instance = new AnnotationCacheHolder();

        public static ItemPredicate<string, CallExpression> cache;

        /// <summary>
        /// Wraps the given text, unchanged, in a new CallExpression.
        /// </summary>
        internal CallExpression CreateAnnotation(string text)
        {
            string value = text;
            return new CallExpression(value);
        }
    }
}

/// <summary>
/// Collects the pieces of a render tree one state at a time and builds the result from the last
/// root container it saw.
/// </summary>
internal sealed class NodeCollector
{
    internal int[] indices;
    public readonly List<GridTable> tables = new List<GridTable>();
    /// <summary>
    /// Starts as a container built with null, so GetRoot and Build have a root to use before any
    /// container is visited.
    /// </summary>
    private SubContainerState root = new SubContainerState(null);

    /// <summary>
    /// Returns the host of the current root, so the result depends on the last SubContainerState
    /// visited.
    /// </summary>
    public LinkedNode Build()
    {
        return this.GetRoot().GetHost();
    }

    public SubContainerState GetRoot()
    {
        return this.root;
    }

    public void SetRoot(SubContainerState value)
    {
        this.root = value;
    }

    /// <summary>
    /// The type tests run in this order and the first match returns. A container replaces the root,
    /// a table is appended, a RawDataBlock3 is ignored, and a LinkedNode becomes the host of
    /// whichever root is current at that moment. States of any other type are ignored.
    /// </summary>
    public void Visit(RenderState state)
    {
        SubContainerState container = state as SubContainerState;
        if (container != null)
        {
            this.SetRoot(container);
            return;
        }

        GridTable table = state as GridTable;
        if (table != null)
        {
            this.tables.Add(table);
            return;
        }

        if (state is RawDataBlock3)
        {
            return;
        }

        LinkedNode host = state as LinkedNode;
        if (host != null) 
        {
            this.GetRoot().SetHost(host);
            return;       
        }
    }
}

internal sealed class RawDataAwareImage : RasterImageAdapter
{
    /// <summary>
    /// Set once in each constructor. A 1-bit image gets false, while a 24-bit image lets
    /// IsRawDataAvailable defer to the base class.
    /// </summary>
    private bool hasSufficientDepth;

    public RawDataAwareImage(System.IO.Stream stream)
        : base(stream)
    {
        this.hasSufficientDepth = this.RasterImage.BitsPerPixel >= 8;
    }

    public RawDataAwareImage(string path)
        : base(path)
    {
        this.hasSufficientDepth = this.RasterImage.BitsPerPixel >= 8;
    }

    public RawDataAwareImage(SelneNo.RasterImage image)
        : base(image)
    {
        this.hasSufficientDepth = this.RasterImage.BitsPerPixel >= 8;
    }

    public override bool IsRawDataAvailable
    {
        get
        {
            if (this.hasSufficientDepth)
            {
                return base.IsRawDataAvailable;
            }
            else
            {
                return false;
            }
        }
    }
}

internal sealed partial class TreeWalker
{
    protected IObjectAccessor accessor;
    /// <summary>
    /// Maps each name to its position in the array given to BuildIndex. It stays null when only an
    /// accessor is given, and GetIndex then returns 0.
    /// </summary>
    protected System.Collections.IDictionary indexByName;

    public TreeWalker(IObjectAccessor accessor)
    {
        this.accessor = accessor;
    }

    public TreeWalker(IObjectAccessor accessor, System.Collections.IDictionary index)
    {
        this.accessor = accessor;
        this.indexByName = index;
    }

    public TreeWalker(IObjectAccessor accessor, string[] names)
    {
        this.accessor = accessor;
        this.indexByName = TreeWalker.BuildIndex(names);
    }

    /// <summary>
    /// Indexing starts at Defaults3.DefaultLevel, so names before that position are not indexed.
    /// Hashtable.Add throws on a duplicate or null name, and a null array gives an empty index.
    /// </summary>
    public static System.Collections.IDictionary BuildIndex(string[] names)
    {
        System.Collections.IDictionary index = new System.Collections.Hashtable();
        if (names == null)
        {
            return index;
        }

        for (int i = Defaults3.DefaultLevel; i < names.Length; i++)
        {
            string name = names[i];
            index.Add(name, i);
        }

        return index;
    }

    /// <summary>
    /// Returns the stored index, or 0 when there is no index or the name is not in it.
    /// </summary>
    public int GetIndex(string name)
    {
        if (this.indexByName == null)
        {
            return 0;
        }

        object value = this.indexByName[name];
        if (value != null)
        {
            return (int)value;
        }

        return 0;
    }

    /// <summary>
    /// Groups every node in the subtree by its accessor position; each key holds a list in
    /// pre-order visit order. A null root gives an empty dictionary.
    /// </summary>
    public System.Collections.IDictionary CollectNodes(object node)
    {
        System.Collections.IDictionary result = new System.Collections.Hashtable();
        this.CollectNodesInto(node, result);
        return result;
    }

    protected void CollectNodesInto(object node, System.Collections.IDictionary result)
    {
        if (node == null)
        {
            return;
        }

        int position = this.accessor.GetPosition(node);
        System.Collections.IList list;
        // The first node found at a position creates its list; later nodes at the same position
        // are appended to it.
        System.Collections.IList existing = result[position] as System.Collections.IList;
        if (existing != null)
        {
            list = existing;
        }
        else
        {
            list = new System.Collections.ArrayList();
            result[position] = list;
        }

        list.Add(node);
        int childCount = this.accessor.GetChildCount(node);
        for (int i = 0; i < childCount; i++)
        {
            object child = this.accessor.GetChild(node, i);
            this.CollectNodesInto(child, result);
        }
    }

    /// <summary>
    /// Returns, in pre-order, every node in the subtree whose position equals the given value; with
    /// no match the list is empty.
    /// </summary>
    public System.Collections.IList SelectNodes(object node, int position)
    {
        System.Collections.IList result = new System.Collections.ArrayList();
        this.VisitNodes(node, position, new ListCollectingVisitor(result));
        return result;
    }

    /// <summary>
    /// Parses the pattern, visits only nodes at the query root's left edge, and keeps those whose
    /// whole subtree matches. Returns null when parsing gives no query, when
    /// __ne32ec9c09ac112a4e837c215 is true, or when the root query is a bdx. An empty list means
    /// the pattern was accepted but nothing matched.
    /// </summary>
    public System.Collections.IList SelectNodes(object node, string pattern)
    {
        System.Collections.IList result = new System.Collections.ArrayList();
        ObjectDeserializer deserializer = new ObjectDeserializer(new Lexer(pattern), this, new TreeWalker.NodeQueryFactory());
        TreeWalker.NamedNodeQuery query = (TreeWalker.NamedNodeQuery)deserializer.ReadValue();
        if (query == null || query.__ne32ec9c09ac112a4e837c215() || query.GetType() == typeof(TreeWalker.bdx))
        {
            return null;
        }

        int position = query.GetLeftEdge();
        this.VisitNodes(node, position, new MatchingCollector(this, query, result));
        return result;
    }

    public static object Lookup(object node, int position)
    {
        return null;
    }

    public static object Lookup(object node, string name)
    {
        return null;
    }

    /// <summary>
    /// The root has no parent and is given child index 0.
    /// </summary>
    public void VisitNodes(object node, int position, TreeWalker.INodeVisitor visitor)
    {
        this.VisitNodesRecursive(node, null, 0, position, visitor);
    }

    /// <summary>
    /// Pre-order walk: a node reaches the visitor before its children, together with its parent and
    /// its index in that parent, and captures are always null here. Children are walked whether or
    /// not their parent matched.
    /// </summary>
    protected void VisitNodesRecursive(object node, object parent, int childIndex, int position, TreeWalker.INodeVisitor visitor)
    {
        if (node == null)
        {
            return;
        }

        if (this.accessor.GetPosition(node) == position)
        {
            visitor.Visit(node, parent, childIndex, null);
        }

        int childCount = this.accessor.GetChildCount(node);
        for (int i = 0; i < childCount; i++)
        {
            object child = this.accessor.GetChild(node, i);
            this.VisitNodesRecursive(child, node, i, position, visitor);
        }
    }

    /// <summary>
    /// Uses the same parsing and rejection rules as SelectNodes with a pattern, but a rejected
    /// pattern just visits nothing. Each matching node reaches the visitor with the names captured
    /// during its match.
    /// </summary>
    public void VisitNodes(object node, string pattern, TreeWalker.INodeVisitor visitor)
    {
        ObjectDeserializer deserializer = new ObjectDeserializer(new Lexer(pattern), this, new TreeWalker.NodeQueryFactory());
        TreeWalker.NamedNodeQuery query = (TreeWalker.NamedNodeQuery)deserializer.ReadValue();
        if (query == null || query.__ne32ec9c09ac112a4e837c215() || query.GetType() == typeof(TreeWalker.bdx))
        {
            return;
        }

        int position = query.GetLeftEdge();
        this.VisitNodes(node, position, new FilteredVisitor(this, query, visitor));
    }

    /// <summary>
    /// The parsed query is not checked for rejection here; a null query or node comes back false
    /// from MatchesQuery.
    /// </summary>
    public bool MatchPattern(object node, string pattern, System.Collections.IDictionary captures)
    {
        ObjectDeserializer deserializer = new ObjectDeserializer(new Lexer(pattern), this, new TreeWalker.NodeQueryFactory());
        TreeWalker.NamedNodeQuery query = (TreeWalker.NamedNodeQuery)deserializer.ReadValue();
        return this.MatchesQuery(node, query, captures);
    }

    public bool MatchPattern(object node, string pattern)
    {
        return this.MatchPattern(node, pattern, null);
    }

    /// <summary>
    /// A bdx query node skips the position and name tests, but it still captures and still needs
    /// exactly as many children as the node. Other query nodes need a node position equal to their
    /// left edge and, when checkValue is set, a node name equal to the caption. Children are paired
    /// by index and matched recursively, stopping at the first failure. Captures are written before
    /// the children are checked, so a failed match can leave entries behind.
    /// </summary>
    private bool MatchesQuery(object node, TreeWalker.NamedNodeQuery query, System.Collections.IDictionary captures)
    {
        if (node == null || query == null)
        {
            return false;
        }

        if (query.GetType() != typeof(TreeWalker.bdx))
        {
            if (this.accessor.GetPosition(node) != query.GetLeftEdge())
            {
                return false;
            }

            if (query.checkValue && !this.accessor.GetNodeName(node).Equals(query.GetCaption()))
            {
                return false;
            }
        }

        if (query.name != null && captures != null)
        {
            captures[query.name] = node;
        }

        int childCount = this.accessor.GetChildCount(node);
        int queryChildCount = query.__n25b7c415c155c302dd744884();
        if (childCount != queryChildCount)
        {
            return false;
        }

        for (int i = 0; i < childCount; i++)
        {
            object child = this.accessor.GetChild(node, i);
            TreeWalker.NamedNodeQuery childQuery = (TreeWalker.NamedNodeQuery)query.GetChild(i);
            if (!this.MatchesQuery(child, childQuery, captures))
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Passes the accessor where the pattern methods pass a NodeQueryFactory, and returns the
    /// parsed value without casting it.
    /// </summary>
    public object EvaluatePath(string path)
    {
        ObjectDeserializer deserializer = new ObjectDeserializer(new Lexer(path), this, this.accessor);
        object result = deserializer.ReadValue();
        return result;
    }

    public static bool DeepEquals(object first, object second, IObjectAccessor accessor)
    {
        return TreeWalker.DeepEqualsCore(first, second, accessor);
    }

    public bool DeepEquals(object first, object second)
    {
        return TreeWalker.DeepEqualsCore(first, second, this.accessor);
    }

    /// <summary>
    /// Two trees are equal only if every paired node has the same position, an equal name and the
    /// same child count, checked in pre-order. Any null, including two nulls, gives false, so trees
    /// that contain null children never compare equal.
    /// </summary>
    protected static bool DeepEqualsCore(object first, object second, IObjectAccessor accessor)
    {
        if (first == null || second == null)
        {
            return false;
        }

        if (accessor.GetPosition(first) != accessor.GetPosition(second))
        {
            return false;
        }

        if (!accessor.GetNodeName(first).Equals(accessor.GetNodeName(second)))
        {
            return false;
        }

        int firstCount = accessor.GetChildCount(first);
        int secondCount = accessor.GetChildCount(second);
        if (firstCount != secondCount)
        {
            return false;
        }

        for (int i = 0; i < firstCount; i++)
        {
            object firstChild = accessor.GetChild(first, i);
            object secondChild = accessor.GetChild(second, i);
            if (!TreeWalker.DeepEqualsCore(firstChild, secondChild, accessor))
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Keeps every node it is offered with no further check; SelectNodes by position uses it.
    /// </summary>
    private sealed class ListCollectingVisitor : TreeWalker.VisitorBase
    {
        private System.Collections.IList results;

        public ListCollectingVisitor(System.Collections.IList results)
        {
            this.results = results;
        }

        public override void Visit(object node)
        {
            this.results.Add(node);
        }
    }

    /// <summary>
    /// Runs the full match again on each node at the right position and keeps those that pass. It
    /// passes null captures, so named parts of the query are not recorded.
    /// </summary>
    private sealed class MatchingCollector : TreeWalker.INodeVisitor
    {
        private TreeWalker walker;
        private TreeWalker.NamedNodeQuery query;
        private System.Collections.IList results;

        public MatchingCollector(TreeWalker walker, TreeWalker.NamedNodeQuery query, System.Collections.IList results)
        {
            this.walker = walker;
            this.query = query;
            this.results = results;
        }

        public void Visit(object node, object parent, int childIndex, System.Collections.IDictionary captures)
        {
            if (!this.walker.MatchesQuery(node, this.query, null))
            {
                return;
            }

            this.results.Add(node);
        }
    }

    /// <summary>
    /// NodeQueryFactory creates one of these for each parsed entry. When name is set, the matched
    /// node is captured under it; checkValue makes MatchesQuery compare the node name with the
    /// caption.
    /// </summary>
    internal class NamedNodeQuery : ErrorResult
    {
        public NamedNodeQuery()
        {
        }

        public NamedNodeQuery(IGlyphEntry entry)
            : base(entry)
        {
        }

        public string name;

        public bool checkValue;

        public override string ToString()
        {
            if (this.name != null)
            {
                return StringDecoder.DecodeString(312693312) + this.name + StringDecoder.DecodeString(312691267) + base.ToString();
            }
            else
            {
                return base.ToString();
            }
        }
    }

    /// <summary>
    /// Turns the four-argument visit into a single-node callback and drops the parent, index and
    /// captures.
    /// </summary>
    public abstract class VisitorBase : TreeWalker.INodeVisitor
    {
        public abstract void Visit(object node);

        public void Visit(object node, object parent, int childIndex, System.Collections.IDictionary captures)
        {
            this.Visit(node);
        }
    }

    /// <summary>
    /// Reuses one captures table, cleared before each match, and hands that same instance to the
    /// inner visitor. An inner visitor that keeps captures must copy them before returning. The
    /// outer captures argument is ignored.
    /// </summary>
    private sealed class FilteredVisitor : TreeWalker.INodeVisitor
    {
        private TreeWalker walker;
        private TreeWalker.NamedNodeQuery query;
        private TreeWalker.INodeVisitor inner;
        private System.Collections.Hashtable captures = new System.Collections.Hashtable();

        public FilteredVisitor(TreeWalker walker, TreeWalker.NamedNodeQuery query, TreeWalker.INodeVisitor inner)
        {
            this.walker = walker;
            this.query = query;
            this.inner = inner;
        }

        public void Visit(object node, object parent, int childIndex, System.Collections.IDictionary outerCaptures)
        {
            this.captures.Clear();
            if (!this.walker.MatchesQuery(node, this.query, this.captures))
            {
                return;
            }

            this.inner.Visit(node, parent, childIndex, this.captures);
        }
    }

    /// <summary>
    /// Makes every entry the deserializer reads into a NamedNodeQuery, which is what lets the
    /// pattern methods cast their parse results.
    /// </summary>
    private sealed class NodeQueryFactory : TagNodeAdapter
    {
        public override object SelectNode(IGlyphEntry entry)
        {
            TreeWalker.NamedNodeQuery query = new TreeWalker.NamedNodeQuery(entry);
            return query;
        }
    }

    public interface INodeVisitor
    {
        void Visit(object node, object parent, int childIndex, System.Collections.IDictionary captures);
    }
}

/// <summary>
/// Subclasses supply only the export options. The exporter is the first registry descriptor that
/// supports bmef() with those options.
/// </summary>
internal abstract class RasterImageWriterBase : DicomImageHandler
{
    protected abstract SelneNo.ImageOptionsBase CreateExportOptions();

    /// <summary>
    /// The region is encoded into memory first so its byte count is known: bmel gets the length,
    /// then exactly that many bytes are written to bmed(). GetBuffer can return an array longer
    /// than the data, which is why the length is passed explicitly.
    /// </summary>
    public override void WriteRegion(SelneNo.Rectangle region)
    {
        System.IO.MemoryStream stream = this.EncodeRegion(region);
        this.bmel((int)stream.Length);
        this.bmed().Write(stream.GetBuffer(), 0, (int)stream.Length);
    }

    /// <summary>
    /// New options are created for each region, and the exporter is created from those options.
    /// </summary>
    private System.IO.MemoryStream EncodeRegion(SelneNo.Rectangle region)
    {
        SelneNo.ImageOptionsBase options = this.CreateExportOptions();
        SelneNo.IImageExporter exporter = this.CreateExporter(options);
        return ImageExportHelper.ExportToStream(this.bmef(), exporter, options, region);
    }

    private SelneNo.IImageExporter CreateExporter(SelneNo.ImageOptionsBase options)
    {
        SelneNo.IImageExporter exporter = SelneNo.ImageExportersRegistry.GetFirstSupportedDescriptor(this.bmef(), options).CreateInstance();
        return exporter;
    }
}

/// <summary>
/// Five known values are registered once, in the static constructor, and shared by all instances.
/// GetDefaultValue returns the value that was registered first.
/// </summary>
internal sealed class AccessibilityDescriptor : TypeNameReader
{
    private static Registry<ValueBase> knownTypes;

    static AccessibilityDescriptor()
    {
        knownTypes = new Registry<ValueBase>();
        knownTypes.ceqf(StringDecoder.DecodeString(312695121), ValueCatalog.StandardProperties.bvji);
        knownTypes.ceqf(StringDecoder.DecodeString(312699484), ValueCatalog.StandardProperties.bvso);
        knownTypes.ceqf(StringDecoder.DecodeString(312699500), ValueCatalog.StandardProperties.bvse);
        knownTypes.ceqf(StringDecoder.DecodeString(312699489), ValueCatalog.StandardProperties.bvuc);
        knownTypes.ceqf(StringDecoder.DecodeString(312699399), ValueCatalog.StandardProperties.bvud);
    }

    public override string GetName()
    {
        return StringDecoder.DecodeString(312675988);
    }

    public override CssProperty GetCategory()
    {
        return CssProperty.SpeakAs;
    }

    public override bool IsEnabled()
    {
        return true;
    }

    public override ValueBase GetDefaultValue()
    {
        return ValueCatalog.StandardProperties.bvji;
    }

    public override Registry<ValueBase> GetKnownTypes()
    {
        return knownTypes;
    }
}
