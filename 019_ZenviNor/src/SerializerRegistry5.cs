/// <summary>
/// Registers binary writer and reader pairs with SerializerRegistry3 for value types, then binds
/// many graphics types to shared serializer objects. Most value delegates are created on the first
/// RegisterSerializers call, stored in the static fields of SerializerHandlers and reused on later
/// calls. The Size pair, the Rectangle reader and the RectangleF writer are new lambdas on each
/// call. Seven of the nine value formats open with a boolean marker, meaning empty for points,
/// sizes and rectangles but present for fonts and matrices, and every reader takes its fields in
/// the order its writer emits them.
/// </summary>
internal static class SerializerRegistry5 {
    public static void RegisterSerializers()
    {
        // Each pair follows the same pattern: read the cached delegate, and only when the field is
        // null bind a new one to Instance and store it, so a second call registers the very same
        // delegate objects.
        SerializerRegistry3.ValueWriter colorWriter = SerializerHandlers.ColorWriter;
        if (colorWriter == null)
        {
            colorWriter = new SerializerRegistry3.ValueWriter(SerializerHandlers.Instance.WriteColor);
            SerializerHandlers.ColorWriter = colorWriter;
        }

        SerializerRegistry3.ValueReader colorReader = SerializerHandlers.ColorReader;
        if (colorReader == null)
        {
            colorReader = new SerializerRegistry3.ValueReader(SerializerHandlers.Instance.ReadColor);
            SerializerHandlers.ColorReader = colorReader;
        }

        // Colors carry no marker; ReadColor takes one 4-byte integer and rebuilds the color with
        // FromArgb.
        SerializerRegistry3.RegisterHandlers<ZenviNor.Color>(colorWriter, colorReader);
        // The FontSpec writer is cached in AnnotationWriter and bound to WriteLayer, which writes
        // the font fields.
        SerializerRegistry3.ValueWriter fontWriter = SerializerHandlers.AnnotationWriter;
        if (fontWriter == null)
        {
            fontWriter = new SerializerRegistry3.ValueWriter(SerializerHandlers.Instance.WriteLayer);
            SerializerHandlers.AnnotationWriter = fontWriter;
        }

        SerializerRegistry3.ValueReader fontReader = SerializerHandlers.AnnotationReader;
        if (fontReader == null)
        {
            // The font reader is a lambda cached like the others: a false marker yields null, and
            // otherwise name, size, style, unit and rendering are read in the writer's order.
            fontReader = new SerializerRegistry3.ValueReader((reader) =>
            {
                if (!reader.ReadBoolean())
                {
                    return (object) null;
                }

                string name = reader.ReadString();
                float size = reader.ReadSingle();
                int style = reader.ReadInt32();
                int unit = reader.ReadInt32();
                TextRendering rendering = (TextRendering) reader.ReadInt32();
                // The integer casts to FontStyles and GraphicsUnit are not checked, so any stored
                // number becomes an enum value, whether defined or not.
                FontSpec font = new FontSpec(name, size, (FontStyles) style, (GraphicsUnit) unit, rendering);
                return font;
            });
            SerializerHandlers.AnnotationReader = fontReader;
        }

        SerializerRegistry3.RegisterHandlers<FontSpec>(fontWriter, fontReader);
        // CurveSerializer and ShapeSerializer2 each get their own instance for a single type.
        SerializerRegistry3.Register<TransformRecord>(new CurveSerializer());
        SerializerRegistry3.Register<StrokeStyle3>(new ShapeSerializer2());
        // One GraphicsObjectSerializer instance is registered for eight types, so all of them are
        // handled by the same object.
        GraphicsObjectSerializer graphicsSerializer = new GraphicsObjectSerializer();
        SerializerRegistry3.Register<ScalarBase>(graphicsSerializer);
        SerializerRegistry3.Register<ColorWrapper>(graphicsSerializer);
        SerializerRegistry3.Register<MaterialStyle>(graphicsSerializer);
        SerializerRegistry3.Register<ColoredArc>(graphicsSerializer);
        SerializerRegistry3.Register<AnnotatedRectangle>(graphicsSerializer);
        SerializerRegistry3.Register<PolygonShape>(graphicsSerializer);
        SerializerRegistry3.Register<PointPath3>(graphicsSerializer);
        SerializerRegistry3.Register<ClippedRegion>(graphicsSerializer);
        // The matrix pair is cached in LineWriter and LineReader and bound to WriteLine and
        // ReadLine.
        SerializerRegistry3.ValueWriter matrixWriter = SerializerHandlers.LineWriter;
        if (matrixWriter == null)
        {
            matrixWriter = new SerializerRegistry3.ValueWriter(SerializerHandlers.Instance.WriteLine);
            SerializerHandlers.LineWriter = matrixWriter;
        }

        SerializerRegistry3.ValueReader matrixReader = SerializerHandlers.LineReader;
        if (matrixReader == null)
        {
            matrixReader = new SerializerRegistry3.ValueReader(SerializerHandlers.Instance.ReadLine);
            SerializerHandlers.LineReader = matrixReader;
        }

        SerializerRegistry3.RegisterHandlers<AffineMatrix7>(matrixWriter, matrixReader);
        SerializerRegistry3.ValueWriter pointWriter = SerializerHandlers.PointWriter;
        if (pointWriter == null)
        {
            pointWriter = new SerializerRegistry3.ValueWriter(SerializerHandlers.Instance.WritePoint);
            SerializerHandlers.PointWriter = pointWriter;
        }

        SerializerRegistry3.ValueReader pointReader = SerializerHandlers.PointReader;
        if (pointReader == null)
        {
            pointReader = new SerializerRegistry3.ValueReader(SerializerHandlers.Instance.ReadPoint);
            SerializerHandlers.PointReader = pointReader;
        }

        SerializerRegistry3.RegisterHandlers<ZenviNor.Point>(pointWriter, pointReader);
        SerializerRegistry3.ValueWriter pointFWriter = SerializerHandlers.PointFWriter;
        if (pointFWriter == null)
        {
            pointFWriter = new SerializerRegistry3.ValueWriter(SerializerHandlers.Instance.WritePointFValue);
            SerializerHandlers.PointFWriter = pointFWriter;
        }

        SerializerRegistry3.ValueReader pointFReader = SerializerHandlers.PointFReader;
        if (pointFReader == null)
        {
            pointFReader = new SerializerRegistry3.ValueReader(SerializerHandlers.Instance.ReadPointFValue);
            SerializerHandlers.PointFReader = pointFReader;
        }

        SerializerRegistry3.RegisterHandlers<ZenviNor.PointF>(pointFWriter, pointFReader);
        // The Size pair is built inline and not cached, so each call registers fresh delegates; an
        // empty size writes only the true marker.
        SerializerRegistry3.RegisterHandlers<ZenviNor.Size>(new SerializerRegistry3.ValueWriter((value, writer) =>
        {
            ZenviNor.Size size = (ZenviNor.Size) value;
            writer.Write(size.IsEmpty);
            if (!size.IsEmpty)
            {
                writer.Write(size.Width);
                writer.Write(size.Height);
            }
        }), new SerializerRegistry3.ValueReader((reader) =>
        {
            // A true marker returns Size.Empty; otherwise two 4-byte integers follow, width then
            // height.
            if (reader.ReadBoolean())
            {
                return (object) ZenviNor.Size.Empty;
            }

            int width = reader.ReadInt32();
            int height = reader.ReadInt32();
            object result = new ZenviNor.Size(width, height);
            return result;
        }));
        SerializerRegistry3.ValueWriter sizeFWriter = SerializerHandlers.SizeFWriter;
        if (sizeFWriter == null)
        {
            sizeFWriter = new SerializerRegistry3.ValueWriter(SerializerHandlers.Instance.WriteSizeF);
            SerializerHandlers.SizeFWriter = sizeFWriter;
        }

        SerializerRegistry3.ValueReader sizeFReader = SerializerHandlers.SizeFReader;
        if (sizeFReader == null)
        {
            sizeFReader = new SerializerRegistry3.ValueReader(SerializerHandlers.Instance.ReadSizeF);
            SerializerHandlers.SizeFReader = sizeFReader;
        }

        SerializerRegistry3.RegisterHandlers<ZenviNor.SizeF>(sizeFWriter, sizeFReader);
        SerializerRegistry3.ValueWriter rectangleWriter = SerializerHandlers.RectangleWriter;
        if (rectangleWriter == null)
        {
            rectangleWriter = new SerializerRegistry3.ValueWriter(SerializerHandlers.Instance.WriteRectangle);
            SerializerHandlers.RectangleWriter = rectangleWriter;
        }

        // The Rectangle writer is cached, but its reader is a fresh lambda on each call; a
        // non-empty rectangle is read as a false marker and four integers, 17 bytes in all.
        SerializerRegistry3.RegisterHandlers<ZenviNor.Rectangle>(rectangleWriter, new SerializerRegistry3.ValueReader((reader) =>
        {
            if (reader.ReadBoolean())
            {
                return (object) ZenviNor.Rectangle.Empty;
            }

            int x = reader.ReadInt32();
            int y = reader.ReadInt32();
            int width = reader.ReadInt32();
            int height = reader.ReadInt32();
            object result = new ZenviNor.Rectangle(x, y, width, height);
            return result;
        }));
        // RectangleF has no marker: four values are written and ReadRectangleF takes four 4-byte
        // floats, so an empty RectangleF is stored like any other.
        SerializerRegistry3.RegisterHandlers<ZenviNor.RectangleF>(new SerializerRegistry3.ValueWriter((value, writer) =>
        {
            ZenviNor.RectangleF rectangle = (ZenviNor.RectangleF) value;
            writer.Write(rectangle.X);
            writer.Write(rectangle.Y);
            writer.Write(rectangle.Width);
            writer.Write(rectangle.Height);
        }), SerializerHandlers.RectangleFReader ?? (SerializerHandlers.RectangleFReader = new SerializerRegistry3.ValueReader(SerializerHandlers.Instance.ReadRectangleF)));
        // These five types each get their own serializer object.
        SerializerRegistry3.Register<GraphicGroup>(new SerializationSurrogateSet());
        SerializerRegistry3.Register<ShapeBuilder>(new ShapeBuilderSerializer());
        SerializerRegistry3.Register<TextFormat3>(new TransformSerializer());
        SerializerRegistry3.Register<GraphicsRecorder>(new SurrogateRegistry());
        SerializerRegistry3.Register<CadRasterImage2>(new ObjectStreamSerializer());
        // One ShapeSerializer6 instance serves every type registered from here to the end of the
        // method.
        ShapeSerializer6 shapeSerializer = new ShapeSerializer6();
        SerializerRegistry3.Register<StyleApplier3>(shapeSerializer);
        SerializerRegistry3.Register<BoundedShape>(shapeSerializer);
        SerializerRegistry3.Register<QuadPrimitive>(shapeSerializer);
        SerializerRegistry3.Register<DrawingEmitter>(shapeSerializer);
        SerializerRegistry3.Register<CurveCommand>(shapeSerializer);
        SerializerRegistry3.Register<BoundsStyleApplier>(shapeSerializer);
        SerializerRegistry3.Register<ImageRenderer>(shapeSerializer);
        SerializerRegistry3.Register<PathDrawCommand>(shapeSerializer);
        SerializerRegistry3.Register<RasterPreviewRenderer>(shapeSerializer);
        SerializerRegistry3.Register<Renderer2>(shapeSerializer);
        SerializerRegistry3.Register<PointPairShape>(shapeSerializer);
        SerializerRegistry3.Register<SourceWriter>(shapeSerializer);
        SerializerRegistry3.Register<RectangleShape2>(shapeSerializer);
        SerializerRegistry3.Register<PolylineGraphic>(shapeSerializer);
        SerializerRegistry3.Register<BoundsRegion>(shapeSerializer);
        SerializerRegistry3.Register<AlignedText>(shapeSerializer);
        SerializerRegistry3.Register<PageRenderer3>(shapeSerializer);
        SerializerRegistry3.Register<StrokedPath>(shapeSerializer);
        SerializerRegistry3.Register<BoundedElement>(shapeSerializer);
        SerializerRegistry3.Register<ResourceDrawNode>(shapeSerializer);
        SerializerRegistry3.Register<BoundedDrawable>(shapeSerializer);
        SerializerRegistry3.Register<CadPointsWriter>(shapeSerializer);
        SerializerRegistry3.Register<BoundedLayer>(shapeSerializer);
        SerializerRegistry3.Register<ImageRenderer4>(shapeSerializer);
        SerializerRegistry3.Register<PrependPipelineStep>(shapeSerializer);
    }

