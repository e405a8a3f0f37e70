/*
 * Abstract base for drawing entities that holds their shared attributes and writes them as
 * group-code/value pairs. WriteProperties emits the common fields in a fixed order. Each subclass
 * supplies WriteBody for its own record. WriteWithChildren walks the tree: it writes this entity's
 * body first and then asks each child to do the same, giving a pre-order traversal.
 */
using System.Collections.Generic;
using SelneNo;

[Tag]
internal abstract class CadEntity : OwnedDwgObject, ITextStyleNode, IDwgObject, DatabaseObject, ICadHandleOwner
{
    /// <summary>
    /// Null means unset. The Spacing getter then reports 256, but WriteProperties passes this raw
    /// field, so an unset value reaches the writer as null rather than 256.
    /// </summary>
    private int? spacing;

    /// <summary>
    /// Enumerated without a null check by WriteWithChildren, so it must be non-null when writing.
    /// The constructor starts it as an empty list.
    /// </summary>
    private List<ITextStyleNode> children;

    private int? revision;

    private string caption;

    private double scale;

    private string label;

    private short offset;

    private int weight;

    /// <summary>
    /// WriteProperties reads Length, so this must be non-null. An empty array means no code 310
    /// data is written.
    /// </summary>
    private byte[] payload;

    private ShapeKind2 kind;

    private VisibilityState visibility;

    private short extent;

    private byte flags;

    private int index;

    private bool locked;

    private bool pinned;

    private bool archived;

    private bool selected;

    private byte level;

    public CadEntity()
    {
        this.Children = new List<ITextStyleNode>();
        this.Caption = StringDecoder.DecodeString(312690894);
        this.Scale = 1d;
        // WriteProperties compares Label against this same default and omits code 6 while it is
        // unchanged.
        this.Label = EnumNameFormatter.GetDefaultName();
        this.Payload = new byte[0];
        this.Visibility = default(VisibilityState);
        this.Extent = 0;
    }

    public abstract DxfEntityType Mode { get; }

    public List<ITextStyleNode> Children
    {
        get { return this.children; }
        set { this.children = value; }
    }

    public int Spacing
    {
        // Falls back to 256 only while no value has been assigned; assigning any value, 256
        // included, makes it explicit.
        get { return this.spacing.HasValue ? this.spacing.Value : 256; }
        set { this.spacing = value; }
    }

    public int? Revision
    {
        get { return this.revision; }
        set { this.revision = value; }
    }

    public string Caption
    {
        get { return this.caption; }
        set { this.caption = value; }
    }

    public double Scale
    {
        get { return this.scale; }
        set { this.scale = value; }
    }

    public string Label
    {
        get { return this.label; }
        set { this.label = value; }
    }

    public short Offset
    {
        get { return this.offset; }
        set { this.offset = value; }
    }

    public int Weight
    {
        get { return this.weight; }
        set { this.weight = value; }
    }

    public byte[] Payload
    {
        get { return this.payload; }
        set { this.payload = value; }
    }

    public ShapeKind2 Kind
    {
        get { return this.kind; }
        set { this.kind = value; }
    }

    public VisibilityState Visibility
    {
        get { return this.visibility; }
        set { this.visibility = value; }
    }

    public short Extent
    {
        get { return this.extent; }
        set { this.extent = value; }
    }

    /// <summary>
    /// Not stored on this class: both accessors forward to XdataContainer, which must exist before
    /// either is used.
    /// </summary>
    public string Hyperlink
    {
        get { return this.XdataContainer.Hyperlink; }
        set { this.XdataContainer.Hyperlink = value; }
    }

    public byte Flags
    {
        get { return this.flags; }
        set { this.flags = value; }
    }

    public int Index
    {
        get { return this.index; }
        set { this.index = value; }
    }

    public bool Locked
    {
        get { return this.locked; }
        set { this.locked = value; }
    }

    public bool Pinned
    {
        get { return this.pinned; }
        set { this.pinned = value; }
    }

    public bool Archived
    {
        get { return this.archived; }
        set { this.archived = value; }
    }

    public bool Selected
    {
        get { return this.selected; }
        set { this.selected = value; }
    }

    public byte Level
    {
        get { return this.level; }
        set { this.level = value; }
    }

