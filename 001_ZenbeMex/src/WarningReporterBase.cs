/*
 * Forwards warnings to the document's callback, tagged with the subclass's warning source; when no
 * callback is set, warnings are dropped.
 */
using ZenbeMex;

internal abstract class WarningReporterBase
{
    private readonly Document document;

    protected abstract WarningSource GetWarningSource();

    protected WarningReporterBase(Document document)
    {
        this.document = document;
    }

    internal void Warn(WarningType type, string message)
    {
        if (document.WarningCallback != null)
        {
            document.WarningCallback.Warning(new WarningInfo(type, GetWarningSource(), message));
        }
    }
}
