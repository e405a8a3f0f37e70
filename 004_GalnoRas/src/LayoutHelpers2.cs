using System;
using System.Collections.Generic;

/// <summary>
/// Helper class used to build table structures from shapes and border lines
/// </summary>
internal static class LayoutHelpers2
{
    /// <summary>
    /// Method arranges the shapes into a grid of the given size and stores it as the table cells
    /// </summary>
    internal static void BuildGridFromPoints(IMatrixHolder chunk, List<ShapeStyleBase> rows, int cols, int rows_count)
    {
        //new array to store fragments
        ShapeStyleBase[][] arr = new ShapeStyleBase[rows_count][];
        for (int i = 0; i < arr.Length; i++)
        {
            arr[i] = new ShapeStyleBase[cols];
        }

        //sort fragments by position
        SortFragments(rows);

        int k = 0;
        // Each pass takes the lowest fragment, puts its column into row k and its row into column
        // cols-1-k, then drops both from the list. The pass always removes frag, so the loop ends.
        // col needs at least cols-k entries, row needs at least rows_count-k, and k must stay
        // below rows_count.
        while (rows.Count > 0)
        {
            ShapeStyleBase frag = FindMinimumPoint(rows);
            List<ShapeStyleBase> row = FilterByYDistance(rows, frag);
            List<ShapeStyleBase> col = FilterByXDistance(rows, frag);

            // define the table cells
            for (int i = 0; i < cols - k; i++)
            {
                arr[k][i] = col[i];
            }
            for (int j = k; j < rows_count; j++)
            {
                arr[j][cols - 1 - k] = row[j - k];
            }

            RemoveCellsFromList(frag, row, rows);
            RemoveCellsFromList(frag, col, rows);
            rows.Remove(frag);
            k++;
        }

        //initialize table coordinates
        chunk.SetCells(new IMetadataBlock[arr.Length][]);
        for (int r = 0; r < arr.Length; r++)
        {
            chunk.Cells()[r] = new IMetadataBlock[arr[r].Length];
            for (int c = 0; c < arr[r].Length; c++)
            {
                chunk.Cells()[r][c] = new CellDiff(arr[r][c]);
            }
        }
        //determine chunk size 
        ((IShapeSize)(object)chunk.GetFormatting()).Height = Math.Abs(chunk.Cells()[0][0].Shape().LineColor().Height() - chunk.Cells()[0][chunk.RowCount() - 1].Shape().FillColor().Height());
        ((IShapeSize)(object)chunk.GetFormatting()).Width = Math.Abs(chunk.Cells()[0][0].Shape().LineColor().Width() - chunk.Cells()[chunk.ColumnCount() - 1][0].Shape().ShadowColor().Width());
    }

    /// <summary>
    /// Method fills the grid column by column with the sorted ranges and stores it as the table cells
    /// Returns false when there are not enough ranges to fill the grid
    /// </summary>
    internal static bool BuildGridFromPoints(IMatrixHolder chunk, List<ParsedRange> rows, int cols, int rows_count)
    {
        ParsedRange[][] arr = new ParsedRange[rows_count][];
        for (int i = 0; i < arr.Length; i++)
        {
            arr[i] = new ParsedRange[cols];
        }

        //sort fragments by position
        SortFragments(rows);

        // The grid is filled column by column. With 6 ranges, cols 2 and rows_count 3, the first
        // three sorted ranges form column 0.
        for (int c = 0; c < cols; c++)
        {
            for (int r = 0; r < rows_count; r++)
            {
                // The list is consumed from the front. When it runs out, false is returned before
                // SetCells, and ranges left over after the grid is full stay in the list.
                if (rows.Count == 0)
                    return false;

                arr[r][c] = rows[0];
                rows.RemoveAt(0);
            }
        }

        chunk.SetCells(new IMetadataBlock[arr.Length][]);
        for (int r = 0; r < arr.Length; r++)
        {
            chunk.Cells()[r] = new IMetadataBlock[arr[r].Length];
            for (int c = 0; c < arr[r].Length; c++)
            {
                chunk.Cells()[r][c] = new CellDiff(arr[r][c]);
            }
        }

        //determine chunk size 
        ((IShapeSize)(object)chunk.GetFormatting()).Height = Math.Abs(chunk.Cells()[0][0].Shape().LineColor().Height() - chunk.Cells()[0][chunk.RowCount() - 1].Shape().FillColor().Height());
        ((IShapeSize)(object)chunk.GetFormatting()).Width = Math.Abs(chunk.Cells()[0][0].Shape().LineColor().Width() - chunk.Cells()[chunk.ColumnCount() - 1][0].Shape().ShadowColor().Width());

        return true;
    }

