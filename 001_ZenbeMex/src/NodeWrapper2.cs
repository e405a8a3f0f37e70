/// <summary>
/// MergeResult subtype whose three constructors forward to the base, plus a shared Instance built
/// from Value2.TextSymbol002.
/// </summary>
internal sealed class NodeWrapper2 : MergeResult
{
    internal NodeWrapper2(Value2 value)
        : base(value) { }

    internal NodeWrapper2(DecorationSet decorations)
        : base(decorations) { }

    internal NodeWrapper2(MergeResult other)
        : base(other) { }

    internal static readonly NodeWrapper2 Instance = new NodeWrapper2(Value2.TextSymbol002);
}
