/*
 * Abstract base for CAD entities. It holds the properties common to every entity, sets their
 * defaults, and writes them as tagged group values through CadDxfWriter. A subclass supplies its
 * type name through GetEntityType and its own output through WriteBody, and may call
 * WriteEntityFields to emit the shared fields in a fixed order. WriteToStream writes this entity's
 * body first and then each child in list order, so a tree of entities is written depth-first.
 */
using SelneNo;
using SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad;
using System.Collections.Generic;
using CadConsts = SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadConsts;

[LabelAttribute]
internal abstract class CadEntity : LinkedNamedElement, INodeBase, IStyleSheetPart, CadNamedObject, IStreamWriter
{
    /// <summary>
    /// Stays null until SetIndex is called. GetIndex reports 256 while it is unset, but
    /// WriteEntityFields passes the raw nullable, so that default is never written.
    /// </summary>
    private int? index;

    private List<INodeBase> children;

    /// <summary>
    /// Unlike index, this has no getter default. It is written under Cad420 only through
    /// WriteOptional.
    /// </summary>
    private int? optionalIndex;

    private string name2;

    private double weight;

    private string label;

    private short shortCode;

    private int count;

    private byte[] bytes;

    private EntityKind kind;

    private ObjectKind mode;

    private short shortValue;

    private byte byteValue;

    private int intValue;

    private bool flagA;

    private bool flagB;

    private bool flagC;

    private bool flagD;

    private byte smallByte;

    public CadEntity()
    {
        this.SetChildren(new List<INodeBase>());
        // The default comes from the same table entry that WriteEntityFields uses as the name of
        // its first written value.
        this.SetName2(StringTable.GetString(1522932355));
        this.SetWeight(1.0);
        // WriteEntityFields compares the label against this same default, so an unchanged label is
        // not written.
        this.SetLabel(StringDefaults.GetDefault());
        // An empty array rather than null lets the Length check in WriteEntityFields find zero and
        // skip the chunked write.
        this.SetBytes(new byte[0]);
        this.SetMode(ObjectKind.None);
        this.SetShortValue(0);
    }

    public abstract CadConsts.CadEntityTypeName GetEntityType();

    internal abstract void WriteBody(CadDxfWriter writer, StreamContainer stream);

    public List<INodeBase> GetChildren()
    {
        return this.children;
    }

    public void SetChildren(List<INodeBase> value)
    {
        this.children = value;
    }

    /// <summary>
    /// Returns 256 when no index has been set, and the stored value otherwise.
    /// </summary>
    public int GetIndex()
    {
        if (!this.index.HasValue)
        {
            return 256;
        }
        return this.index.Value;
    }

    public void SetIndex(int value)
    {
        this.index = new int?(value);
    }

    public int? GetOptionalIndex()
    {
        return this.optionalIndex;
    }

    public void SetOptionalIndex(int? value)
    {
        this.optionalIndex = value;
    }

    public string GetName2()
    {
        return this.name2;
    }

    public void SetName2(string value)
    {
        this.name2 = value;
    }

    public double GetWeight()
    {
        return this.weight;
    }

    public void SetWeight(double value)
    {
        this.weight = value;
    }

    public string GetLabel()
    {
        return this.label;
    }

    public void SetLabel(string value)
    {
        this.label = value;
    }

    public short GetShortCode()
    {
        return this.shortCode;
    }

    public void SetShortCode(short value)
    {
        this.shortCode = value;
    }

    public int GetCount()
    {
        return this.count;
    }

    public void SetCount(int value)
    {
        this.count = value;
    }

    public byte[] GetBytes()
    {
        return this.bytes;
    }

    public void SetBytes(byte[] value)
    {
        this.bytes = value;
    }

    public EntityKind GetKind()
    {
        return this.kind;
    }

    public void SetKind(EntityKind value)
    {
        this.kind = value;
    }

    public ObjectKind GetMode()
    {
        return this.mode;
    }

    public void SetMode(ObjectKind value)
    {
        this.mode = value;
    }

    public short GetShortValue()
    {
        return this.shortValue;
    }

    public void SetShortValue(short value)
    {
        this.shortValue = value;
    }

    /// <summary>
    /// Both the tag getter and setter go through the metadata object from GetMetadata; this class
    /// keeps no tag field of its own.
    /// </summary>
    public string GetTag()
    {
        return this.GetMetadata().GetTag();
    }

    public void SetTag(string value)
    {
        this.GetMetadata().SetTag(value);
    }

    public byte GetByteValue()
    {
        return this.byteValue;
    }

    public void SetByteValue(byte value)
    {
        this.byteValue = value;
    }

    public int GetIntValue()
    {
        return this.intValue;
    }