    /// <summary>
    /// Method wraps the shapes into ranges and cuts them at the given vertical and horizontal border lines
    /// </summary>
    internal static List<ParsedRange> CreateRows(List<ShapeStyleBase> HFF, List<int> Yline, List<int> Xline)
    {
        List<ParsedRange> list = new List<ParsedRange>();
        //create rows
        foreach (ShapeStyleBase item in HFF)
        {
            list.Add(new ParsedRange { Source = item });
        }
        // X cuts go first, so the Y pass also cuts the pieces made by the vertical lines.
        CutRowsByX(Xline, list);
        CutRowsByY(Yline, list);

        return list;
    }

    /// <summary>
    /// Method collects the distinct edges of the shapes into the lists of vertical and horizontal lines
    /// </summary>
    internal static void CollectSegments(List<IPointSet> verticalLines, List<IPointSet> horizontalLines, List<ShapeStyleBase> shapes)
    {
        foreach (ShapeStyleBase shape in shapes)
        {
            IPointSet firstEdge = new EdgeSegment(shape.LineColor().Width(), shape.LineColor().Height(), shape.FillColor().Width(), shape.FillColor().Height());
            // Duplicates are found with Contains, so this relies on how EdgeSegment compares. Each
            // shape gives two vertical and two horizontal edges.
            if (!verticalLines.Contains(firstEdge))
            {
                verticalLines.Add(firstEdge);
            }
            IPointSet secondEdge = new EdgeSegment(shape.ShadowColor().Width(), shape.ShadowColor().Height(), shape.TextColor().Width(), shape.TextColor().Height());
            if (!verticalLines.Contains(secondEdge))
            {
                verticalLines.Add(secondEdge);
            }
            IPointSet thirdEdge = new EdgeSegment(shape.LineColor().Width(), shape.LineColor().Height(), shape.ShadowColor().Width(), shape.ShadowColor().Height());
            if (!horizontalLines.Contains(thirdEdge))
            {
                horizontalLines.Add(thirdEdge);
            }
            IPointSet fourthEdge = new EdgeSegment(shape.FillColor().Width(), shape.FillColor().Height(), shape.TextColor().Width(), shape.TextColor().Height());
            if (!horizontalLines.Contains(fourthEdge))
            {
                horizontalLines.Add(fourthEdge);
            }
        }
    }

    /// <summary>
    /// Method merges the values of each run of marked cells, and of the cell following the run,
    /// into the first cell of the run, first in the columns and then in the rows
    /// </summary>
    internal static void MergeAdjacentCells(IMatrixHolder table)
    {
        foreach (List<IMetadataBlock> column in table.Columns())
        {
            for (int i = 0; i < column.Count; i++)
            {
                if (column[i].Count() == 1)
                {
                    int first = i;
                    i++;
                    // The loop stops on the first unmarked cell, and that cell is merged too, so a
                    // run of marked cells must be followed by an unmarked one in the same column.
                    // The outer i++ then skips that cell, so it never starts a run.
                    for (; column[i].Count() == 1; i++)
                    {
                        column[first].Values().AddRange(column[i].Values());
                    }
                    column[first].Values().AddRange(column[i].Values());
                }
            }
        }

        foreach (List<IMetadataBlock> row in table.Rows())
        {
            for (int i = 0; i < row.Count; i++)
            {
                if (row[i].Index() == 1)
                {
                    int first = i;
                    i++;
                    // The same rule applies along the rows, with Index() as the mark.
                    for (; row[i].Index() == 1; i++)
                    {
                        row[first].Values().AddRange(row[i].Values());
                    }
                    row[first].Values().AddRange(row[i].Values());
                }
            }
        }
    }

