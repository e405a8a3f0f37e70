using System.Collections.Generic;

/// <summary>
/// Holds a flat list of vectors together with a list of vector groups; both lists live as long as
/// the store.
/// </summary>
internal sealed class ItemGroupStore
{
    private readonly List<Vector3D2> items;

    private readonly List<List<Vector3D2>> groups;

    internal ItemGroupStore()
    {
        items = new List<Vector3D2>();
        groups = new List<List<Vector3D2>>();
    }

    /// <summary>
    /// Returns the live list, not a copy, so changes by callers show up in the store.
    /// </summary>
    internal List<Vector3D2> Items()
    {
        return items;
    }

    internal List<List<Vector3D2>> Groups()
    {
        return groups;
    }

    internal void AddGroup(List<Vector3D2> group)
    {
        Groups().Add(group);
    }

    /// <summary>
    /// Clears and refills in place, so existing references to Items see the new contents; the
    /// argument is copied, not kept.
    /// </summary>
    internal void ReplaceItems(List<Vector3D2> newItems)
    {
        Items().Clear();
        Items().AddRange(newItems);
    }
}
