/*
 * Tree node for comparisons that adds child handling to IComparisonNode and non-generic
 * enumeration. It has a child count, a settable index, links to a parent and to an old container,
 * and a mutable child list. Children are appended with a flag or inserted before a reference node.
 * Nodes can be cloned with or without a new name.
 */
using System.Collections;
using System.Collections.Generic;

internal interface IComparisonContainer : IComparisonNode, IEnumerable
{
    int Count { get; }

    int IndexOfNode { get; set; }

    string StatusForUpdate { get; set; }

    IComparisonContainer OldContainer { get; set; }

    IComparisonContainer[] GetChildNodes();

    void AppendChild(IComparisonContainer node, bool flag);

    void InsertBefore(IComparisonContainer node, IComparisonContainer reference);

    List<IComparisonContainer> ChildsList { get; set; }

    IComparisonContainer Parent { get; set; }

    IComparisonContainer Clone();

    IComparisonContainer Clone(string name);
}
