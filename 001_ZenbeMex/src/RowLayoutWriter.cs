/// <summary>
/// Specializes LayoutBase6 around a LayoutState7. The private constructor stores that state and
/// also reads from it the four values passed to the base constructor. Each factory builds the state
/// from a GradientSource or a TextureBrush2 through LayoutState7.drsv or LayoutState7.drsw.
/// WriteAttributes writes the base attributes first, then drsz() as a one-item int array and drsy()
/// as an int entry, under keys from StringTable2.Lookup. CommitState passes ckxu() to the state's
/// drsv, and GetElementKind returns 0.
/// </summary>
internal sealed class RowLayoutWriter : LayoutBase6
{
    private readonly LayoutState7 tableLayout;

    private RowLayoutWriter(ElementContext context, LayoutState7 tblLayout)
        : base(context, tblLayout.drta(), tblLayout.drtb(), tblLayout.drsw(), tblLayout.drsx())
    {
        this.tableLayout = tblLayout;
    }

    internal static RowLayoutWriter CreateAligned(ElementContext context, GradientSource source)
    {
        return new RowLayoutWriter(context, LayoutState7.drsv(source));
    }

    internal static RowLayoutWriter CreateStaggered(ElementContext context, GradientSource source)
    {
        return new RowLayoutWriter(context, LayoutState7.drsw(source));
    }

    internal static RowLayoutWriter CreateAlignedFromColumns(ElementContext context, TextureBrush2 columns)
    {
        return new RowLayoutWriter(context, LayoutState7.drsv(columns));
    }

    internal static RowLayoutWriter CreateStaggeredFromColumns(ElementContext context, TextureBrush2 columns)
    {
        return new RowLayoutWriter(context, LayoutState7.drsw(columns));
    }

    internal override void WriteAttributes(IBinaryWriter writer)
    {
        base.WriteAttributes(writer);
        writer.cnqf(StringTable2.Lookup(-2076951308), new int[] { this.tableLayout.drsz() });
        writer.WriteIntEntry(StringTable2.Lookup(-2076951328), this.tableLayout.drsy());
    }

    protected override void CommitState()
    {
        this.tableLayout.drsv(ckxu());
    }

    protected override int GetElementKind()
    {
        return 0;
    }
}
