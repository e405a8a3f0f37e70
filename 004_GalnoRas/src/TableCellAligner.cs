/*
 * Turns a grid of edit operations into two parallel lists of cells, one for the source side and
 * one for the target side, so that cells at equal indexes line up. Align wraps BuildAlignedLists,
 * logs any failure and rethrows it as AlignmentException2. One such failure is operations that
 * reference more cells than the arrays hold.
 */
using System;
using System.Collections.Generic;
using GalnoRas.Comparison.Options;

internal sealed class TableCellAligner
{
    internal System.Collections.Generic.List<IMetadataBlock>[] Align(string[,] operations, IMetadataBlock[] sourceCells, IMetadataBlock[] targetCells, IDocumentElementFactory factory)
    {
        try
        {
            return BuildAlignedLists(operations, sourceCells, targetCells, factory);
        }
        catch (System.Exception exception)
        {
            LoggerHub.LogError("Fatal error in Cells Aligner", exception);
            throw new AlignmentException2("Error occurred in align document's cells");
        }
    }

    /// <summary>
    /// Operations are read column by column, top to bottom. A null entry pairs the next source and
    /// target cells. "i" puts null on the source side against the next target cell, and "d" puts
    /// the next source cell against null. "e" adds a new empty page marked Added to each side, and
    /// any other code is skipped. A column [null, "i", "d"] yields source [s0, null, s1] and target
    /// [t0, t1, null].
    /// </summary>
    internal static System.Collections.Generic.List<IMetadataBlock>[] BuildAlignedLists(string[,] operations, IMetadataBlock[] sourceCells, IMetadataBlock[] targetCells, IDocumentElementFactory factory)
    {
        if ((null != operations))
        {
            System.Collections.Generic.List<IMetadataBlock>[] result = new System.Collections.Generic.List<IMetadataBlock>[2];
            result[0] = new System.Collections.Generic.List<IMetadataBlock>();
            result[1] = new System.Collections.Generic.List<IMetadataBlock>();
            int column, row;
            int sourceIndex = 0;
            int targetIndex = 0;
            for (column = 0; (column < operations.GetLength(1)); column++)
            {
                for (row = 0; (row < operations.GetLength(0)); row++)
                {
                    if ((null == operations[row, column]))
                    {
                        result[0].Add(sourceCells[sourceIndex]);
                        sourceIndex++;
                        result[1].Add(targetCells[targetIndex]);
                        targetIndex++;
                        continue;
                    }

                    if (("i" == operations[row, column]))
                    {
                        result[0].Add(null);
                        result[1].Add(targetCells[targetIndex]);
                        targetIndex++;
                        continue;
                    }

                    if (("d" == operations[row, column]))
                    {
                        result[0].Add(sourceCells[sourceIndex]);
                        sourceIndex++;
                        result[1].Add(null);
                        continue;
                    }

                    if (("e" == operations[row, column]))
                    {
                        // The empty pages consume no source or target cell, so neither index
                        // moves.
                        IMetadataBlock sourcePage = factory.CreateEmptyPage();
                        IMetadataBlock targetPage = factory.CreateEmptyPage();
                        ((ChangeElement) (sourcePage)).SetChangeType(ChangeType.Added);
                        ((ChangeElement) (targetPage)).SetChangeType(ChangeType.Added);
                        result[0].Add(sourcePage);
                        result[1].Add(targetPage);
                    }
                }
            }
            return result;
        }
        // Null operations give an array holding two null lists, not two empty lists.
        return new System.Collections.Generic.List<IMetadataBlock>[2];
    }
}
