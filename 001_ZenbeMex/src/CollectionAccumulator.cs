/// <summary>
/// Collects values into a ChartInfoBuilder through setter-style Add and Prepend methods.
/// AddAndResolve then takes a CertificateChain from the value source, sets it as the chart area,
/// builds, and resolves a cursor for the built document against the same source. The document, the
/// chain and the cursor are all wrapped in the result. Reset replaces the builder and drops earlier
/// values. AddAndResolve does not replace the builder, so later calls keep working on the same
/// builder.
/// </summary>
internal sealed class CollectionAccumulator
{
    private ChartInfoBuilder builder;

    public CollectionAccumulator() {
        builder = new ChartInfoBuilder();
    }

    public void Reset() {
        builder = new ChartInfoBuilder();
    }

    public void AddValue(BigNumber urn) {
        // Rejects any value whose axjm() is zero or negative.
        if ((urn.axjm() <= 0))
            throw new System.ArgumentException(StringTable2.Lookup(-2077838656), StringTable2.Lookup(-2077838063));

        builder.SetChartKind(new HeaderBlock(urn));
    }

    public void AddItem(CertificateChain2 urn) {
        builder.SetAxes(urn);
    }

    public void AddEntry(PairExpression urn) {
        builder.SetDataSource(urn);
    }

    public void AddDate(System.DateTime urn) {
        builder.SetSeriesSource(new Expression2(urn));
    }

    public void PrependDate(System.DateTime urn) {
        builder.SetCategorySource(new Expression2(urn));
    }

    public void PrependItem(CertificateChain2 urn) {
        builder.SetLegend(urn);
    }

    public void AddParsed(CipherBase4 uri) {
        // Any failure while converting the input is rethrown as ArgumentException, with the full
        // exception text appended to the message.
        try {
            builder.SetFormatting(GuidBuilder.debu(uri));
        } catch (System.Exception e) {
            throw new System.ArgumentException(StringTable2.Lookup(-2077838066) + e.ToString());
        }
    }

    public ContentItem2 AddAndResolve(IValueSource stream) {
        // The cast throws if the source's value is not a CertificateChain, and in that case
        // nothing has been set on the builder.
        var smartTag = (CertificateChain)stream.GetValue();
        builder.SetChartArea(smartTag);

        var document = builder.Build();
        var cursor = EntryResolver.eyvh(stream, (NodeBase2)document);
        return new ContentItem2(new IPositionHolder(document, smartTag, cursor));
    }

    public System.Collections.Generic.IEnumerable<string> GetNames() {
        return EntryResolver.eyvh();
    }
}
