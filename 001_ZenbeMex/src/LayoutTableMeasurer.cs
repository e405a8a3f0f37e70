using ZenbeMex;
using ZenbeMex.Tables;
using System;
using System.Collections.Generic;

internal sealed partial class LayoutTableMeasurer
{
    private readonly ShapeWrapChecker checker;

    internal LayoutTableMeasurer(ShapeWrapChecker driver)
    {
        checker = driver;
    }

    /// <summary>
    /// Calls internal height calculation methods and returns appropriate results.
    /// </summary>
    /// <param name="st"></param>
    /// <returns>Dictionary, representing a map index -> row height</returns>
    internal Dictionary<int, double> GetRowHeights(ShapeContext3 st)
    {
        // First collect per-cell heights with merge information, then fold them into one height
        // per row.
        List<CellSpan> rows = BuildCellSpans(st);
        return CalculateRowHeights(rows);
    }

    /// <summary>
    /// Builds a list with an entry for every cell of the table that does not continue a horizontal merge;
    /// each entry holds the summed height of the cell's paragraphs.
    /// </summary>
    /// <param name="st"></param>
    /// <returns></returns>
    private List<CellSpan> BuildCellSpans(ShapeContext3 st)
    {
        List<CellSpan> result = new List<CellSpan>();

        // Row index counted from zero within this table.
        int r_id = 0;//in table (i.e. 1st row = 0)
        bool hmerge = false;

        Table table = (Table)st.GetShape().fcoe();
        Dictionary<Node, int> col_indexes = GetColIndexLookup(table);

        for (int i = 0; i < table.Rows.Count; i++)
        {
            int cell_id = GetContext().eqae(table.Rows[i]);
            // Starts from the row's own column index, so that the first cell's width is measured
            // from the row start.
            int prevEndColIndex = col_indexes[table.Rows[i]];

            for (int j = 0; j < table.Rows[i].Cells.Count; j++)
            {
                Cell cell = table.Rows[i].Cells[j];
                // Cells that continue a horizontal merge are skipped; the cell that starts the
                // merge covers their width.
                if (cell.fisv().agvr() == CellMerge.Previous)
                {
                    continue;
                }
                int endColIndex = col_indexes[cell];

                // Width comes from the difference of column indexes minus the border, so merged
                // columns widen the cell.
                double offset = UnitConverter.dprt(endColIndex - prevEndColIndex) - ShapeWrapChecker.GetBorderWidth(cell);

                prevEndColIndex = endColIndex;

                int verSpan = GetContext().eqae(cell);

                bool vmerge = cell.fisv().agvs() == CellMerge.Previous;
                hmerge |= vmerge;
                // Cells that continue a vertical merge get height zero; their content is assigned
                // to the first cell of the chain.
                double cH = !vmerge ? GetCellHeight(cell, offset) : 0;

                CellSpan rInfo = new CellSpan(cell, r_id, cell_id, verSpan, vmerge, cH);

                result.Add(rInfo);
                // The next cell's column id moves by this cell's span, which keeps ids aligned
                // across rows.
                cell_id += verSpan;
            }

            r_id++;//we're going to the next row, so we have to shift id by 1 (row)
        }

        //fills a cellHeight value, if there was 'vertical merge' chain
        if (hmerge)
        {
            FillMergedHeights(result);
        }

        return result;
    }

    /// <summary>
    /// Builds a dictionary of nodes and their column index inside a table
    /// </summary>
    /// <param name="table"></param>
    /// <returns></returns>
    private Dictionary<Node, int> GetColIndexLookup(Table table)
    {
        int col;
        IndexedList2<List<Node>> yst = GetContext().eqai()[table];

        Dictionary<Node, int> result = new Dictionary<Node, int>();
        for (col = 0; col < yst.afoc(); col++)
        {
            foreach (Node node in yst.afnu(col))
            {
                // Add throws if a node appears in two columns, so every node has to occur only
                // once.
                result.Add(node, yst.afnv(col));
            }
        }
        return result;
    }

    /// <summary>
    /// fills the cellHeight value for cell in the beginning of every 'vertical merge' chain
    /// </summary>
    /// <param name="rows"></param>
    private static void FillMergedHeights(List<CellSpan> rows)
    {
        Dictionary<int, CellSpan> beginnings = new Dictionary<int, CellSpan>();

        // Walks backwards, so the last cell of each vertical chain is found before the cell that
        // begins it.
        for (int k = rows.Count - 1; k >= 0; k--)
        {
            CellSpan row = rows[k];

            if (row.avhf() && !beginnings.ContainsKey(row.avhd()))
            {
                beginnings.Add(row.avhd(), row);
            }
            else
            {
                CellSpan beginning;
                if (!row.avhf() && beginnings.TryGetValue(row.avhd(), out beginning))
                {
                    // For the beginning cell, moves the height onto the chain's start and zeroes
                    // it on the continuation rows.
                    row.avha(beginning.avhb() - row.avhb() + 1);

                    beginning.avha(row.avhh());
                    row.avha(0.0);

                    beginning.avhb(row.avhb());
                    beginnings.Remove(row.avhd());
                }
            }
        }
    }

