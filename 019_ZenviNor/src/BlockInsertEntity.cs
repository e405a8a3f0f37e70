/*
 * Reads and writes a block-insert entity and links it to its block and trailing attributes.
 * OnReadHeader decodes the insert fields from the flag bytes the base header supplies, and stores
 * the block handle as a code-5 reference. ReadExtraData later resolves that reference to a block
 * name and pulls in attribute entities. ComputeHeaderFlags rebuilds the same flags from the insert
 * object before writing. WriteHeader emits the fields in the same order OnReadHeader reads them,
 * so each flag bit must keep the same meaning in all three methods.
 */
using System;
using System.Runtime.CompilerServices;
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.Dwg.AcDBObjects;
using ZenviNor.FileFormats.Cad.Dwg.CfbBinaryObjects;
using ZenviNor.FileFormats.Cad.Dwg.CfbBinaryObjects.Tables;
using ZenviNor.FileFormats.Cad.Dwg.CfbBinaryObjects.Tables.AcDbEntities;
using ZenviNor.FileFormats.Cad.Dwg.Entities;
using ZenviNor.FileFormats.Cad.Dwg.Entities.Acds;

internal sealed class BlockInsertEntity : CadBlockInsertHandler
{
    /// <summary>
    /// Comes from bit 128 of the header's data flags on read, or from a non-zero Flags value on
    /// write. ReadExtraData collects attribute entities only when it is set.
    /// </summary>
    private bool hasAttributes;

    public override void ReadBody() => ReadEntityHeader();

    public override void Process(BitWriter5 imageOptions) => WriteEntityHeader(imageOptions);

    public override void ReadExtraData(EntityCollection document)
    {
        base.ReadExtraData(document);
        // Only code-5 references are resolved here. OnReadHeader adds exactly one for the block,
        // and the insert takes its Name from the matching BlockRecord3 if the document holds one.
        foreach (HandleEntry item in GetReferences())
        {
            if (item.GetCode() != 5)
                continue;
            if (document.FindByHandle(item.GetHandle()) is BlockRecord3 blockRecord)
                GetInsertObject().Name = blockRecord.GetTableObject().BlockName;
        }
        if (!hasAttributes)
            return;
        // Walks the document in order, starting just after this entity's own handle, and keeps a
        // nesting depth in num. At depth 0, each CadEntityHandler2 is read into this insert; a
        // nested insert adds one and a SEQEND takes one away. For example, self, ATTRIB, SEQEND:
        // the ATTRIB is read at depth 0, then the SEQEND drops the depth to -1 and the loop stops.
        // With self, INSERT, ATTRIB, SEQEND, SEQEND, the inner ATTRIB at depth 1 is skipped.
        int num = 0;
        bool flag = false;
        foreach (DwgObjectReader entity in document)
        {
            if (!flag)
            {
                if (entity.GetHandle2() == GetHandle2())
                    flag = true;
            }
            else if (flag)
            {
                if (entity is CadEntityHandler2 && num == 0)
                    entity.ReadInsertObject(GetInsertObject());
                if (entity is CadBlockInsertHandler)
                    ++num;
                else if (entity is SeqendEntityWrapper)
                    --num;
                if (num == -1)
                    break;
            }
        }
    }

