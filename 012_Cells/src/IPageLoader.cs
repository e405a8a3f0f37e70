/// <summary>
/// Contract that produces an IPacketCodec from an IPdfStream and two ints.
/// </summary>
internal interface IPageLoader
{
    IPacketCodec Load(IPdfStream ch, int a, int b);
}
