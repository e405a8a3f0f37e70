/// <summary>
/// Sealed ByteHolderBase subclass that adds a single private byte field, m_value.
/// </summary>
internal sealed class FlagPayload : ByteHolderBase
{
    private byte m_value;
}
