/// <summary>
/// Reads a field list object in three passes: ReadBody pulls its scalar data and collects the
/// trailing object references, ReadExtraData later resolves those references against the loaded
/// entities, and ReadCommonData registers the list in the document's object table. ReadBody has to
/// run before ReadExtraData, because only ReadTail fills the handles list.
/// </summary>
internal class ReactorObjectHandler : DwgObjectReader
{
    private readonly ZenviNor.FileFormats.Cad.CadObjects.CadFieldList fieldList;
    private global::System.Collections.Generic.List<HandleEntry> handles;
    public ReactorObjectHandler(ZenviNor.FileFormats.Cad.CadObjects.CadFieldList fieldList, ZenviNor.FileFormats.Cad.Dwg.AcDBObjects.AcDbObjectType objectType, DimensionData data) : base(fieldList, objectType, data)
    {
        this.fieldList = fieldList;
        SetHandles(new global::System.Collections.Generic.List<HandleEntry>());
    }

    /// <inheritdoc />
    public override void ReadBody()
    {
        long handle = GetHandle2();
        fieldList.ObjectHandle = handle.ToString(ResourceStrings2.GetString(-923316904));
        ReadExtendedData(fieldList.XdataContainer);
        GetHelpReader().ReadObjectSize();
        fieldList.Numreactors = ReadInt();
        GetHelpReader().ReadXDictionaryFlag();
        GetHelpReader().ReadBinaryDataFlag();
        fieldList.Attribute90 = new global::System.Nullable<int>(ReadInt());
        // This bit is consumed but not stored, so ReadTail starts at the following position.
        ReadBit();
        ReadTail();
    }

    /// <inheritdoc />
    public override void ReadExtraData(EntityCollection entities)
    {
        foreach (HandleEntry entry in GetHandles())
        {
            // A code 4 handle becomes the soft owner only while IsSoftOwnerSet is false, and any
            // handle that resolves to a CadFieldObject is also listed in Attribute330List.
            if (entry.GetCode() == 4 && !fieldList.IsSoftOwnerSet)
                fieldList.SoftOwner = entry.GetHandle().ToString(ResourceStrings2.GetString(-923316904));
            if (entities.FindByHandle(entry.GetHandle()) is CadFieldObject)
                fieldList.Attribute330List.Add(entry.GetHandle().ToString(ResourceStrings2.GetString(-923316904)));
        }
    }

    public override void ReadCommonData(CadDocument2 document)
    {
        document.GetObjectTable().Add((ZenviNor.FileFormats.Cad.CadObjects.CadBaseObject)fieldList);
    }

    private global::System.Collections.Generic.List<HandleEntry> GetHandles()
    {
        return handles;
    }

    private void SetHandles(global::System.Collections.Generic.List<HandleEntry> value)
    {
        handles = value;
    }

    protected override void ReadTail()
    {
        // References are read until fewer than 24 units remain; with a length of 100, the loop
        // stops once the position reaches 76.
        while (GetPosition() < GetStream().GetLength() - 24L)
        {
            GetHandles().Add(ReadObjectRef());
        }
    }
}
