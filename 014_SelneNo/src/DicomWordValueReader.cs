using System.IO;
using Newtonsoft.Json;

/// <summary>
/// Lazily reads an unsigned 16-bit value from its stream position.
/// </summary>
[JsonObject(MemberSerialization.OptIn)]
internal sealed class DicomWordValueReader : LazyValue2<int>
{
    protected override int CreateValue()
    {
        Stream stream = cnhe().BaseStream;
        // Position is set on every read, because the reader's stream may have moved since.
        stream.Position = cngz();
        // The unsigned 16-bit value widens to 0..65535.
        return cnhe().ReadUInt16();
    }

    public override string ToString()
    {
        return GetValue().ToString();
    }
}
