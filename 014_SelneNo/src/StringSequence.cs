/*
 * Filter over a fixed list of strings. EnumerateItems returns a SequenceEnumerator in state -2
 * holding this owner, the items and the argument, without reading any items yet.
 */
using System.Collections.Generic;

internal sealed partial class StringSequence : FilterBase
{
    internal List<string> values;
    public StringSequence(List<string> value) => values = value;
    public override IEnumerable<Node> EnumerateItems(Node node, IEnumerable<Node> items, FlagHolder2 argument)
    {
        SequenceEnumerator enumerator = new SequenceEnumerator(-2);
        enumerator.owner = this;
        enumerator.inputSequence = items;
        enumerator.initialArgument = argument;
        return enumerator;
    }
}
