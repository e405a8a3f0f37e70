/*
 * Holds one boolean, serialised to JSON as an opt-in member and tied to a parent identifier.
 * WriteBody emits it as a fixed 32-bit constant in big-endian order, the same value GetSize
 * returns, followed by a single byte.
 */
using System.Runtime.CompilerServices;
using SelneNo;
using Newtonsoft.Json;

[JsonObject(MemberSerialization.OptIn)]
[Tag]
internal sealed class BoolRecord : KeyedStreamBlock
{
    [JsonProperty]
    private bool value;

    internal BoolRecord(ClassIdentifier parent, bool value)
        : base(parent)
    {
        // Routes the initial value through SetFlag, so construction and later updates set the
        // field the same way.
        this.SetFlag(value);
    }

    [SpecialName]
    public override int GetSize() => 1651470188;

    public bool GetFlag()
    {
        return this.value;
    }

    public void SetFlag(bool value)
    {
        this.value = value;
    }

    [SpecialName]
    public override int GetAlignment()
    {
        return this.GetLength() + 1;
    }

    protected override void WriteBody(StreamContainer streamContainer)
    {
        streamContainer.Write(ByteOrderConverter.Int32ToBigEndianBytes(1651470188));
        // The flag always takes exactly one byte: 1 for true and 0 for false.
        byte num = this.GetFlag() ? (byte) 1 : (byte) 0;
        streamContainer.WriteByte(num);
    }
}
