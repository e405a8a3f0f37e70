/// <summary>
/// Extends the base processing step by scanning one named item collection of the document and
/// recording whether any item has a given name. The result is read through b().
/// </summary>
internal sealed class Dca : Bca
{
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    private bool hasMatchingItem;

    internal Dca(string name) : base(name)
    {
    }

    /// <summary>
    /// The flag starts false and is only ever set to true. The scan stops at the first match.
    /// </summary>
    internal override void s48xxcv7xygns7bjt63vs4ru8axg4xwv1RIf(JO context)
    {
        base.s48xxcv7xygns7bjt63vs4ru8axg4xwv1RIf(context);
        xPa document = xPa.f(this.d());
        APa items = document.i().q(iEb.i(-612903313));
        foreach (pPa item in items.O())
        {
            if (item.d() == iEb.i(-612903352))
            {
                this.SetHasMatchingItem(true);
                return;
            }
        }
    }

    internal bool b()
    {
        return this.hasMatchingItem;
    }

    private void SetHasMatchingItem(bool value)
    {
        this.hasMatchingItem = value;
    }
}
