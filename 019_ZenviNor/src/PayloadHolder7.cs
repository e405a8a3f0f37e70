/// <summary>
/// Payload that holds a MeshData layer and a byte blob, each read and replaced through a getter and
/// setter with no checks.
/// </summary>
internal sealed class PayloadHolder7 : PayloadBase
{
    private MeshData layer;
    private byte[] blob;

    public MeshData GetLayer()
    {
        return layer;
    }

    public void SetLayer(MeshData value)
    {
        layer = value;
    }

    public byte[] GetBlob()
    {
        return blob;
    }

    public void SetBlob(byte[] value)
    {
        blob = value;
    }
}