    /// <summary>
    /// Holds the cached delegates in static fields shared by all calls, with Instance as the target
    /// object for the bound methods.
    /// </summary>
    [System.Serializable]
    private sealed class SerializerHandlers {
        public static SerializerRegistry3.ValueWriter ColorWriter;
        public static SerializerRegistry3.ValueReader ColorReader;
        public static SerializerRegistry3.ValueWriter AnnotationWriter;
        public static SerializerRegistry3.ValueReader AnnotationReader;
        public static SerializerRegistry3.ValueWriter LineWriter;
        public static SerializerRegistry3.ValueReader LineReader;
        public static SerializerRegistry3.ValueWriter PointWriter;
        public static SerializerRegistry3.ValueReader PointReader;
        public static SerializerRegistry3.ValueWriter PointFWriter;
        public static SerializerRegistry3.ValueReader PointFReader;
        public static SerializerRegistry3.ValueWriter ReservedWriter;
        public static SerializerRegistry3.ValueReader ReservedReader;
        public static SerializerRegistry3.ValueWriter SizeFWriter;
        public static SerializerRegistry3.ValueReader SizeFReader;
        public static SerializerRegistry3.ValueWriter RectangleWriter;
        public static SerializerRegistry3.ValueReader RectangleReader;
        public static SerializerRegistry3.ValueWriter RectangleFWriter;
        public static SerializerRegistry3.ValueReader RectangleFReader;
        public static readonly SerializerRegistry5.SerializerHandlers Instance = new SerializerRegistry5.SerializerHandlers();

