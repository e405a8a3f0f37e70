/*
 * Reads and writes the ordinate-specific fields of a dimension entity after the base fields.
 * Reading takes a point, three 3D points and a flag byte, and folds the byte's low bit into ezrk
 * as 64. The other override rebuilds ezrk from DimensionType before writing.
 */
using System;
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.Dwg.AcDBObjects;

internal class CadDimensionOrdinateObject : DimensionObject
{
    private readonly CadDimensionOrdinate ordinate;

    public CadDimensionOrdinateObject(CadDimensionOrdinate ordinate, AcDbObjectType objectType, DimensionData data)
        : base(ordinate, objectType, data)
    {
        this.ordinate = ordinate;
    }

    protected CadDimensionOrdinate GetOrdinate()
    {
        return ordinate;
    }

    public override bool HasExtendedData()
    {
        base.HasExtendedData();
        FillPoint(ordinate.BlockTranslationVector);
        Read3DPointInto(ordinate.DefinitionPoint);
        Read3DPointInto(ordinate.Definition13);
        Read3DPointInto(ordinate.Definition14);
        byte b = ReadByteValue();
        if ((b & 1) != 0)
        {
            ezrk |= 64;
        }
        ordinate.Flag2 = b;
        // Bits 2 and 4 are always forced on. For example, with ezrk 0 and a byte of 1, ezrk
        // becomes 64 and DimensionType becomes 70.
        ordinate.DimensionType = (short)(ezrk | 6);
        return true;
    }

    protected override void __n95c61bfee17215a6f0db9191()
    {
        // Masking with 0xFFF9 clears the bits of value 2 and 4 that reading forced on, so 70
        // yields 64.
        ezrk = ordinate.DimensionType & 0xFFF9;
    }

    protected override bool HasExtraData(BitWriter5 writer)
    {
        base.HasExtraData(writer);
        reader.WritePoint3D(ordinate.DefinitionPoint);
        reader.WritePoint3D(ordinate.Definition13);
        reader.WritePoint3D(ordinate.Definition14);
        byte b = 0;
        // The byte is rebuilt from ezrk bit 0x40 alone, so it is 0 or 1 and Flag2 is not
        // consulted.
        if ((ezrk & 0x40) != 0)
        {
            b = Convert.ToByte(b | 1);
        }
        reader.WriteByte(b);
        return true;
    }
}
