/*
 * Reads an info record whose start lies eight bytes before the current position. It reads fixed
 * header fields and a nested entity, then reads as many more bytes as were consumed since that
 * start and decodes them as a UTF-16 description.
 */
using System.IO;
using System.Text;

internal sealed class RecordReader15 : EntityReader
{
    internal override ShallowCloneable ReadEntity(BinaryReader reader)
    {
        long start = reader.BaseStream.Position - 8L;
        DicomFileInfo fileInfo = new DicomFileInfo();
        fileInfo.SetSignature(reader.ReadUInt32());
        fileInfo.SetHeaderSize(reader.ReadUInt32());
        fileInfo.SetColorSpace((CharSet2)(int)reader.ReadUInt32());
        fileInfo.SetCompressionMethod((FontPitch)(int)reader.ReadUInt32());
        fileInfo.SetPixelFormat((ThreeSlotKey)(object)new ObjectReader3().ReadEntity(reader));
        fileInfo.SetWidth(reader.ReadInt32());
        fileInfo.SetHeight(reader.ReadInt32());
        fileInfo.SetResolution(reader.ReadInt32());
        // This is the byte count from start to here, 36 plus the nested entity's length, so it is
        // always positive.
        int count = (int)(reader.BaseStream.Position - start);
        if (count > 0)
        {
            byte[] bytes = reader.ReadBytes(count);
            fileInfo.SetDescription(Encoding.Unicode.GetString(bytes));
        }
        return (ShallowCloneable)fileInfo;
    }
}
