/*
 * Writes a keyed block that contains other keyed blocks. WriteBody emits a big-endian tag, then
 * the item count, then each item's own Save output. GetAlignment predicts the byte length of that
 * layout. Items is the only Json.NET-visible member, so deserialization refills the private list
 * through its setter.
 */
using System.Collections.Generic;
using SelneNo;
using Newtonsoft.Json;

[JsonObject(MemberSerialization.OptIn)]
[Tag]
internal sealed class CompositeRecord : KeyedStreamBlock
{
    private const int ObjectTag = 0x6F626A20;

    /// <summary>
    /// List of containers
    /// </summary>
    private readonly List<KeyedStreamBlock> _containers = new List<KeyedStreamBlock>();

    [JsonConstructor]
    private protected CompositeRecord() {}

    public CompositeRecord(ClassIdentifier identifier) : base(identifier)
    {
    }

    public override int GetSize()
    {
        return ObjectTag;
    }

    [JsonProperty]
    public KeyedStreamBlock[] Items
    {
        get { return _containers.ToArray(); }
        // Replaces the whole list, and a null value leaves it empty rather than failing.
        set
        {
            _containers.Clear();
            if (value != null)
                _containers.AddRange(value);
        }
    }

    public override int GetAlignment()
    {
        int len = 0;
        len += GetKeyName().GetTotalLength();
        len += 4; // tag
        len += 4; //count items

        foreach (var container in _containers)
        {
            // Each child adds its own length minus its key name. With this key at 10 bytes and two
            // children of 20 bytes with 6-byte keys, the total is 10+4+4+14+14 = 46.
            len += container.GetAlignment() - container.GetKeyName().GetTotalLength();
        }

        return len;
    }

    protected override void WriteBody(StreamContainer writer)
    {
        // Write local header
        writer.Write(ByteOrderConverter.Int32ToBigEndianBytes(ObjectTag));

        // Write internal items
        if (Items != null)
        {
            writer.Write(ByteOrderConverter.Int32ToBigEndianBytes(Items.Length));
            foreach (var serializable in Items)
            {
                serializable.Save(writer);
            }
        }
        else
        {
            writer.Write(new byte[4]);
        }
    }
}
