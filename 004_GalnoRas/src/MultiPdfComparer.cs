/*
 * Merges the rows of compared blocks from two documents into one list of rows. MultiCompareColumns
 * walks both row arrays with a shared two-element index that the helper methods advance. It
 * classifies each row by the change type that all of its blocks share. Mixed rows go to
 * ColumnComparer, rows with the same type are kept once, and inserted or deleted rows are taken
 * from one side. Rows left on one side are then appended, and every row is padded to the widest
 * row's cell count. The public CompareColumns sets the options field before the walk, and each
 * mixed-row comparison reads it.
 */
using System;
using System.Collections.Generic;
using GalnoRas.Comparison.Common.Exceptions;
using GalnoRas.Comparison.Options;

internal sealed class MultiPdfComparer
{
    private IDocumentElementFactory options;

    /// <summary>
    /// Any failure is logged together with the caught exception and rethrown as a
    /// DocumentComparisonException with a fixed message.
    /// </summary>
    internal IMetadataBlock[][] CompareColumns(IMetadataBlock[][] ma, IMetadataBlock[][] mb, IDocumentElementFactory options)
    {
        IMetadataBlock[][] deletedRowsFixedContainers = null;

        try
        {
            this.options = options;
            deletedRowsFixedContainers = this.MultiCompareColumns(ma, mb);
        }
        catch (Exception exc)
        {
            LoggerHub.LogError("Fatal error in MultiCompareColumns. " + exc.Message, exc);
            throw new DocumentComparisonException("Error occurred in multi comparing PDF documents");
        }

        return deletedRowsFixedContainers;
    }

    private IMetadataBlock[][] MultiCompareColumns(IMetadataBlock[][] ma, IMetadataBlock[][] mb)
    {
        List<IMetadataBlock[]> resultContainers = new List<IMetadataBlock[]>();
        // Index 0 walks ma and index 1 walks mb. Passing the array lets the helpers advance either
        // side.
        int[] idx = { 0, 0 }; //Row index

        while (idx[0] < ma.Length && idx[1] < mb.Length)
        {
            // The Inserted case is checked first, so a row that is entirely Inserted is handled
            // here even if the other row is mixed. An empty row also counts as all Inserted.
            if ((IsAllRowsAddedOrDeleted(ma[idx[0]], ChangeType.Inserted)) || IsAllRowsAddedOrDeleted(mb[idx[1]], ChangeType.Inserted))
            {
                ProcessRowWithAddedOrDeletedColumnCells(ma[idx[0]], mb[idx[1]], idx, resultContainers);
            }
            else if (IsModifiedRow(ma[idx[0]]) == ChangeType.Modified || IsModifiedRow(mb[idx[1]]) == ChangeType.Modified)
            {
                resultContainers.Add(this.CompareColumns(ma[idx[0]], mb[idx[1]]));
                idx[0] += 1;
                idx[1] += 1;
            }
            else if (IsRowsEqual(ma[idx[0]], mb[idx[1]]))
            {
                // When both rows have the same uniform change type, only the row from ma is kept.
                resultContainers.Add(ma[idx[0]]);
                idx[0] += 1;
                idx[1] += 1;
            }
            else
            {
                CheckIsAllRowsDeleted(ma[idx[0]], mb[idx[1]], idx, resultContainers);
            }
        }

        AddUnprocessedRowsAtEndIfExist(ma, mb, idx, resultContainers);
        return FixMultiContainersCellsCount(resultContainers).ToArray();
    }

