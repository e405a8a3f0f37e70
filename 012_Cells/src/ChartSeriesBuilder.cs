/*
 * Lays out pivot-style field data from a SheetGraphic and either renders it into cells or fills a
 * ChartItem's series references. The constructor copies sheet and workbook handles from the
 * graphic, then InitializeLayout reads field counts and annotation settings, sizes the page-field
 * block and sets the layout flags. Render clears the target region, runs BuildAll and
 * UpdateBounds, and writes cells through a BorderPainter3, with a second write pass after
 * CacheSeries when a custom format is present. BuildChart runs the same BuildAll on a page-kind
 * EvalContext and turns the result into range formulas, category labels and evaluated values. Both
 * paths end with ReleaseSeries, which drops the per-row Data held in Fields and ColumnSources.
 */
using Aspose.Cells.GridDesktop;

using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Drawing;


internal sealed partial class ChartSeriesBuilder
{

    /// <summary>
    /// Source of the bounds, field collections and layout options; the constructor derives every
    /// sheet and workbook field below from it.
    /// </summary>
    [Tracked] internal SheetGraphic Graphic;

    [Tracked] internal Worksheet2 TargetSheet;
    [Tracked] internal Worksheet3 SourceSheet;
    [Tracked] internal Workbook3 Environment;
    [Tracked] internal Workbook Workbook;

    internal CellBinding LeftRoot;
    internal CellBinding RightRoot;

    internal System.Collections.Generic.List<Candidate> Candidates;

    /// <summary>
    /// Set at the start of each BuildAll from BuildIndexPairs(-1), so it is rebuilt on every render
    /// or chart build.
    /// </summary>
    internal int[][] SortedFields;

    private bool[] RenderingFlags;

    /// <summary>
    /// Copied from Graphic.SelectedField only when one exists. Mode picks the FilterByCell flag for
    /// rows or columns, and GroupPlace is the field level that BuildCategoryLabels treats as the
    /// data-field group; that branch runs only while GroupPlace is zero or more.
    /// </summary>
    internal LayoutMode Mode;
    internal int GroupPlace;

    private bool HasSeriesNames;

    private bool[] RowOutlines;

    private bool[] ColumnOutlines;

    private bool HasRowGroup;
    private bool HasValueMarker;


    /// <summary>
    /// False in just one case that InitializeLayout checks: a non-compact layout with exactly one
    /// column field, more than one data field, the active field item equal to that column field,
    /// and Graphic.IsDrawn set.
    /// </summary>
    internal bool HasLeftBranch;
    /// <summary>
    /// Set when there are no row, column or data fields; Render then only draws the outline borders
    /// instead of writing cells.
    /// </summary>
    internal bool IsEmpty;

    /// <summary>
    /// Cleared only when there are no data fields and the graphic is not protected.
    /// </summary>
    internal bool NeedsCompare;

    internal bool Flagged;

    /// <summary>
    /// Field counts read once in InitializeLayout: RowCount for row fields, ColumnCount for column
    /// fields, BranchCount for data fields and RowCount2 for page fields. Later steps compare
    /// against these cached values rather than re-reading the collections.
    /// </summary>
    internal int RowCount;

    internal int ColumnCount;

    internal int BranchCount;

    internal int RowCount2;

    /// <summary>
    /// Cell area of the page-field block, from ComputeDataRange; ClearRegion clears it only when
    /// there are page fields.
    /// </summary>
    internal CellRange6 Anchor;

    internal CellRange6 ExtendedRange;


    /// <summary>
    /// Set from HasCustomFormat at the end of InitializeLayout; when true, Render builds the totals
    /// cache and runs a second WriteCells pass.
    /// </summary>
    private bool NeedsCache;
    /// <summary>
    /// True only while Render's second WriteCells pass runs, and reset to false right after it.
    /// </summary>
    private bool IsSecondPass;


    /// <summary>
    /// Filled by CacheSeries from BuildDataTable and BuildCache; both stay null until a render
    /// needs the cache.
    /// </summary>
    private ChartCache LeftTable;
    private ChartCache RightTable;


    /// <summary>
    /// Points at the sheet being written for the duration of Render or BuildChart, and is set back
    /// to null before the series data is released.
    /// </summary>
    [Tracked] internal Worksheet3 ActiveHandle;


    /// <summary>
    /// Indexed as [field row, column source]; BuildCache and RecordValue copy one column of it per
    /// ColumnSources entry.
    /// </summary>
    private double[,] Values;

    private System.Collections.Generic.List<DataRow2> PendingFields;

    /// <summary>
    /// Row-side and column-side layout rows. ReleaseSeries sets each entry's Data to null once a
    /// render or chart build finishes.
    /// </summary>
    internal System.Collections.Generic.List<DataRow2> Fields;

    internal System.Collections.Generic.List<DataRow2> ColumnSources;

    private int ColumnOffset;

    internal int[][] ForwardMap;

    internal int[][] BackwardMap;

    private System.Collections.Generic.List<Candidate> ActiveItems;

    private DataRow2 ActiveRowContext;

    private DataRow2 ActiveColumnContext;


    /// <summary>
    /// Starts at 1. InitializeLayout adds one for each qualifying row field except the last, and
    /// may reset it to 0 in legacy-compatible layouts that have no row fields.
    /// </summary>
    private int EmptyRowCount = 1;
    /// <summary>
    /// Replaced by the workbook's annotation setting in InitializeLayout; used as the label for
    /// items whose value or display name is null.
    /// </summary>
    private string BlankText = "Grand Total";
    private string DefaultLabel = String.Empty;
    private string FallbackLabel = String.Empty;
    private string Caption = String.Empty;
    private string Footnote = String.Empty;
    private string Notes = String.Empty;


    internal ChartSeriesBuilder(SheetGraphic graphic)
    {
        Graphic = graphic;
        SourceSheet = Graphic.GetSheet();
        Environment = SourceSheet.workbook;
        TargetSheet = SourceSheet.GetCells();
        Workbook = SourceSheet.GetWorkbook();
        // Must run after the handles above are set, because it reads the workbook settings and the
        // graphic's field collections.
        this.InitializeLayout();
    }


