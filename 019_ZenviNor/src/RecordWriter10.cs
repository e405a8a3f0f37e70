/*
 * Writes a TextHeader as a raster code from its handle data, then a sequence of code fields whose
 * layout depends on IsValid.
 */
using System.IO;

internal sealed class RecordWriter10 : EntityWriter4
{
    internal override bool WriteContent(ShapeRecord5 a, Stream b)
    {
        var val = (TextHeader)a;
        var val2 = new System.IO.BinaryWriter(b);
        val2.Write(RasterOpCodes.GetCode(val.GetHandleData()));
        val2.Write(val.GetFirstCode());
        val2.Write(val.GetSecondCode());
        // Invalid headers include GetFirstCode2 after the second code. Valid ones skip it and
        // instead append the owner through BlockEntry at the end.
        if (!val.IsValid())
        {
            val2.Write(val.GetFirstCode2());
        }
        val2.Write(val.GetSecondCode2());
        val2.Write(val.GetThirdCode2());
        val2.Write(val.GetThirdCode());
        val2.Write(val.GetFourthCode());
        if (val.IsValid())
        {
            new BlockEntry().WriteItem(val2, val.GetOwner());
        }
        return true;
    }
}
