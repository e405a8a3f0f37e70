/// <summary>
/// Binary-serialized holder for two state objects, image metrics and a lookup table, each with its
/// own get and set accessor.
/// </summary>
[Configuration(FormatKind.Binary)]
internal sealed class StateHolder6 {
    [Serialized]
    private ImageMetrics2 metrics;

    [Serialized]
    private LookupTableHolder lookupTable;

    /// <summary>
    /// The first lookup sample is set to -2 when the default instance is built.
    /// </summary>
    [DefaultConstructor]
    public StateHolder6() {
        lookupTable = new LookupTableHolder();
        lookupTable.GetSamples()[0] = -2f;
        metrics = new ImageMetrics2();
    }

    public ImageMetrics2 GetPrimaryState() {
        return metrics;
    }

    public void SetPrimaryState(ImageMetrics2 a) {
        metrics = a;
    }

    public LookupTableHolder GetSecondaryState() {
        return lookupTable;
    }

    public void SetSecondaryState(LookupTableHolder a) {
        lookupTable = a;
    }
}
