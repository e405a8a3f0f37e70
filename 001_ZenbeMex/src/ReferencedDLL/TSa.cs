/*
 * Subclass of SSa that reports its warnings under WarningSource.Html.
 */
using ZenbeMex;

namespace ReferencedDLL;

internal sealed class TSa : SSa
{
    internal TSa(Document document) : base(document)
    {
    }

    protected override WarningSource SSa1RIc()
    {
        return WarningSource.Html;
    }
}
