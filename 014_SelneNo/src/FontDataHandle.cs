/*
 * Serves font bytes held in memory as a data source, with a compressed flag that only the
 * constructor can set. A null array means the source does not exist and its length is 0. Each
 * OpenStream call wraps the same array in a new MemoryStream.
 */
using System.IO;

internal sealed class FontDataHandle : FontDataSource
{
    private bool compressed;
    private readonly byte[] data;

    public FontDataHandle(byte[] data)
    {
        this.data = data;
    }

    public FontDataHandle(byte[] data, bool compressed)
    {
        this.data = data;
        SetCompressed(compressed);
    }

    public byte[] GetData()
    {
        return data;
    }

    public override Stream OpenStream()
    {
        return new MemoryStream(GetData());
    }

    public override int GetLength()
    {
        return Exists() ? GetData().Length : 0;
    }

    public override bool Exists()
    {
        return GetData() != null;
    }

    internal bool IsCompressed()
    {
        return compressed;
    }

    private void SetCompressed(bool value)
    {
        compressed = value;
    }
}
