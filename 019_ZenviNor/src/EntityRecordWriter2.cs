using System.IO;

/// <summary>
/// Writes only the wrapped target's bounds; the wrapper itself adds no bytes.
/// </summary>
internal sealed class EntityRecordWriter2 : BinaryWritableBase
{
    internal override void WriteTo(KindedBase item, BinaryWriter binaryWriter)
    {
        ValueWrapper7 wrapper = (ValueWrapper7)item;
        new BoundsWriter2().WriteTo(wrapper.Target(), binaryWriter);
    }
}
