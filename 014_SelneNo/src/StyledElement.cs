/*
 * Abstract base for a CAD object that keeps its common attributes as property objects, each tied
 * to a group code, alongside plain state fields and a list of child nodes. The constructor builds
 * every property with its group code and default, registers most of them under one shared key
 * through AddEntry, and sets the mode to NONE. SaveFields writes the shared header and the
 * property values in a fixed order. WriteChildren writes this object's own content through the
 * abstract WriteContent, then recurses into each child. CopyFrom takes over another instance's
 * property fields and mode.
 */
using System.Collections.Generic;

[Tag]
internal abstract partial class StyledElement : DwgObjectBase, ITextStyleNode, IDwgObject, DatabaseObject, ICadHandleOwner
{
    /// <summary>
    /// Child nodes, visited in list order by WriteChildren after this object's own content. The
    /// constructor starts the list empty, and the setter replaces it wholesale.
    /// </summary>
    private List<ITextStyleNode> children;
    /// <summary>
    /// Normally changed through SetMode, which also updates bhdi. CopyFrom assigns this field
    /// directly.
    /// </summary>
    private DxfEntityType mode;
    /// <summary>
    /// These plain fields have no group code. SaveFields does not write them, and CopyFrom does not
    /// copy them.
    /// </summary>
    private byte flags;
    private int index;
    private bool locked;
    private bool pinned;
    private bool archived;
    private bool selected;
    private byte level;
    /// <summary>
    /// Returns the property object itself rather than its value. SaveFields reads its Value, and
    /// CopyFrom copies it across.
    /// </summary>
    public StringProperty GetSummaryEntry()
    {
        return summary;
    }
    public void SetSummaryEntry(StringProperty entry)
    {
        summary = entry;
    }
    public IntProperty GetLimitEntry()
    {
        return limit;
    }
    public void SetLimitEntry(IntProperty entry)
    {
        limit = entry;
    }
    public DxfEntityType Mode
    {
        get
        {
            return mode;
        }
    }
    /// <summary>
    /// Writes the enum's name into bhdi before storing the mode. Mode's name is also the type-name
    /// fallback in SaveFields.
    /// </summary>
    internal void SetMode(DxfEntityType value)
    {
        bhdi.Value = value.ToString();
        mode = value;
    }
    public List<ITextStyleNode> Children
    {
        get
        {
            return children;
        }
        set
        {
            children = value;
        }
    }
    /// <summary>
    /// Returns the default (256 from the constructor) until a value is set. The setter narrows to
    /// short without a check, so 40000 is stored as -25536.
    /// </summary>
    public int Spacing
    {
        get
        {
            return spacing.IsSet ? spacing.Value : spacing.DefaultValue;
        }
        set
        {
            spacing.Value = (short)value;
        }
    }
    /// <summary>
    /// SaveFields uses this to decide whether group 62 is written at all.
    /// </summary>
    public bool HasSpacing()
    {
        return spacing.IsSet;
    }
    public string GetAuthor()
    {
        return author.Value;
    }
    public void SetAuthor(string value)
    {
        author.Value = value;
    }
    public string GetVersion()
    {
        return version.Value;
    }
    public void SetVersion(string value)
    {
        version.Value = value;
    }
    /// <summary>
    /// Reads as null while unset. Assigning null is ignored, so a value once set cannot be cleared
    /// here. SaveFields writes null as 0.
    /// </summary>
    public int? Revision
    {
        get
        {
            return revision.IsSet ? revision.Value : (int?)null;
        }
        set
        {
            if (value is not null)
            {
                revision.Value = value.Value;
            }
        }
    }
    /// <summary>
    /// Falls back to the property's default until set. SaveFields always writes this value under
    /// group "8".
    /// </summary>
    public string Caption
    {
        get
        {
            return caption.IsSet ? caption.Value : caption.DefaultValue;
        }
        set
        {
            caption.Value = value;
        }
    }
    /// <summary>
    /// The constructor gives this a default of 1.0.
    /// </summary>
    public double Scale
    {
        get
        {
            return (double)scale.Value;
        }
        set
        {
            scale.Value = value;
        }
    }
    public string Label
    {
        get
        {
            return label.Value;
        }
        set
        {
            label.Value = value;
        }
    }
    public short Offset
    {
        get
        {
            return offset.Value;
        }
        set
        {
            offset.Value = value;
        }
    }
    public string GetDescription()
    {
        return description.Value;
    }
    public void SetDescription(string value)
    {
        description.Value = value;
    }
    public string GetOwner3()
    {
        return owner.Value;
    }
    public void SetOwner(string value)
    {
        owner.Value = value;
    }
    public int Weight
    {
        get
        {
            return weight.Value;
        }
        set
        {
            weight.Value = value;
        }
    }
    /// <summary>
    /// The constructor starts this as an empty array, so SaveFields can test Length on an object
    /// whose payload was never set.
    /// </summary>
    public byte[] Payload
    {
        get
        {
            return payload.Data;
        }
        set
        {
            payload.Data = value;
        }
    }
    /// <summary>
    /// Stored as a short. The enum is cast both ways with no range check.
    /// </summary>
    public ShapeKind2 Kind
    {
        get
        {
            return (ShapeKind2)kind.Value;
        }
        set
        {
            kind.Value = (short)value;
        }
    }
    /// <summary>
    /// The setter accepts only ON and OFF, stored as 1 and 0. Any other enum value throws
    /// DecodeException and leaves the stored value unchanged.
    /// </summary>
    public VisibilityState Visibility
    {
        get
        {
            return (VisibilityState)visibility.Value;
        }
        set
        {
            switch (value)
            {
                case VisibilityState.ON:
                    visibility.Value = 1;
                    break;
                case VisibilityState.OFF:
                    visibility.Value = 0;
                    break;
                default:
                    throw new DecodeException(StringDecoder.DecodeString(312962430));
            }
        }
    }
    public int GetSequence()
    {
        return sequence.Value;
    }
    public void SetSequence(int value)
    {
        sequence.Value = value;
    }
    /// <summary>
    /// Virtual, so a subclass may replace how Extent is read and written. SaveFields writes
    /// whatever the override returns.
    /// </summary>
    public virtual short Extent
    {
        get
        {
            return extent.Value;
        }
        set
        {
            extent.Value = value;
        }
    }
    /// <summary>
    /// Holds no local state: both accessors pass straight through to XdataContainer.
    /// </summary>
    public string Hyperlink
    {
        get
        {
            return XdataContainer.Hyperlink;
        }
        set
        {
            XdataContainer.Hyperlink = value;
        }
    }
    public byte Flags
    {
        get
        {
            return flags;
        }
        set
        {
            flags = value;
        }
    }
    public int Index
    {
        get
        {
            return index;
        }
        set
        {
            index = value;
        }
    }
    public bool Locked
    {
        get
        {
            return locked;
        }
        set
        {
            locked = value;
        }
    }
    public bool Pinned
    {
        get
        {
            return pinned;
        }
        set
        {
            pinned = value;
        }
    }
    public bool Archived
    {
        get
        {
            return archived;
        }
        set
        {
            archived = value;
        }
    }
    public bool Selected
    {
        get
        {
            return selected;
        }
        set
        {
            selected = value;
        }
    }
    public byte Level
    {
        get
        {
            return level;
        }
        set
        {
            level = value;
        }
    }

