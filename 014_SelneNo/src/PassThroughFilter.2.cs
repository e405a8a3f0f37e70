/*
 * A filter with one shared instance that returns only the given node, ignoring the other nodes and
 * flags.
 */
using System.Collections.Generic;

[ByteValue(1)]
[DataTag(0)]
internal sealed class PassThroughFilter : FilterBase {
    private PassThroughFilter() { }
    public static readonly PassThroughFilter Instance = new PassThroughFilter();

    public override IEnumerable<Node> Apply(Node node, IEnumerable<Node> nodes, [DataTag(2)] FlagHolder2 flags) {
        return new Node[] { node };
    }
}
