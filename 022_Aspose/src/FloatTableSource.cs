internal sealed partial class FloatTableSource : TableSourceBase {
    private float[] inputValues;
    private float[] outputValues;
    private SpectralReaderBase reader;
    private bool[] flags;
    public FloatTableSource(NamedResourceGroup group, PathSource source) : base(group, source) {
        // Kind is assigned before Initialize is called, so it is already FloatTable during that
        // call; both arguments have gone to the base constructor first.
        kind = SourceKind.FloatTable;
        Initialize();
    }
}
