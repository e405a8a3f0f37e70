/*
 * A binary header record whose payload is two big-endian Int32s: the constant also returned by
 * GetPayloadSize, then the header flags.
 */
using System.Runtime.CompilerServices;
using SelneNo;

[ConfigurationAttribute(FormatKind.Binary)]
[LabelAttribute]
internal sealed class HeaderRecord2 : WmfObjectBase
{
    [SerializedAttribute]
    private int headerFlags;

    [DefaultConstructorAttribute]
    private protected HeaderRecord2()
    {
    }

    /// <summary>
    /// Header flags default to 0.
    /// </summary>
    public HeaderRecord2(PrefixedValue a)
      : this(a, 0)
    {
    }

    internal HeaderRecord2(PrefixedValue a, int b)
      : base(a)
    {
        this.SetHeaderFlags(b);
    }

    [SpecialName]
    public override int GetPayloadSize() => 1819242087;

    public int GetHeaderFlags() => this.headerFlags;

    public void SetHeaderFlags(int a) => this.headerFlags = a;

    /// <summary>
    /// Always four bytes more than GetSize().
    /// </summary>
    [SpecialName]
    public override int GetMinPayloadSize() => this.GetSize() + 4;

    protected override void ReadPayload(StreamContainer a)
    {
        // Both values are written big-endian whatever the platform byte order.
        a.Write(BigEndianConverter.GetBytesBigEndianInt32(1819242087));
        a.Write(BigEndianConverter.GetBytesBigEndianInt32(this.headerFlags));
    }
}
