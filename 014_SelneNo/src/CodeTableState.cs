/// <summary>
/// Holds mutable state: four integer counts, three unsigned offsets and an array of ImageInfo3 code
/// tables. Each is exposed through a plain getter and setter that neither validates nor links
/// values, so callers own any ordering between them.
/// </summary>
internal sealed class CodeTableState
{
    private int primaryCount;
    private int secondaryCount;
    private int tertiaryCount;
    private int quaternaryCount;
    private uint primaryOffset;
    private uint secondaryOffset;
    private uint tertiaryOffset;
    private ImageInfo3[] codeTables = new ImageInfo3[3];

    /// <summary>
    /// Fills all three slots with fresh instances, so a newly built state has no null code-table
    /// entries.
    /// </summary>
    public CodeTableState()
    {
        for (int i = 0; i < 3; i++)
        {
            this.codeTables[i] = new ImageInfo3();
        }
    }

    public int GetPrimaryCount()
    {
        return this.primaryCount;
    }

    public void SetPrimaryCount(int value)
    {
        this.primaryCount = value;
    }

    public int GetSecondaryCount()
    {
        return this.secondaryCount;
    }

    public void SetSecondaryCount(int value)
    {
        this.secondaryCount = value;
    }

    public int GetTertiaryCount()
    {
        return this.tertiaryCount;
    }

    public void SetTertiaryCount(int value)
    {
        this.tertiaryCount = value;
    }

    public int GetQuaternaryCount()
    {
        return this.quaternaryCount;
    }

    public void SetQuaternaryCount(int value)
    {
        this.quaternaryCount = value;
    }

    public uint GetPrimaryOffset()
    {
        return this.primaryOffset;
    }

    public void SetPrimaryOffset(uint value)
    {
        this.primaryOffset = value;
    }

    public uint GetSecondaryOffset()
    {
        return this.secondaryOffset;
    }

    public void SetSecondaryOffset(uint value)
    {
        this.secondaryOffset = value;
    }

    public uint GetTertiaryOffset()
    {
        return this.tertiaryOffset;
    }

    public void SetTertiaryOffset(uint value)
    {
        this.tertiaryOffset = value;
    }

    public ImageInfo3[] GetCodeTables()
    {
        return this.codeTables;
    }

    /// <summary>
    /// The array is kept by reference without a length check, so it may hold other than three
    /// tables, and later changes made by the caller show through GetCodeTables.
    /// </summary>
    public void SetCodeTables(ImageInfo3[] newValue)
    {
        this.codeTables = newValue;
    }
}