        internal void WriteColor(object value, System.IO.BinaryWriter writer)
        {
            ZenviNor.Color color = (ZenviNor.Color) value;
            writer.Write(color.ToArgb());
        }

        internal object ReadColor(System.IO.BinaryReader reader)
        {
            object result = ZenviNor.Color.FromArgb(reader.ReadInt32());
            return result;
        }

        /// <summary>
        /// A null font writes only false; otherwise true is followed by name, size, style, unit and
        /// rendering, matching the field order of the font reader.
        /// </summary>
        internal void WriteLayer(object value, System.IO.BinaryWriter writer)
        {
            if (value == null)
            {
                writer.Write(false);
                return;
            }

            writer.Write(true);
            FontSpec font = (FontSpec) value;
            writer.Write(font.GetName());
            writer.Write(font.GetSize());
            writer.Write((int) font.GetFontStyle());
            writer.Write((int) font.GetUnit());
            writer.Write((int) font.GetRendering());
        }

        /// <summary>
        /// A null matrix writes only false; otherwise the six values follow as M11, M12, M21, M22,
        /// Dx and Dy, which ReadLine reads back as six 4-byte floats.
        /// </summary>
        internal void WriteLine(object value, System.IO.BinaryWriter writer)
        {
            if (value == null)
            {
                writer.Write(false);
                return;
            }

            writer.Write(true);
            AffineMatrix7 matrix = (AffineMatrix7) value;
            writer.Write(matrix.GetM11());
            writer.Write(matrix.GetM12());
            writer.Write(matrix.GetM21());
            writer.Write(matrix.GetM22());
            writer.Write(matrix.GetDx());
            writer.Write(matrix.GetDy());
        }

