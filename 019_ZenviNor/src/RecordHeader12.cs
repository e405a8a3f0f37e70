// / <summary>
// /   Class to read and store entries in the Header section of the dwg file. It only reads the first few
// /   fields of the header.
// / </summary>
internal sealed class RecordHeader12 
{
    private ushort maintenanceVersion;
    private ushort codePage;
    private ushort unknownShort;
    private int headerPropertyCount;
    /// <summary>
    /// All four values are fixed at construction; the setters are private, so the header cannot
    /// change afterwards.
    /// </summary>
    public RecordHeader12(ushort maintenanceVers, ushort codePage, ushort unknownShort, int numHeaderProps) 
    {
        SetFirstField(maintenanceVers);
        SetSecondField(codePage);
        SetThirdField(unknownShort);
        SetCount(numHeaderProps);
    }

    // / <summary>
    // /   Gets the maintenance vers.  Meaning currently unknown.
    // / </summary>
    public ushort GetFirstField() 
    {
        return maintenanceVersion;
    }

    // / <summary>
    // /   Sets the maintenance vers.
    // / </summary>
    // / <param name="value">The value.</param>
    private void SetFirstField(ushort value) 
    {
        maintenanceVersion = value;
    }

    // / <summary>
    // /   Gets the code page.
    // / </summary>
    public ushort GetSecondField() 
    {
        return codePage;
    }

    // / <summary>
    // /   Sets the code page.
    // / </summary>
    // / <param name="value">The value.</param>
    private void SetSecondField(ushort value) 
    {
        codePage = value;
    }

    // / <summary>
    // /   Gets the unknown short.  Meaning currently unknown.
    // / </summary>
    public ushort GetThirdField() 
    {
        return unknownShort;
    }

    // / <summary>
    // /   Sets the unknown short.
    // / </summary>
    // / <param name="value">The value.</param>
    private void SetThirdField(ushort value) 
    {
        unknownShort = value;
    }

    // / <summary>
    // /   Gets the number of header properties.  This means the number of bytes to read before the "maximu
    // /   m" values.
    // / </summary>
    public int GetCount() 
    {
        return headerPropertyCount;
    }

    // / <summary>
    // /   Sets the number of header properties.
    // / </summary>
    // / <param name="value">The value.</param>
    private void SetCount(int value) 
    {
        headerPropertyCount = value;
    }
}