    /// <summary>
    /// Calculates heights specified in Row object and in the cell's paragraphs.
    /// </summary>
    /// <param name="rows"></param>
    /// <returns></returns>
    private Dictionary<int, double> CalculateRowHeights(List<CellSpan> rows)
    {
        int colId = 0;

        Row currentRow = null;

        Dictionary<int, double> columnHeights = new Dictionary<int, double>();

        double currentMaxH = 0.0;

        foreach (CellSpan r in rows)
        {
            // Closes every earlier index up to this entry's index, recording one height each; with
            // entries at 0 and 2, index 1 is also written.
            for (; r.avhb() != colId; colId++)
            {
                // An index with no measured height uses the available width in its place.
                if (MathUtil.efpr(currentMaxH))
                {
                    currentMaxH = checker.GetAvailableWidth();
                }

                columnHeights.Add(colId, ApplyHeightRule(currentRow, currentMaxH));

                currentMaxH = 0;
            }

            //set current row
            currentRow = ((Cell)r.avha()).ParentRow;

            //if the cell is a part of the merged ones, subtract current cell's height sum of the previous ones
            if (r.avhf() && r.avhh() > 0)
            {
                // A merged cell's height is reduced by the heights of the rows it spans that have
                // already been recorded.
                for (int i = r.avhg(); i < r.avhb(); i++)
                {
                    r.avha(r.avhh() - columnHeights[i]);
                }

                //if result is negative, it means that rest of cells is higher than merged one
                if (r.avhh() < 0)
                {
                    r.avha(0.0);
                }
            }

            if (r.avhh() > currentMaxH)
            {
                currentMaxH = r.avhh();
            }
        }

        //align last row's height at least with currentMaxH (if it's not specified)
        columnHeights.Add(colId, ApplyHeightRule(currentRow, currentMaxH));
        return columnHeights;
    }

    /// <summary>
    /// Takes into account height rule.
    /// </summary>
    /// <param name="r"></param>
    /// <param name="maxH"></param>
    /// <returns></returns>
    private static double ApplyHeightRule(Row r, double maxH)
    {
        if (r == null)
        {
            return maxH;
        }
        switch (r.RowFormat.HeightRule)
        {
            case HeightRule.Auto:
                return maxH;
            case HeightRule.AtLeast:
                return Math.Max(r.RowFormat.Height, maxH);
            case HeightRule.Exactly:
                // Exactly ignores the content height, even when the content is taller.
                return r.RowFormat.Height;
        }

        // Any HeightRule value outside the three handled ones throws.
        throw new ArgumentOutOfRangeException();
    }

    /// <summary>
    /// Sums the heights of the cell's paragraphs laid out at the given width.
    /// </summary>
    /// <param name="cell"></param>
    /// <param name="width">actual column's width to render this cell</param>
    /// <returns></returns>
    private double GetCellHeight(Cell cell, double width)
    {
        double cellHeightsSum = 0;

        // The search is deep, so paragraphs in nested tables are counted as well.
        foreach (Paragraph paragraph in cell.GetChildNodes(NodeType.Paragraph, true))
        {
            cellHeightsSum += checker.GetLayoutHeight(paragraph, width);
        }

        return cellHeightsSum;
    }

    /// <summary>
    /// A shortcut
    /// </summary>
    /// <returns></returns>
    private LayoutContext9 GetContext()
    {
        return checker.GetLayoutContext();
    }

    /// <summary>
    /// Holds a cell node with its row index, column id, vertical merge span and height.
    /// </summary>
    private sealed partial class CellSpan
    {
        private readonly CompositeNode node;
        private readonly int rowIndex;
        private readonly int columnId;

        //vertical merge span (i.e. count of the merged row's cells which starting position is this cell)
        private readonly int verSpan;

        private bool isMerged;
        private int mergedIndex;
        private double height;
        /// <summary>
        /// A merge chain starts with a count of one, the cell itself.
        /// </summary>
        private int mergeCount = 1;

        internal CellSpan(CompositeNode cell, int r_id, int c_id, int verSpan, bool firstvmerge, double cH)
        {
            this.node = cell;
            this.rowIndex = r_id;
            this.columnId = c_id;
            this.verSpan = verSpan;
            avha(firstvmerge);
            avha(cH);
        }
    }
}
