/// <summary>
/// Holds image properties (size, resolution, description, writer, software and a transparency flag)
/// that callers read freely but change only through the Set methods, each of which overwrites one
/// property without any checks; properties never set keep the default of zero, null or false.
/// </summary>
internal sealed class BatchEntry
{
    public long Width { get; private set; }

    public long Height { get; private set; }

    public decimal Dpi { get; private set; }


    public string ImageDescription { get; private set; }

    public string Writer { get; private set; }

    public string Software { get; private set; }

    public bool HasTransparency { get; private set; }

    public void SetWith(long data)
    {
        this.Width = data;
    }

    public void SetHeihgt(long data)
    {
        this.Height = data;
    }

    public void SetDpi(decimal data)
    {
        this.Dpi = data;
    }

    public void SetImageDescription(string data)
    {
        this.ImageDescription = data;
    }

    public void SetWrite(string data)
    {
        this.Writer = data;
    }

    public void SetSoftware(string data)
    {
        this.Software = data;
    }

    public void SetHasTransparency(bool data)
    {
        this.HasTransparency = data;
    }
}