    private static bool IsAllRowsAddedOrDeleted(IEnumerable<IMetadataBlock> row, ChangeType changeType)
    {
        foreach (IMetadataBlock container in row)
        {
            if (container.GetChangeType() != changeType)
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Runs only when at least one row is all Inserted. If both are, both rows are added and both
    /// indexes advance. If only one is, only that row is added and only its index advances, so the
    /// other row is compared again with the next row from the opposite side.
    /// </summary>
    private static void ProcessRowWithAddedOrDeletedColumnCells(IMetadataBlock[] ca, IMetadataBlock[] cb, IList<int> rowIndex, ICollection<IMetadataBlock[]> resultContainers)
    {
        if (IsAllRowsAddedOrDeleted(ca, ChangeType.Inserted) && IsAllRowsAddedOrDeleted(cb, ChangeType.Inserted))
        {
            resultContainers.Add(ca);
            resultContainers.Add(cb);
            rowIndex[0]++;
            rowIndex[1]++;
        }
        else if (IsAllRowsAddedOrDeleted(ca, ChangeType.Inserted) && !IsAllRowsAddedOrDeleted(cb, ChangeType.Inserted))
        {
            resultContainers.Add(ca);
            rowIndex[0]++;
        }
        else if (!IsAllRowsAddedOrDeleted(ca, ChangeType.Inserted) && IsAllRowsAddedOrDeleted(cb, ChangeType.Inserted))
        {
            resultContainers.Add(cb);
            rowIndex[1]++;
        }
    }

    private IMetadataBlock[] CompareColumns(IMetadataBlock[] ca, IMetadataBlock[] cb)
    {
        ColumnComparer compareEngine = new ColumnComparer();
        IMetadataBlock[] resultContainers = compareEngine.MultiCompareColumns(ca, cb, this.options);

        return resultContainers;
    }

    private static bool IsRowsEqual(ICollection<IMetadataBlock> ra, ICollection<IMetadataBlock> rb)
    {
        ChangeType modifiedRowA = IsModifiedRow(ra);
        ChangeType modifiedRowB = IsModifiedRow(rb);

        if (modifiedRowA == modifiedRowB)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Returns the first ChangeType value, in enum order, that every block in the row has. A row
    /// with mixed types gives Modified. An empty row gives NotModified; without the count check it
    /// would match the first enum value, because IsAllRowsAddedOrDeleted returns true for an empty
    /// row.
    /// </summary>
    private static ChangeType IsModifiedRow(ICollection<IMetadataBlock> ra)
    {
        ChangeType type;
        if (ra.Count > 0)
        {
            foreach (ChangeType value in Enum.GetValues(typeof(ChangeType)))
            {
                type = value;
                if (IsAllRowsAddedOrDeleted(ra, type))
                {
                    ChangeType result = type;
                    return result;
                }
            }

            return ChangeType.Modified;
        }

        return ChangeType.NotModified;
    }

    /// <summary>
    /// Reached when the two rows have different uniform types. A row that is all Deleted is added
    /// and both indexes advance, so the row from the other side is not added.
    /// </summary>
    private static void CheckIsAllRowsDeleted(IMetadataBlock[] ca, IMetadataBlock[] cb, IList<int> rowIndex, ICollection<IMetadataBlock[]> resultContainers)
    {
        if (IsAllRowsAddedOrDeleted(ca, ChangeType.Deleted))
        {
            resultContainers.Add(ca);
            rowIndex[0]++;
            rowIndex[1]++;
        }
        else if (IsAllRowsAddedOrDeleted(cb, ChangeType.Deleted))
        {
            resultContainers.Add(cb);
            rowIndex[0]++;
            rowIndex[1]++;
        }
    }

    private static void AddUnprocessedRowsAtEndIfExist(IList<IMetadataBlock[]> ma, IList<IMetadataBlock[]> mb, IList<int> idx, ICollection<IMetadataBlock[]> resultContainers)
    {
        // At most one side can have rows left, because the loop stops as soon as either index
        // reaches its end.
        if (ma.Count > idx[0])
        {
            for (int i = idx[0]; i < ma.Count; i++)
            {
                resultContainers.Add(ma[i]);
            }

            return;
        }

        if (mb.Count > idx[1])
        {
            for (int i = idx[1]; i < mb.Count; i++)
            {
                resultContainers.Add(mb[i]);
            }
        }
    }

    /// <summary>
    /// Pads every row to the widest row's length with CellDiff entries carrying the last cell's
    /// barcode, or the widest row's last cell barcode for an empty row. For example, with rows of
    /// 3 and 5 cells, the 3-cell row gets 2 padding cells. Rows
    /// already at full length are reused as the same array.
    /// </summary>
    private static List<IMetadataBlock[]> FixMultiContainersCellsCount(List<IMetadataBlock[]> mc)
    {
        List<IMetadataBlock> arrayCOrg;
        List<IMetadataBlock[]> containersWithFixedCounts = new List<IMetadataBlock[]>();
        int i;
        int maxCellsCount = FindMaxCellsCount(mc);
        IMetadataBlock dummyContainer;

        foreach (IMetadataBlock[] ca in mc)
        {
            if (ca.Length == maxCellsCount)
            {
                containersWithFixedCounts.Add(ca);
                continue;
            }

            arrayCOrg = new List<IMetadataBlock>();
            foreach (IMetadataBlock c in ca)
            {
                arrayCOrg.Add(c);
            }

            // An empty row takes its barcode from the first full-width row. If every row is empty,
            // the maximum is 0 and each row was already reused above, so this branch never needs
            // Find.
            IMetadataBlock[] barcodeSource = ca.Length > 0 ? ca : mc.Find(r => r.Length == maxCellsCount);
            for (i = arrayCOrg.Count; i < maxCellsCount; i++)
            {
                dummyContainer = new CellDiff(barcodeSource[barcodeSource.Length - 1].GetBarcode());
                arrayCOrg.Add(dummyContainer);
            }

            containersWithFixedCounts.Add(arrayCOrg.ToArray());
        }

        return containersWithFixedCounts;
    }

    /// <summary>
    /// Returns the length of the longest row, or 0 when there are no rows. For example, rows of 3,
    /// 5 and 2 cells give 5.
    /// </summary>
    private static int FindMaxCellsCount(IEnumerable<IMetadataBlock[]> mc)
    {
        IMetadataBlock[] arrWithMaxCellsCount = null;
        var maxCellsCount = 0;

        foreach (IMetadataBlock[] ca in mc)
        {
            arrWithMaxCellsCount = ca;
            if (arrWithMaxCellsCount.Length <= maxCellsCount)
            {
                continue;
            }

            maxCellsCount = arrWithMaxCellsCount.Length;
        }

        return maxCellsCount;
    }
}
