/// <summary>
/// Warning reporter for a document that gives WarningSource.Xaml as its warning source.
/// </summary>
internal sealed class XamlLoadWarnings : WarningReporter
{
    public XamlLoadWarnings(ZenbeMex.Document document) : base(document)
    {
    }

    protected override ZenbeMex.WarningSource GetWarningSource()
    {
        return ZenbeMex.WarningSource.Xaml;
    }
}
