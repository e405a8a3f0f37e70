/*
 * Reads and writes the UCS-specific fields of a table object in one fixed order: elevation,
 * orthographic view type, then orthographic type.
 */
using ZenviNor.FileFormats.Cad.CadTables;

internal class UcsTableHandler : UcsTableCodec
{
    protected override void ReadSpecificData()
    {
        CadUcsTableObject ucs = GetUcsObject();
        ucs.Elevation = ReadDoubleField();
        GetUcsObject().OrthographicViewType = ReadShort();
        GetUcsObject().OrthographicType = new short?(ReadShort());
    }

    protected override void WriteSpecificData()
    {
        reader.WriteDouble(GetUcsObject().Elevation);
        reader.WriteSmallInt(GetUcsObject().OrthographicViewType);
        CadObjectWriter writer = reader;
        short? orthographicType = GetUcsObject().OrthographicType;
        // OrthographicType must be set before writing, because Value throws
        // InvalidOperationException on a null short?.
        writer.WriteSmallInt(orthographicType.Value);
    }
}
