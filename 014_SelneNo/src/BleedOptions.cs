/*
 * Serializes a PSD resource with id 10000 that holds bleed settings as a fixed 10-byte big-endian
 * block. Its properties are exposed to JSON through opt-in serialization.
 */
using System;
using SelneNo;
using Newtonsoft.Json;

[JsonObject(MemberSerialization.OptIn)]
[TagAttribute]
internal sealed class BleedOptions : PsdResource
{
    [JsonConstructor]
    public BleedOptions()
    {
        this.SetId(10000);
    }

    /// <summary>
    /// The size is 2 (Version) + 1 (crop mark) + 1 (padding) + 4 (BleedWidth) + 2 (BleedScale) = 10
    /// bytes, and it must stay equal to what WriteContent writes.
    /// </summary>
    public override int GetDataSize() => 10; // version, crop mark, padding, bleed width, bleed scale

    public override int GetMinimalVersion() => 5;
    
    [JsonProperty]
    public short Version { get; set; }

    [JsonProperty]
    public byte CenterCropMark { get; set; }

    [JsonProperty]
    public int BleedWidth { get; set; }

    [JsonProperty]
    public short BleedScale { get; set; }

    protected override void WriteContent(StreamContainer container)
    {
        container.Write(ByteOrderConverter.Int16ToBigEndianBytes(this.Version));
        container.WriteByte(this.CenterCropMark);
        // The zero byte places BleedWidth at offset 4 of the block.
        container.WriteByte(0); // padding
        container.Write(ByteOrderConverter.Int32ToBigEndianBytes(this.BleedWidth));
        container.Write(ByteOrderConverter.Int16ToBigEndianBytes(this.BleedScale));
    }
}