    protected override bool OnReadHeader(
      byte dataFlags,
      short nExtParamsType,
      double z,
      double thickness)
    {
        // Flags stores the attribute marker as 1 or 0, and ComputeHeaderFlags turns any non-zero
        // value back into bit 128.
        if (((int)dataFlags & 128) > 0)
            hasAttributes = true;
        GetInsertObject().Flags = Convert.ToInt16(hasAttributes);
        HandleEntry blockEntry = new HandleEntry();
        blockEntry.SetCode(5);
        // The block is stored as a short index into the block table and is turned into a full
        // handle before it is saved as the code-5 reference.
        blockEntry.SetHandle(reader2.ToHandle(ReadShortFromHandle(), SymbolTableKind.BLOCK_TABLE));
        GetReferences().Add(blockEntry);
        ReadPoint2DInto((Cad2DPoint)GetInsertObject().InsertionPoint);
        GetInsertObject().InsertionPoint.Z = z;
        double num1 = 1.0;
        double num2 = 1.0;
        double num3 = 1.0;
        // Each bit of nExtParamsType marks one optional field present, read in this order: 1 X
        // scale, 2 Y scale, 4 rotation in radians (stored as degrees), 8 Z scale, 16 columns, 32
        // rows, 64 column spacing, 128 row spacing. With value 5, only ScaleX and the rotation are
        // read, and ScaleY and ScaleZ stay 1.0.
        if (((int)nExtParamsType & 1) > 0)
            num1 = ReadDouble();
        if (((int)nExtParamsType & 2) > 0)
            num2 = ReadDouble();
        if (((int)nExtParamsType & 4) > 0)
            GetInsertObject().RotationAngle = AngleConverter.RadiansToDegrees(ReadDouble());
        if (((int)nExtParamsType & 8) > 0)
            num3 = ReadDouble();
        GetInsertObject().ScaleX = num1;
        GetInsertObject().ScaleY = num2;
        GetInsertObject().ScaleZ = num3;
        if (((int)nExtParamsType & 16) > 0)
            GetInsertObject().ColumnCount = ReadShortFromHandle();
        if (((int)nExtParamsType & 32) > 0)
            GetInsertObject().RowCount = ReadShortFromHandle();
        if (((int)nExtParamsType & 64) > 0)
            GetInsertObject().ColumnSpacing = ReadDouble();
        if (((int)nExtParamsType & 128) > 0)
            GetInsertObject().RowSpacing = ReadDouble();
        return true;
    }

    protected override void ComputeHeaderFlags(
      ref byte dataFlags,
      ref short nExtParamsType,
      ref double? z,
      ref double? thickness)
    {
        // Sets a bit only when a field differs from the default OnReadHeader assumes, so default
        // values are left out of the stream and read back unchanged.
        this.hasAttributes = GetInsertObject().Flags != (short)0;
        if (this.hasAttributes)
            dataFlags |= (byte)128;
        z = GetInsertObject().InsertionPoint.Z;
        if (GetInsertObject().ScaleX != 1.0)
            nExtParamsType |= (short)1;
        if (GetInsertObject().ScaleY != 1.0)
            nExtParamsType |= (short)2;
        if (GetInsertObject().RotationAngle != 0.0)
            nExtParamsType |= (short)4;
        if (GetInsertObject().ScaleZ != 1.0)
            nExtParamsType |= (short)8;
        if (GetInsertObject().ColumnCount != (short)0)
            nExtParamsType |= (short)16;
        if (GetInsertObject().RowCount != (short)0)
            nExtParamsType |= (short)32;
        if (GetInsertObject().ColumnSpacing != 0.0)
            nExtParamsType |= (short)64;
        if (GetInsertObject().RowSpacing == 0.0)
            return;
        nExtParamsType |= (short)128;
    }

    protected override bool WriteHeader(
      BitWriter5 imageOptions,
      byte dataFlags,
      short nExtParamsType,
      double nXInsPt,
      double nYInsPt)
    {
        // Takes the first code-5 reference. If none exists, the list indexer throws, so an insert
        // must carry its block reference before it is written.
        HandleEntry blockEntry = GetReferences().FindAll(item => item.GetCode() == 5)[0];
        reader.WriteShortFlagged((short)reader2.FromHandle(blockEntry.GetHandle(), SymbolTableKind.BLOCK_TABLE));
        reader.WritePoint2DCoords(GetInsertObject().InsertionPoint);
        if (((int)nExtParamsType & 1) > 0)
            reader.WriteReal(GetInsertObject().ScaleX);
        if (((int)nExtParamsType & 2) > 0)
            reader.WriteReal(GetInsertObject().ScaleY);
        if (((int)nExtParamsType & 4) > 0)
            reader.WriteReal(AngleConverter.DegreesToRadians(GetInsertObject().RotationAngle));
        if (((int)nExtParamsType & 8) > 0)
            reader.WriteReal(GetInsertObject().ScaleZ);
        if (((int)nExtParamsType & 16) > 0)
            reader.WriteShortFlagged(GetInsertObject().ColumnCount);
        if (((int)nExtParamsType & 32) > 0)
            reader.WriteShortFlagged(GetInsertObject().RowCount);
        if (((int)nExtParamsType & 64) > 0)
            reader.WriteReal(GetInsertObject().ColumnSpacing);
        if (((int)nExtParamsType & 128) > 0)
            reader.WriteReal(GetInsertObject().RowSpacing);
        return true;
    }
}