    /// <summary>
    /// Reads everything the later passes depend on. The annotation texts come first, then the field
    /// counts and the page-field block size, then Anchor, and finally the flags that choose the
    /// layout branch. A layout with no row, column or data fields stops after Anchor with IsEmpty
    /// set.
    /// </summary>
    private void InitializeLayout()
    {
        // Corner order is Left, Top, Right, Bottom; ComputeDataRange and DrawBorders treat Left
        // and Right as row indexes and Top and Bottom as column indexes.
        ExtendedRange = CellRange6.Create(Graphic.Left, Graphic.Top, Graphic.Right, Graphic.Bottom);


        AnnotationSettings settings = this.Workbook.GetSettings().GetAnnotations();

        this.BlankText = settings.GetBlankText();
        this.DefaultLabel = settings.GetDefaultLabel();
        this.FallbackLabel = settings.GetFallbackLabel();
        this.Caption = settings.GetCaption();
        this.Footnote = settings.GetFootnote();


        string strPivotTableEmptyValue = settings.GetEmptyValue();
        // The configured empty value is pushed to the graphic only when it differs from the text
        // "0"; otherwise the graphic keeps whatever empty value it already has.
        if (!"0".Equals(strPivotTableEmptyValue))
        {
            Graphic.SetEmptyValue(strPivotTableEmptyValue);
        }


        this.Notes = settings.GetNotes();


        this.RowCount = Graphic.RowFields().GetCount();
        this.ColumnCount = Graphic.ColumnFields().GetCount();
        this.BranchCount = Graphic.DataFields().GetCount();
        this.RowCount2 = Graphic.PageFields().GetCount();

        // Math.Min yields 0 when the spacing is 0, so the zero-spacing case below overwrites it
        // with the full page-field count.
        Graphic.SetPageColumns(Math.Min(this.RowCount2, Graphic.GetSpacing()));

        if (this.RowCount2 > 0)
        {
            if (Graphic.GetSpacing() == 0)
            {
                Graphic.SetPageColumns(this.RowCount2);
            }

            // Spacing is the number of page fields per column or row block. With 5 page fields and
            // spacing 2, nCount is 2 and bNeedRest is true, so 3 blocks are laid out. A spacing of
            // zero places all page fields in one block.
            int spacing = Graphic.GetSpacing() == 0 ? this.RowCount2 : Graphic.GetSpacing();
            bool bNeedRest = (this.RowCount2 % spacing) != 0;
            int nCount = (this.RowCount2 / spacing);


            // Fill mode 0 stacks blocks across columns, and any other mode stacks them down rows.
            // Example: with 5 page fields and spacing 2 in mode 0, CachedColumn is 3 and CachedRow
            // is 2; in the other mode the two values are swapped.
            if ((int)Graphic.GetFillMode() == 0)
            {
                Graphic.CachedColumn = nCount + (bNeedRest ? 1 : 0);
                Graphic.CachedRow = spacing;
            }
            else
            {
                Graphic.CachedRow = nCount + (bNeedRest ? 1 : 0);
                Graphic.CachedColumn = spacing;
            }
        }

        // Computed before the empty check, so Anchor is set even for an empty layout.
        // ComputeDataRange may also move Graphic.Left, and the flag logic below uses the moved
        // value.
        this.Anchor = this.ComputeDataRange();


        if ((this.ColumnCount == 0) && (this.RowCount == 0) && (this.BranchCount == 0))
        {
            this.IsEmpty = true;
            this.HasLeftBranch = true;

            return;
        }


        // Data fields are present, or the graphic is protected, so the comparison stays enabled.
        this.NeedsCompare = true;
        if ((this.BranchCount == 0) && !Graphic.IsProtected())
        {
            this.NeedsCompare = false;
        }


        // Compact layouts and layouts with zero or several column fields always keep the left
        // branch; only the single-column-field case can turn it off.
        if (Graphic.GetKind() == ChartType3.Compact)
        {
            this.HasLeftBranch = true;
        }
        else if (this.ColumnCount == 0)
        {
            this.HasLeftBranch = true;
        }
        else if (this.ColumnCount == 1)
        {
            if ((this.BranchCount > 1) && (Graphic.ActiveFieldItem() == Graphic.ColumnFields()[0]) && Graphic.IsDrawn)
            {
                this.HasLeftBranch = false;
            }
            else
            {
                this.HasLeftBranch = true;
            }
        }
        else
        {
            this.HasLeftBranch = true;    
        }


        if (Graphic.SelectedField != null)
        {
            Mode = Graphic.SelectedField.Placement;
            GroupPlace = Graphic.SelectedField.GetPosition();
        }


        // Both scans run only when the source has items. Each inner break and the outer break stop
        // at the first checked item, so a flag means that at least one item in that axis is
        // checked. HasSeriesNames is set whenever the source has items, checked or not.
        if ((Graphic.Source != null) && (Graphic.Source.Items != null) && (Graphic.Source.Items.Count > 0))
        {
            int nItemLen = -1;


            for (int i = 0; i < this.RowCount; i++)
            {
                ColumnInfo5 pivotFieldInRow = Graphic.RowFields()[i];
                nItemLen = pivotFieldInRow.GetItems().GetCount();
                for (int j = 0; j < nItemLen; j++)
                {
                    if (pivotFieldInRow.GetItems()[j].IsChecked())
                    {
                        this.HasRowGroup = true;

                        break;
                    }
                }

                if (this.HasRowGroup) break;
            }


            for (int i = 0; i < this.ColumnCount; i++)
            {
                ColumnInfo5 pivotFieldInCol = Graphic.ColumnFields()[i];
                nItemLen = pivotFieldInCol.GetItems().GetCount();
                for (int j = 0; j < nItemLen; j++)
                {
                    if (pivotFieldInCol.GetItems()[j].IsChecked())
                    {
                        this.HasValueMarker = true;

                        break;
                    }
                }

                if (this.HasValueMarker) break;
            }


            this.HasSeriesNames = true;
        }

        // Each row field except the last adds one empty row when it is non-compact without top
        // subtotals, or compact while rows or columns are hidden. Example: three non-compact row
        // fields without subtotals give 1 + 2 = 3, because the last field is excluded.
        for (int i = 0; i < this.RowCount; i++)
        {
            ColumnInfo5 field = Graphic.RowFields()[i];
            if (
                ((!field.HasSubtotals() || !field.IsSubtotalAtTop()) && !field.IsCompactForm())
                ||
                (field.IsCompactForm() && (!Graphic.ColumnsVisible || !Graphic.RowsVisible))
            )
            {
                if (i != RowCount - 1)
                {
                    this.EmptyRowCount++;
                }
            }
        }

        // This reset applies only outside outline mode, with no row fields, in a legacy-compatible
        // workbook, while the count is still 1, and only when there are no data fields or no
        // column fields.
        if (!Graphic.IsOutlineMode() && this.RowCount == 0 && this.Workbook.IsLegacyCompatibility() && this.EmptyRowCount == 1)
        {
            if (this.BranchCount == 0 || this.ColumnCount == 0)
            {
                this.EmptyRowCount = 0;
            }
        }


        this.NeedsCache = this.HasCustomFormat();
    }