        internal object ReadLine(System.IO.BinaryReader reader)
        {
            if (!reader.ReadBoolean())
            {
                return (object) null;
            }

            float m11 = reader.ReadSingle();
            float m12 = reader.ReadSingle();
            float m21 = reader.ReadSingle();
            float m22 = reader.ReadSingle();
            float dx = reader.ReadSingle();
            float dy = reader.ReadSingle();
            AffineMatrix7 matrix = new AffineMatrix7(m11, m12, m21, m22, dx, dy);
            return matrix;
        }

        /// <summary>
        /// Here true means empty, the reverse of the font and matrix markers, and an empty point
        /// writes one byte and nothing else.
        /// </summary>
        internal void WritePoint(object value, System.IO.BinaryWriter writer)
        {
            ZenviNor.Point point = (ZenviNor.Point) value;
            writer.Write(point.IsEmpty);
            if (!point.IsEmpty)
            {
                writer.Write(point.X);
                writer.Write(point.Y);
            }
        }

        /// <summary>
        /// A false marker leads to X then Y as 4-byte integers, so ReadPoint consumes 9 bytes for a
        /// non-empty point.
        /// </summary>
        internal object ReadPoint(System.IO.BinaryReader reader)
        {
            if (reader.ReadBoolean())
            {
                return (object) ZenviNor.Point.Empty;
            }

