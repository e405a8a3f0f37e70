/*
 * Reads a text object context data record into CadAcDbTextObjectContextData and adds it to the
 * document's object table. ReadBody decodes the handle, extended data, reactor count, flags, text
 * values and two locations, then calls ReadTail. ReadTail uses the reactor count and the hard
 * owner flag saved by ReadBody to read the trailing object references.
 */
using System.Collections.Generic;
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.CadObjects.ObjectContextData;
using ZenviNor.FileFormats.Cad.Dwg.AcDBObjects;

internal class TextContextObject : DwgObjectReader
{
    protected readonly CadAcDbTextObjectContextData ContextData;

    private bool hardOwnerMissing;

    public TextContextObject(CadAcDbTextObjectContextData contextData, AcDbObjectType objectType, DimensionData data)
        : base(contextData, objectType, data)
    {
        ContextData = contextData;
    }

    public override void ReadBody()
    {
        long handle = GetHandle2();
        ContextData.ObjectHandle = handle.ToString(ResourceStrings2.GetString(-923316904));
        ReadExtendedData(ContextData.XdataContainer);
        GetHelpReader().__na8c07b4a13cb67cb80e58eac();
        ContextData.Numreactors = ReadInt();
        // Kept for ReadTail: when true, no hard owner reference is read there.
        hardOwnerMissing = GetHelpReader().__nafba8b74e603200b51aadd67();
        ContextData.StorageFlag = GetHelpReader().__n6a004f1fbd2ff00de0e6d861();
        ContextData.OverrideFlags = ReadShort();
        ContextData.IsFlagSet = ReadBit();
        ContextData.TextFlags = ReadShort();
        ContextData.TextHeight = AngleConverter.RadiansToDegrees(ReadDoubleField());
        ReadPoint2DInto(ContextData.TextLocation);
        ReadPoint2DInto(ContextData.BaseLocation);
        ReadTail();
    }

    public override void ReadCommonData(CadDocument2 document)
    {
        CadObjectList objectTable = document.GetObjectTable();
        objectTable.Add(ContextData);
    }

    protected override void ReadTail()
    {
        // References are read only when at least 24 units remain before the end value from czfd;
        // otherwise the owner, reactor and scale handles stay unset.
        if (GetPosition() <= GetStream().czfd() - 24L)
        {
            // The order is fixed: soft owner, one handle per reactor, the optional hard owner,
            // then the scale. Each is turned into an absolute handle and formatted as text.
            long softOwner = ComputeRelativeHandle(ReadObjectRef());
            ContextData.SoftOwner = softOwner.ToString(ResourceStrings2.GetString(-923316904));
            for (int index = 0; index < ContextData.Numreactors; index++)
            {
                List<string> reactors = ContextData.Reactors;
                long reactor = ComputeRelativeHandle(ReadObjectRef());
                reactors.Add(reactor.ToString(ResourceStrings2.GetString(-923316904)));
            }
            if (!hardOwnerMissing)
            {
                long hardOwner = ComputeRelativeHandle(ReadObjectRef());
                ContextData.HardOwner = hardOwner.ToString(ResourceStrings2.GetString(-923316904));
            }
            long scale = ComputeRelativeHandle(ReadObjectRef());
            ContextData.ScaleName = scale.ToString(ResourceStrings2.GetString(-923316904));
        }
    }
}