    /// <summary>
    /// Returns an all-default range when there are no page fields. Otherwise the block sits in the
    /// rows just above Graphic.Left, starting at column Graphic.Top, and each block of fields is
    /// three columns wide.
    /// </summary>
    private CellRange6 ComputeDataRange()
    {
        CellRange6 range = new CellRange6();

        if (this.RowCount2 > 0)
        {
            int spacing = Graphic.GetSpacing() == 0 ? this.RowCount2 : Graphic.GetSpacing();
            bool bNeedRest = (this.RowCount2 % spacing) != 0;
            int nCount = (this.RowCount2 / spacing);
            if ((int)Graphic.GetFillMode() == 0)
            {
                // In mode 0 the block uses one row per field in a block, ending two rows above
                // Left. Example: spacing 2 and Left 5 give rows 2 to 3. If the first row would be
                // negative, Left is pushed down to spacing + 1 so the block starts at row 0.
                range.FirstRow = Graphic.Left - spacing - 1;
                if (range.FirstRow < 0)
                {
                    Graphic.Left = spacing + 1;
                    range.FirstRow = 0;
                }

                range.LastRow = Graphic.Left - 1 - 1;
                range.FirstColumn = Graphic.Top;
                // With more than one block, the last column is Top + 2 + 3 per extra block, then
                // +2 for a partial block or -1 for none. Example: 5 fields and spacing 2 give Top
                // + 7, 4 fields give Top + 4, and a single full block gives Top + 1.
                if (nCount > 1 || (nCount == 1 && bNeedRest))
                {
                    range.LastColumn = Graphic.Top + 2 + (nCount - 1) * 3;
                    range.LastColumn += (bNeedRest ? 2 : -1);
                }
                else
                {
                    range.LastColumn = Graphic.Top + 1;
                }
            }
            else
            {
                // In the other fill mode there is one row per block plus one for a partial block,
                // still ending at Left - 2. The width follows the spacing: with spacing 2 the last
                // column is Top + 4.
                range.FirstRow = Graphic.Left - 1 - nCount;
                range.FirstRow += bNeedRest ? -1 : 0;

                range.LastRow = Graphic.Left - 1 - 1;
                range.FirstColumn = Graphic.Top;
                range.LastColumn = Graphic.Top + 2 + (spacing - 1) * 3 - 1;
            }
        }

        return range;
    }





    #region Evaluation

    /// <summary>
    /// Each of these three helpers builds a new BorderPainter3 bound to this builder and passes the
    /// format to it for the whole layout, a single cell or a single row.
    /// </summary>
    internal void ApplyStyle(
        CellFormat7 format
    )
    {
        new BorderPainter3(this).AppendItem(format);
    }

    internal void ApplyStyleAt(
        int row,
        int column,
        CellFormat7 format
    ) 
    {
        new BorderPainter3(this).EmitCell(row, column, format);
    }

    internal void ApplyStyleToRow(
        int row,
        CellFormat7 format
    )
    {
        new BorderPainter3(this).EmitRow(row, format);
    }
    #endregion




    /// <summary>
    /// Direct evaluation
    /// </summary>
    internal void BuildAll(
        EvalContext context
    )
    {
        // Both Render and BuildChart call this and then UpdateBounds. The steps run in a fixed
        // order: the sorted index pairs, then the matches, the slot maps, the reordering against
        // the context, and finally the paths.
        this.SortedFields = this.BuildIndexPairs(-1);

        BuildMatches();
        BuildSlotMaps();
        Reorder(context);

        this.InitializePaths(context);
    }



    #region CalculatePageFieldText
    internal void BuildChart(
        ChartItem chartItem,
        string sheetName
    )
    {
        // With no source rows nothing is built and the chart item is left unchanged.
        if (Graphic.Source.GetRows() == null)
        {
            return;
        }


        // The chart's owning sheet becomes the active sheet while the series are built.
        this.ActiveHandle = chartItem.GetOwner().GetSheet();


        // A page-kind context is used here, while Render evaluates against the context its caller
        // passes in. The context is disposed once the series values have been added.
        EvalContext dataSource = new EvalContext(this.SourceSheet, ContextKind.Page, new CalculationOptions());
        this.BuildAll(dataSource);
        UpdateBounds();


        this.BuildSeriesValues(chartItem, sheetName, dataSource);

        dataSource.Dispose();




        // The active sheet is cleared and the per-row data released, so the next build starts from
        // fresh layout rows.
        ActiveHandle = null;
        ReleaseSeries();
    }



    /// <summary>
    /// Fills one reference from the row layout. BuildSeriesValues uses it when there are no column
    /// fields, or when there are no data fields and at least one axis is empty. It returns without
    /// changes when the first row field is hidden.
    /// </summary>
    private void BuildSeries(
        ChartItem chartItem,
        string sheetName,
        EvalContext context
    )
    {
        if (Graphic.RowFields().GetCount() > 0 && Graphic.RowFields()[0].IsHidden())
        {
            return;
        }


        // Only the first reference is kept; the extra ones are removed before it is reused or
        // created.
        if (chartItem.GetReferences().Count > 1)
        {
            chartItem.GetReferences().RemoveRange(1, chartItem.GetReferences().Count - 1);
        }


        ElementSpec reference = null;
        DataRow2 fieldRow;

        // get the range of page field control. 
        CellRange6 rect = Graphic.FullBounds();
        ColumnInfo5 fieldDropDown;
        Cell2 oCellSections;


        CellRange6 lastOne = Graphic.ValueBounds();


        // The last row of the full bounds closes the series range, so the formula spans the whole
        // page-field area.
        int nBeginCol = rect.LastRow;

        // evaluation formula
        string strEvaFormula = this.FormatRange(true, sheetName, rect.FirstRow, rect.FirstColumn, nBeginCol, rect.LastColumn);

        // cell reference
        reference = null;
        if (chartItem.GetReferences().Count < 1)
        {
            chartItem.GetReferences().Add(strEvaFormula, true);
            reference = chartItem.GetReferences()[0];
        }
        else
        {
            reference = chartItem.GetReferences()[0];
            reference.SetFormula(strEvaFormula);
        }
        // The header formula uses the rows of the full bounds with the columns of the value
        // bounds.
        reference.SetHeaderFormula(this.FormatRange(true, sheetName, rect.FirstRow, lastOne.FirstColumn, rect.LastRow, lastOne.LastColumn));
        reference.SetValueFormula(StringPool.Lookup(-187720007));

        // evaluation value
        string strValueCaption;
        // The values list receives the category label list first and then its caption, in that
        // order.
        reference.GetValues().Add(this.BuildCategoryLabels(out strValueCaption));
        reference.GetValues().Add(strValueCaption);





        // Only field rows at the full row depth that are neither Skip nor Blank contribute. The
        // first one with a field header or label id sets the caption, and only while the captions'
        // first text is empty.
        if (this.BranchCount != 0)
        {
            ArrayList bodyDescription = new ArrayList();

            for (int i = 0; i < this.Fields.Count; i++)
            {
                fieldRow = this.Fields[i];
                if (fieldRow.GetKind() == ActionKind.Skip)
                {
                    continue;
                }
                if (fieldRow.GetDepth() != RowCount)
                {
                    continue;
                }

                if (fieldRow.GetKind() == ActionKind.Blank)
                {
                    continue;
                }




                fieldDropDown = this.ResolveField(fieldRow, null);
                if (fieldDropDown != null && String.IsNullOrEmpty(reference.GetCaptions().GetFirstText()))
                {
                    if (!String.IsNullOrEmpty(fieldDropDown.GetHeader()))
                    {
                        reference.GetCaptions().Add(fieldDropDown.GetHeader());
                    }
                    else if (fieldDropDown.GetLabelId() != 0)
                    {
                        reference.GetCaptions().Add(this.Workbook.GetSettings().GetLabels().GetLabel(fieldDropDown.GetLabelId()));
                    }
                }



                // Row placement passes true when Mode is Row and filters against the row fields;
                // the column path below uses the column fields and Mode Column instead.
                List<Candidate> columnPageVal = this.FilterByCell(fieldRow.Data, fieldRow, Mode == LayoutMode.Row, Graphic.RowFields());

                if (fieldDropDown != null)
                {
                    oCellSections = this.EvaluateTerms(columnPageVal, true, fieldDropDown, 0, null, fieldRow, context);
                    oCellSections = this.Simplify(oCellSections);
                    bodyDescription.Add(oCellSections.Evaluate(context));
                }
            }

            // All evaluated values go in as a single ArrayList after any caption.
            reference.GetCaptions().Add(bodyDescription);
        }
    }


