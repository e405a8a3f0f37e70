/*
 * Exposes two lazy sequences over stored collections: each zlt entry converted through atga, and
 * those zlu scanners whose zlw result equals a requested node type.
 */
using System;
using System.Collections.Generic;
using Aspose.Rendering;

internal sealed partial class NodeScanner : IDisposable
{
    IEnumerable<GarmenixNode> ResultNodes
    {
        get
        {
            // Runs only when enumerated, so zlt is read at that time, not when the property is
            // fetched.
            foreach (var node in this.zlt)
            {
                yield return node.atga();
            }
        }
    }

    IEnumerable<NodeScanner> FindScanners(NodeType elementType)
    {
        foreach (var scanner in this.zlu)
        {
            // Scanners whose zlw result differs are skipped, so the sequence may be empty.
            if (scanner.zlw() == elementType)
                yield return scanner;
        }
    }
}
