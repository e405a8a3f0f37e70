/*
 * Finds one table among page text areas and returns its row and column boundaries. The TextGrid's
 * indexed groups are treated as text rows; LayoutTable starts at the first row overlapping any
 * text block and stops at an empty row, a large gap or a non-matching row, after which
 * CreateLayout and GetColumns build the boundaries. Tolerances come from the shared
 * LayoutTolerances.Default.
 */
using System;
using System.Collections.Generic;
using GalnoRas.Parser.Data;
using GalnoRas.Parser.Templates;

internal sealed class TableLayoutBuilder2
{
    private readonly TextGrid grid;
    private readonly TemplateTableParameters parameters;
    private IList<Rectangle> textBlocks;
    
    
    private TableLayoutBuilder2(IEnumerable<PageTextArea> areas, double width, double height, TemplateTableParameters tableParameters)
    {
        // Rescales the process-wide default tolerances, so the setting also affects any later
        // build that passes no MinVerticalSpace.
        if (tableParameters != null && tableParameters.MinVerticalSpace != null)
            LayoutTolerances.Default.SetScale(tableParameters.MinVerticalSpace.Value);
        
        parameters=tableParameters;
        grid=new TextGrid(width, height);
        foreach (var area in areas)
            grid.AddArea(area);
    }
    