    /// <summary>
    /// Chooses the chart shape from the field counts. Example: no column fields, two row fields and
    /// one data field skip the first two tests and reach the third, which calls BuildSeries. When
    /// both axes are empty but data fields exist, one reference covers the whole bounds. In all
    /// other cases each qualifying column data row gets its own reference.
    /// </summary>
    private void BuildSeriesValues(
        ChartItem chartItem,
        string sheetName,
        EvalContext context
    )
    {
        if ((this.ColumnCount == 0 || this.RowCount == 0) && this.BranchCount == 0)
        {
            this.BuildSeries(chartItem, sheetName, context);

            return;
        }

        if ((this.ColumnCount == 0) && (this.RowCount == 0))
        {
            if (chartItem.GetReferences().Count > 1)
            {
                chartItem.GetReferences().RemoveRange(1, chartItem.GetReferences().Count - 1);
            }


            ElementSpec element = null;
            CellRange6 range = Graphic.FullBounds();
            string strEvaFormula = this.FormatRange(true, sheetName, range.FirstRow, range.FirstColumn, range.LastRow, range.LastColumn);

            if (chartItem.GetReferences().Count < 1)
            {
                chartItem.GetReferences().Add(strEvaFormula, true);
                element = chartItem.GetReferences()[0];
            }
            else
            {
                element = chartItem.GetReferences()[0];
                element.SetFormula(strEvaFormula);
            }
            // The header is the single row directly above the data area.
            element.SetHeaderFormula(this.FormatRange(true, sheetName, range.FirstRow - 1, range.FirstColumn, range.FirstRow - 1, range.LastColumn));
            element.SetValueFormula(StringPool.Lookup(-187720007));

            return;
        }
        else if (this.ColumnCount == 0)
        {
            this.BuildSeries(chartItem, sheetName, context);

            return;
        }



        #region Get the range of the page field control. 
        CellRange6 c = Graphic.FullBounds();
        #endregion
        


        CellRange6 headerRange = Graphic.ValueBounds();
        CellRange6 range4OneItemVal = Graphic.HeaderBounds();
        List<DataRow2> rowList = Graphic.DataRows;
        int nBeginRow = 0;
        
        ArrayList oCellSectionList;



        // A data row qualifies when its Location has a positive third entry and a zero second
        // entry. There is one reference per qualifying row, and any extra references are removed
        // from the end.
        int nItemValCount = 0;
        for (int i = 0; i < rowList.Count; i++)
        {
            int[] array = rowList[i].Location;
            if (array[2] > 0 && array[1] == 0)
            {
                nItemValCount++;
            }
        }


        while (chartItem.GetReferences().Count > nItemValCount)
        {
            chartItem.GetReferences().RemoveAt(chartItem.GetReferences().Count - 1);
        }
        // The snapshot is taken after trimming; existing references are reused by position
        // nBeginRow, and new ones are appended once nBeginRow passes the current count.
        ArrayList referenceCollection = chartItem.GetReferences().ToArrayList();


        int[] cellItemLocation;
        string strEvaFormula;
        int j;
        ElementSpec reference;
        int nCol;
        SeriesEntry succeedCell;
        DataRow2 fieldRow;
        ColumnInfo5 fieldDropDown;
        Cell2 oCellSections;


        for (int i = 0; i < rowList.Count; i++)
        {
            oCellSectionList = new ArrayList();

            DataRow2 currentItem = rowList[i];
            cellItemLocation = currentItem.Location;
            if (cellItemLocation[2] > 0 && cellItemLocation[1] == 0)
            {
                reference = null;
                nCol = c.LastRow;
                if (Graphic.IsCompact())
                    nCol = nCol - 1;

                // The column comes from i, the row's index in DataRows, rather than from
                // nBeginRow. Compact layouts drop the last row from the range.
                strEvaFormula = this.FormatRange(true, sheetName, c.FirstRow, c.FirstColumn + i, nCol, c.FirstColumn + i);
                if (nBeginRow >= chartItem.GetReferences().Count)
                {
                    chartItem.GetReferences().Add(strEvaFormula, true);
                    reference = chartItem.GetReferences()[nBeginRow];
                }
                else
                {
                    succeedCell = (SeriesEntry)referenceCollection[nBeginRow];
                    reference = succeedCell.GetElement();
                    reference.SetFormula(strEvaFormula);
                }

                // The header keeps its first row in three cases: when there are no row fields,
                // when the only column field has Index -2, or when the active field item is placed
                // in rows. In every other case the first header row is skipped.
                if ((RowCount == 0) || (ColumnCount == 1 && Graphic.ColumnFields()[0].Index == -2) || (RowCount > 0 && Graphic.ActiveFieldItem() != null && Graphic.ActiveFieldItem().Placement == LayoutMode.Row))
                {
                    reference.SetHeaderFormula(this.FormatRange(true, sheetName, headerRange.FirstRow, headerRange.FirstColumn, headerRange.LastRow, headerRange.LastColumn));
                }
                else
                {
                    reference.SetHeaderFormula(this.FormatRange(true, sheetName, headerRange.FirstRow + 1, headerRange.FirstColumn, headerRange.LastRow, headerRange.LastColumn));
                }
                reference.SetValueFormula(this.FormatRange(true, sheetName, range4OneItemVal.FirstRow, range4OneItemVal.FirstColumn + i, range4OneItemVal.LastRow, range4OneItemVal.FirstColumn + i));


                // The title joins each level's item text with " - ". Dates and items with a format
                // id or format text are formatted through the workbook labels, and other values
                // use ToString. A null value whose source index is below BranchCount contributes
                // the data field's display name. Example: items "East" and 42 give "East - 42".
                StringBuilder fieldItemCaption = new StringBuilder();
                for (j = 0; j < currentItem.GetDepth(); j++)
                {
                    int item = currentItem[j];
                    NavigationItem dataItem = Graphic.ColumnFields()[j].GetItems()[item];
                    object value = dataItem.GetValue();
                    if (value != null)
                    {
                        CellFormat7 itemFormat = this.GetItemFormat(Graphic.ColumnFields()[j], dataItem);
                        if (value is DateTime || !itemFormat.GetFormatText().Equals(string.Empty) || itemFormat.GetFormatId() != 0)
                        {
                            Condition pivotFieldItem = Workbook.GetSettings().GetLabels();
                            string strFormat = itemFormat.GetFormatId() != 0 ? pivotFieldItem.GetLabel(itemFormat.GetFormatId()) : itemFormat.GetFormatText();
                            string strText = NumberFormatter.Format(pivotFieldItem, value, strFormat);
                            fieldItemCaption.Append(strText);
                        }
                        else
                        {
                            fieldItemCaption.Append(value.ToString());
                        }
                        if (currentItem.GetDepth() > 0 && j != currentItem.GetDepth() - 1)
                        {
                            fieldItemCaption.Append(" - ");
                        }
                    }
                    else if (dataItem.Source != null && dataItem.Source.Index < this.BranchCount)
                    {
                        fieldItemCaption.Append(Graphic.DataFields()[dataItem.Source.Index].GetDisplayName());
                    }
                }
                reference.Title.SetText(fieldItemCaption.ToString(), true);




                List<Candidate> val3;
                string strValueCaption;
                reference.GetValues().Add(this.BuildCategoryLabels(out strValueCaption));
                reference.GetValues().Add(strValueCaption);
                if (this.Fields != null)
                {
                    for (nCol = 0; nCol < this.Fields.Count; nCol++)
                    {
                        fieldRow = this.Fields[nCol];
                        if (fieldRow.GetKind() == ActionKind.Skip)
                        {
                            continue;
                        }
                        if (fieldRow.GetDepth() != RowCount)
                        {
                            continue;
                        }
                        if (fieldRow.GetKind() == ActionKind.Blank)
                        {
                            continue;
                        }

                        // ColumnSources is indexed with the same i as DataRows, so the two lists
                        // are read in step.
                        DataRow2 columnRow = this.ColumnSources[i];
                        fieldDropDown = this.ResolveField(fieldRow, columnRow);
                        if (fieldDropDown != null)
                        {
                            if (String.IsNullOrEmpty(reference.GetCaptions().GetFirstText()))
                            {
                                // Check whether the field has header or caption
                                if (!String.IsNullOrEmpty(fieldDropDown.GetHeader()))
                                {
                                    reference.GetCaptions().Add(fieldDropDown.GetHeader());
                                }
                                else if (fieldDropDown.GetLabelId() != 0)
                                {
                                    reference.GetCaptions().Add(this.Workbook.GetSettings().GetLabels().GetLabel(fieldDropDown.GetLabelId()));
                                }
                            }
                        }






                        // Filters the field row's data against the column fields, passing true
                        // when Mode is Column.
                        val3 = this.FilterByCell(fieldRow.Data, columnRow, Mode == LayoutMode.Column, Graphic.ColumnFields());

                        if (fieldDropDown != null)
                        {
                            oCellSections = this.EvaluateTerms(val3, true, fieldDropDown, i, columnRow, fieldRow, context);
                            oCellSections = this.Simplify(oCellSections);
                            oCellSectionList.Add(oCellSections.Evaluate(context));
                        }
                    }
                }

                reference.GetCaptions().Add(oCellSectionList);
                // Advances only for rows that received a reference, which keeps reference slots
                // contiguous.
                nBeginRow++;
            }
        }
    }


