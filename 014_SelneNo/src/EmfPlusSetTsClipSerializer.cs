/*
 * Reads and writes the rectangle list of an EmfPlusSetTsClip record, whose NumRects and Compressed
 * come from the incoming record. Compressed rectangles take 4 bytes each, one unsigned byte per
 * field; others take 8 bytes, four signed 16-bit values. The record passed by reference is
 * replaced with the typed clip.
 */
using SelneNo;
using SelneNo.FileFormats.Emf.EmfPlus.Records;

internal sealed class EmfPlusSetTsClipSerializer : EmfPlusRecordSerializer
{
    public EmfPlusSetTsClipSerializer()
    {
    }

    public override bool ReadRecord(ref EmfPlusRecord record, System.IO.BinaryReader reader, EmfPlusObjectState state)
    {
        EmfPlusSetTsClip clip = new EmfPlusSetTsClip(record);
        // On seekable streams, checks the bytes left before allocating; 10 compressed rectangles
        // need 40 bytes.
        EnsureAvailable(reader, clip.NumRects, clip.Compressed ? 4 : 8);
        Rectangle[] rects = new Rectangle[clip.NumRects];
        if (clip.Compressed)
        {
            for (int i = 0; i < rects.Length; i++)
            {
                rects[i].X = reader.ReadByte();
                rects[i].Y = reader.ReadByte();
                rects[i].Width = reader.ReadByte();
                rects[i].Height = reader.ReadByte();
            }
        }
        else
        {
            for (int i = 0; i < rects.Length; i++)
            {
                rects[i].X = reader.ReadInt16();
                rects[i].Y = reader.ReadInt16();
                rects[i].Width = reader.ReadInt16();
                rects[i].Height = reader.ReadInt16();
            }
        }

        clip.Rects = rects;
        record = clip;
        return true;
    }

    private static void EnsureAvailable(System.IO.BinaryReader reader, long count, int itemSize)
    {
        System.IO.Stream stream = reader.BaseStream;
        // Non-seekable streams skip the check and fail only when a read runs out of data.
        if (stream.CanSeek && count * itemSize > stream.Length - stream.Position)
        {
            throw new System.IO.EndOfStreamException();
        }
    }

    public override void InitializeWrite(EmfPlusRecord record, System.IO.BinaryWriter writer, RecordWriteContext context)
    {
        EmfPlusSetTsClip clip = record as EmfPlusSetTsClip;
        Rectangle[] rects = clip.Rects;
        // Writes only the rectangles, truncating each value to the field width, so 300 in
        // compressed form becomes 44.
        if (clip.Compressed)
        {
            for (int i = 0; i < rects.Length; i++)
            {
                writer.Write((byte)rects[i].X);
                writer.Write((byte)rects[i].Y);
                writer.Write((byte)rects[i].Width);
                writer.Write((byte)rects[i].Height);
            }
        }
        else
        {
            for (int i = 0; i < rects.Length; i++)
            {
                writer.Write((short)rects[i].X);
                writer.Write((short)rects[i].Y);
                writer.Write((short)rects[i].Width);
                writer.Write((short)rects[i].Height);
            }
        }
    }
}