    public void SetIntValue(int value)
    {
        this.intValue = value;
    }

    public bool GetFlagA()
    {
        return this.flagA;
    }

    public void SetFlagA(bool value)
    {
        this.flagA = value;
    }

    public bool GetFlagB()
    {
        return this.flagB;
    }

    public void SetFlagB(bool value)
    {
        this.flagB = value;
    }

    public bool GetFlagC()
    {
        return this.flagC;
    }

    public void SetFlagC(bool value)
    {
        this.flagC = value;
    }

    public bool GetFlagD()
    {
        return this.flagD;
    }

    public void SetFlagD(bool value)
    {
        this.flagD = value;
    }

    public byte GetSmallByte()
    {
        return this.smallByte;
    }

    public void SetSmallByte(byte value)
    {
        this.smallByte = value;
    }

    /// <summary>
    /// Emits the shared entity fields in a fixed order. Each write passes version NONE except one
    /// constant pair, which is tied to AC1012. The last two arguments are 3 and 1 in every call.
    /// </summary>
    internal void WriteEntityFields(CadDxfWriter writer, StreamContainer stream, string typeName, bool skipBinaryData)
    {
        // A null or empty typeName falls back to the enum name of GetEntityType().
        writer.WriteNamedValue(stream, StringTable.GetString(1522932355), string.IsNullOrEmpty(typeName) ? this.GetEntityType().ToString() : typeName, CadConsts.CadAcadVersion.NONE, 3, 1);
        writer.WriteTagged(stream, CadEntityAttribute.Cad005, this.GetName(), CadConsts.CadAcadVersion.NONE, 3, 1);
        writer.WriteOptional(stream, CadEntityAttribute.Cad330, this.GetMedia(), CadConsts.CadAcadVersion.NONE, 3, 1);
        writer.WriteNamedValue(stream, StringTable.GetString(1522881431), StringTable.GetString(1522676461), CadConsts.CadAcadVersion.AC1012, 3, 1);
        writer.WriteTagged(stream, CadEntityAttribute.Cad067, (int)this.GetMode(), CadConsts.CadAcadVersion.NONE, 3, 1);
        writer.WriteTagged(stream, CadEntityAttribute.Cad008, this.GetName2(), CadConsts.CadAcadVersion.NONE, 3, 1);
        // String != compares values, so the label is written only when its text differs from the
        // default.
        if (this.GetLabel() != StringDefaults.GetDefault())
        {
            writer.WriteTagged(stream, CadEntityAttribute.Cad006, this.GetLabel(), CadConsts.CadAcadVersion.NONE, 3, 1);
        }
        // This passes the field itself, not GetIndex(), so an unset index reaches WriteOptional as
        // null rather than 256.
        writer.WriteOptional(stream, CadEntityAttribute.Cad062, this.index, CadConsts.CadAcadVersion.NONE, 3, 1);
        // When skipBinaryData is true, both the Cad092 count and the Cad310 byte chunks are left
        // out.
        if (!skipBinaryData)
        {
            writer.WriteTagged(stream, CadEntityAttribute.Cad092, this.GetCount(), CadConsts.CadAcadVersion.NONE, 3, 1);
            if (this.GetBytes().Length != 0)
            {
                // Only a non-empty byte array is written; it goes out as Cad310 chunks with 254
                // passed as the chunk size.
                writer.WriteByteChunks(this.GetBytes(), stream, CadEntityAttribute.Cad310, 254);
            }
        }
        writer.WriteOptional(stream, CadEntityAttribute.Cad420, this.GetOptionalIndex(), CadConsts.CadAcadVersion.NONE, 3, 1);
        writer.WriteTagged(stream, CadEntityAttribute.Cad060, this.GetShortValue(), CadConsts.CadAcadVersion.NONE, 3, 1);
        writer.WriteTagged(stream, CadEntityAttribute.Cad048, this.GetWeight(), CadConsts.CadAcadVersion.NONE, 3, 1);
        writer.WriteTagged(stream, CadEntityAttribute.Cad370, this.GetShortCode(), CadConsts.CadAcadVersion.NONE, 3, 1);
        // The kind enum is narrowed to short before writing.
        writer.WriteTagged(stream, CadEntityAttribute.Cad284, (short)this.GetKind(), CadConsts.CadAcadVersion.NONE, 3, 1);
    }

    /// <summary>
    /// The body is written before the children, and each child writes its own subtree in turn, so
    /// output order follows a pre-order walk.
    /// </summary>
    public void WriteToStream(CadDxfWriter writer, StreamContainer stream)
    {
        this.WriteBody(writer, stream);
        foreach (INodeBase child in this.GetChildren())
        {
            child.WriteToStream(writer, stream);
        }
    }
}
