// ReSharper disable once IdentifierTypo
namespace Aspose.OmrApi.Barcode;

/// <summary>
/// Passes the ParentState straight to the base constructor and adds one BoundsRecord slot, which
/// stays null until SetCycle stores a value.
/// </summary>
internal sealed class SessionWrapper : ParentState
{
    private BoundsRecord cycle;

    internal SessionWrapper(ParentState d) : base(d)
    {
    }

    internal BoundsRecord GetCycle()
    {
        return cycle;
    }

    internal void SetCycle(BoundsRecord d)
    {
        cycle = d;
    }
}
