/// <summary>
/// Node that holds an ArgumentList, built from encodable items or parsed from an object or a source
/// stream, and returned as is by Resolve.
/// </summary>
internal sealed class StyleReference6 : NodeBase2 {
    private readonly ArgumentList arguments;
    private StyleReference6(ArgumentList arguments) {
        this.arguments = arguments;
    }
    public StyleReference6(EncodableHolder item) {
        arguments = new ValueCollection2((NodeBase2)item);
    }
    public StyleReference6(params EncodableHolder[] items) {
        NodeBase2[] nodes = items;
        arguments = new ValueCollection2(nodes);
    }
    /// <summary>
    /// Null gives null, and an existing StyleReference6 is returned unchanged, so only other values
    /// are parsed into a new instance.
    /// </summary>
    public static StyleReference6 FromObject(object value) {
        if (value == null) {
            return null;
        }
        StyleReference6 reference = value as StyleReference6;
        if (reference != null) {
            return reference;
        }
        return new StyleReference6(ArgumentList.Parse(value));
    }
    public static StyleReference6 FromHandle(SourceStream source, bool isExplicit) {
        return new StyleReference6(ArgumentList.Parse(source, isExplicit));
    }
    /// <summary>
    /// Same as FromHandle, but parses with ArgumentList.ParseRoot.
    /// </summary>
    public static StyleReference6 FromRootHandle(SourceStream source, bool isExplicit) {
        return new StyleReference6(ArgumentList.ParseRoot(source, isExplicit));
    }
    public override AsnObject Resolve() {
        return arguments;
    }
}
