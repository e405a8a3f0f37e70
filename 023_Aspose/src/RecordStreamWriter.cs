using System.IO;

/// <summary>
/// Writes a DrawInfo state as its raster-operation code from RasterOperationMap followed by four
/// fields in fixed order, and always returns true.
/// </summary>
internal sealed class RecordStreamWriter : BinarySerializer
{
    public RecordStreamWriter()
    {
    }

    internal override bool WriteRecord(ParentState state, Stream stream)
    {
        DrawInfo info = (DrawInfo)state;
        BinaryWriter writer = new BinaryWriter(stream);
        writer.Write(RasterOperationMap.GetCode(info.d()));
        writer.Write(info.jas());
        writer.Write(info.v());
        writer.Write(info.c());
        writer.Write(info.t());
        return true;
    }
}
