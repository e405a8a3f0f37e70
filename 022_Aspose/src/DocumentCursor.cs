using System;
using System.Collections;
using System.Collections.Generic;
using Aspose.Rendering;

internal sealed partial class DocumentCursor : IDisposable
{
    /// <summary>
    /// Selects the child nodes.
    /// </summary>
    /// <returns>An enumerator that enumerates all child nodes</returns>
    private IEnumerable<GarmenixNode> SelectChildNodes()
    {
        // Deferred: the source is read only when the result is enumerated, and read again on each
        // enumeration, so later changes to it show up.
        foreach(var item in pxm)
        {
            yield return item.abmh();
        }
    }

    /// <summary>
    /// Selects the child cursors whose node is of the given type.
    /// </summary>
    /// <returns>An enumerator that enumerates the matching child cursors</returns>
    private IEnumerable<DocumentCursor> SelectChildrenOfType(garmenixNodeType nodeType)
    {
        foreach (var item in pxn)
        {
            // Matches keep source order; with no match the sequence is empty, never null.
            if (item.pxp() == nodeType)
            {
                yield return item;
            }
        }
    }
}
