using System.IO;

internal sealed class FrameRecordWriter : RecordWriterBase
{
    /// <summary>
    /// The size of boxes with child records, in bytes.
    /// </summary>
    private readonly int boxSize;


    internal FrameRecordWriter(int size)
    {
        boxSize = size;
    }


    /// <summary>
    /// The record is expected to also implement ITextureBrush; anything else makes the cast throw.
    /// </summary>
    internal override void WriteFrame(Record3 record, BinaryWriter writer)
    {
        ITextureBrush box = (ITextureBrush) (object) record;

        // Write the box size and type.
        // The box size includes an 8-byte header

        writer.Write(box.Size());
        writer.Write((int) box.BoxType());

        // Write all sub records.
        int remaining = boxSize - 8;
        new SizedRecordWriter(box.Size(), remaining).WriteTo(box.Children(), writer);
    }
}