            int x = reader.ReadInt32();
            int y = reader.ReadInt32();
            object result = new ZenviNor.Point(x, y);
            return result;
        }

        internal void WritePointFValue(object value, System.IO.BinaryWriter writer)
        {
            ZenviNor.PointF point = (ZenviNor.PointF) value;
            writer.Write(point.IsEmpty);
            if (!point.IsEmpty)
            {
                writer.Write(point.X);
                writer.Write(point.Y);
            }
        }

        /// <summary>
        /// Same layout as ReadPoint with floats in place of integers: a marker byte, then X and Y.
        /// </summary>
        internal object ReadPointFValue(System.IO.BinaryReader reader)
        {
            if (reader.ReadBoolean())
            {
                return (object) ZenviNor.PointF.Empty;
            }

            float x = reader.ReadSingle();
            float y = reader.ReadSingle();
            object result = new ZenviNor.PointF(x, y);
            return result;
        }

        /// <summary>
        /// SizeF follows the point scheme: true for empty with nothing after, otherwise width and
        /// height.
        /// </summary>
        internal void WriteSizeF(object value, System.IO.BinaryWriter writer)
        {
            ZenviNor.SizeF size = (ZenviNor.SizeF) value;
            writer.Write(size.IsEmpty);
            if (!size.IsEmpty)
            {
                writer.Write(size.Width);
                writer.Write(size.Height);
            }
        }

        internal object ReadSizeF(System.IO.BinaryReader reader)
        {
            if (reader.ReadBoolean())
            {
                return (object) ZenviNor.SizeF.Empty;
            }

            float width = reader.ReadSingle();
            float height = reader.ReadSingle();
            object result = new ZenviNor.SizeF(width, height);
            return result;
        }

        /// <summary>
        /// A non-empty rectangle writes false and then X, Y, Width and Height; its reader is the
        /// inline lambda in RegisterSerializers.
        /// </summary>
        internal void WriteRectangle(object value, System.IO.BinaryWriter writer)
        {
            ZenviNor.Rectangle rectangle = (ZenviNor.Rectangle) value;
            writer.Write(rectangle.IsEmpty);
            if (!rectangle.IsEmpty)
            {
                writer.Write(rectangle.X);
                writer.Write(rectangle.Y);
                writer.Write(rectangle.Width);
                writer.Write(rectangle.Height);
            }
        }

        /// <summary>
        /// No marker is read, so this pairs with the inline RectangleF writer, which always emits
        /// four values.
        /// </summary>
        internal object ReadRectangleF(System.IO.BinaryReader reader)
        {
            float x = reader.ReadSingle();
            float y = reader.ReadSingle();
            float width = reader.ReadSingle();
            float height = reader.ReadSingle();
            object result = new ZenviNor.RectangleF(x, y, width, height);
            return result;
        }
    }
}

/// <summary>
/// Holds a list of doubles. GetValues returns the stored list reference, so changes a caller makes
/// to it show in this object. The private object-typed accessors wrap the same field, and
/// SetValueObject's cast throws for anything but a List&lt;double&gt; or null.
/// </summary>
internal sealed class DoubleListValue : ComponentBase2 {
    private System.Collections.Generic.List<double> values;
    public System.Collections.Generic.List<double> GetValues()
    {
        return this.values;
    }

    public void SetValues(System.Collections.Generic.List<double> newValues)
    {
        this.values = newValues;
    }

    private object GetValueObject()
    {
        object result = this.GetValues();
        return result;
    }

    private void SetValueObject(object value)
    {
        this.SetValues((System.Collections.Generic.List<double>) value);
    }
}

