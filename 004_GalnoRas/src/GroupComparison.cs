/*
 * Compares two pages' lists of grouped shapes and writes the results back onto the target list.
 * Each ShapeGroupInfo is turned into a comparison node. NodeAligner pairs the source and target
 * nodes into two parallel lists, index 0 for the source and 1 for the target. Each aligned index
 * is then marked Inserted or Deleted, or compared paragraph by paragraph. ApplyResults hands each
 * resulting shape to the target entry whose node has the same Id. Any exception along the way
 * surfaces as InvalidOperationException.
 */
using System;
using System.Collections.Generic;
using GalnoRas.Comparison.Options;

internal static class GroupComparison
{
    public static void CompareGroups(
        IList<ShapeGroupInfo> sourceShapes,
        IList<ShapeGroupInfo> targetShapes,
        CompareOptions compareOptions)
    {
        try
        {
            // When either list is empty nothing is compared and the target shapes are left
            // untouched.
            if (sourceShapes.Count > 0 && targetShapes.Count > 0)
            {
                // Compare grouped shapes and shapes
                List<IComparisonNode2>[] flattenedShapesGrp = AlignShapes(sourceShapes, targetShapes, compareOptions);
                // A null alignment becomes two empty arrays, so no results are produced and
                // nothing is applied.
                IComparisonNode2[] sourceFlattenedShapesGrp = flattenedShapesGrp != null ? flattenedShapesGrp[0].ToArray() : new IComparisonNode2[0];
                IComparisonNode2[] targetFlattenedShapesGrp = flattenedShapesGrp != null ? flattenedShapesGrp[1].ToArray() : new IComparisonNode2[0];
                ApplyResults(CompareGroupItems(sourceFlattenedShapesGrp, targetFlattenedShapesGrp, compareOptions), targetShapes);
            }
        }
        catch (Exception exc)
        {
            throw new InvalidOperationException("Error:: Compare Group in Page was unsuccessful");
        }
    }

    /// <summary>
    /// Nested scan: every target entry is checked against every result shape by Id. A result whose
    /// Id matches no target entry is dropped.
    /// </summary>
    private static void ApplyResults(List<IDrawingShape> sourceShapes, IList<ShapeGroupInfo> targetShapes)
    {
        foreach (var targetShape in targetShapes)
        {
            foreach (var sourceShape in sourceShapes)
            {
                if (targetShape.__n913a93ad6fdaf0bd47846c81().Id.Equals(sourceShape.Id))
                {
                    targetShape.__n8f5543fc0e4f1eef21f23781(sourceShape);
                }
            }
        }
    }

    /// <summary>
    /// Runs to the longer list's length. A null on either side means the shape exists on only one
    /// side, so that shape and all its paragraphs are marked Inserted when only in the target and
    /// Deleted when only in the source.
    /// </summary>
    private static List<IDrawingShape> CompareGroupItems(IList<IComparisonNode2> sourceShape, IList<IComparisonNode2> targetShape, CompareOptions compareOptions)
    {
        var flattenedShapes = new List<IDrawingShape>();
        var componentComparer = new DiagramComparer2();
        // Both lists are indexed up to the longer count, so the aligned lists must have an entry,
        // possibly null, at every such index. A shorter list throws here, and CompareGroups
        // rethrows that as InvalidOperationException.
        var maxPagesCount = sourceShape.Count > targetShape.Count ? sourceShape.Count : targetShape.Count;
        for (var i = 0; i < maxPagesCount; i++)
        {
            if (sourceShape[i] == null)
            {
                flattenedShapes.Add(MarkInserted(targetShape[i] as IDrawingShape));
                continue;
            }
            if (targetShape[i] == null)
            {
                flattenedShapes.Add(MarkDeleted(sourceShape[i] as IDrawingShape));
                continue;
            }
            ITextNode[] items1 = ((IDrawingShape) sourceShape[i]).Paragraphs.ToArray();
            ITextNode[] items2 = ((IDrawingShape) targetShape[i]).Paragraphs.ToArray();
            // Paragraphs are compared first. Their combined result is then passed to
            // DiagramComparer.Compare together with the two shapes.
            var flattenedShapesCollection = componentComparer.CompareComponents(items1, items2, compareOptions);
            var groupsFlattenedList = DiagramComparer.Compare(sourceShape[i], targetShape[i], flattenedShapesCollection.ToArray(), compareOptions);
            // Only a result list whose count is not 2 contributes a shape. Its first shape has its
            // paragraphs replaced by the paragraph-level results. When the count is exactly 2, the
            // pair adds nothing, so ApplyResults leaves that target unchanged.
            if (groupsFlattenedList.Count != 2)
            {
                ((IDrawingShape) groupsFlattenedList[0]).Paragraphs.Clear();
                foreach (ITextNode nodeCollection in flattenedShapesCollection)
                {
                    ((IDrawingShape) groupsFlattenedList[0]).Paragraphs.Add(nodeCollection);
                }
                flattenedShapes.Add((IDrawingShape) groupsFlattenedList[0]);
            }
        }
        return flattenedShapes;
    }

    /// <summary>
    /// Changes the shape in place and returns that same instance, so callers collect the marked
    /// shape itself.
    /// </summary>
    private static IDrawingShape MarkInserted(IDrawingShape groupContent)
    {
        foreach (var comparable in groupContent.Paragraphs)
        {
            comparable.Type = ChangeType.Inserted;
        }
        groupContent.Type = ChangeType.Inserted;
        return groupContent;
    }

    private static IDrawingShape MarkDeleted(IDrawingShape groupContent)
    {
        foreach (var comparable in groupContent.Paragraphs)
        {
            comparable.Type = ChangeType.Deleted;
        }
        groupContent.Type = ChangeType.Deleted;
        return groupContent;
    }

    /// <summary>
    /// The node list keeps the order of the collection, which AlignShapes then passes to the
    /// aligner.
    /// </summary>
    private static IComparisonNode2[] ToNodes(ICollection<ShapeGroupInfo> shapes)
    {
        var outShapes = new List<IComparisonNode2>(shapes.Count);
        foreach (var model in shapes)
        {
            outShapes.Add((IComparisonNode2) model.__n913a93ad6fdaf0bd47846c81());
        }
        return outShapes.ToArray();
    }

    private static List<IComparisonNode2>[] AlignShapes(ICollection<ShapeGroupInfo> source, ICollection<ShapeGroupInfo> target, CompareOptions options)
    {
        IComparisonNode2[] sourceNodes = ToNodes(source);
        IComparisonNode2[] targetNodes = ToNodes(target);

        LoggerHub.LogTrace("Start aligning nodes");
        var nodesAligner = new NodeAligner<IComparisonNode2>();
        var flattenedShapesCollection = nodesAligner.Align(sourceNodes, targetNodes, options);
        return flattenedShapesCollection;
    }
}
