/*
 * Declares a titled tree node whose children are themselves INodeTree values, and which resolves
 * one DataReference or a list of them under ComputeOptions.
 */
using System.Collections.Generic;

internal interface INodeTree
{
    string GetTitle();
    void SetTitle(string title);
    List<INodeTree> GetChildren();
    DataReference Resolve(DataReference reference, ComputeOptions options);
    DataReference ResolveAll(List<DataReference> references, ComputeOptions options);
    bool HasChildren();
}
