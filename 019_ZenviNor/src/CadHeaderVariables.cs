/*
 * Supplies the field-by-field reads of a CAD header as overrides of CadHeaderReader's hooks, and
 * the base reader decides when each hook runs. Every hook takes its values from the shared stream
 * in a fixed order. Add*Property calls read a value and record it under the named header
 * attribute. Bare Read* calls consume a value and discard it. Position alone ties bytes to fields,
 * so every call must stay in place, whether kept or discarded; removing or reordering one moves
 * every later read onto the wrong bits.
 */
using ZenviNor.FileFormats.Cad;
using ZenviNor.FileFormats.Cad.CadConsts;

internal sealed class CadHeaderVariables : CadHeaderReader
{
    protected override void ReadUnits()
    {
        // The value is read and dropped, not recorded, but the call must stay so that later hooks
        // start at the right position.
        ReadShort();
    }

    protected override void ReadViewSettings()
    {
        ReadObjectRef();
    }

    protected override void ReadSnapMode()
    {
        ReadBit();
    }

    protected override void ReadGridSettings()
    {
        AddFlagProperty(CadHeaderAttribute.BLIPMODE);
    }

    protected override void ReadSplineSettings()
    {
        AddFlagProperty(CadHeaderAttribute.ATTREQ);
        AddFlagProperty(CadHeaderAttribute.ATTDIA);
    }

    protected override void ReadModeSettings()
    {
        ReadBit();
    }

    protected override void ReadFillMode()
    {
        ReadBit();
    }

    protected override void ReadProxySettings()
    {
        AddShortProperty(CadHeaderAttribute.DRAGMODE);
    }

    protected override void ReadObjectSnapSettings()
    {
        AddShortProperty(CadHeaderAttribute.OSMODE);
    }

    protected override void ReadPointSettings()
    {
        AddShortProperty(CadHeaderAttribute.COORDS);
    }

    protected override void ReadUserSettings()
    {
        ReadShort();
    }

    /// <summary>
    /// This sequence is the stored field order, with flags, Cad280-tagged words and shorts
    /// interleaved as they appear. A new variable must go in at its stored position, not at the
    /// end.
    /// </summary>
    protected override void ReadDimensionVariables()
    {
        AddFlagProperty(CadHeaderAttribute.DIMTOL);
        AddFlagProperty(CadHeaderAttribute.DIMLIM);
        AddFlagProperty(CadHeaderAttribute.DIMTIH);
        AddFlagProperty(CadHeaderAttribute.DIMTOH);
        AddFlagProperty(CadHeaderAttribute.DIMSE1);
        AddFlagProperty(CadHeaderAttribute.DIMSE2);
        AddFlagProperty(CadHeaderAttribute.DIMALT);
        AddFlagProperty(CadHeaderAttribute.DIMTOFL);
        AddFlagProperty(CadHeaderAttribute.DIMSAH);
        AddFlagProperty(CadHeaderAttribute.DIMTIX);
        AddFlagProperty(CadHeaderAttribute.DIMSOXD);
        AddWordProperty(CadHeaderAttribute.DIMALTD, CadEntityAttribute.Cad280);
        AddWordProperty(CadHeaderAttribute.DIMZIN, CadEntityAttribute.Cad280);
        AddFlagProperty(CadHeaderAttribute.DIMSD1);
        AddFlagProperty(CadHeaderAttribute.DIMSD2);
        AddWordProperty(CadHeaderAttribute.DIMTOLJ, CadEntityAttribute.Cad280);
        AddWordProperty(CadHeaderAttribute.DIMJUST, CadEntityAttribute.Cad280);
        // An unnamed byte between DIMJUST and DIMUPT, consumed only so that DIMUPT lines up.
        ReadByteValue();
        AddFlagProperty(CadHeaderAttribute.DIMUPT);
        AddWordProperty(CadHeaderAttribute.DIMTZIN, CadEntityAttribute.Cad280);
        AddWordProperty(CadHeaderAttribute.DIMALTZ, CadEntityAttribute.Cad280);
        AddWordProperty(CadHeaderAttribute.DIMALTTZ, CadEntityAttribute.Cad280);
        AddWordProperty(CadHeaderAttribute.DIMTAD, CadEntityAttribute.Cad280);
        AddShortProperty(CadHeaderAttribute.DIMUNIT);
        AddShortProperty(CadHeaderAttribute.DIMAUNIT);
        AddShortProperty(CadHeaderAttribute.DIMDEC);
        AddShortProperty(CadHeaderAttribute.DIMTDEC);
        AddShortProperty(CadHeaderAttribute.DIMALTU);
        AddShortProperty(CadHeaderAttribute.DIMALTTD);
        // A trailing object reference ends the block and is read without being kept.
        ReadObjectRef();
    }

    protected override void ReadDimensionGapSettings()
    {
        AddStringProperty(CadHeaderAttribute.DIMPOST, CadEntityAttribute.Cad001);
        AddStringProperty(CadHeaderAttribute.DIMAPOST, CadEntityAttribute.Cad001);
        AddStringProperty(CadHeaderAttribute.DIMBLK, CadEntityAttribute.Cad001);
        AddStringProperty(CadHeaderAttribute.DIMBLK1, CadEntityAttribute.Cad001);
        AddStringProperty(CadHeaderAttribute.DIMBLK2, CadEntityAttribute.Cad001);
    }

    protected override void ReadViewRecords()
    {
        ReadObjectRef();
    }

    /// <summary>
    /// Reads nothing, so the stream stays where the previous hook stopped.
    /// </summary>
    protected override void SkipRecords()
    {
    }
}
