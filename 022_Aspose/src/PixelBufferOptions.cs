/// <summary>
/// A mutable holder for a byte buffer, an enabled flag and a bits-per-channel value that starts at
/// 4. The setters accept any value.
/// </summary>
internal sealed class PixelBufferOptions
{
    private byte[] data;
    private bool isEnabled;
    private int bitsPerChannel = 4;

    public byte[] GetData()
    {
        return this.data;
    }

    public void SetData(byte[] value)
    {
        this.data = value;
    }

    public int GetBitsPerChannel()
    {
        return this.bitsPerChannel;
    }

    public void SetBitsPerChannel(int value)
    {
        this.bitsPerChannel = value;
    }

    public bool GetIsEnabled()
    {
        return this.isEnabled;
    }

    public void SetIsEnabled(bool value)
    {
        this.isEnabled = value;
    }
}
