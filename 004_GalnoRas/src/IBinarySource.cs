/// <summary>
/// Any source that can render itself as a byte array through ToBytes.
/// </summary>
internal interface IBinarySource
{
    byte[] ToBytes();
}
