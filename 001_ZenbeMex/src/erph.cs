using System;

/// <summary>
/// Chart area relative layout.
/// </summary>
internal sealed class Point2D3 : LayoutMetrics3
{
    internal Point2D3()
        : base(StringTable.cgza(1247732625))
    {
    }

    /// <summary>
    /// Creates instance of chart layout from specified values. 
    /// </summary>
    internal Point2D3(double x, double y, double width, double height)
        : this()
    {
        this.SetLeft(x);
        this.SetTop(y);
        this.SetRight(width);
        this.SetBottom(height);
    }

    internal Point2D3(PropertyBag7 handleMode)
        : this()
    {
        this.LoadFrom(handleMode);
    }

    private Point2D3(Point2D3 rise)
        : base(rise)
    {
    }

    /// <summary>
    /// The private copy constructor keeps the clone typed as Point2D3.
    /// </summary>
    public override object Clone()
    {
        return new Point2D3(this);
    }

    internal Point2D3 WithX(LengthValue2 dataBinder, bool mode)
    {
        // The cast throws InvalidCastException if the base call returns anything but a Point2D3.
        // The same holds for WithY.
        return (Point2D3)base.RotateEdges(dataBinder, mode);
    }

    internal Point2D3 WithY(LengthValue2 dataBinder, bool mode)
    {
        return (Point2D3)base.ReflectEdges(dataBinder, mode);
    }
}

/// <summary>
/// Writes its payload as a tagged chunk.
/// </summary>
internal sealed class PacketWriter : sla
{
    internal PacketWriter(ISourceRecord context)
        : base(context)
    {
    }

    public PacketWriter(HeaderEntry list, qxh value, EmbeddedImageData id, byte[] key, byte[] config)
        : base(list, value, id, key, config)
    {
    }

    public PacketWriter(HeaderEntry list, qxh value, int position, EmbeddedImageData id, byte[] key, byte[] config)
        : base(list, value, position, id, key, config)
    {
    }

    public override void WriteTo(BlockStreamWriter writer)
    {
        // The whole payload from dyqi() is written as one chunk tagged ChunkKind2.Data.
        writer.WriteTaggedBytes(ChunkKind2.Data, this.dyqi());
    }
}

/// <summary>
/// Checks if element has the specified name and transitional flag.
/// </summary>
internal sealed class StringMatchFilter : OrderedFilter
{
    private readonly string name;
    private readonly bool isTransitional;

    internal StringMatchFilter(string type, bool isTransitional, ArgumentSpec[] relationTypes)
        : base(relationTypes)
    {
        this.name = type;
        this.isTransitional = isTransitional;
    }

    protected sealed override bool IsIncluded(ElementNode2 element)
    {
        // Only element nodes whose transitional flag equals the one given at construction reach
        // the name test.
        if (element.eimy() != Binder.Element)
            return false;

        if (element.bzcj() != this.isTransitional)
            return false;

        // The comparison is ordinal and case-sensitive. A null name matches only an element whose
        // name is also null.
        return System.String.Equals(element.bzci(), name, System.StringComparison.Ordinal);
    }
}

/// <summary>
/// Visits the <see cref="LayoutCell"/> that a node link points to.
/// </summary>
internal sealed class TypeCheckingVisitor : LayoutNode3
{
    internal TypeCheckingVisitor(NodeLink frame)
        : base(frame)
    {
    }

    internal NodeLink GetInnerNode()
    {
        return (NodeLink)apzm();
    }

    internal override void Visit(LayoutVisitor src)
    {
        NodeLink frame = this.GetInnerNode();

        // A link that points to another NodeLink raises an exception, so a link is never followed
        // more than one step.
        if (frame.byda() is NodeLink)
            throw new System.Exception(StringTable.cgza(1246943824));

        // Targets other than a LayoutCell are skipped without notifying the visitor.
        if (!(frame.byda() is LayoutCell)) 
            return;

        // abcb and abcc bracket the visit of the target and must stay on either side of apzg.
        src.abcb(this);
        apzg(src, frame.byda());
        src.abcc(this);
    }
}

/// <summary>
/// Serializes <see cref="System.Guid"/> values.
/// </summary>
internal sealed class GuidSerializer : ValueSerializer<System.Guid>
{
    public GuidSerializer()
    {
    }

    /// <summary>
    /// Reads a Guid value from the specified reader.
    /// </summary>
    public override System.Guid ReadValue(ref ValueReader reader, System.Type objectType, SerializationContext options)
    {
        return reader.ancp();
    }

    /// <summary>
    /// Writes the specified Guid value to specified writer.
    /// </summary>
    public override void WriteValue(JsonWriter2 writer, System.Guid value, SerializationContext options)
    {
        writer.dmuq(value);
    }

    /// <summary>
    /// Reads a Guid value from the specified reader.
    /// </summary>
    internal override System.Guid ReadValueCore(ref ValueReader reader, System.Type objectType, SerializationContext options)
    {
        return reader.ancq();
    }

    /// <summary>
    /// Write specified value using given writer.
    /// </summary>
    internal override void WriteValueCore(JsonWriter2 writer, System.Guid value, SerializationContext options, bool isPropertyNameExpected)
    {
        writer.dmuk(value);
    }

    /// <summary>
    /// Creates schema of Guid.
    /// </summary>
    /// <param name="context">The generator context.</param>
    /// <returns>Schema ref.</returns>
    internal override JsonSchema GetSchema(SchemaContext context)
    {
        JsonSchema schema = new JsonSchema();
        // A Guid is described in the schema as a string, with an added format value.
        schema.ebiu(SchemaKind.String);
        schema.ebip(StringTable.cgza(1246178138));

        return schema;
    }
}
