/// <summary>
/// Reads a gradient background object from a bit stream and links it into the document. ReadBody
/// fills the background's fields in stream order, and through ReadTail it collects the trailing
/// object references into ownedObjects. ReadExtraData later resolves those references against the
/// loaded entities to set the soft owner, so ReadBody must run first. ReadCommonData adds the
/// background to the document's object table.
/// </summary>
internal class GradientBackgroundRecord : DwgObjectReader {
    private readonly ZenviNor.FileFormats.Cad.CadObjects.Background.CadGradientBackground background;
    private System.Collections.Generic.List<HandleEntry> ownedObjects;
    public GradientBackgroundRecord(ZenviNor.FileFormats.Cad.CadObjects.Background.CadGradientBackground background, ZenviNor.FileFormats.Cad.Dwg.AcDBObjects.AcDbObjectType objectType, DimensionData data) : base(background, objectType, data) {
        this.background = background;
        SetOwnedObjects(new System.Collections.Generic.List<HandleEntry>());
    }
    public override void ReadBody() {
        long handle = GetHandle2();
        background.ObjectHandle = handle.ToString(ResourceStrings2.GetString(-923316904));
        ReadExtendedData(background.XdataContainer);
        GetHelpReader().BeginCommonData();
        // Each read consumes bits in sequence, so these calls must keep this exact order.
        background.Numreactors = ReadInt();
        GetHelpReader().ReadXDictionaryFlag();
        GetHelpReader().ReadBinaryDataFlag();
        background.SetGradientMode(ReadInt());
        background.ColorTopValue = ReadInt();
        background.ColorMiddleValue = ReadInt();
        background.ColorBottomValue = ReadInt();
        background.Horizon = ReadDoubleField();
        background.SetHeight(ReadDoubleField());
        background.Rotation = ReadDoubleField();
        ReadTail();
    }
    public override void ReadExtraData(EntityCollection entities) {
        foreach (HandleEntry entry in GetOwnedObjects()) {
            long handle = ComputeRelativeHandle(entry);
            // Entries are skipped while IsSoftOwnerSet is true; a handle that finds no entity
            // leaves SoftOwner unchanged.
            if (background.IsSoftOwnerSet) {
                continue;
            }
            DwgObjectReader owner = entities.FindByHandle(handle);
            if (owner != null) {
                background.SoftOwner = owner.GetHandle2().ToString(ResourceStrings2.GetString(-923316904));
            }
        }
    }
    public override void ReadCommonData(CadDocument2 document) {
        document.GetObjectTable().Add(background);
    }
    protected System.Collections.Generic.List<HandleEntry> GetOwnedObjects() {
        return ownedObjects;
    }
    protected void SetOwnedObjects(System.Collections.Generic.List<HandleEntry> value) {
        ownedObjects = value;
    }
    protected override void ReadTail() {
        int trailingBits = 24;
        // Stops 24 bits before the end; for a 200-bit stream, references are read while the
        // position is below 176.
        while (GetPosition() < GetStream().GetBitLength() - trailingBits) {
            GetOwnedObjects().Add(ReadObjectRef());
        }
    }
}
