/// <summary>
/// Packet with a short kind, a string payload that can be replaced, an IStreamReader header, and a
/// Clone that returns a new IPacket.
/// </summary>
internal interface IPacket
{
    short GetKind();
    string GetPayload();
    void SetPayload(string payload);
    IStreamReader GetHeader();
    IPacket Clone();
}