    /// <summary>
    /// Implemented by each concrete entity to write its own record. WriteWithChildren calls it
    /// before any child.
    /// </summary>
    internal abstract void WriteBody(DocumentWriter writer, StreamContainer stream);

    /// <summary>
    /// Writes the common entity information to the specified stream.
    /// </summary>
    /// <param name="writer">The document writer.</param>
    /// <param name="stream">The target stream.</param>
    /// <param name="typeName">The type name to write; when empty the entity type is used.</param>
    /// <param name="omitPayload">Indicates whether the payload size and data are skipped.</param>
    internal void WriteProperties(DocumentWriter writer, StreamContainer stream, string typeName, bool omitPayload)
    {
        string name;
        // A null or empty typeName falls back to the enum name of Mode. For example, passing ""
        // writes Mode.ToString().
        if (!string.IsNullOrEmpty(typeName))
        {
            name = typeName;
        }
        else
        {
            name = this.Mode.ToString();
        }

        writer.WriteField(stream, StringDecoder.DecodeString(312690894), name, AutoCadVersion.NONE, 3, 1);

        // The object handle goes under code 5 and the soft owner under code 330.
        writer.WriteValue(stream, CadGroupCode.Cad005, this.ObjectHandle, AutoCadVersion.NONE, 3, 1);

        writer.WriteNullable(stream, CadGroupCode.Cad330, this.SoftOwner, AutoCadVersion.NONE, 3, 1);

        // Unlike its neighbours, this field passes AutoCadVersion.Version1012 instead of NONE as
        // its version argument.
        writer.WriteField(stream, StringDecoder.DecodeString(312479576), StringDecoder.DecodeString(312962385), AutoCadVersion.Version1012, 3, 1);

        writer.WriteValue(stream, CadGroupCode.Cad067, (int)this.Visibility, AutoCadVersion.NONE, 3, 1);

        writer.WriteValue(stream, CadGroupCode.Cad008, this.Caption, AutoCadVersion.NONE, 3, 1);

        // Code 6 is written only when Label differs from the default name that the constructor
        // assigns.
        if (this.Label != EnumNameFormatter.GetDefaultName())
        {
            writer.WriteValue(stream, CadGroupCode.Cad006, this.Label, AutoCadVersion.NONE, 3, 1);
        }

        // Uses the field, not the Spacing property, so the 256 fallback is never written from
        // here.
        writer.WriteNullable(stream, CadGroupCode.Cad062, this.spacing, AutoCadVersion.NONE, 3, 1);

        // When omitPayload is true, both the weight (code 92) and the payload chunks (code 310)
        // are skipped.
        if (!omitPayload)
        {
            writer.WriteValue(stream, CadGroupCode.Cad092, this.Weight, AutoCadVersion.NONE, 3, 1);

            // An empty Payload still writes the weight under code 92 but writes no 310 data.
            if (this.Payload.Length > 0)
            {
                writer.WriteBinaryChunks(this.Payload, stream, CadGroupCode.Cad310, 254);
            }
        }

        writer.WriteNullable(stream, CadGroupCode.Cad420, this.Revision, AutoCadVersion.NONE, 3, 1);

        writer.WriteValue(stream, CadGroupCode.Cad060, this.Extent, AutoCadVersion.NONE, 3, 1);

        writer.WriteValue(stream, CadGroupCode.Cad048, this.Scale, AutoCadVersion.NONE, 3, 1);

        writer.WriteValue(stream, CadGroupCode.Cad370, this.Offset, AutoCadVersion.NONE, 3, 1);

        // Kind is narrowed to short before writing.
        writer.WriteValue(stream, CadGroupCode.Cad284, (short)this.Kind, AutoCadVersion.NONE, 3, 1);
    }

    /// <summary>
    /// If entity A has child B and B has child C, and B's implementation follows the same pattern,
    /// the output is A's body, then B's, then C's. Each child's own WriteWithChildren decides how
    /// its subtree is written.
    /// </summary>
    public void WriteWithChildren(DocumentWriter writer, StreamContainer stream)
    {
        this.WriteBody(writer, stream);

        foreach (var entity in this.Children)
        {
            entity.WriteWithChildren(writer, stream);
        }
    }
}
