using System.Linq;
using System.IO;

using SelneNo;
using SelneNo.FileFormats.Emf.EmfPlus.Records;

/// <summary>
/// Reads and writes the EMF+ SetTSClip record.
/// </summary>
internal sealed class EmfPlusSetTsClipHandler : EmfPlusRecordCodec
{
    /// <summary>
    /// Loads the record. Fills an EmfPlusRecord based on the given BinaryReader
    /// </summary>
    /// <param name="record">EmfPlusRecord to fill.</param>
    /// <param name="reader">BinaryReader to read from.</param>
    /// <param name="context">The read context.</param>
    /// <returns><value>true</value> if the record is read successfully.</returns>
    public override bool ReadRecord(ref EmfPlusRecord record, System.IO.BinaryReader reader, ReadContext context)
    {
        EmfPlusSetTsClip setTsClip = new EmfPlusSetTsClip(record);
        Rectangle[] clipRects = new Rectangle[setTsClip.NumRects];

        if (setTsClip.Compressed)
        {
            for (int i = 0; i < clipRects.Length; i++)
            {
                clipRects[i].X = reader.ReadByte();
                clipRects[i].Y = reader.ReadByte();
                clipRects[i].Width = reader.ReadByte();
                clipRects[i].Height = reader.ReadByte();
            }
        }
        else
        {
            for (int i = 0; i < clipRects.Length; i++)
            {
                clipRects[i].X = reader.ReadInt16();
                clipRects[i].Y = reader.ReadInt16();
                clipRects[i].Width = reader.ReadInt16();
                clipRects[i].Height = reader.ReadInt16();
            }
        }
        setTsClip.Rects = clipRects;
        record = setTsClip;
        return true;
    }

    /// <summary>
    /// Saves the record to stream in binary format.
    /// </summary>
    /// <param name="record">EmfPlusRecord to write.</param>
    /// <param name="writer">BinaryWriter to save to.</param>
    /// <param name="config">The write configuration.</param>
    public override void WriteRecord(EmfPlusRecord record, System.IO.BinaryWriter writer, ConfigHolder config)
    {
        var clipRects = ((EmfPlusSetTsClip)record).Rects;
        var setTsClip = ((EmfPlusSetTsClip)record);

        if (setTsClip.Compressed)
        {
            for (int i = 0; i < clipRects.Length; i++)
            {
                writer.Write((byte)clipRects[i].X);
                writer.Write((byte)clipRects[i].Y);
                writer.Write((byte)clipRects[i].Width);
                writer.Write((byte)clipRects[i].Height);
            }
        }
        else
        {
            for (int i = 0; i < clipRects.Length; i++)
            {
                writer.Write((short)clipRects[i].X);
                writer.Write((short)clipRects[i].Y);
                writer.Write((short)clipRects[i].Width);
                writer.Write((short)clipRects[i].Height);
            }
        }
    }
}
