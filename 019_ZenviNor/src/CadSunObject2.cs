/*
 * Wraps a CadSun in the shared entity handler and keeps a typed reference to it, maps text reads
 * and writes to labels, and reports extended data as present.
 */
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.Dwg.AcDBObjects;

internal class CadSunObject2 : CadEntityHandler2
{
    protected readonly CadSun Sun;
    public CadSunObject2(CadSun sun, AcDbObjectType objectType, DimensionData data)
        : base(sun, objectType, data)
    {
        Sun = sun;
    }
    public override bool HasExtendedData()
    {
        return true;
    }
    public override void ReadCommonData(CadDocument2 document)
    {
    }
    internal override string ReadText()
    {
        return ReadLabel();
    }
    internal override void WriteText(string text)
    {
        WriteLabel(text);
    }
    protected override void ReadTail()
    {
        // The reader is placed at the owner handle before the base class reads the tail.
        SeekToOwnerHandle();
        base.ReadTail();
    }
    protected override void WriteFields(BitWriter5 writer)
    {
        // The handle base is reset before the base class writes the fields.
        ResetHandleBase();
        base.WriteFields(writer);
    }
}
