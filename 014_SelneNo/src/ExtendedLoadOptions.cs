/// <summary>
/// Extends the base load options with five on/off switches, each read and written through a getter
/// and setter pair.
/// </summary>
[Label]
internal sealed class ExtendedLoadOptions : SelneNo.LoadOptions
{
    private bool skipHeader;

    private bool validateChecksum;

    private bool readPalette;

    private bool readLayers;

    private bool readThumbnails;

    /// <summary>
    /// By default only checksum validation is on. Header skipping and palette, layer and thumbnail
    /// reading start off.
    /// </summary>
    public ExtendedLoadOptions()
    {
        SetSkipHeader(false);
        SetValidateChecksum(true);
        SetReadPalette(false);
        SetReadLayers(false);
        SetReadThumbnails(false);
    }

    public bool IsSkipHeader()
    {
        return skipHeader;
    }

    public void SetSkipHeader(bool value)
    {
        skipHeader = value;
    }

    public bool IsValidateChecksum()
    {
        return validateChecksum;
    }

    public void SetValidateChecksum(bool value)
    {
        validateChecksum = value;
    }

    public bool IsReadPalette()
    {
        return readPalette;
    }

    public void SetReadPalette(bool value)
    {
        readPalette = value;
    }

    public bool IsReadLayers()
    {
        return readLayers;
    }

    public void SetReadLayers(bool value)
    {
        readLayers = value;
    }

    public bool IsReadThumbnails()
    {
        return readThumbnails;
    }

    public void SetReadThumbnails(bool value)
    {
        readThumbnails = value;
    }
}
