/// <summary>
/// Table entry that defines named dimension style
/// </summary>
internal sealed class DimensionStyleEntry : DimensionStyleTableWriter
{
    /// <summary>
    /// Initializes a new instance
    /// </summary>
    /// <param name="cadTableEntryObject">Writer</param>
    /// <param name="container">Parent container</param>
    /// <param name="cadStreamReaderBase">Dimension data</param>
    public DimensionStyleEntry(
        BitWriter5 cadTableEntryObject,
        ZenviNor.FileFormats.Cad.CadTables.CadDimensionStyleTable container,
        DimensionData cadStreamReaderBase)
        : base(cadTableEntryObject, container,cadStreamReaderBase)
    {
        // The flag is set in the constructor so that it is already on before any value of this
        // entry is written.
        hasFlag = true;
    }

    /// <summary>
    /// Closes the entry
    /// </summary>
    public override void Close()
    {
        // The data list is set up before the base close runs, so values written while closing have
        // a list to go into.
        InitializeDataList();
        base.Close();
        // The context state is synced only after the base close has finished, so the synced state
        // includes everything written during close.
        SyncContextState();
    }

    /// <summary>
    /// Collects the referenced handles
    /// </summary>
    /// <param name="collection">Collection to fill</param>
    public override void CollectReferences(ItemCollection12 collection)
    {
        base.CollectReferences(collection);
        // Three reactor handles of group code 5 are added after the base references, taken in
        // order from the three handles on the dimension style table.
        GetReactors().Add(CreateHexHandleRecord(5, DimStyleTable().gkep));
        GetReactors().Add(CreateHexHandleRecord(5, DimStyleTable().gkeq));
        GetReactors().Add(CreateHexHandleRecord(5, DimStyleTable().gker));
    }

    /// <summary>
    /// Writes a string value
    /// </summary>
    /// <param name="value">The value</param>
    public override void WriteString(string value)
    {
        // Strings go to the entry's value list instead of straight to the stream.
        AddStringValue(value);
    }

    /// <summary>
    /// Writes a short value
    /// </summary>
    /// <param name="value">The value</param>
    protected override void WriteShort2(short value)
    {
    }

    /// <summary>
    /// Writes the closing values of the style
    /// </summary>
    protected override void ReadFooter()
    {
        // The trailing style values are written in a fixed order: text direction, then the two
        // doubles, then the two strings.
        WriteFlag(DimStyleTable().DimTxtDirection);
        WriteDouble(DimStyleTable().DimAltMzf);
        WriteDouble(DimStyleTable().DimMzf);
        // A null suffix is written as an empty string, so the string writer never gets null.
        WriteString(DimStyleTable().DimAltMzs ?? string.Empty);
        WriteString(DimStyleTable().DimMzs ?? string.Empty);
    }

    /// <summary>
    /// Initializes the entry
    /// </summary>
    protected override void OnInitialize()
    {
        // The entry updates itself before base initialization, so the base sees the refreshed
        // values.
        OnUpdate();
        base.OnInitialize();
    }
}