    /// <summary>
    /// Builds one label per run of layout columns and returns the first row field header or label
    /// found as the caption. nFirstRow holds the smallest level seen in the run and nLastRow the
    /// latest level. Stored values are flushed at the top of the next iteration, before that column
    /// is tested for subtotal, grand total or blank.
    /// </summary>
    private ArrayList BuildCategoryLabels(
        out string caption
    )
    {
        caption = string.Empty;

        ArrayList valueText = new ArrayList();
        ArrayList valueStorage;

        int nFirstRow;
        StringBuilder rowStringBuilder = new StringBuilder();


        // the summary of this piece of code is
        // to combine the rows having the same captions into the same row of the page field.
        // here are the steps:
        // 1. store the values when the captions are consecutive.
        // 2. add the combined values to the final cell value once caption is changed.

        valueStorage = new ArrayList();


        nFirstRow = -1;
        int nLastRow = -1;


        for (int i = 0; i < Graphic.Columns.Count; i++)
        {
            DataRow2 row;
            if (valueStorage.Count > 0)
            {
                // when the first caption has been changed,
                // combine the current values stored ahead into the valueText, and release them from valueStorage
                rowStringBuilder = new StringBuilder();

                // A single value is added as a new label. When the run went deeper than its first
                // level, the value is instead prefixed with " - " onto the previous label.
                if (valueStorage.Count == 1) // there is only one value in the valueStorage.
                {
                    if (nFirstRow != nLastRow && nLastRow > nFirstRow)
                    {
                        valueText[valueText.Count - 1] = valueStorage[0]?.ToString() + " - " + valueText[valueText.Count - 1]?.ToString();
                        nFirstRow = nLastRow;
                    }
                    else
                    {
                        valueText.Add(valueStorage[0]);
                    }
                }
                else
                {
                    // Several values are joined in reverse order with newlines. Example: stored
                    // [A, B] becomes "B\nA". They are then added as a new label or prefixed onto
                    // the previous one, following the same level test.
                    for (int k = valueStorage.Count - 1; k > 0; k--)
                    {
                        rowStringBuilder.Append(valueStorage[k]);
                        rowStringBuilder.Append('\n');
                    }
                    rowStringBuilder.Append(valueStorage[0]);

                    if (nFirstRow != nLastRow && nLastRow > nFirstRow)
                    {
                        valueText[valueText.Count - 1] = rowStringBuilder.ToString() + " - " + valueText[valueText.Count - 1]?.ToString();
                        nFirstRow = -1;
                    }
                    else
                    {
                        valueText.Add(rowStringBuilder.ToString());
                        nFirstRow = -1;
                    }
                }

                valueStorage = new ArrayList();
            }

            row = Graphic.Columns[i];
            // deal with the special row(the row with the data)
            if (row.IsSubtotal() || row.IsGrandTotal() || row.GetKind() == ActionKind.Blank)
            {
                continue;
            }
            // nFirstRow is reset to -1 after a multi-value flush, so the next kept column starts a
            // new minimum level.
            if (nFirstRow == -1 || nFirstRow > row.GetLevel())
            {
                nFirstRow = row.GetLevel();
            }
            nLastRow = row.GetLevel();



            for (int j = row.GetLevel(); j < row.GetDepth(); j++)
            {
                int nItem = row[j];
                // Item index 32767 is skipped and adds nothing to the label.
                if (nItem == 32767)
                {
                    continue;
                }

                // get the dataItem
                NavigationItem dataItem = Graphic.RowFields()[j].GetItems()[nItem];

                // At the data-field group level the data field's display name, or BlankText when
                // it is null, replaces the item value. Its header or label becomes the caption if
                // none is set yet. Data indexes at or above BranchCount add nothing.
                if (Graphic.ActiveFieldItem() != null && Graphic.ActiveFieldItem().Placement == LayoutMode.Row && this.GroupPlace >= 0)
                {
                    // if it is the time the datafield group has been applied to, 
                    // get the text with the groupName as first letter, which is groupName+" "+"dataFieldName"
                    if (j == GroupPlace)
                    {
                        int nDataIndex = row.GetDataIndex();
                        if (nDataIndex < this.BranchCount)
                        {
                            if (caption == string.Empty)
                            {
                                Condition pivotFieldItem = Workbook.GetSettings().GetLabels();

                                if (!String.IsNullOrEmpty(Graphic.DataFields()[nDataIndex].GetHeader()))
                                {
                                    caption = Graphic.DataFields()[nDataIndex].GetHeader();
                                }
                                else if (Graphic.DataFields()[nDataIndex].GetLabelId() != 0)
                                {
                                    caption = pivotFieldItem.GetLabel(Graphic.DataFields()[nDataIndex].GetLabelId());
                                }
                            }

                            var oCaptionName = Graphic.DataFields()[nDataIndex].GetDisplayName();

                            if (oCaptionName == null)
                            {
                                valueStorage.Add(this.BlankText);
                            }
                            else
                            {
                                valueStorage.Add(oCaptionName);
                            }
                        }

                        continue;
                    }
                }


                // The caption is filled from the first field that yields text: its header, then
                // its label id, then its name from the worksheet names. If all three are empty it
                // is tried again for the next field.
                if (caption == string.Empty)
                {
                    Condition pivotFieldItem = Workbook.GetSettings().GetLabels();
                    if (!String.IsNullOrEmpty(Graphic.RowFields()[j].GetHeader()))
                    {
                        caption = Graphic.RowFields()[j].GetHeader();
                    }
                    else if (Graphic.RowFields()[j].GetLabelId() != 0)
                    {
                        caption = pivotFieldItem.GetLabel(Graphic.RowFields()[j].GetLabelId());
                    }
                    else
                    {
                        caption = Workbook.GetWorksheets().GetName(Graphic.RowFields()[j].Definition.NameIndex);

                        if (caption == string.Empty && dataItem != null && dataItem.GetValue() != null && dataItem.GetValue() is DateTime)
                        {
                            caption = pivotFieldItem.GetLabel(14); // 14 is date
                        }
                    }
                }

                var oEvaValue = dataItem.GetValue();
                
                if (oEvaValue == null)
                {
                    valueStorage.Add(this.BlankText);
                }
                else
                {
                    valueStorage.Add(oEvaValue);
                }
            }
        }


        // deal with the last one
        if (valueText.Count < Graphic.Columns.Count)
        {
            if (valueStorage.Count > 0)
            {
                rowStringBuilder = new StringBuilder();

                if (valueStorage.Count == 1) // there is only one value in the valueStorage.
                {
                    if (nFirstRow != nLastRow && nLastRow > nFirstRow)
                    {
                        valueText[valueText.Count - 1] = valueStorage[0]?.ToString() + " - " + valueText[valueText.Count - 1]?.ToString();
                        nFirstRow = -1;
                    }
                    else
                    {
                        valueText.Add(valueStorage[0]);
                    }
                }
                else
                {
                    for (int k = valueStorage.Count - 1; k > 0; k--)
                    {
                        rowStringBuilder.Append(valueStorage[k]);
                        rowStringBuilder.Append('\n');
                    }
                    rowStringBuilder.Append(valueStorage[0]);

                    if (nFirstRow != nLastRow && nLastRow > nFirstRow)
                    {
                        valueText[valueText.Count - 1] = rowStringBuilder.ToString() + " - " + valueText[valueText.Count - 1]?.ToString();
                        nFirstRow = -1;
                    }
                    else
                    {
                        valueText.Add(rowStringBuilder.ToString());
                    }
                }
            }
        }

        return valueText;
    }


