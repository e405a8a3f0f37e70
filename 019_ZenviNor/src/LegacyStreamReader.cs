/// <summary>
/// Reads one little-endian unsigned 32-bit value with BinaryReader and wraps the incoming key in a
/// TargetHolder5 carrying it, replacing the caller's key. A stream that is too short throws
/// EndOfStreamException.
/// </summary>
internal sealed class LegacyStreamReader : FrameReader
{
    internal override bool TryReadFrame(ref FileCacheKey key, System.IO.Stream stream)
    {
        System.IO.BinaryReader reader = new System.IO.BinaryReader(stream);

        TargetHolder5 holder = new TargetHolder5(key);

        holder.SetTarget((RegionCombineMode)reader.ReadUInt32());

        key = holder;

        return true;
    }
}
