/*
 * Lazily read Txtz text record. OpenReader returns a sub-stream of this record's length, starting
 * at the requested position.
 */
using System.Runtime.CompilerServices;
using Newtonsoft.Json;

[JsonObject(MemberSerialization.OptIn)]
internal sealed class NodeResolver : LazyTextRecord
{
    [SpecialName]
    public override BlockKind2 GetFormKind()
    {
        return BlockKind2.Txtz;
    }

    protected override SerializableBinaryReader OpenReader(long position)
    {
        return GetReader().ViewAt(position).ReadSubStream(GetLength());
    }
}
