/*
 * Reads a block-reference context-data object from a DWG stream into a
 * CadAcDbBlkRefObjectContextData and adds it to the document's object table. ReadBody parses the
 * fixed fields in stream order and then calls ReadTail, which reads the handle references.
 * ReadTail depends on the reactor count and owner flag that ReadBody stores, so it must run after
 * ReadBody. Every handle is stored as an uppercase hexadecimal string.
 */
using ZenviNor.FileFormats.Cad.CadObjects.ObjectContextData;
using ZenviNor.FileFormats.Cad.Dwg.AcDBObjects;

internal class BlockReferenceReader : DwgObjectReader
{
    protected readonly CadAcDbBlkRefObjectContextData contextData;
    private bool ownerFlag;
    public BlockReferenceReader(CadAcDbBlkRefObjectContextData blockData, AcDbObjectType typecode, DimensionData reader) : base(blockData, typecode, reader)
    {
        contextData = blockData;
    }

    public override void ReadBody()
    {
        long handle = GetHandle2();
        contextData.ObjectHandle = handle.ToString("X");
        
        ReadExtendedData(contextData.XdataContainer);
        GetHelpReader().__na8c07b4a13cb67cb80e58eac();
        contextData.Numreactors = ReadInt();
        ownerFlag = GetHelpReader().__nafba8b74e603200b51aadd67();// Owner flag
        contextData.StorageFlag = GetHelpReader().__n6a004f1fbd2ff00de0e6d861();
        contextData.OverrideFlags = ReadShort();
        contextData.IsFlagSet = ReadBit();
        // The stored angle is read in radians and kept in degrees.
        contextData.ScaleFactor = AngleConverter.RadiansToDegrees(ReadDoubleField());
        Read3DPointInto(contextData.InsertPoint);
        Read3DPointInto(contextData.SecondPoint);
        ReadTail();
    }

    public override void ReadCommonData(CadDocument2 blockTables)
    {
        blockTables.GetObjectTable().Add(contextData);
    }
    
    protected override void ReadTail()
    {
        // When the position is within 24 of the value czfd returns, no handles are read, so the
        // owner, reactor and scale fields stay unset.
        if (GetPosition() > GetStream().czfd() - 24)
        {
            return;
        }

        contextData.SoftOwner = ComputeRelativeHandle(ReadObjectRef()).ToString("X");
        // Reads one handle per reactor, using the count that ReadBody read earlier.
        for (int i = 0; i < contextData.Numreactors; i++)
        {
            contextData.Reactors.Add(ComputeRelativeHandle(ReadObjectRef()).ToString("X"));
        }

        // The hard owner handle is present only when the owner flag read in ReadBody is false.
        if (!ownerFlag)
        {
            contextData.HardOwner = ComputeRelativeHandle(ReadObjectRef()).ToString("X");
        }

        contextData.ScaleName = ComputeRelativeHandle(ReadObjectRef()).ToString("X");
    }
}
