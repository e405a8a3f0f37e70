using System.Collections.Generic;

/// <summary>
/// Provides a filtered sequence of enumeration items under a label.
/// </summary>
internal sealed partial class NamedSequenceProvider : TokenNavigator
{
    internal string Label;

    public NamedSequenceProvider(string label)
    {
        Label = label;
    }

    /// <summary>
    /// Enumerates the specified items.
    /// </summary>
    /// <param name="item">The current item.</param>
    /// <param name="items">The items.</param>
    /// <param name="flags">The flags.</param>
    /// <returns>
    /// The filtered sequence.
    /// </returns>
    public override IEnumerable<EnumerationItem> EnumerateSequence(EnumerationItem item, IEnumerable<EnumerationItem> items, FlagHolder flags)
    {
        // Each call returns a new iterator over the given items, so the sequence is not read until
        // it is enumerated.
        return new FilterIterator(-2)
        {
            owner = this,
            items = items,
            flags = flags
        };
    }
}