    /// <summary>
    /// Writes "=", the sheet name as passed, "!", and the first cell, then ":" and the last cell. A
    /// range whose two corners are the same cell collapses to one cell even though every caller
    /// passes true.
    /// </summary>
    private string FormatRange(
        bool isRange,
        string sheetName,
        int firstRow,
        int firstColumn,
        int lastRow,
        int lastColumn
    )
    {
        StringBuilder formula = new StringBuilder();

        formula.Append('=');
        formula.Append(sheetName);
        formula.Append('!');

        DateConverter3.AppendCell(formula, firstRow, firstColumn);

        if (firstRow == lastRow)
        {
            if (firstColumn == lastColumn)
            {
                isRange = false;
            }
        }

        if (isRange)
        {
            formula.Append(':');
            DateConverter3.AppendCell(formula, lastRow, lastColumn);
        }

        return formula.ToString();
    }

    /// <summary>
    /// Outlines the graphic's rectangle in thin black lines, using Left and Right as rows and Top
    /// and Bottom as columns. Render calls it only for empty layouts. Each edge loop leaves out the
    /// corners, which are styled last with two borders each.
    /// </summary>
    private void DrawBorders()
    {
        System.Drawing.Color color2 = System.Drawing.Color.Black;
        System.Drawing.Color color3 = System.Drawing.Color.Black;
        System.Drawing.Color color4 = System.Drawing.Color.Black;
        System.Drawing.Color color5 = System.Drawing.Color.Black;

        CellFormat7 fromat3 = new CellFormat7(Environment);

        // Left Border    
        fromat3.SetBorder(BorderSide.LeftBorder, BorderStyle2.Thin, color2);
        // The left border runs down column Top on the rows strictly between Left and Right.
        for (int i = Graphic.Left + 1; i < Graphic.Right; i++)
        {
            CellEditor cell1 = this.TargetSheet.GetCell(i, Graphic.Top, false);
            cell1.ApplyStyleInternal(fromat3);

        }


        // Right Border
        CellFormat7 fromat4 = new CellFormat7(Environment);
        fromat4.SetBorder(BorderSide.RightBorder, BorderStyle2.Thin, color3);
        for (int i = Graphic.Left + 1; i < Graphic.Right; i++)
        {
            CellEditor cell1 = this.TargetSheet.GetCell(i, Graphic.Bottom, false);
            cell1.ApplyStyleInternal(fromat4);
        }

        // Top Border
        CellFormat7 fromat5 = new CellFormat7(Environment);
        fromat5.SetBorder(BorderSide.TopBorder, BorderStyle2.Thin, color4);
        // The top border runs along row Left on the columns strictly between Top and Bottom.
        for (int i = Graphic.Top + 1; i < Graphic.Bottom; i++)
        {
            CellEditor cell1 = this.TargetSheet.GetCell(Graphic.Left, i, false);
            cell1.ApplyStyleInternal(fromat5);
        }


        // Bottom Border
        CellFormat7 fromat6 = new CellFormat7(Environment);
        fromat6.SetBorder(BorderSide.BottomBorder, BorderStyle2.Thin, color5);
        for (int i = Graphic.Top + 1; i < Graphic.Bottom; i++)
        {
            CellEditor cell1 = this.TargetSheet.GetCell(Graphic.Right, i, false);
            cell1.ApplyStyleInternal(fromat6);
        }


        // Top Left corner
        CellEditor cell = this.TargetSheet.GetCell(Graphic.Left, Graphic.Top, false);
        CellFormat7 fromat = new CellFormat7(Environment);
        fromat.SetBorder(BorderSide.LeftBorder, BorderStyle2.Thin, color2);            
        fromat.SetBorder(BorderSide.TopBorder, BorderStyle2.Thin, color4);
        cell.ApplyStyleInternal(fromat);


        // Top Right corner
        CellEditor cell2 = this.TargetSheet.GetCell(Graphic.Left, Graphic.Bottom, false);
        fromat = new CellFormat7(Environment);
        fromat.SetBorder(BorderSide.RightBorder, BorderStyle2.Thin, color3);
        fromat.SetBorder(BorderSide.TopBorder, BorderStyle2.Thin, color4);
        cell2.ApplyStyleInternal(fromat);


        // Bottom Left corner
        CellEditor cell3 = this.TargetSheet.GetCell(Graphic.Right, Graphic.Top, false);
        fromat = new CellFormat7(Environment);
        fromat.SetBorder(BorderSide.LeftBorder, BorderStyle2.Thin, color2);
        fromat.SetBorder(BorderSide.BottomBorder, BorderStyle2.Thin, color5);
        cell3.ApplyStyleInternal(fromat);


        // Bottom Right corner
        CellEditor cell4 = this.TargetSheet.GetCell(Graphic.Right, Graphic.Bottom, false);
        fromat = new CellFormat7(Environment);
        fromat.SetBorder(BorderSide.RightBorder, BorderStyle2.Thin, color3);
        fromat.SetBorder(BorderSide.BottomBorder, BorderStyle2.Thin, color5);
        cell4.ApplyStyleInternal(fromat);
    }


