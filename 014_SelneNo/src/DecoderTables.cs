/// <summary>
/// Nests two uint structs: a block header with width, height, stride and an entry array, and a
/// four-component entry.
/// </summary>
internal sealed class DecoderTables
{
    public struct BlockHeader
    {
        public uint Width;
        public uint Height;
        public uint Stride;
        public DecoderTables.BlockEntry[] Entries;
    }

    public struct BlockEntry
    {
        public uint X;
        public uint Y;
        public uint Z;
        public uint W;
    }
}
