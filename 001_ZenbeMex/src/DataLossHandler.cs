/// <summary>
/// Reports a data-loss warning through the document context and yields no item record; it is used
/// as one shared instance.
/// </summary>
internal sealed class DataLossHandler : ContentHandler
{
    private DataLossHandler() { }
    internal static readonly ContentHandler Instance = new DataLossHandler();

    protected override ItemRecord Handle(DocumentContext9 context)
    {
        context.ReportWarning(ZenbeMex.WarningType.DataLoss, true, StringTable2.Lookup(-2076308084));
        return null;
    }
}