    /// <summary>
    /// Method for cutting the rows so that the rows can be defined between two vertical borders
    /// </summary>
    private static void CutRowsByX(IList<int> Xmutline, IList<ParsedRange> newrows)
    {
        for (int Xcut = 0; Xcut < newrows.Count; Xcut++)
        {
            // The first and last lines are skipped. A line cuts only when it lies within the
            // range, with 5 of slack, and more than 20 from Radius and more than 10 from the right
            // edge. With Radius 100 and right edge 300, a line at 115 is skipped and one at 200
            // cuts.
            for (int i = 1; i < Xmutline.Count - 1; i++)
            {
                if (Xmutline[i] + 5 > newrows[Xcut].Source.Radius() && Xmutline[i] - 5 < newrows[Xcut].Source.ShadowColor().Width()
                    && Math.Abs(Xmutline[i] - newrows[Xcut].Source.Radius()) > 20 && Math.Abs(Xmutline[i] - newrows[Xcut].Source.ShadowColor().Width()) > 10)
                {
                    ParsedRange new1 = new ParsedRange();
                    ParsedRange new2 = new ParsedRange();
                    new1.Source = new Quad(new PathPoint(newrows[Xcut].Source.Radius(), newrows[Xcut].Source.Spacing()), new PathPoint(Xmutline[i], newrows[Xcut].Source.ShadowColor().Height()), new PathPoint(Xmutline[i], newrows[Xcut].Source.Spacing()), new PathPoint(newrows[Xcut].Source.Radius(), newrows[Xcut].Source.LineColor().Height()), false);
                    new1.Start = 1;
                    new2.Source = new Quad(new PathPoint(Xmutline[i], newrows[Xcut].Source.Spacing()), new PathPoint(newrows[Xcut].Source.ShadowColor().Width(), newrows[Xcut].Source.ShadowColor().Height()), new PathPoint(newrows[Xcut].Source.TextColor().Width(), newrows[Xcut].Source.Spacing()), new PathPoint(Xmutline[i], newrows[Xcut].Source.LineColor().Height()), false);
                    new2.Start = 0;

                    // The right part is inserted first so the left part ends up at Xcut. The loop
                    // then moves to the right part at Xcut + 1, which is checked against the lines
                    // again.
                    newrows.RemoveAt(Xcut);
                    newrows.Insert(Xcut, new2);
                    newrows.Insert(Xcut, new1);                    
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Method for cutting the rows so that the rows can be defined between two horizontal borders
    /// </summary>
    private static void CutRowsByY(List<int> Xmutline, IList<ParsedRange> newrows)
    {
        // The caller's list is reversed in place and not restored.
        Xmutline.Reverse();

        for (int Xcut = 0; Xcut < newrows.Count; Xcut++)
        {
            for (int i = 1; i < Xmutline.Count - 1; i++)
            {
                // This is the same test along the height, with a margin of 10 on both sides. A
                // range from Spacing 100 to 400 is cut by a line at 250 but not by one at 105.
                if (Xmutline[i] + 5 < newrows[Xcut].Source.ShadowColor().Height() && Xmutline[i] - 5 > newrows[Xcut].Source.Spacing() &&
                    Math.Abs(Xmutline[i] - newrows[Xcut].Source.ShadowColor().Height()) > 10 && Math.Abs(Xmutline[i] - newrows[Xcut].Source.Spacing()) > 10)
                {
                    ParsedRange new1 = new ParsedRange();
                    ParsedRange new2 = new ParsedRange();
                    new1.Source = new Quad(new PathPoint(newrows[Xcut].Source.Radius(), Xmutline[i]), new PathPoint(newrows[Xcut].Source.ShadowColor().Width(), newrows[Xcut].Source.ShadowColor().Height()), new PathPoint(newrows[Xcut].Source.ShadowColor().Width(), Xmutline[i]), new PathPoint(newrows[Xcut].Source.Radius(), newrows[Xcut].Source.LineColor().Height()), false);
                    new1.End = 1;
                    new2.Source = new Quad(new PathPoint(newrows[Xcut].Source.Radius(), newrows[Xcut].Source.Spacing()), new PathPoint(newrows[Xcut].Source.ShadowColor().Width(), Xmutline[i]), new PathPoint(newrows[Xcut].Source.TextColor().Width(), newrows[Xcut].Source.Spacing()), new PathPoint(newrows[Xcut].Source.Radius(), Xmutline[i]), false);
                    new2.End = 0;
                    // The piece marked End = 1 lands at Xcut and the loop goes on with the other
                    // piece.
                    newrows.RemoveAt(Xcut);
                    newrows.Insert(Xcut, new2);
                    newrows.Insert(Xcut, new1);
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Method sorts the lines on the x or y axis
    /// </summary>
    private static bool SortLines(List<IPointSet> linesTL, char xy)
    {
        // A character other than x, X, y or Y leaves the list unsorted and returns false.
        if (xy.Equals('x') || xy.Equals('X'))
        {
            return ElementSorter.SortByKey(linesTL);
        }
        if (xy.Equals('y') || xy.Equals('Y'))
        {
            return ElementSorter.SortByName(linesTL);
        }
        return false;
    }

    /// <summary>
    /// Method sorts lines based on x or y axis and removes the lines whose start matches the next one
    /// </summary>
    internal static bool RemoveDuplicateCoordinates(List<IPointSet> linesTL, char xy)
    {
        bool inverted = SortLines(linesTL, xy);

        int i = 0;
        while (i < linesTL.Count - 1)
        {
            if (xy.Equals('x') || xy.Equals('X'))
            {
                // Removing item i and stepping back keeps i in place, so the next line is compared
                // with its new neighbour. Any character other than x or X takes the height branch.
                if (linesTL[i].Origin().IsNarrowerThan(linesTL[i + 1].Origin()))
                {
                    linesTL.RemoveAt(i);
                    i--;
                }
                i++;
            }
            else
            {
                if (linesTL[i].Origin().IsShorterThan(linesTL[i + 1].Origin()))
                {
                    linesTL.RemoveAt(i);
                    i--;
                }
                i++;
            }
        }
        return inverted;
    }

    /// <summary>
    /// Method removes the given cells from the list, except the starting one
    /// </summary>
    private static void RemoveCellsFromList(ShapeStyleBase start, IEnumerable<ShapeStyleBase> sub, ICollection<ShapeStyleBase> main)
    {
        foreach (var frag in sub)
        {
            // The comparison is by reference, so an equal but distinct shape is still removed.
            if (ReferenceEquals(frag, start))
                continue;

            main.Remove(frag);
        }
    }

    /// <summary>
    /// Method sorts fragments so that the one with the biggest Spacing is at the beginning of the list,
    /// fragments with nearly the same Spacing are ordered by Radius
    /// </summary>
    private static void SortFragments(IList<ShapeStyleBase> l)
    {
        //first sort by y
        for (int i = 0; i < l.Count; i++)
        {
            for (int j = i + 1; j < l.Count; ++j)
            {
                // For each position, every later item with bigger Spacing is swapped in, so the
                // list ends in descending Spacing. This takes O(n²) comparisons.
                if (l[j].Spacing() > l[i].Spacing())
                {
                    ShapeStyleBase temp = l[i];
                    l[i] = l[j];
                    l[j] = temp;
                }
            }
        }

        //then sort by x
        for (int i = 0; i < l.Count; i++)
        {
            for (int j = i + 1; j < l.Count; ++j)
            {
                // The Radius pass only looks ahead while Spacing stays within 1 of l[i], so it
                // relies on the list already being ordered by Spacing. For example, Spacing 500
                // (Radius 80) and 499.5 (Radius 20) swap, while an item at 300 is never compared.
                if ((Math.Abs(l[i].Spacing() - l[j].Spacing())) >= 1)
                {
                    break;
                }

                if (l[i].Radius() > l[j].Radius())
                {
                    ShapeStyleBase temp = l[j];
                    l[j] = l[i];
                    l[i] = temp;
                }
            }
        }
    }

    /// <summary>
    /// Method sorts ranges so that the one with the biggest Spacing is at the beginning of the list,
    /// ranges with nearly the same Spacing are ordered by Radius
    /// </summary>
    private static void SortFragments(IList<ParsedRange> l)
    {
        //first sort by y
        for (int i = 0; i < l.Count; i++)
        {
            for (int j = i + 1; j < l.Count; ++j)
            {
                if (l[j].Source.Spacing() > l[i].Source.Spacing())
                {
                    ParsedRange temp = l[i];
                    l[i] = l[j];
                    l[j] = temp;
                }
            }
        }

        //then sort by x
        for (int i = 0; i < l.Count; i++)
        {
            for (int j = i + 1; j < l.Count; ++j)
            {
                if ((Math.Abs(l[i].Source.Spacing() - l[j].Source.Spacing())) >= 1)
                {
                    break;
                }

                if (l[i].Source.Radius() > l[j].Source.Radius())
                {
                    ParsedRange temp = l[j];
                    l[j] = l[i];
                    l[i] = temp;
                }
            }
        }
    }

    /// <summary>
    /// Method finds all fragments whose Spacing is close to the one of the start fragment
    /// </summary>
    internal static List<ShapeStyleBase> FilterByYDistance(List<ShapeStyleBase> L, ShapeStyleBase start)
    {
        List<ShapeStyleBase> newlist = new List<ShapeStyleBase>();
        foreach (ShapeStyleBase item in L)
        {
            // The tolerance is strict and includes start itself; a gap of exactly 4 is left out.
            if (Math.Abs(item.Spacing() - start.Spacing()) < 4)
            {
                newlist.Add(item);
            }
        }
        return newlist;
    }

    /// <summary>
    /// Method finds all fragments whose Radius is close to the one of the start fragment
    /// </summary>
    internal static List<ShapeStyleBase> FilterByXDistance(List<ShapeStyleBase> L, ShapeStyleBase start)
    {
        List<ShapeStyleBase> newlist = new List<ShapeStyleBase>();
        foreach (ShapeStyleBase item in L)
        {
            if (Math.Abs(item.Radius() - start.Radius()) < 4)
            {
                newlist.Add(item);
            }
        }
        return newlist;
    }

    /// <summary>
    /// Method finds the fragment with the smallest coordinates
    /// </summary>
    internal static ShapeStyleBase FindMinimumPoint(List<ShapeStyleBase> L)
    {
        if (L.Count > 0)
        {
            ShapeStyleBase vf = L[0];
            double YY = L[0].Radius();
            double SortId = L[0].Spacing();
            for (int j = 1; j < L.Count; j++)
            {
                // The candidate is replaced when either Radius or Spacing is smaller, not both, so
                // for shapes that differ on both axes the result can depend on the list order.
                if (YY > L[j].Radius() || SortId > L[j].Spacing())
                {
                    YY = L[j].Radius();
                    SortId = L[j].Spacing();
                    vf = L[j];
                }
            }
            return vf;
        }
        return null;
    }

    /// <summary>
    /// Method sorts the chunks by their horizontal shift and then by their height
    /// </summary>
    internal static List<IMatrixHolder> SortChunks(List<IMatrixHolder> coord)
    {
        // One chunk is returned as is, and an empty list passes through the loops unchanged. Every
        // path returns the same list object, sorted in place.
        if (coord.Count == 1)
        {
            return coord;
        }

        //sort columns
        for (int i = 0; i < coord.Count; i++)
        {
            for (int j = 0; j < coord.Count - 1 - i; j++)
            {
                if (coord[j].Xshift() > coord[j + 1].Xshift())
                {
                    IMatrixHolder swap = coord[j];
                    coord[j] = coord[j + 1];
                    coord[j + 1] = swap;
                }
            }
        }

        //sort rows
        for (int i = 0; i < coord.Count; i++)
        {
            for (int j = 0; j < coord.Count - 1 - i; j++)
            {
                // Bubble sort is stable, so chunks of equal Height keep the Xshift order from the
                // first pass. Height ends up descending.
                if (coord[j].Height() < coord[j + 1].Height())
                {
                    IMatrixHolder swap = coord[j];
                    coord[j] = coord[j + 1];
                    coord[j + 1] = swap;
                }
            }
        }
        return coord;
    }

    /// <summary>
    /// Method checks the hypotheses on table structure
    /// and groups the found cells into regions
    /// </summary>
    internal static List<List<ShapeStyleBase>> BuildRegionsFromEdges(List<IPointSet> linesY, List<IPointSet> linesX, List<ShapeStyleBase> rows)
    {
        KeyValuePair<bool, ShapeStyleBase>[][] HypotheticTable = CreateTableHypoteses(linesY, linesX, rows);
        return FindCells(HypotheticTable);
    }

    /// <summary>
    /// Method groups the cells found in the hypotheses into rectangular regions
    /// </summary>
    private static List<List<ShapeStyleBase>> FindCells(KeyValuePair<bool, ShapeStyleBase>[][] h)
    {
        int i, j, k, maxj, l, m, k_max;
        List<List<ShapeStyleBase>> L = new List<List<ShapeStyleBase>>();

        // find a multy dim list
        for (i = 0; i < h.Length; i++)
        {
            for (j = 0; j < h[i].Length; j++)
            {
                if (h[i][j].Key)
                {
                    maxj = k_max = 0;
                    // Following rows are added while their run of true entries from column j is at
                    // least maxj long. For example, TTT over TTF gives a 3×1 region, and the TT of
                    // the second row later starts its own region.
                    for (k = i; k < h.Length; k++)
                    {
                        l = 0;
                        for (m = j; m < h[k].Length; m++)
                        {
                            if (!h[k][m].Key)
                                break;

                            l++;
                        }

                        if (k == i)
                            maxj = l;

                        else
                            if (l < maxj)
                            break;

                        k_max++;
                    }

                    // new list
                    AddCells(L, h, i, j, maxj, k_max);
                    // Clearing the used entries keeps a later start inside this region from being
                    // taken again.
                    RemoveUsedDimmensions(h, i, j, maxj, k_max);
                }
            }
        }

        return L;
    }

    /// <summary>
    /// Method adds cells found in hypotheses to the final table structure
    /// </summary>
    private static void AddCells(List<List<ShapeStyleBase>> L, KeyValuePair<bool, ShapeStyleBase>[][] h, int di, int dj, int mj, int rows)
    {
        List<ShapeStyleBase> list = new List<ShapeStyleBase>(mj * rows);
        for (int i = di, dind = 0; i < h.Length && dind < rows; i++, dind++)
        {
            for (int j = dj, djnd = 0; j < h[i].Length && djnd < mj; j++, djnd++)
            {
                // Cells are listed row by row, mj per row.
                list.Add(h[i][j].Value);
            }
        }
        L.Add(list);
    }

    /// <summary>
    /// Method clears the hypotheses which have already been used for a region
    /// </summary>
    private static void RemoveUsedDimmensions(KeyValuePair<bool, ShapeStyleBase>[][] h, int di, int dj, int mj, int rows)
    {
        for (int i = di, dind = 0; i < h.Length && dind < rows; i++, dind++)
        {
            for (int j = dj, djnd = 0; j < h[i].Length && djnd < mj; j++, djnd++)
            {
                h[i][j] = new KeyValuePair<bool, ShapeStyleBase>(false, null);
            }
        }
    }

    /// <summary>
    /// Method creates hypotheses on table structure for every space between two neighbouring lines
    /// </summary>
    private static KeyValuePair<bool, ShapeStyleBase>[][] CreateTableHypoteses(List<IPointSet> linesY, List<IPointSet> linesX, List<ShapeStyleBase> rows)
    {
        int itt = linesX.Count - 1;
        int jtt = linesY.Count - 1;

        // Rows follow linesX and columns follow linesY. Each list needs at least one line, because
        // a Count - 1 below zero makes the array size negative and throws.
        KeyValuePair<bool, ShapeStyleBase>[][] Relation = new KeyValuePair<bool, ShapeStyleBase>[itt][];

        for (int r = 0; r < Relation.Length; r++)
        {
            Relation[r] = new KeyValuePair<bool, ShapeStyleBase>[jtt];
        }

        for (int j = 0; j < linesY.Count - 1; j++)
        {
            float meredy = Convert.ToSingle((linesY[j + 1].Origin().Width() + linesY[j].Origin().Width()) / 2);
            for (int i = 0; i < linesX.Count - 1; i++)
            {
                float merediy = Convert.ToSingle((linesX[i + 1].Origin().Height() + linesX[i].Origin().Height()) / 2);
                Relation[i][j] = PossibleFind(meredy, merediy, rows, linesY[j + 1], linesY[j], linesX[i], linesX[i + 1]);
            }
        }

        return Relation;
    }

    /// <summary>
    /// Method establishes the presence of potential cell
    /// </summary>
    private static KeyValuePair<bool, ShapeStyleBase> PossibleFind(float currx, float curry, List<ShapeStyleBase> rows, IPointSet x1, IPointSet x2, IPointSet y1, IPointSet y2)
    {
        foreach (ShapeStyleBase cell in rows)
        {
            // Only the first shape whose box strictly contains the midpoint of the space is looked
            // at. The method returns for it whatever the edge tests give.
            if (!BoolArrays.AllTrue(new bool[] { Convert.ToSingle(cell.FillColor().Width()) < currx, Convert.ToSingle(cell.TextColor().Width()) > currx, Convert.ToSingle(cell.FillColor().Height()) < curry, Convert.ToSingle(cell.LineColor().Height()) > curry }))
            {
                continue;
            }

            bool a1 = BoolArrays.AnyTrue(new bool[] { cell.FillColor().IsNarrowerThan(x2.Origin()), cell.LineColor().IsNarrowerThan(x2.Origin()), cell.FillColor().IsNarrowerThan(x2.Target()), cell.LineColor().IsNarrowerThan(x2.Target()) });
            bool a2 = BoolArrays.AnyTrue(new bool[] { cell.TextColor().IsNarrowerThan(x1.Origin()), cell.ShadowColor().IsNarrowerThan(x1.Origin()), cell.TextColor().IsNarrowerThan(x1.Target()), cell.ShadowColor().IsNarrowerThan(x1.Target()) });
            bool b1 = BoolArrays.AnyTrue(new bool[] { cell.LineColor().IsShorterThan(y2.Origin()), cell.LineColor().IsShorterThan(y2.Target()), cell.ShadowColor().IsShorterThan(y2.Origin()), cell.ShadowColor().IsShorterThan(y2.Target()) });
            bool b2 = BoolArrays.AnyTrue(new bool[] { cell.FillColor().IsShorterThan(y1.Origin()), cell.FillColor().IsShorterThan(y1.Target()), cell.TextColor().IsShorterThan(y1.Origin()), cell.TextColor().IsShorterThan(y1.Target()) });
            // When all four sides of the shape lie on the bounding lines, the shape itself becomes
            // the cell.
            if (BoolArrays.AllTrue(new bool[] { a1, a2, b1, b2 }))
            {
                return new KeyValuePair<bool, ShapeStyleBase>(true, cell);
            }
            // Otherwise the shape's heights are changed in place, so the caller's list sees the
            // moved corners. A new Quad spanning the four lines is returned instead.
            if (b1 != b2)
            {
                cell.FillColor().SetHeight(y1.Origin().Height());
                cell.TextColor().SetHeight(y1.Origin().Height());
            }
            else if (a1 != a2)
            {
                if (!a1)
                {
                    cell.FillColor().SetHeight(x2.Origin().Height());
                    cell.LineColor().SetHeight(x2.Origin().Height());
                }
                else
                {
                    cell.TextColor().SetHeight(x1.Origin().Height());
                    cell.ShadowColor().SetHeight(x1.Origin().Height());
                }
            }
            return new KeyValuePair<bool, ShapeStyleBase>(true, new Quad(new PathPoint(x2.Origin().Width(), y1.Origin().Height()), new PathPoint(x1.Origin().Width(), y2.Origin().Height()), new PathPoint(x1.Origin().Width(), y1.Origin().Height()), new PathPoint(x2.Origin().Width(), y2.Origin().Height()), false));
        }
        return new KeyValuePair<bool, ShapeStyleBase>(false, null);
    }

    /// <summary>
    /// Method replaces each pair of neighbouring horizontal lines which no shape crosses at their middle by a single line at the middle
    /// </summary>
    internal static void AddHorizontalSplitLines(List<int> x, List<ShapeStyleBase> y)
    {
        x.Reverse();
        List<int> newY = new List<int>();
        int[] src = x.ToArray();

        for (int i = 0; i < x.Count - 1; i++)
        {
            double meanY = (src[i] + src[i + 1]) / 2d;
            bool add = false;
            foreach (ShapeStyleBase f in y)
            {
                // A shape spans from LineColor().Height() - Thickness() up to
                // LineColor().Height(). A top of 500 with thickness 40 crosses a middle of 480.
                if (f.LineColor().Height() > meanY && f.LineColor().Height() - f.Thickness() < meanY)
                {
                    add = true;
                    break;
                }
            }
            if (!add)
            {
                newY.Add(Convert.ToInt32(meanY));
                // -1 marks lines to drop, so a real line at -1 is dropped as well; the coordinates
                // are expected to be non-negative.
                x[i] = -1;
                x[i + 1] = -1;
            }
        }
        x.RemoveAll(m => m == -1);
        x.AddRange(newY);
        // The lines end up ascending whatever the input order.
        x.Sort();
    }

    /// <summary>
    /// Method replaces each pair of neighbouring vertical lines which no shape crosses at their middle by a single line at the middle
    /// </summary>
    internal static void AddVerticalSplitLines(List<int> x, List<ShapeStyleBase> y)
    {
        List<int> newX = new List<int>();
        int[] src = x.ToArray();

        for (int i = 0; i < x.Count - 1; i++)
        {
            double meanX = (src[i] + src[i + 1]) / 2d;
            bool add = false;
            foreach (ShapeStyleBase f in y)
            {
                // Here a shape spans from LineColor().Width() to LineColor().Width() + Opacity().
                if (f.LineColor().Width() < meanX && f.LineColor().Width() + f.Opacity() > meanX)
                {
                    add = true;
                    break;
                }
            }
            if (!add)
            {
                newX.Add(Convert.ToInt32(meanX));
                x[i] = -1;
                x[i + 1] = -1;
            }
        }
        x.RemoveAll(m => m == -1);
        x.AddRange(newX);
        x.Sort();
    }
}
