/// <summary>
/// Groups two plain data layouts: an entry of four unsigned edge values, and a block that pairs an
/// id, flags and size with an entry array.
/// </summary>
internal sealed class PaletteData
{
    public PaletteData()
    {
    }

    public struct PaletteEntry
    {
        public uint Left;

        public uint Top;

        public uint Right;

        public uint Bottom;
    }

    public struct PaletteBlock
    {
        public uint Id;

        public uint Flags;

        public uint Size;

        public PaletteData.PaletteEntry[] Entries;
    }
}
