/// <summary>
/// Style node that reports COMPOUND as its blend mode and exposes the first byte of its payload.
/// </summary>
internal sealed class KindProvider2 : StyleNodeBase
{
    // Virtual methods
    internal override BlendMode GetPropertyValue() => BlendMode.COMPOUND;

    // Other methods
    internal byte GetFirstByte()
    {
        return GetPayload()[0];
    }
}
