/// <summary>
/// Wraps a DataNode, returning an id captured at construction while reading the entry limit and
/// enabled flag from the source on each access.
/// </summary>
internal sealed class NodeView : NodeViewBase {
    internal NodeView(DataNode e) {
        source = e;
        // GetId returns this stored value rather than calling cohf again.
        cachedId = e.cohf();
    }
    internal DataNode GetSource() {
        return source;
    }
    internal override int MaxEntries {
        get {
            return GetSource().dsan;
        }
    }
    [System.Runtime.CompilerServices.SpecialName]
    internal override int GetId() {
        return cachedId;
    }
    internal override bool IsEnabled {
        get {
            return GetSource().dsas;
        }
    }
}
