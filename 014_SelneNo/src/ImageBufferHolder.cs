/*
 * Wraps a byte buffer whose delegates do positional block transfers, exposes that buffer as the
 * only JSON-serialized member, and disposes it on release.
 */
using SelneNo;
using Newtonsoft.Json;

[JsonObject(MemberSerialization.OptIn)]
internal sealed class ImageBufferHolder : DisposableObject
{
    private BufferedList<byte> buffer;

    [JsonProperty]
    public BufferedList<byte> Buffer
    {
        get
        {
            return buffer;
        }

        set
        {
            buffer = value;
        }
    }

    public void WriteBytes(int position, byte[] data, int offset, int count)
    {
        Buffer.GetReader()(position, data, offset, count);
    }

    public void ReadBytes(int position, byte[] data, int offset, int count)
    {
        Buffer.GetWriter()(position, data, offset, count);
    }

    protected override void ReleaseManagedResources()
    {
        // The buffer is disposed and cleared before the base release, so Buffer is null after this
        // runs.
        Buffer.Dispose();
        Buffer = null;
        base.ReleaseManagedResources();
    }
}
