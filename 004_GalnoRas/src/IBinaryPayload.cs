/// <summary>
/// INodeInfo extension whose payload is read as bytes and set from either bytes or an object.
/// </summary>
internal interface IBinaryPayload : INodeInfo
{
    byte[] Payload();

    void SetPayload(byte[] p0);

    void SetPayloadObject(object p0);
}
