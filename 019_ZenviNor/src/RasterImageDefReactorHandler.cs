/*
 * ReadBody reads the reactor's handle, extended data, reactor count and class version, then
 * ReadTail collects object references until 24 bytes remain in the stream. ReadExtraData later
 * resolves those references against the loaded objects to set the soft owner. ReadCommonData adds
 * the reactor to the document's object table.
 */
using System.Collections.Generic;
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.Dwg.AcDBObjects;

/// <summary>
/// Reads a raster image definition reactor object.
/// </summary>
internal class RasterImageDefReactorHandler : DwgObjectReader
{
    private readonly CadRasterImageDefReactor reactor;
    private List<HandleEntry> reactorHandles;

    public RasterImageDefReactorHandler(CadRasterImageDefReactor reactor, AcDbObjectType objectType, DimensionData document)
        : base(reactor, objectType, document)
    {
        this.reactor = reactor;
        SetReactorHandles(new List<HandleEntry>());
    }

    public override void ReadBody()
    {
        reactor.ObjectHandle = GetHandle2().ToString(ResourceStrings2.GetString(-923316904));
        ReadExtendedData(reactor.XdataContainer);
        GetHelpReader().BeginObjectData();
        reactor.Numreactors = ReadInt();
        GetHelpReader().ReadXDictionaryMissingFlag();
        GetHelpReader().ReadBinaryDataFlag();
        reactor.ClassVersion2 = ReadInt();
        ReadTail();
    }

    public override void ReadExtraData(EntityCollection objects)
    {
        foreach (HandleEntry entry in GetReactorHandles())
        {
            // Stored handles are relative and are turned into absolute handles before lookup.
            // Handles with no loaded object are skipped, and SoftOwner is assigned only while
            // IsSoftOwnerSet is false.
            long handle = ComputeRelativeHandle(entry);
            DwgObjectReader owner = objects.FindByHandle(handle);
            if (owner == null)
            {
                continue;
            }

            if (!reactor.IsSoftOwnerSet)
            {
                reactor.SoftOwner = owner.GetHandle2().ToString(ResourceStrings2.GetString(-923316904));
            }
        }
    }

    public override void ReadCommonData(CadDocument2 document)
    {
        document.GetObjectTable().Add(reactor);
    }

    private List<HandleEntry> GetReactorHandles()
    {
        return reactorHandles;
    }

    private void SetReactorHandles(List<HandleEntry> value)
    {
        reactorHandles = value;
    }

    protected override void ReadTail()
    {
        // Stops 24 bytes before the end of the stream, so those bytes are never read as
        // references.
        while (GetPosition() < GetStream().GetLength() - 24L)
        {
            GetReactorHandles().Add(ReadObjectRef());
        }
    }
}
