/*
 * Reads and writes an attribute definition, keeping its values in a CadAttDef and registering it
 * with its block. Reading runs through HasExtendedData: hook calls, then ReadFields for Id,
 * FieldLength and Flags, then the prompt string. HasExtraData writes the same fields in the same
 * order, so the two sequences must change together. All text in this entity goes through the label
 * encoding.
 */
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.CadObjects.AttEntities;
using ZenviNor.FileFormats.Cad.Dwg.AcDBObjects;

internal class AttributeDefinitionEntity : CadEntityHandler2
{
    private CadAttDef attDef;

    public AttributeDefinitionEntity(CadAttDef attDef, AcDbObjectType objectType, DimensionData data)
        : base(attDef, objectType, data)
    {
        SetAttDef(attDef);
    }

    protected CadAttDef GetAttDef()
    {
        return attDef;
    }

    protected void SetAttDef(CadAttDef value)
    {
        attDef = value;
    }

    public override void ReadBlockEntity(CadBlockEntity block)
    {
        base.ReadBlockEntity(block);
        // Definitions are keyed by Id. When the block already holds that Id, the first definition
        // stays and this one is not added.
        if (!block.AttDefs.ContainsKey(GetAttDef().Id))
        {
            block.AttDefs.Add(GetAttDef().Id, GetAttDef());
        }
    }

    public override bool HasExtendedData()
    {
        OnPreRead();
        OnBeforePrompt();
        OnPromptSet();
        ReadFields();
        OnPromptSet();
        // The prompt is read last, after the fields, which matches the order HasExtraData writes
        // them in.
        GetAttDef().PromptString = ReadText();
        return true;
    }

    protected override bool HasExtraData(BitWriter5 writer)
    {
        ReadHeader(writer);
        ReadBody(writer);
        ReadTail(writer);
        WriteValues(writer);
        ReadTail(writer);
        WriteText(GetAttDef().PromptString);
        return true;
    }

    protected virtual void ReadFields()
    {
        GetAttDef().Id = ReadText();
        GetAttDef().FieldLength = ReadShort();
        GetAttDef().Flags = ReadByteValue();
        OnFieldsSet();
    }

    protected virtual void WriteValues(BitWriter5 writer)
    {
        WriteText(GetAttDef().Id);
        reader.WriteSmallInt(GetAttDef().FieldLength);
        reader.WriteByte((byte)GetAttDef().Flags);
        WriteTail(writer);
    }

    protected virtual void OnPreRead()
    {
    }

    protected virtual void OnBeforePrompt()
    {
    }

    protected virtual void OnFieldsSet()
    {
    }

    protected virtual void OnPromptSet()
    {
    }

    /// <summary>
    /// Text fields of this entity use labels instead of the base text encoding. WriteText makes the
    /// same switch, so reading and writing agree.
    /// </summary>
    internal override string ReadText()
    {
        return ReadLabel();
    }

    protected virtual void ReadHeader(BitWriter5 writer)
    {
    }

    protected virtual void ReadBody(BitWriter5 writer)
    {
    }

    protected virtual void WriteTail(BitWriter5 writer)
    {
    }

    protected virtual void ReadTail(BitWriter5 writer)
    {
    }

    internal override void WriteText(string value)
    {
        WriteLabel(value);
    }
}