/// <summary>
/// Builds vertex-to-line adjacency for a U3D line set. Each vertex slot keeps an Offset counting
/// the line ends that touch it, a primary list of line indices and a secondary list of opposite
/// endpoints. knownDescription remembers how many lines were already indexed, so UpdateAdjacency
/// adds only new ones.
/// </summary>
internal sealed class LineSetAdjacency {
    private ZenviNor.FileFormats.U3d.Elements.U3dAuthorLineSet lineSet;
    private uint positionCount;
    private ContextLists[] vertices;
    private ZenviNor.FileFormats.U3d.Elements.U3dAuthorLineSetDescription knownDescription;
    public LineSetAdjacency(ZenviNor.FileFormats.U3d.Elements.U3dAuthorLineSet source)
    {
        // The vertex array is sized once from NumPositions; every line endpoint, including those
        // of lines added later, must be below this count.
        this.positionCount = source.GetDescription().NumPositions;
        this.lineSet = source;
        this.knownDescription = this.lineSet.GetDescriptionCopy().Copy();
        this.vertices = new ContextLists[(int) this.positionCount];
        for (int i = 0; i < (long) (ulong) this.positionCount; i++)
        {
            // uint.MaxValue marks a vertex that no line has touched yet, and such vertices keep it
            // after building.
            this.vertices[i].Offset = uint.MaxValue;
        }

        this.BuildAdjacency();
    }

    private void BuildAdjacency()
    {
        uint unset = uint.MaxValue;
        // NumLines is read from a fresh description copy on each loop test.
        for (uint lineIndex = 0u; lineIndex < this.lineSet.GetDescriptionCopy().NumLines; lineIndex = lineIndex + 1u)
        {
            uint second;
            uint first = second = unset;
            ZenviNor.FileFormats.U3d.Elements.U3dLineIndices indices;
            this.lineSet.GetPositionLines(lineIndex, out indices);
            first = indices.A;
            second = indices.B;
            if (this.vertices[(int) first].Offset == unset)
            {
                this.vertices[(int) first].Offset = 0u;
            }

            if (this.vertices[(int) second].Offset == unset)
            {
                this.vertices[(int) second].Offset = 0u;
            }

            // A line whose two endpoints are equal counts twice at that vertex and lists the
            // vertex as its own neighbor twice.
            this.vertices[(int) first].Offset++;
            this.vertices[(int) second].Offset++;
            // Line indices and neighbors are appended in the same step, so the k-th line and the
            // k-th neighbor of a vertex belong together.
            this.vertices[(int) first].GetPrimary().Add(lineIndex);
            this.vertices[(int) second].GetPrimary().Add(lineIndex);
            this.vertices[(int) first].GetSecondary().Add(second);
            this.vertices[(int) second].GetSecondary().Add(first);
        }
    }

    public void GetVertexNeighbors(uint position, out System.Collections.Generic.List<uint> lines, out System.Collections.Generic.List<uint> neighbors)
    {
        // position must be below the count read at construction, or the array access throws.
        lines = this.vertices[(int) position].GetPrimary();
        neighbors = this.vertices[(int) position].GetSecondary();
    }

    public void UpdateAdjacency()
    {
        uint unset = uint.MaxValue;
        ZenviNor.FileFormats.U3d.Elements.U3dAuthorLineSetDescription description = this.lineSet.GetDescriptionCopy();
        for (uint lineIndex = this.knownDescription.NumLines; lineIndex < description.NumLines; lineIndex = lineIndex + 1u)
        {
            uint second;
            uint first = second = unset;
            ZenviNor.FileFormats.U3d.Elements.U3dLineIndices indices;
            this.lineSet.GetPositionLines(lineIndex, out indices);
            first = indices.A;
            second = indices.B;
            if (this.vertices[(int) first].Offset == unset)
            {
                this.vertices[(int) first].Offset = 0u;
            }

            if (this.vertices[(int) second].Offset == unset)
            {
                this.vertices[(int) second].Offset = 0u;
            }

            this.vertices[(int) first].Offset++;
            this.vertices[(int) second].Offset++;
            this.vertices[(int) first].GetPrimary().Add(lineIndex);
            this.vertices[(int) second].GetPrimary().Add(lineIndex);
            this.vertices[(int) first].GetSecondary().Add(second);
            this.vertices[(int) second].GetSecondary().Add(first);
        }

        // Taking a fresh snapshot after the loop keeps the next call from counting the same lines
        // again.
        this.knownDescription = description.Copy();
    }
}
