using System.Collections.Generic;

/// <summary>
/// Represents a wrapper over a list of endpoint pairs.
/// </summary>
internal sealed class ItemListWrapper
{
    /// <summary>
    /// The items.
    /// </summary>
    private List<EndpointPair> items = new List<EndpointPair>();

    /// <summary>
    /// Keeps the caller's list rather than a copy, so later changes to that list show up in
    /// ToArray.
    /// </summary>
    internal ItemListWrapper(List<EndpointPair> items)
    {
        this.items = items;
    }

    /// <summary>
    /// Returns the items as an array.
    /// </summary>
    /// <returns>All items</returns>
    public EndpointPair[] ToArray()
    {
        return this.items.ToArray();
    }
}
