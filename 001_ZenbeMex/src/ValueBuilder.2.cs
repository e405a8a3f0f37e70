/// <summary>
/// Collects values into a PipelineBuilder and a keyed option store. BuildEntry takes the chain from
/// the source and adds the options as an epilogue when any exist. It then builds the pipeline and
/// wraps it, the chain and a resolved context in a DocumentSecurity. Reset starts a fresh builder
/// and clears the options, so one instance can be reused.
/// </summary>
internal sealed class ValueBuilder {
    private PipelineBuilder builder;
    private readonly OrderedEntryStore entries = new OrderedEntryStore();
    public ValueBuilder() {
        builder = new PipelineBuilder();
    }
    public void Reset() {
        builder = new PipelineBuilder();
        entries.Clear();
    }
    public void AddCuseValue(CuseSource source) {
        builder.SetPrologue(source.Context);
    }
    public void AddObjectValue(SpecifierSet specifiers) {
        builder.SetOutput(ContextWrapper3.Wrap(specifiers.Content));
    }
    public void AddWrappedValue(BigNumber number) {
        builder.SetFormat(new HeaderBlock(number));
    }

    public void AddDateValue(System.DateTime date) {
        builder.SetStartMarker((Marker)DateConverter.ToMarker(date));
    }

    public void AppendDate(System.DateTime date) {
        builder.SetEndMarker(DateConverter.ToMarker(date));
    }
    public void AddTokenValue(FormulaExpression expression) {
        builder.AddStep(ElementItem.FromObject(expression.ToComposite()));
    }
    public void AddBoolArrayValue(bool[] flags) {
        builder.SetSource(BoolArrayConverter.Convert(flags));
    }
    public void AddStringOption(string name, bool critical, NodeBase2 value) {
        entries.AddOrUpdate(new ResourceKey2(name), critical, value);
    }
    public void AddBytesOption(string name, bool critical, byte[] value) {
        entries.AddOrUpdate(new ResourceKey2(name), critical, value);
    }

    public DocumentSecurity BuildEntry(IValueSource source) {
        // The source's value must be a CertificateChain, otherwise the cast throws
        // InvalidCastException.
        CertificateChain chain = (CertificateChain)source.GetValue();
        builder.SetOptions(chain);
        // With no options stored, no epilogue is set on the builder.
        if (!entries.IsEmpty()) {
            builder.SetEpilogue(entries.GetSnapshot());
        }
        Pipeline pipeline = builder.Build();
        ContextRef2 context = EntryResolver.Resolve(source, pipeline);
        return new DocumentSecurity(new EntryData2(pipeline, chain, context));
    }

    public System.Collections.Generic.IEnumerable<string> GetNames() {
        // Delegates to a static resolver and does not depend on this instance's state.
        return EntryResolver.GetNames();
    }
}
