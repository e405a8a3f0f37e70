/// <summary>
/// Serializes a ShortSlotBlock by writing its eight slots in order, 1 to 8, through a BinaryWriter
/// on the given stream, and always reports success.
/// </summary>
internal sealed class RecordWriter31 : EntityWriter4
{
    internal override bool WriteContent(ShapeRecord5 crs, System.IO.Stream outStream)
    {
        // Throws InvalidCastException if the record is not a ShortSlotBlock.
        ShortSlotBlock block = (ShortSlotBlock)crs;
        System.IO.BinaryWriter binaryWriter = new System.IO.BinaryWriter((System.IO.Stream)outStream);
        binaryWriter.Write(block.GetSlot1());
        binaryWriter.Write(block.GetSlot2());
        binaryWriter.Write(block.GetSlot3());
        binaryWriter.Write(block.GetSlot4());
        binaryWriter.Write(block.GetSlot5());
        binaryWriter.Write(block.GetSlot6());
        binaryWriter.Write(block.GetSlot7());
        binaryWriter.Write(block.GetSlot8());
        return true;
    }
}
