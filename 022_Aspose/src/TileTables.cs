/// <summary>
/// Groups two plain structs: a tile header with index, part index, part count and components, and
/// per-component Left, Top, Right and Bottom bounds.
/// </summary>
internal sealed class TileTables
{
    public TileTables()
    {
    }

    public struct TileHeader
    {
        public uint TileIndex;
        public uint PartIndex;
        public uint PartCount;
        public TileComponentInfo[] TileComponents;
    }

    public struct TileComponentInfo
    {
        public uint Left;
        public uint Top;
        public uint Right;
        public uint Bottom;
    }
}
