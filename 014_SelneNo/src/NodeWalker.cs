/*
 * Lazily walks a page's nodes depth-first through nested canvases, using an explicit stack. Only
 * nodes held inside canvases are yielded. Top-level canvases start the walk but are not yielded
 * themselves, and top-level items that are not canvases are skipped. Popping reverses push order,
 * so the last top-level canvas is read first.
 */
using System.Collections.Generic;

using Aspose.Rendering;

internal static class NodeWalker
{
    [MethodTag]
    public static IEnumerable<GarmenixNode> EnumerateCanvasNodes(GarmenixPage a)
    {
        Stack<GarmenixCanvas> canvases = new Stack<GarmenixCanvas>();
        for (int i = 0; i < a.qov(); i++)
        {
            GarmenixCanvas canvas = a[i] as GarmenixCanvas;
            if (canvas != null)
            {
                canvases.Push(canvas);
            }
        }
        while (canvases.Count > 0)
        {
            GarmenixCanvas current = canvases.Pop();
            for (int j = 0; j < current.qov(); j++)
            {
                GarmenixNode node = current[j];
                GarmenixCanvas child = node as GarmenixCanvas;
                if (child != null)
                {
                    canvases.Push(child);
                }
                yield return node;
            }
        }
    }
}
