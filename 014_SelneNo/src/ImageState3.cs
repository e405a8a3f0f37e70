/// <summary>
/// Holds four values for an image: a header, a palette, an index and a data array. Each has a plain
/// getter and setter that do no checks. The byte array is kept by reference, so changes the caller
/// makes to it later show through.
/// </summary>
internal sealed class ImageState3
{
    private fhb header;

    private evp palette;

    private int index;

    private byte[] data;

    public fhb GetHeader()
    {
        return this.header;
    }

    public void SetHeader(fhb value)
    {
        this.header = value;
    }

    public evp GetPalette()
    {
        return this.palette;
    }

    public void SetPalette(evp value)
    {
        this.palette = value;
    }

    public int GetIndex()
    {
        return this.index;
    }

    public void SetIndex(int value)
    {
        this.index = value;
    }

    public byte[] GetData()
    {
        return this.data;
    }

    public void SetData(byte[] value)
    {
        this.data = value;
    }
}
