/// <summary>
/// Pairs an unsigned position with a signed delta, read from and written to big-endian streams in
/// that same field order.
/// </summary>
internal struct GlyphInfo
{
    internal ushort Position;
    internal short Delta;

    internal GlyphInfo(ushort position, short delta)
    {
        Position = position;
        Delta = delta;
    }

    internal GlyphInfo(BigEndianReader reader)
    {
        Position = reader.iff();
        Delta = reader.ife();
    }

    internal void WriteTo(BigEndianWriter writer)
    {
        writer.v(Position);
        writer.v(Delta);
    }
}
