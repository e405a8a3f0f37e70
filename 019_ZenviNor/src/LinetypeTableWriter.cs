/*
 * Writes a linetype table record in this order: common fields, the description padded to 48, the
 * alignment and element-count bytes, the pattern length, and then one real per dash element.
 */
using ZenviNor;
using ZenviNor.FileFormats.Cad.CadConsts;
using ZenviNor.FileFormats.Cad.CadObjects;

internal sealed class LinetypeTableWriter : LineTypeTableWriter2 {
    public override void Close() {
WriteCommonFields();
        WritePaddedString(GetLineTypeTable().Description, 48);
        WriteByte((byte)GetLineTypeTable().AlignmentCode);
        WriteByte((byte)GetLineTypeTable().NumberOfLinetypeElements);
        WriteReal(GetLineTypeTable().PatternLength);
        // DashDotLength is read up to the element count, so the array must hold at least that many
        // entries.
        for (int i0 = 0; i0 < GetLineTypeTable().NumberOfLinetypeElements; ++i0)
        {
            WriteReal(GetLineTypeTable().DashDotLength[i0]);
        }

    }
}
