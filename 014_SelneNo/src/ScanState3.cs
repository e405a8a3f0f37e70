/// <summary>
/// Mutable state with three flags, two byte buffers, and row and column counts, each behind a plain
/// getter and setter. The constructor gives both buffers four zero bytes so they are not null at
/// the start. The setters store the given array itself rather than a copy, so the caller and this
/// object share it, and null is accepted. The flags start false and the counts start at zero.
/// </summary>
internal sealed class ScanState3
{
    bool hasHeader;
    bool hasFooter;
    bool isInterlaced;
    byte[] primaryBuffer;
    byte[] secondaryBuffer;
    int rowCount;
    int columnCount;

    public ScanState3()
    {
        SetPrimaryBuffer(new byte[4]);
        SetSecondaryBuffer(new byte[4]);
    }

    public bool GetHasHeader()
    {
        return this.hasHeader;
    }

    public void SetHasHeader(bool hasHeader)
    {
        this.hasHeader = hasHeader;
    }

    public bool GetHasFooter()
    {
        return this.hasFooter;
    }

    public void SetHasFooter(bool hasFooter)
    {
        this.hasFooter = hasFooter;
    }

    public bool GetIsInterlaced()
    {
        return this.isInterlaced;
    }

    public void SetIsInterlaced(bool isInterlaced)
    {
        this.isInterlaced = isInterlaced;
    }

    public byte[] GetPrimaryBuffer()
    {
        return this.primaryBuffer;
    }

    public void SetPrimaryBuffer(byte[] primaryBuffer)
    {
        this.primaryBuffer = primaryBuffer;
    }

    public byte[] GetSecondaryBuffer()
    {
        return this.secondaryBuffer;
    }

    public void SetSecondaryBuffer(byte[] secondaryBuffer)
    {
        this.secondaryBuffer = secondaryBuffer;
    }

    public int GetRowCount()
    {
        return this.rowCount;
    }

    public void SetRowCount(int rowCount)
    {
        this.rowCount = rowCount;
    }

    public int GetColumnCount()
    {
        return this.columnCount;
    }

    public void SetColumnCount(int columnCount)
    {
        this.columnCount = columnCount;
    }
}
