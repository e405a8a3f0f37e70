/*
 * Reads the body of a create-color-space EMF record into a new EmfCreateColorSpaceW that replaces
 * the caller's record. Write emits no bytes and only sets the context's color mode to ColorSpace.
 */
using SelneNo.FileFormats.Emf.Emf.Records;
using System.IO;

internal sealed class EmfColorSpaceHandler : EmfRecordHandler2
{
    public EmfColorSpaceHandler()
    {
    }

    public override bool TryRead(ref EmfRecord record, BinaryReader reader, EmfPlusObjectState container1)
    {
        EmfCreateColorSpaceW colorSpace = new EmfCreateColorSpaceW(record);
        colorSpace.IhCS = reader.ReadInt32();
        colorSpace.Lcs = WmfColorSpaceReader.ReadLogColorSpace(reader);
        colorSpace.DwFlags = reader.ReadInt32();
        // CbData gives the number of trailing color-space bytes, and data is read only when it is
        // positive.
        colorSpace.CbData = reader.ReadInt32();
        // remaining data in the record that contains color space data
        if (colorSpace.CbData > 0)
        {
            int count = colorSpace.CbData;
            Stream stream = reader.BaseStream;
            // On a seekable stream the count is clamped to the bytes left. For example, CbData 100
            // with 40 bytes remaining reads 40.
            if (stream.CanSeek)
            {
                long remaining = stream.Length - stream.Position;
                if (remaining < count)
                    count = remaining > 0 ? (int)remaining : 0;
            }
            colorSpace.Data = reader.ReadBytes(count);
        }
        record = colorSpace;
        return true;
    }

    public override void Write(EmfRecord record, BinaryWriter writer, RecordWriteContext container)
    {
        container.ColorMode = BitmapStorageKind.ColorSpace;
    }
}
