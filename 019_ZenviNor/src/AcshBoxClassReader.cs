/*
 * Decodes one box object from a DWG object stream into the CadAcshBoxClass passed to the
 * constructor. ReadBody reads the fixed fields in stream order and ends in ReadTail, which
 * collects the remaining object references. ReadExtraData later resolves those references, and
 * ReadCommonData adds the box to the document's object table. ReadBody must run before
 * ReadExtraData, because the reference list stays empty until ReadTail fills it.
 */
using System.Collections.Generic;
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.Dwg.AcDBObjects;

internal class AcshBoxClassReader : DwgObjectReader
{
    private readonly CadAcshBoxClass box;
    private List<HandleEntry> records;

    public AcshBoxClassReader(CadAcshBoxClass boxClass, AcDbObjectType objectType, DimensionData data)
        : base(boxClass, objectType, data)
    {
        box = boxClass;
        SetRecords(new List<HandleEntry>());
    }

    public override void ReadBody()
    {
        var handle = GetHandle2();
        // Handles are kept as 16-digit uppercase hex text, so 0x1F is stored as 000000000000001F.
        box.ObjectHandle = handle.ToString("X16");
        ReadExtendedData(box.XdataContainer);
        GetHelpReader().BeginReactors();
        box.Numreactors = ReadInt();
        GetHelpReader().SkipXDictionaryFlag();
        box.StorageFlag = GetHelpReader().ReadBit();
        box.EvalExprParentId = ReadInt();
        box.EvalExprMajor = ReadInt();
        box.EvalExprMinor = ReadInt();
        box.EvalExprValueCode = ReadShort();
        box.EvalExprNodeId = ReadInt();
        box.HistoryNode.Major = ReadInt();
        box.HistoryNode.Minor = ReadInt();
        // The history node's transform is 16 doubles, read in stream order and appended to its
        // list.
        for (var i = 0; i < 16; i++)
        {
            box.HistoryNode.TransformMatrix.Add(ReadDoubleField());
        }

        box.HistoryNode.ColorId = ReadColorIndex();
        box.HistoryNode.StepId = ReadInt();
        box.Major = ReadInt();
        box.Minor = ReadInt();
        box.Length = ReadDoubleField();
        box.Width = ReadDoubleField();
        box.Height = ReadDoubleField();
        ReadTail();
    }

    public override void ReadExtraData(EntityCollection entities)
    {
        foreach (var record in GetRecords())
        {
            // Each reference becomes a handle through ComputeRelativeHandle; references that match
            // no entity are skipped.
            var handle = ComputeRelativeHandle(record);
            var cadObject = entities.FindByHandle(handle);
            if (cadObject == null)
            {
                continue;
            }

            if (cadObject is MaterialWriter)
            {
                box.HistoryNode.MaterialHandle = cadObject.GetHandle2().ToString("X16");
                continue;
            }

            // Objects that are not materials set SoftOwner only while IsSoftOwnerSet reports
            // false.
            if (!box.IsSoftOwnerSet)
            {
                box.SoftOwner = cadObject.GetHandle2().ToString("X16");
            }
        }
    }

    public override void ReadCommonData(CadDocument2 document)
    {
        document.GetObjectTable().Add(box);
    }

    protected List<HandleEntry> GetRecords()
    {
        return records;
    }

    protected void SetRecords(List<HandleEntry> value)
    {
        records = value;
    }

    protected override void ReadTail()
    {
        // Keeps reading references until the position is within 0x18 of the stream length, so that
        // last stretch is never read as a reference.
        while (GetPosition() < GetStream().GetLength() - 0x18)
        {
            GetRecords().Add(ReadObjectRef());
        }
    }
}
