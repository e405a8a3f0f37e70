/*
 * Plans book-fold printing: CreateSheets splits pages into sheets sized by NormalizeSheetSize and
 * emits two index pairs for each fold of four page slots, with each pair's order swapped for
 * reverse printing. GetBookletPageSize doubles the largest section page size along its smaller
 * side.
 */
using System.Drawing;
using MultiplePagesType = ZenbeMex.Settings.MultiplePagesType;

internal sealed class BookletLayout
{
    internal static Dimensions[] CreateSheets(int pagesCount, int sheetCellsCount, MultiplePagesType layoutType)
    {
        var perSheetCellsCount = NormalizeSheetSize(sheetCellsCount, pagesCount);
        // Ceiling division: 10 pages on 8-cell sheets need 2 sheets.
        var sheetsCount = pagesCount / perSheetCellsCount;
        if (pagesCount % perSheetCellsCount > 0)
            sheetsCount++;

        var bookFoldSheetsCount = pagesCount % 4;
        // Folds are pages over four, rounded up, with two pairs each; 10 pages give 3 folds and 6
        // pairs.
        var bookFoldSheetsSidesCount = pagesCount / 4 + (bookFoldSheetsCount > 0 ? 1 : 0);
        var numBookFoldSheetsPerSsdPage = perSheetCellsCount / 4;
        var res = new Dimensions[2 * bookFoldSheetsSidesCount];
        var isReverse = layoutType == MultiplePagesType.BookFoldPrintingReverse;
        var indx = 0;
        var curSheetsSidesCount = bookFoldSheetsSidesCount;
        for (int sheetIdx = 0; sheetIdx < sheetsCount; sheetIdx++)
        {
            var curNumBookFoldSheetsPerSsdPage = curSheetsSidesCount >= numBookFoldSheetsPerSsdPage
                ? numBookFoldSheetsPerSsdPage
                : curSheetsSidesCount;
            curSheetsSidesCount -= curNumBookFoldSheetsPerSsdPage;
            var indexFirst = sheetIdx * perSheetCellsCount;
            // For 10 pages on 8-cell sheets, sheet 0 yields (7,0), (1,6), (5,2), (3,4) and sheet 1
            // yields (11,8), (9,10), so indices can pass pagesCount - 1.
            int indexLast = indexFirst + curNumBookFoldSheetsPerSsdPage * 4 - 1;
            for (int i = 0; i < curNumBookFoldSheetsPerSsdPage; i++)
            {
                int z1 = indexFirst + i * 2;
                int z2 = indexLast - i * 2;
                res[indx++] = isReverse ? new Dimensions(z1, z2) : new Dimensions(z2, z1);
                int z3 = z1 + 1;
                int z4 = z2 - 1;
                res[indx++] = isReverse ? new Dimensions(z4, z3) : new Dimensions(z3, z4);
            }
        }

        return res;
    }

    internal static int NormalizeSheetSize(int sheetCellsCount, int pagesCount)
    {
        int res;
        // Zero means one sheet for all pages; the cap, the largest multiple of four in an int,
        // keeps the rounding below from overflowing.
        if (sheetCellsCount == 0 || sheetCellsCount > 0x7ffffffc)
        {
            res = 0x7ffffffc;
        }
        else
        {
            if (sheetCellsCount < 0)
            {
                res = ChooseCellsCount(pagesCount);
            }
            else
            {
                res = sheetCellsCount;
                // Rounds up to a multiple of four, e.g. 6 becomes 8.
                if (res % 4 != 0)
                    res += (4 - res % 4);
            }
        }

        return res;
    }

    /// <summary>
    /// Takes the first of 24 to 40 that divides pagesCount, else the one leaving the largest
    /// remainder, the earlier on ties; for 50 pages the remainders 2, 22, 18, 14, 10 pick 28.
    /// </summary>
    private static int ChooseCellsCount(int pagesCount)
    {
        int[] cellsCounts = { 24, 28, 32, 36, 40 };
        int res, max;

        int pagesCountMAx = 0;
        max = cellsCounts[0];
        foreach (var cellsCount in cellsCounts)
        {
            var z = pagesCount % cellsCount;
            if (z == 0)
            {
                max = cellsCount;
                break;
            }

            if (z > pagesCountMAx)
            {
                pagesCountMAx = z;
                max = cellsCount;
            }
        }

        res = max;
        return res;
    }

    internal static SizeF GetBookletPageSize(ZenbeMex.Document document)
    {
        float pageMaxWidth = 0F, pageMaxHeight = 0F;
        foreach (ZenbeMex.Section s in document.Sections)
        {
            var size = s.PageSetup.fhdi();
            if (pageMaxWidth < size.Width)
            {
                pageMaxWidth = size.Width;
            }

            if (pageMaxHeight < size.Height)
            {
                pageMaxHeight = size.Height;
            }
        }

        return pageMaxWidth > pageMaxHeight
            ? new SizeF(pageMaxWidth, 2 * pageMaxHeight)
            : new SizeF(2 * pageMaxWidth, pageMaxHeight);
    }
}
