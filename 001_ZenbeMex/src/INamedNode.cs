/*
 * Named tree node with a child list and an empty check. Its Name overloads map one
 * IDimensionSource, or a list of them, under a Context4.
 */
using System.Collections.Generic;

internal interface INamedNode
{
    string Name();

    void Name(string name);

    List<INamedNode> Children();

    IDimensionSource Name(IDimensionSource source, Context4 context);

    IDimensionSource Name(List<IDimensionSource> sources, Context4 context);

    bool IsEmpty();
}
