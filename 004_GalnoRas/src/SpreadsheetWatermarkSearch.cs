/*
 * Searches a worksheet's cells for possible watermarks. The method is an iterator, so nothing runs
 * until the caller enumerates it. Cells are checked only when the Cells flag is set and the
 * criteria yield a pattern. Each cell is wrapped and returned when the criteria match it.
 */
using System.Collections.Generic;
using Aspose.Cells;
using GalnoRas.Watermark.Contents.Spreadsheet;
using GalnoRas.Watermark.Search;
using GalnoRas.Watermark.Search.Objects;
using GalnoRas.Watermark.Search.SearchCriteria;
using GalnoRas.Watermark.Search.Watermarks;

internal sealed class SpreadsheetWatermarkSearch : ContentSearcher<SpreadsheetWorksheet>
{

    public override IEnumerable<PossibleWatermark> SearchContentPart(SpreadsheetWorksheet worksheet, SearchCriteria searchCriteria, SearchableObjects searchableObjects)
    {

        // If the Cells flag is not set, the sequence is empty.
        if ((searchableObjects.SpreadsheetSearchableObjects & SpreadsheetSearchableObjects.Cells) != 0)
        {
            SearchCriteriaPattern criteriaVisitor = new SearchCriteriaPattern();
            // The visitor collects a pattern from the criteria; with no pattern, no cell is
            // examined.
            searchCriteria.Accept(criteriaVisitor);

            if (criteriaVisitor.GetPattern() != null)
            {
                var worksheetCells = worksheet.GetNativeWorksheet().Cells;

                // Every cell in the native worksheet's Cells collection is wrapped and tested
                // against the full criteria.
                foreach (Cell cell in worksheetCells)
                {
                    SpreadsheetCellPossibleWatermark spreadsheetCellPossibleWatermark = new SpreadsheetCellPossibleWatermark(cell, worksheet);
                    if (searchCriteria.Matches(spreadsheetCellPossibleWatermark))
                    {
                        yield return spreadsheetCellPossibleWatermark;
                    }
                }
            }
        }
    }
}
