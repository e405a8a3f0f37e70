/*
 * Holds per-conversion state for one DimensionData host: a code page, segment offsets, two
 * integer-pair tables and an array of object headers. The host is fixed at construction. Callers
 * fill the handler slots through the array returned by GetHandlers.
 */
using System;
using ZenviNor;

internal sealed class ConversionOptions
{
    private CodePages codePage;
    private DimensionData host;
    private SegmentOffsets settings;
    private ObjectHeader2[] handlers;
    private IntegerPair primaryTable;
    private IntegerPair secondaryTable;

    public ConversionOptions(DimensionData host)
    {
        SetHost(host);
        // There is one slot per SymbolTableKind name; with nine names the array has nine entries,
        // all null until assigned. Adding an enum member grows the array.
        SetHandlers(new ObjectHeader2[Enum.GetNames(typeof(SymbolTableKind)).Length]);
    }

    public CodePages GetCodePage()
    {
        return codePage;
    }

    public void SetCodePage(CodePages value)
    {
        codePage = value;
    }

    public DimensionData GetHost()
    {
        return host;
    }

    private void SetHost(DimensionData value)
    {
        host = value;
    }

    public SegmentOffsets GetSettings()
    {
        return settings;
    }

    public void SetSettings(SegmentOffsets value)
    {
        settings = value;
    }

    public ObjectHeader2[] GetHandlers()
    {
        return handlers;
    }

    private void SetHandlers(ObjectHeader2[] value)
    {
        handlers = value;
    }

    public IntegerPair GetPrimaryTable()
    {
        return primaryTable;
    }

    public void SetPrimaryTable(IntegerPair value)
    {
        primaryTable = value;
    }

    public IntegerPair GetSecondaryTable()
    {
        return secondaryTable;
    }

    public void SetSecondaryTable(IntegerPair value)
    {
        secondaryTable = value;
    }
}
