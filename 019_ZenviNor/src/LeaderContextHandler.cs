/// <summary>
/// Fills a leader object-context record from a DWG object stream. ReadBody reads the handle,
/// extended data and preamble, then the header fields and a counted list of 3D vertices. It then
/// reads the block position, offset and scale, and calls ReadTail for the trailing handle
/// references. The reactor count and owner flag read in ReadBody decide which references ReadTail
/// reads, so ReadBody must run first. ReadCommonData only adds the record to the document's object
/// table.
/// </summary>
internal class LeaderContextHandler : DwgObjectReader {
    protected readonly ZenviNor.FileFormats.Cad.CadObjects.ObjectContextData.CadAcDbLeaderObjectContextData leaderContext;
    private bool hardOwnerMissing;
    public LeaderContextHandler(ZenviNor.FileFormats.Cad.CadObjects.ObjectContextData.CadAcDbLeaderObjectContextData leaderContext, ZenviNor.FileFormats.Cad.Dwg.AcDBObjects.AcDbObjectType objectType, DimensionData data) : base(leaderContext, objectType, data) {
        this.leaderContext = leaderContext;
    }
    public override void ReadBody() {
        leaderContext.ObjectHandle = GetHandle2().ToString(ResourceStrings2.GetString(-923316904));
        ReadExtendedData(leaderContext.XdataContainer);
        GetHelpReader().ReadPreamble();
        leaderContext.Numreactors = ReadInt();
        hardOwnerMissing = GetHelpReader().ReadOwnerFlag();
        leaderContext.StorageFlag = GetHelpReader().ReadStorageFlag();
        leaderContext.OverrideFlags = ReadShort();
        leaderContext.IsFlagSet = ReadBit();
        // This value is also the vertex count, so zero or a negative value reads no vertices.
        leaderContext.LeaderType = (short)ReadInt();
        for (int i = 0; i < leaderContext.LeaderType; i++) {
            ZenviNor.FileFormats.Cad.CadObjects.Cad3DPoint vertex = new ZenviNor.FileFormats.Cad.CadObjects.Cad3DPoint();
            Read3DPointInto(vertex);
            leaderContext.GetVertices().Add(vertex);
        }
        Read3DPointInto(leaderContext.BlockPosition);
        leaderContext.EnableDogleg = ReadBit();
        Read3DPointInto(leaderContext.BlockOffset);
        Read3DPointInto(leaderContext.BlockScale);
        ReadTail();
    }
    public override void ReadCommonData(CadDocument2 document) {
        document.GetObjectTable().Add(leaderContext);
    }
    protected override void ReadTail() {
        // When fewer than 24 units remain after the position, no references are read and the
        // handle fields keep their prior values.
        if (GetPosition() > GetStream().GetLength() - 24L) {
            return;
        }
        leaderContext.SoftOwner = ComputeRelativeHandle(ReadObjectRef()).ToString(ResourceStrings2.GetString(-923316904));
        for (int i = 0; i < leaderContext.Numreactors; i++) {
            leaderContext.Reactors.Add(ComputeRelativeHandle(ReadObjectRef()).ToString(ResourceStrings2.GetString(-923316904)));
        }
        // The hard owner reference is present only when the owner flag read earlier was false.
        if (!hardOwnerMissing) {
            leaderContext.HardOwner = ComputeRelativeHandle(ReadObjectRef()).ToString(ResourceStrings2.GetString(-923316904));
        }
        leaderContext.ScaleName = ComputeRelativeHandle(ReadObjectRef()).ToString(ResourceStrings2.GetString(-923316904));
    }
}
