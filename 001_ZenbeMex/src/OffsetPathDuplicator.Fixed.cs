/*
 * Turns each input node into a segments node with the same stroke style, brush and options. Every
 * argument becomes a two-point list: a clone of the argument, and a second clone shifted by minus
 * offset. The output holds one node per input node, in the same order.
 */
using System;
using System.Collections.Generic;

internal sealed class OffsetPathDuplicator : PathTransformer
{
    public OffsetPathDuplicator() { }

    public override FormulaNode[] Transform(FormulaNode[] nodes, float offset, StrokeStyle stroke, Brush brush, int capacity)
    {
        List<FormulaNode> result = new List<FormulaNode>(capacity);
        FormulaNode[] transformed = new FormulaNode[nodes.Length];
        for (int index = 0; index < nodes.Length; index++)
        {
            FormulaNode source = nodes[index];
            FormulaNode copy = new FormulaNode(new Light(), NodeKind.Segments, source.GetStrokeStyle(), source.GetBrush(), source.GetOptions());
            for (int listIndex = 0; listIndex < source.Count(); listIndex++)
            {
                FormulaList list = source[listIndex];
                for (int argumentIndex = 0; argumentIndex < list.Count(); argumentIndex++)
                {
                    // For a node with one list of three arguments, the copy holds three lists of
                    // two arguments each. The offset is applied to a clone, not to the argument
                    // read from the input.
                    FormulaArgument start = (FormulaArgument)list[argumentIndex].Clone();
                    FormulaArgument end = (FormulaArgument)start.Clone();
                    end.Offset((double)(-offset));
                    FormulaList pair = new FormulaList();
                    pair.Add(start);
                    pair.Add(end);
                    copy.Add(pair);
                }
            }
            transformed[index] = copy;
        }
        result.AddRange(transformed);
        return result.ToArray();
    }
}
