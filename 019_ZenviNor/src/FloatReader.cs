/// <summary>
/// Reads one unsigned 32-bit integer and converts its numeric value, not its bit pattern, to float,
/// storing it in a ScaledValue that replaces the caller's record.
/// </summary>
internal sealed class FloatReader : FrameReader
{
    internal override bool
    TryReadFrame
    (ref FileCacheKey options, System.IO.Stream data)
    {
        ScaledValue scaled = new ScaledValue(options);
        System.IO.BinaryReader reader = new System.IO.BinaryReader(data);
        scaled.SetAmount((float)reader.ReadUInt32());
        options = scaled;
        return true;
    }
}
