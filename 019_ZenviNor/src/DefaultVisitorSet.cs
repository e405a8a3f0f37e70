using System.Collections.Generic;

/// <summary>
/// Default set of extractors.
/// </summary>
internal sealed class DefaultVisitorSet : NodeBase
{
    /// <summary>
    /// Returns the checkers in a fixed order, and each call creates new instances.
    /// </summary>
    internal override IEnumerable<ExtractorBase> GetChildren()
    {
        return new ExtractorBase[]
        {
            new MagicHeaderChecker(),
            new CadHeaderChecker(),
            new ObjectMatcher()
        };
    }

    /// <summary>
    /// Gets the node to use for the specified data chunk.
    /// </summary>
    /// <param name="chunk">The data chunk.</param>
    /// <returns>Returns the node.</returns>
    internal override NodeBase WithFilter(DataChunk3 chunk)
    {
        // Parsed results are handed to a new CssValueMapper, and every other chunk stays with this
        // node.
        if (chunk is ParsedResult)
        {
            return new CssValueMapper();
        }

        return this;
    }
}
