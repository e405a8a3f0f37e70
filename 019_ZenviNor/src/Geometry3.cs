/// <summary>
/// Static holder for three plain value types: a segment with a ushort coordinate, a key and an
/// index; an extent with long bounds and a double scale; and an integer box with depth.
/// </summary>
internal static class Geometry3
{
    public struct Segment
    {
        public ushort X;
        public ulong Key;
        public int Index;
    }

    public struct Extent
    {
        public long MinX;
        public long MinY;
        public long MaxX;
        public double Scale;
    }

    public struct Box
    {
        public int Left;
        public int Top;
        public int Right;
        public int Bottom;
        public int Depth;
    }
}
