/// <summary>
/// Holds a VersionedHeader and two byte arrays, primary and secondary, on top of CountSource. The
/// constructor creates a header, so GetHeader returns an object until SetHeader replaces it. Both
/// data arrays start null.
/// </summary>
internal sealed class DocumentPayload : CountSource
{
    private VersionedHeader header;
    private byte[] primaryData;
    private byte[] secondaryData;

    public DocumentPayload()
    {
        this.SetHeader(new VersionedHeader());
    }

    public VersionedHeader GetHeader()
    {
        return this.header;
    }

    public void SetHeader(VersionedHeader value)
    {
        this.header = value;
    }

    public byte[] GetPrimaryData()
    {
        return this.primaryData;
    }

    public void SetPrimaryData(byte[] value)
    {
        this.primaryData = value;
    }

    public byte[] GetSecondaryData()
    {
        return this.secondaryData;
    }

    public void SetSecondaryData(byte[] value)
    {
        this.secondaryData = value;
    }
}