    /// <summary>
    /// Each property gets its group code, flag and default. Caption is the only one marked
    /// Subclass, and offset is built with only its group code.
    /// </summary>
    public StyledElement()
    {
        visibility = new ShortProperty(CadGroupCode.Cad067, AttributeFlag.Normal, 0);
        caption = new StringProperty(CadGroupCode.Cad008, AttributeFlag.Subclass, StringDecoder.DecodeString(312690894));
        label = new StringProperty(CadGroupCode.Cad006, AttributeFlag.Normal, EnumNameFormatter.GetDefaultName());
        description = new StringProperty(CadGroupCode.Cad347, AttributeFlag.Normal, EnumNameFormatter.GetDefaultName());
        spacing = new ShortProperty(CadGroupCode.Cad062, AttributeFlag.Normal, 256);
        offset = new ShortProperty(CadGroupCode.Cad370);
        scale = new DoubleProperty(CadGroupCode.Cad048, AttributeFlag.Normal, 1.0);
        extent = new ShortProperty(CadGroupCode.Cad060, AttributeFlag.Normal, 0);
        weight = new IntProperty(CadGroupCode.Cad092, AttributeFlag.Normal);
        payload = new BinaryAttribute(CadGroupCode.Cad310, AttributeFlag.Normal)
        {
            Data = new byte[0]
        };
        author = new StringProperty(CadGroupCode.Cad410, AttributeFlag.Normal);
        revision = new IntProperty(CadGroupCode.Cad420, AttributeFlag.Normal);
        version = new StringProperty(CadGroupCode.Cad430, AttributeFlag.Normal);
        sequence = new IntProperty(CadGroupCode.Cad440, AttributeFlag.Normal);
        owner = new StringProperty(CadGroupCode.Cad390, AttributeFlag.Normal);
        kind = new ShortProperty(CadGroupCode.Cad284, AttributeFlag.Normal);
        limit = new IntProperty(CadGroupCode.Cad160, AttributeFlag.Normal);
        summary = new StringProperty(CadGroupCode.Cad348, AttributeFlag.Normal);

        // All seventeen properties share the same key, the one SaveFields passes to WriteProperty.
        // Payload is not registered; SaveFields writes it separately through WriteBinaryChunks.
        AddEntry(StringDecoder.DecodeString(312962385), summary);
        AddEntry(StringDecoder.DecodeString(312962385), limit);
        AddEntry(StringDecoder.DecodeString(312962385), visibility);
        AddEntry(StringDecoder.DecodeString(312962385), caption);
        AddEntry(StringDecoder.DecodeString(312962385), label);
        AddEntry(StringDecoder.DecodeString(312962385), description);
        AddEntry(StringDecoder.DecodeString(312962385), spacing);
        AddEntry(StringDecoder.DecodeString(312962385), offset);
        AddEntry(StringDecoder.DecodeString(312962385), scale);
        AddEntry(StringDecoder.DecodeString(312962385), extent);
        AddEntry(StringDecoder.DecodeString(312962385), weight);
        AddEntry(StringDecoder.DecodeString(312962385), author);
        AddEntry(StringDecoder.DecodeString(312962385), revision);
        AddEntry(StringDecoder.DecodeString(312962385), version);
        AddEntry(StringDecoder.DecodeString(312962385), sequence);
        AddEntry(StringDecoder.DecodeString(312962385), owner);
        AddEntry(StringDecoder.DecodeString(312962385), kind);

        children = [];

        // Runs SetMode rather than assigning the field, so bhdi is filled in from the start. With
        // no type name given, SaveFields falls back to this name.
        SetMode(DxfEntityType.NONE);
    }
    /// <summary>
    /// Writes, in fixed order, the type name, handle, application codes and soft-owner record, then
    /// the property values. skipBinary set to true leaves out weight and payload.
    /// </summary>
    internal void SaveFields(DocumentWriter writer, SelneNo.StreamContainer stream, string typeName, bool skipBinary)
    {
        // A null or empty typeName falls back to the Mode name. For example, with Mode NONE and
        // typeName null, the text "NONE" is written.
        writer.WriteField(stream, StringDecoder.DecodeString(312690894), !string.IsNullOrEmpty(typeName) ? typeName : Mode.ToString(), AutoCadVersion.NONE, 3, 1);
        writer.WriteField(stream, "5", ObjectHandle, AutoCadVersion.NONE, 3, 1);
        writer.WriteCodeTable(ApplicationCodesContainer, string.Empty, stream);
        writer.WriteOptional(stream, GetSoftOwnerRecord());
        writer.WriteField(stream, StringDecoder.DecodeString(312479576), StringDecoder.DecodeString(312962385), AutoCadVersion.Version1012, 3, 1);
        writer.WriteProperty(EntriesByHandle, stream, CadGroupCode.Cad067, (int)Visibility, StringDecoder.DecodeString(312962385));
        writer.WriteProperty(EntriesByHandle, stream, CadGroupCode.Cad410, GetAuthor(), StringDecoder.DecodeString(312962385));
        writer.WriteField(stream, "8", Caption, AutoCadVersion.NONE, 3, 1);

        // The label is written only when it differs from the default name the constructor
        // assigned. It is looked up through EntriesByHandle by the shared key and group 6.
        if (Label != EnumNameFormatter.GetDefaultName())
        {
            writer.WriteOptional(stream, EntriesByHandle[StringDecoder.DecodeString(312962385)][CadGroupCode.Cad006]);
        }

        writer.WriteProperty(EntriesByHandle, stream, CadGroupCode.Cad160, GetLimitEntry().Value, StringDecoder.DecodeString(312962385));
        writer.WriteProperty(EntriesByHandle, stream, CadGroupCode.Cad347, GetDescription(), StringDecoder.DecodeString(312962385));

        // Group 62 is written only when spacing was set explicitly. An unset spacing, which reads
        // as 256, is not written.
        if (HasSpacing())
        {
            writer.WriteField(stream, "62", Spacing, AutoCadVersion.NONE, 3, 1);
        }

        if (!skipBinary)
        {
            writer.WriteProperty(EntriesByHandle, stream, CadGroupCode.Cad092, Weight, StringDecoder.DecodeString(312962385));
            // An empty payload, as the constructor leaves it, writes nothing. Otherwise the bytes
            // go out under group 310 through WriteBinaryChunks.
            if (Payload.Length > 0)
            {
                writer.WriteBinaryChunks(Payload, stream, CadGroupCode.Cad310, 254);
            }
        }

        // An unset Revision reads as null here and is written as 0.
        writer.WriteProperty(EntriesByHandle, stream, CadGroupCode.Cad420, Revision.GetValueOrDefault(), StringDecoder.DecodeString(312962385));
        writer.WriteProperty(EntriesByHandle, stream, CadGroupCode.Cad440, GetSequence(), StringDecoder.DecodeString(312962385));
        writer.WriteProperty(EntriesByHandle, stream, CadGroupCode.Cad060, Extent, StringDecoder.DecodeString(312962385));
        writer.WriteProperty(EntriesByHandle, stream, CadGroupCode.Cad430, GetVersion(), StringDecoder.DecodeString(312962385));
        writer.WriteProperty(EntriesByHandle, stream, CadGroupCode.Cad048, Scale, StringDecoder.DecodeString(312962385));
        writer.WriteProperty(EntriesByHandle, stream, CadGroupCode.Cad348, GetSummaryEntry().Value, StringDecoder.DecodeString(312962385));
        writer.WriteProperty(EntriesByHandle, stream, CadGroupCode.Cad370, Offset, StringDecoder.DecodeString(312962385));
        writer.WriteProperty(EntriesByHandle, stream, CadGroupCode.Cad390, GetOwner3(), StringDecoder.DecodeString(312962385));
        writer.WriteProperty(EntriesByHandle, stream, CadGroupCode.Cad284, (short)Kind, StringDecoder.DecodeString(312962385));
    }
    internal abstract void WriteContent(DocumentWriter writer, SelneNo.StreamContainer stream);
    /// <summary>
    /// The base state is copied first. A source that is not a StyledElement stops after that,
    /// keeping only the base state. Otherwise the property fields and mode are assigned from the
    /// source. Children, flags, index, the four boolean state fields and level are not copied.
    /// </summary>
    internal override void CopyFrom(DxfObject source)
    {
        base.CopyFrom(source);
        if (source is not StyledElement other)
        {
            return;
        }

        visibility = other.visibility;
        author = other.author;
        caption = other.caption;
        label = other.label;
        description = other.description;
        spacing = other.spacing;
        offset = other.offset;
        scale = other.scale;
        extent = other.extent;
        weight = other.weight;
        payload = other.payload;
        revision = other.revision;
        version = other.version;
        sequence = other.sequence;
        owner = other.owner;
        kind = other.kind;
        mode = other.mode;
        // Limit and summary are read through their getters, while the other properties come
        // straight from the fields.
        limit = other.GetLimitEntry();
        summary = other.GetSummaryEntry();
    }
    /// <summary>
    /// Pre-order walk: this object's content is written before its children, and each child repeats
    /// the same order for its own children.
    /// </summary>
    public void WriteChildren(DocumentWriter writer, SelneNo.StreamContainer stream)
    {
        WriteContent(writer, stream);
        foreach (ITextStyleNode child in Children)
        {
            child.WriteChildren(writer, stream);
        }
    }
}