    /// <summary>
    /// The page-field block is cleared only when there are page fields, and the main rectangle is
    /// always cleared. The offsets and outline are then reset so the next build recreates them.
    /// </summary>
    private void ClearRegion()
    {
        this.Graphic.PageCount = RowCount2;
        
        int nFirstRow = Graphic.Left;
        int nFirstColumn = Graphic.Top;
        int nLastRow = Graphic.Right;
        int nLastColumn = Graphic.Bottom;

        if (Graphic.PageCount > 0)
        {
            TargetSheet.ClearRange(Anchor.FirstRow, Anchor.FirstColumn, Anchor.LastRow, Anchor.LastColumn);
        }
        TargetSheet.ClearRange(nFirstRow, nFirstColumn, nLastRow, nLastColumn);
        Graphic.ColumnOffsets = null;
        Graphic.RowOffsets = null;
        Graphic.Outline = null;
    }



    /// <summary>
    /// the function to calculate the value and render the PivotTable.
    /// </summary>
    [ToggleAttribute(false)] internal void Render(
        EvalContext context
    )
    {
        // With no source rows, or an empty row set, nothing is cleared and the previous output
        // stays on the sheet.
        RowSet pc = Graphic.Source.GetRows();
        if (pc == null || pc.Count == 0)
            return;

        this.ActiveHandle = this.Graphic.GetSheet();



        // clear the existed data in the result area.
        this.ClearRegion();

        // calculate the evaluation result.
        this.BuildAll(context);
        this.UpdateBounds();





        // The painter steps bracket the cell writes: Prepare and ApplyRules run first, then the
        // values and cells are written, and CommitAll and BindSelections run last.
        if (!this.IsEmpty)
        {
            BorderPainter3 painter = new BorderPainter3(this);
            painter.Prepare();
            painter.ApplyRules();

            this.ApplyCellValues();

            this.WriteCells(context);


            // if the grand sub total has been turned on.
            if (this.NeedsCache)
            {
                // The cache is built from the Values, Fields and ColumnSources left after the
                // first pass. The second pass then runs with IsSecondPass set to true.
                CacheSeries();



                this.IsSecondPass = true; // used to prevent recursive entrance.
                this.WriteCells(context);
                this.IsSecondPass = false;
            }

            painter.CommitAll();
            painter.BindSelections();
            this.Graphic.IsRendered = true;

        }
        else
        {
            this.DrawBorders();
        }

        // ActiveHandle is cleared before the optional merge. Any exception from the merge is
        // caught and ignored, so ReleaseSeries still runs.
        ActiveHandle = null;
        try
        {
            if (Graphic.MergesLabels())
            {
                // Merging runs only when the row span of the rectangle is under 20000.
                if (Graphic.Right - Graphic.Left < 20000)
                {
                    LayoutOptions blockAnalysisSetting = new LayoutOptions();
                    blockAnalysisSetting.SetMergeCells(true);
                    this.SourceSheet.MergeRange(Graphic.Left, Graphic.Top, Graphic.Right, Graphic.Bottom, blockAnalysisSetting);
                }
            }
        }
        catch (Exception)
        {
        }

        ReleaseSeries();
    }

    /// <summary>
    /// A null list is skipped, so this can be called more than once or before any build.
    /// </summary>
    internal void ReleaseSeries()
    {
        if (this.Fields != null)
        {
            foreach (DataRow2 field in this.Fields)
            {
                field.Data = null;
            }
        }
        if (this.ColumnSources != null)
        {
            foreach (DataRow2 field in this.ColumnSources)
            {
                field.Data = null;
            }
        }
    }
    #endregion



    #region BackupInfo    
    internal void CacheSeries()
    {        
        this.LeftTable = BuildDataTable();
        this.RightTable = BuildCache();
    }

    /// <summary>
    /// Returns null when there are no column sources. Otherwise it keeps one hash table of value
    /// columns and one of column positions per column-field level, plus one totals array per data
    /// field when several data fields sit in column placement. The row count is at least 1 even
    /// when Fields is empty.
    /// </summary>
    private ChartCache BuildCache()
    {
        if (this.ColumnSources == null)
        {
            return null;
        }

        int columnCount = this.ColumnSources.Count;
        int rowCount = (this.Fields == null || this.Fields.Count == 0) ? 1 : this.Fields.Count;

        Hashtable hashTables = new Hashtable();
        Hashtable cellLocationTables = new Hashtable();


        int datafieldCount = 1;
        if (this.BranchCount > 1 && (Graphic.ActiveFieldItem().Placement == LayoutMode.Column))
        {
            datafieldCount = BranchCount;
        }
        int nStoreRowOutline = 0;
        double[][] subTotalValues = new double[datafieldCount][];
        for (int i = 0; i < datafieldCount; i++)
        {
            subTotalValues[i] = new double[rowCount];
        }




        for (int i = 0; i < Graphic.ColumnFields().GetCount(); i++)
        {
            hashTables.Add(i, new Hashtable());
            cellLocationTables.Add(i, new Hashtable());
        }


        bool bHaveGrandTotal = false;

        for (int i = 0; i < columnCount; i++)
        {
            DataRow2 column = ColumnSources[i];
            if (column.GetKind() == ActionKind.Skip)
            {
                continue;
            }

            // The tables are keyed by level, so a column's level must be below the column-field
            // count for this lookup to find a table.
            Hashtable curHashTable = (Hashtable)hashTables[column.GetLevel()];
            Hashtable curCellLocationTable = (Hashtable)cellLocationTables[column.GetLevel()];


            // if is grandtotal
            if (column.IsGrandTotal())
            {
                // Each grand-total column copies its column of Values into the next totals slot,
                // in the order the grand totals appear.
                bHaveGrandTotal = true;

                for (int j = 0; j < rowCount; j++)
                {
                    subTotalValues[nStoreRowOutline][j] = this.Values[j, i];
                }

                nStoreRowOutline++;

                continue;
            }

            // if is innersubtotal
            if (column.IsSubtotal())
            {
                this.RecordValue(rowCount, i, column, curHashTable, curCellLocationTable);
                continue;
            }


            // Ordinary columns are stored at the deepest level under a key of every level's item
            // index joined by "#". Example: items 2, 0 and 5 across three column fields give
            // "2#0#5". Hashtable.Add throws on a duplicate key.
            int tempColIndex = Graphic.ColumnFields().GetCount() - 1;
            curHashTable = (Hashtable)hashTables[tempColIndex];
            curCellLocationTable = (Hashtable)cellLocationTables[tempColIndex];
            int nLastFieldItem = column[tempColIndex];
            
            string strKey = string.Empty;
            for (int j = 0; j < tempColIndex; j++)
            {
                strKey = strKey + column[j].ToString() + "#";
            }
            strKey = strKey + nLastFieldItem.ToString();


            double[] doubleCol = new double[rowCount];
            for (int j = 0; j < rowCount; j++)
            {
                doubleCol[j] = this.Values[j, i];
            }

            // add in two hashtable, curHashTable and curCellLocationTable.
            curHashTable.Add(strKey, doubleCol);
            curCellLocationTable.Add(strKey, i);
        }

        // Totals are extended or computed from the deepest level's tables, depending on whether a
        // grand total column was found.
        subTotalValues = this.AccumulateTotals(subTotalValues, bHaveGrandTotal, hashTables);

        if (this.HasEmptyGroup(hashTables))
        {
            this.PropagateSums(hashTables, cellLocationTables, Graphic.ColumnFields());
        }

        return new ChartCache(
            hashTables,
            cellLocationTables,
            subTotalValues
        );
    }


