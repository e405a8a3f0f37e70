/*
 * Group node holding an initially empty child list and reporting ElementKind8.Group as its kind.
 */
using System.Collections.Generic;

sealed class GroupList : Node3
{
    internal List<Node> items;

    public GroupList()
        : base()
    {
        this.items = new List<Node>();
    }

    internal override ElementKind8 ItemKind { get { return ElementKind8.Group; } }
}
