/// <summary>
/// Style node of kind LAYLineweight; ReadFirstByte returns the payload's first byte and throws on
/// an empty payload.
/// </summary>
internal sealed class FirstByteReader : StyleNodeBase
{
    internal override BlendMode GetPropertyValue() => BlendMode.LAYLineweight;

    internal byte ReadFirstByte() => this.GetPayload()[0];
}
