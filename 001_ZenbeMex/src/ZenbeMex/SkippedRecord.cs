namespace ZenbeMex
{
    internal sealed class SkippedRecord
    {
        internal SkippedRecord(System.IO.BinaryReader reader)
        {
            // The first 16-bit field is read only to advance past it; its value is discarded.
            reader.ReadUInt16();
            uint size = reader.ReadUInt16();
            reader.BaseStream.Position += size;
        }
    }
}
