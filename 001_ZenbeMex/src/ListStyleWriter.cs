/// <summary>
/// For the entry at index, does nothing when ehns() is null. Otherwise it passes that value to
/// cuvs, first calling clrp(false) when it equals one table string.
/// </summary>
internal sealed class ListStyleWriter : NodeWalker
{
    public ListStyleWriter()
    {
    }

    protected override void ProcessNode(BindingContext context, int index)
    {
        ttj entry = context.brtd().ahda().aakz(index);
        if (entry.ehns() != null)
        {
            if (entry.ehns() == StringTable.cgza(1247585721))
            {
                context.clrp(false);
            }

            context.clry().cuvs(entry.ehns());
        }
    }
}