    /// <summary>
    /// Works on each totals row in place. With a grand total, non-compact rows of more than one
    /// value gain one entry per data field, or a single entry, holding the sums of the non-subtotal
    /// field rows. Example: [3, 4, 7] with the third entry a subtotal and one data field becomes
    /// [3, 4, 7, 7].
    /// </summary>
    private double[][] AccumulateTotals(
        double[][] totals,
        bool hasGrandTotal,
        Hashtable tables
    )
    {
        // add subTotal values

        int nLen = totals.Length;
        for (int i = 0; i < nLen; i++)
        {
            double[] currentRowValue = totals[i];
            int nCount = currentRowValue.Length;

            if (hasGrandTotal)
            {
                if (!Graphic.IsCompact() && nCount > 1)
                {
                    int datafieldCount = 1;
                    if (BranchCount > 1)
                    {
                        if ((Graphic.ActiveFieldItem().Placement == LayoutMode.Row))
                        {
                            datafieldCount = BranchCount;
                        }
                    }

                    
                    double[] rowTotal = new double[nCount + datafieldCount];  // rowTotal value
                    double[] rowDataFieldTotal = new double[datafieldCount];

                    for (int j = 0; j < nCount; j++)
                    {
                        double current = currentRowValue[j];
                        rowTotal[j] = current;

                        DataRow2 field = this.Fields[j];                        
                        if (!field.IsSubtotal())
                        {
                            if (datafieldCount > 1)
                            {
                                // The data field index is read from the field row at the active
                                // field's position, and indexes at or above BranchCount are left
                                // out of the sums.
                                int nIndex = field[Graphic.ActiveFieldItem().GetPosition()];
                                if (nIndex < BranchCount)
                                {
                                    rowDataFieldTotal[nIndex] += current;
                                }
                            }
                            else
                            {
                                rowDataFieldTotal[0] += current;
                            }
                        }
                    }

                    int nDataFieldLen = rowDataFieldTotal.Length;
                    for (int k = 0; k < nDataFieldLen; k++)
                    {
                        rowTotal[nCount + k] = rowDataFieldTotal[k];
                    }

                    // renew row
                    totals[i] = rowTotal;
                }
            }
            else
            {
                // Without a grand total the row is rebuilt by adding every column array from the
                // deepest level's table, then appending the same per-data-field sums.
                double[] rowTotal = null;


                int arrayLenDelta = 0;
                if (!Graphic.IsCompact() && nCount > 1)
                {
                    if (BranchCount > 1 && (Graphic.ActiveFieldItem().Placement == LayoutMode.Row))
                    {
                        arrayLenDelta = BranchCount;
                    }
                    else
                    {
                        arrayLenDelta = 1;
                    }
                }
                rowTotal = new double[nCount + arrayLenDelta];




                Hashtable ht = (Hashtable)tables[tables.Count - 1];
                IEnumerator ide = ht.Keys.GetEnumerator();




                while (ide.MoveNext())
                {
                    string strKey = (string)ide.Current;
                    // With several totals rows, only keys whose segment at the active field's
                    // position equals i are added. Example: with position 0 and i 1, key "1#3" is
                    // included and "0#3" is skipped.
                    if (nLen > 1)
                    {
                        int nRowIndex2SumDataField = Graphic.ActiveFieldItem().GetPosition();
                        if (ColorCodec.ParseInt(strKey.Split('#')[nRowIndex2SumDataField]) != i)
                        {
                            continue;
                        }
                    }

                    double[] oneSet = (double[])ht[strKey];
                    for (int k = 0; k < oneSet.Length; k++)
                    {
                        rowTotal[k] = rowTotal[k] + oneSet[k];
                    }
                }



                if (!Graphic.IsCompact() && nCount > 1)
                {
                    double[] rowItemTotal = new double[arrayLenDelta];

                    for (int j = 0; j < nCount; j++)
                    {
                        DataRow2 field = this.Fields[j];
                        if (!field.IsSubtotal())
                        {
                            double current = rowTotal[j];
                            if (arrayLenDelta > 1)
                            {
                                int idxInRowTotal = field[Graphic.ActiveFieldItem().GetPosition()];
                                if (idxInRowTotal < BranchCount)
                                {
                                    rowItemTotal[idxInRowTotal] += current;
                                }
                            }
                            else
                            {
                                rowItemTotal[0] += current;
                            }
                        }
                    }


                    int nDataFieldLen = rowItemTotal.Length;
                    for (int k = 0; k < nDataFieldLen; k++)
                    {
                        rowTotal[nCount + k] = rowItemTotal[k];
                    }
                }


                totals[i] = rowTotal;
            }
        }

        return totals;
    }


    /// <summary>
    /// Copies one column of Values and stores it under a key made of the item indexes from level 0
    /// up to the row's own level. Example: a level-1 row with items 2 and 4 gets "2#4", and as an
    /// expanded subtotal for data index 0 it becomes "2#4#0".
    /// </summary>
    private void RecordValue(
        int rowCount,
        int column,
        DataRow2 row,
        Hashtable values,
        Hashtable locations
    )
    {
        int colIndex = row[row.GetLevel()];
        double[] doubleCol = new double[rowCount];
        for (int i = 0; i < rowCount; i++)
        {
            doubleCol[i] = this.Values[i, column];
        }

        string strKey = string.Empty;
        if (row.GetLevel() > 0)
        {
            for (int j = 0; j < row.GetLevel(); j++)
            {
                strKey = strKey + row[j].ToString() + "#";
            }
            strKey = strKey + colIndex.ToString();
        }
        else
        {
            strKey = strKey + colIndex.ToString();
        }

        if (row.IsSubtotal() && row.IsExpanded()) // isColFieldSubTotal && expanded
        {
            strKey = strKey + "#" + row.GetDataIndex().ToString();
        }

        values.Add(strKey, doubleCol);
        locations.Add(strKey, column);
    }
    #endregion
}
