/// <summary>
/// An ExportHandler that treats an item store as superscript when its item 210 is
/// QyrKind.Superscript, while a null store or a missing item gives false. The constructor saves
/// that result for its store, and both labels come from the string table.
/// </summary>
internal sealed class SuperscriptFormatter : ExportHandler
{
    internal SuperscriptFormatter(LineBuffer d, IItemStore e) : base(d)
    {
        this.isActive = SuperscriptFormatter.IsSuperscript(e);
    }

    protected override bool CheckSuperscript(IItemStore d)
    {
        return SuperscriptFormatter.IsSuperscript(d);
    }

    private static bool IsSuperscript(IItemStore d)
    {
        if (d == null)
        {
            return false;
        }
        object obj = d.GetItem(210);
        return obj != null && (QyrKind)obj == QyrKind.Superscript;
    }

    [System.Runtime.CompilerServices.SpecialName]
    protected override string GetPrimaryLabel()
    {
        return StringTable.GetString(1247792236);
    }

    [System.Runtime.CompilerServices.SpecialName]
    protected override string GetSecondaryLabel()
    {
        return StringTable.GetString(1247792216);
    }
}
