/// <summary>
/// Reads one unsigned 32-bit value into a HandleValue that wraps the incoming object, and returns
/// it through cadObject.
/// </summary>
internal sealed class HeaderValueReader : FrameReader
{
    internal override bool TryReadFrame(ref FileCacheKey cadObject, System.IO.Stream stream)
    {
        var cadxrecord = new HandleValue(cadObject);
        var io = new System.IO.BinaryReader(stream);
        cadxrecord.SetValue(io.ReadUInt32());
        cadObject = cadxrecord;
        return true;
    }
}
