/// <summary>
/// Reads one MText attribute context data object from a DWG object stream into the contextData it
/// was built with, and ReadCommonData adds that object to the document's object table. ReadBody
/// reads the handle, extended data, reactor count, flags, text fields and two 2D points in stream
/// order, then calls ReadTail for the handle references. The skipHardOwner bit read in ReadBody
/// decides whether ReadTail reads a hard owner, so ReadBody's fields must be read first.
/// </summary>
internal class MTextAttributeRecord : DwgObjectReader {
    protected readonly ZenviNor.FileFormats.Cad.CadObjects.ObjectContextData.CadAcDbMTextAttributeObjectContextData contextData;
    private bool skipHardOwner;
    public MTextAttributeRecord(ZenviNor.FileFormats.Cad.CadObjects.ObjectContextData.CadAcDbMTextAttributeObjectContextData data, ZenviNor.FileFormats.Cad.Dwg.AcDBObjects.AcDbObjectType objectType, DimensionData dimensionData) : base(data, objectType, dimensionData) {
        contextData = data;
    }
    public override void ReadBody() {
        contextData.ObjectHandle = GetHandle2().ToString(ResourceStrings2.GetString(-923316904));
        ReadExtendedData(contextData.XdataContainer);
        GetHelpReader().__na8c07b4a13cb67cb80e58eac();
        contextData.Numreactors = ReadInt();
        skipHardOwner = GetHelpReader().__nafba8b74e603200b51aadd67();
        contextData.StorageFlag = GetHelpReader().__n6a004f1fbd2ff00de0e6d861();
        contextData.OverrideFlags = ReadShort();
        contextData.IsFlagSet = ReadBit();
        contextData.TextFlags = ReadShort();
        contextData.TextHeight = AngleConverter.RadiansToDegrees(ReadDoubleField());
        ReadPoint2DInto(contextData.TextLocation);
        ReadPoint2DInto(contextData.BaseLocation);
        // One bit is read and discarded so that the tail starts at the following position.
        ReadBit();
        ReadTail();
    }
    public override void ReadCommonData(CadDocument2 document) {
        document.GetObjectTable().Add(contextData);
    }
    protected override void ReadTail() {
        // Returns without reading any reference when the position is more than 24 bytes short of
        // the czfd() value, leaving SoftOwner, Reactors, HardOwner and ScaleName unset.
        if (GetPosition() > GetStream().czfd() - 24L) {
            return;
        }
        contextData.SoftOwner = ComputeRelativeHandle(ReadObjectRef()).ToString(ResourceStrings2.GetString(-923316904));
        // Reads exactly Numreactors references; a zero or negative count reads none.
        for (int i = 0; i < contextData.Numreactors; i++) {
            contextData.Reactors.Add(ComputeRelativeHandle(ReadObjectRef()).ToString(ResourceStrings2.GetString(-923316904)));
        }
        if (!skipHardOwner) {
            contextData.HardOwner = ComputeRelativeHandle(ReadObjectRef()).ToString(ResourceStrings2.GetString(-923316904));
        }
        contextData.ScaleName = ComputeRelativeHandle(ReadObjectRef()).ToString(ResourceStrings2.GetString(-923316904));
    }
}
