/// <summary>
/// For the link at index, does nothing when bqdb() is null. Otherwise it calls afel(false) on one
/// matching string and passes the string to afeu().adwh.
/// </summary>
internal sealed class FieldCodeHandler : FieldHandlerBase3
{
    public FieldCodeHandler()
      : base()
    {
    }

    protected override void adpv(FieldContext context, int index)
    {
        LinkRecord link = context.exuk().axxc().bclw(index);
        if (link.bqdb() == null)
            return;
        if (link.bqdb() == StringTable2.Lookup(-2076344083))
            context.afel(false);
        context.afeu().adwh(link.bqdb());
    }
}