    public static TemplateTableLayout BuildLayout(IEnumerable<PageTextArea> areas, Size size, TemplateTableParameters tableParameters)
    {
        TableLayoutBuilder2 builder=new TableLayoutBuilder2(areas,size.Width,size.Height,tableParameters);
        return builder.LayoutTable();
    }
    public TemplateTableLayout LayoutTable()
    {
        //compute base row height
        double rowHeight=0;
        // Average group height over all groups; with no groups this loop is skipped, the average
        // becomes NaN, and the method returns null.
        for(var i=0;i<grid.GetColumnCount();++i)
            rowHeight+=grid[i].GetHeight().Value;
        rowHeight/=grid.GetColumnCount();
        
        var startRow=0;
        // Only the first non-empty row's blocks are stored; every later row is compared against
        // that set, not against the rows in between.
        var tableBlocks=new List<Rectangle>();
        for(var i=0;i<grid.GetColumnCount();++i)
        {
            var rowBlocks=GetBlocksInRow(grid[i]);
            if(rowBlocks.Count==0&&tableBlocks.Count>0)
                return CreateLayout(startRow,i-1,rowHeight);
            if(rowBlocks.Count==0)
                continue;
            if(tableBlocks.Count==0)
            {
                startRow=i;
                tableBlocks.AddRange(rowBlocks);
                continue;
            }
            
            var gap=(double?)null;
            if(i>0)
            {
                gap=grid[i].MinTop()-grid[i-1].MaxBottom();
                // The gap limit scales with the average row height: with a height of 10 and a
                // MarginRight of 1.5, a gap of 16 ends the table before this row.
                var maxGap=rowHeight*LayoutTolerances.Default.MarginRight();
                if(gap>maxGap)
                    return CreateLayout(startRow,i-1,rowHeight);
            }
            if(!CanContinue(i, tableBlocks, rowBlocks))
                return CreateLayout(startRow,i-1,rowHeight);
        }
        return CreateLayoutToEnd(tableBlocks,startRow,rowHeight);
    }
    private TemplateTableLayout CreateLayoutToEnd(List<Rectangle> tableBlocks, int startRow, double rowHeight)
    {
        if(tableBlocks.Count>0)
            return CreateLayout(startRow,grid.GetColumnCount()-1, rowHeight);
        return null;
    }
    
    
    /// <summary>
    /// Without merged rectangles, a row continues if its first block is the same object as the
    /// table's first block, as when one tall block overlaps both rows, or if that block starts left
    /// of the row's first rectangle; otherwise the matching share must reach MarginBottom.
    /// </summary>
    private bool CanContinue(int row, IList<Rectangle> tableBlocks, IList<Rectangle> rowBlocks)
    {
        if(grid[row].GetMergedRectangles().Count==0)
        {
            if(tableBlocks.Count>0&&ReferenceEquals(tableBlocks[0],rowBlocks[0]))
                return true;
            return rowBlocks[0].Left<grid[row].GetRectangles()[0].Left;
        }
        return GetMatchRatio(tableBlocks,rowBlocks)>=LayoutTolerances.Default.MarginBottom();
    }
    //computes matching coefficient (from 0 to 1)
    //1 = the first list contains the same rects as the second
    //0 = no rect matches
    //intermediate = not all rects in the second list exist in the first
    private double GetMatchRatio(IList<Rectangle> tableBlocks, IList<Rectangle> rowBlocks)
    {
        var matches=new List<Rectangle>();
        foreach(var block in tableBlocks)
        {
            if(!rowBlocks.Contains(block))
                continue;
            matches.Add(block);
        }
        // rowBlocks.Count is never zero here because LayoutTable returns or skips on empty rows
        // first; with 3 row blocks of which 2 are in the table set, the ratio is about 0.67.
        return (double)matches.Count/rowBlocks.Count;
    }
    private TemplateTableLayout CreateLayout(int firstRow, int lastRow, double rowHeight)
    {
        var left=grid[firstRow].MinLeft().Value;
        var right=grid[lastRow].MaxRight().Value;
        
        var rows=new List<double>();
        for(var i=firstRow;i<=lastRow;++i)
        {
            if(left>grid[i].MinLeft().Value)
                left=grid[i].MinLeft().Value;
            if(right<grid[i].MaxRight().Value)
                right=grid[i].MaxRight().Value;
            
            //get middle
            var separated=true;
            // The first grid group always counts as separated, and the || short-circuit keeps
            // grid[i-1] from being read when i is 0.
            if(i!=0)
                separated=grid[i].MinTop().Value-grid[i-1].MaxBottom().Value>rowHeight*LayoutTolerances.Default.MarginRight();
            if(separated||grid[i].MinTop().Value-grid[i-1].MaxBottom().Value>LayoutTolerances.Default.MarginTop())
            {
                // A separated row starts at its own top, while a smaller gap above MarginTop is
                // split in half, so a previous bottom of 100 and a top of 106 give a boundary at
                // 103. A row whose gap is at or below MarginTop adds no boundary.
                var top=separated?grid[i].MinTop().Value:grid[i].MinTop().Value-(grid[i].MinTop().Value-grid[i-1].MaxBottom().Value)/2;
                rows.Add(top);
            }
            
        }
        // The closing boundary is always the last row's bottom, so the list has one more entry
        // than the rows that received a top.
        rows.Add(grid[lastRow].MaxBottom().Value);
        return new TemplateTableLayout(GetColumns(firstRow,lastRow,left,right), rows);
    }
    
    
    /// <summary>
    /// Columns always start with left and end with right. Interior separators are added only when
    /// parameters exist and HasMergedCells is not true: one at the horizontal centre of each block
    /// reaching from the first row's bottom to the last row's top, in left-to-right order.
    /// </summary>
    private IList<double> GetColumns(int firstRow, int lastRow, double left, double right)
    {
        //get horizontal borders (left & right)
        var firstRowBottom=grid[firstRow].MaxBottom().Value;
        var lastRowTop=grid[lastRow].MinTop().Value;
        var columns=new List<double>();
        
        columns.Add(left);
        foreach(var cell in GetBlocksInRows(grid[firstRow],grid[lastRow]))
        {
            if(parameters!=null)
            {
                //ignore merged cells
                if(parameters.HasMergedCells!=null&&parameters.HasMergedCells.Value)
                    continue;
                //row bottom is above top of the cell
                if(cell.Top>firstRowBottom)
                    continue;
                //row top is under bottom of the cell
                if(cell.Bottom<lastRowTop)
                    continue;
                columns.Add(cell.Left+(cell.Right-cell.Left)/2);
            }
        }
        columns.Add(right);
        return columns;
    }
    private List<Rectangle> GetBlocksInRow(RectangleGroup row)
    {
        // The page's text blocks are fetched once and cached, and GetBlocksInRows shares the same
        // cache.
        if(textBlocks==null)
            textBlocks=grid.GetTextBlocks();
        
        // A block is kept if its vertical extent touches the row's, edges included; if MinTop or
        // MaxBottom is null, the lifted comparison is false and no block is kept.
        var blocks=new List<Rectangle>();
        foreach(var block in textBlocks)
        {
            //row bottom is above top of the cell
            if(!(block.Top<=row.MaxBottom()))
                continue;
            //row top is under bottom of the cell
            if(!(row.MinTop()<=block.Bottom))
                continue;
            blocks.Add(block);
        }
        // Sorting by Left makes element 0 the leftmost block, which CanContinue relies on;
        // List.Sort is unstable, so blocks with equal lefts keep no set order.
        blocks.Sort(CompareByLeft);
        return blocks;
    }
    private List<Rectangle> GetBlocksInRows(RectangleGroup firstRow, RectangleGroup lastRow)
    {
        if(textBlocks==null)
            textBlocks=grid.GetTextBlocks();
        
        var blocks=new List<Rectangle>();
        foreach(var block in textBlocks)
        {
            //row bottom is above top of the cell
            if(!(block.Top<=lastRow.MaxBottom()))
                continue;
            //row top is under bottom of the cell
            if(!(firstRow.MinTop()<=block.Bottom))
                continue;
            blocks.Add(block);
        }
        blocks.Sort(CompareByLeft);
        return blocks;
    }
    
    private static int CompareByLeft(Rectangle first, Rectangle second)
    {
        return first.Left.CompareTo(second.Left);
    }
}
