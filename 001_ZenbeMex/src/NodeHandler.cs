/*
 * Base for handlers applied to a block and token sink; CleanList drops figures whose copj() is
 * zero, calls abla(), then clears the margins.
 */
using System.Collections.Generic;

internal abstract class NodeHandler
{
    internal abstract void Apply(BlockBase block, TokenSink sink);

    protected void CleanList(BlockBase block)
    {
        RemoveEmptyFigures(block.cqft());
        block.abla();
        block.cqft().SetMargins(null);
    }

    private void RemoveEmptyFigures(BlockSource source)
    {
        List<PathFigure> figures = source.GetMargins().GetCanvas().dbye().aeha();
        // Walks backwards so that RemoveAt does not shift items not yet checked.
        for (int index = figures.Count - 1; index >= 0; index--)
            if (figures[index].copj() == 0)
                figures.RemoveAt(index);
    }
}
