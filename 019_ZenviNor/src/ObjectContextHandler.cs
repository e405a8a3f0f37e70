/*
 * Reads a feature-control-frame context data object from a DWG stream into the supplied entity and
 * registers it in the document's object table. ReadBody reads the handle, extended data, common
 * fields, reactor count, flags, an override short, a bit and two 3D points, then calls ReadTail
 * for the handle references. The reactor count and x-dictionary flag read in the body decide how
 * many handles the tail reads.
 */
using ZenviNor.FileFormats.Cad.CadObjects.ObjectContextData;
using ZenviNor.FileFormats.Cad.Dwg.AcDBObjects;

internal class ObjectContextHandler : DwgObjectReader
{
    protected readonly CadAcDbFcfObjectContextData contextData;
    private bool xDictionaryMissing;

    public ObjectContextHandler(CadAcDbFcfObjectContextData contextData, AcDbObjectType objectType, DimensionData document)
        : base(contextData, objectType, document)
    {
        this.contextData = contextData;
    }

    public override void ReadBody()
    {
        contextData.ObjectHandle = GetHandle2().ToString(ResourceStrings2.GetString(-923316904));
        ReadExtendedData(contextData.XdataContainer);
        GetHelpReader().ReadLeadingFields();
        // This must be read before ReadTail, which reads exactly this many reactor handles.
        contextData.Numreactors = ReadInt();
        // This is kept in a field only so ReadTail can tell whether a hard owner handle follows.
        xDictionaryMissing = GetHelpReader().ReadXDictionaryMissingFlag();
        contextData.StorageFlag = GetHelpReader().ReadStorageFlag();
        contextData.OverrideFlags = ReadShort();
        contextData.IsFlagSet = ReadBit();
        Read3DPointInto(contextData.FeatureControlPoint);
        Read3DPointInto(contextData.FeatureControlLeader);
        ReadTail();
    }

    public override void ReadCommonData(CadDocument2 document)
    {
        document.GetObjectTable().Add(contextData);
    }

    protected override void ReadTail()
    {
        // When the position is past length minus 24, no handles are read; with length 100,
        // position 77 skips them. All handle fields then keep their prior values.
        if (GetPosition() > GetStream().GetLength() - 24L)
            return;

        // The handle order is soft owner, the reactors, an optional hard owner, then the scale
        // handle; each is resolved through ComputeRelativeHandle.
        contextData.SoftOwner = ComputeRelativeHandle(ReadObjectRef()).ToString(ResourceStrings2.GetString(-923316904));
        for (int i = 0; i < contextData.Numreactors; i++)
        {
            contextData.Reactors.Add(ComputeRelativeHandle(ReadObjectRef()).ToString(ResourceStrings2.GetString(-923316904)));
        }

        if (!xDictionaryMissing)
        {
            contextData.HardOwner = ComputeRelativeHandle(ReadObjectRef()).ToString(ResourceStrings2.GetString(-923316904));
        }

        contextData.ScaleName = ComputeRelativeHandle(ReadObjectRef()).ToString(ResourceStrings2.GetString(-923316904));
    }
}
