/*
 * Serializable filter settings made of a FilterMode plus two int-keyed float tables. The
 * constructor replaces mode's initializer, and the tables are fixed instances whose contents
 * callers fill.
 */
using System.Collections.Generic;
[Configuration((FormatKind)1)]
internal sealed class FilterTable {
    [Serialized]
    internal FilterMode mode = (FilterMode)20;
    private readonly Dictionary<int, float> weights = new Dictionary<int, float>();
    private readonly Dictionary<int, float> offsets = new Dictionary<int, float>();
    public FilterTable(FilterMode filterMode) {
        mode = filterMode;
    }
    [Serialized]
    internal Dictionary<int, float> Weights => weights;
    [Serialized]
    internal Dictionary<int, float> Offsets => offsets;
}
