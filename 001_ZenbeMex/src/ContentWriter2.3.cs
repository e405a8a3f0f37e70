/// <summary>
/// Writes one NamedAttribute, built from a StringTable2 name and ValueKind3.cjfc, to the sink, and
/// then passes the node on to cbqd with false.
/// </summary>
internal sealed class ContentWriter2 : RuleBase
{
    public ContentWriter2()
    {
    }

    protected override void WriteContent(IStyledNode2 mediaType, RuleSink impl)
    {
        impl.afsm(new NamedAttribute(StringTable2.Lookup(-2076440638), ValueKind3.cjfc));

        cbqd(mediaType, impl, false);
    }
}
