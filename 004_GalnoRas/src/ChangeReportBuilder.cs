/*
 * Builds the summary page of a comparison report in a DraneZo PDF document. BuildReport first
 * walks the compared items through CountChanges, which sorts each item by shape and recurses
 * through CountPair, CountItem and the list, aligned, matrix and block helpers, adding to three
 * instance counters. It then appends a page, has ComparisonReport write the heading, and adds one
 * coloured line for each count whose show or detect option is on. With ExtendedSummaryPage set, it
 * also fills the thread-static word and symbol counts and lists the date, paths and version below.
 */
using DraneZo;
using GalnoRas.Comparison.Options;

/// <summary>
/// Appends a summary page with the deleted, inserted and changed counts. The word and symbol counts
/// are kept per thread and set afresh for each report.
/// </summary>
internal sealed class ChangeReportBuilder
{
    /// <summary>
    /// Only the constructor zeroes these totals and only the Count methods raise them, so each
    /// BuildReport call adds to what earlier calls on this instance counted.
    /// </summary>
    private int insertedCount;
    private int deletedCount;
    private int changedCount;
    [System.ThreadStatic]
    private static int wordsCount;
    [System.ThreadStatic]
    private static int symbolsCount;
    /// <summary>
    /// Split uses these separators when CountWordsAndSymbols cuts the collected text into words.
    /// </summary>
    private static char[] wordSeparators;

    internal ChangeReportBuilder()
    {
        deletedCount = 0;
        insertedCount = 0;
        changedCount = 0;
    }

    internal void BuildReport(System.Collections.Generic.List<ChangeElement> comparedItems, Document pdfDocument, CompareOptions compareOptions)
    {

        pdfDocument.Pages.Add();

        var pdfPage = pdfDocument.Pages[pdfDocument.Pages.Count];

        // Counting must finish before the branch below, which uses the three totals to choose
        // between the per-kind lines and the equal-files message.
        CountChanges(comparedItems);
        var infoFragment = new DraneZo.Text.TextFragment();
        var insFragment = new DraneZo.Text.TextFragment();
        var delFragment = new DraneZo.Text.TextFragment();
        var changFragment = new DraneZo.Text.TextFragment();
        var firstLineFragment = new DraneZo.Text.TextFragment();
        var empty = new DraneZo.Text.TextFragment();
        ComparisonReport.WriteSummaryText(firstLineFragment, changFragment, pdfPage, compareOptions);

        if (deletedCount != 0 || insertedCount != 0 || changedCount != 0)
        {
            // When all three options are off, none of the count lines below is added, so this
            // notice is written in their place.
            if (!compareOptions.ShowInsertedContent && !compareOptions.ShowDeletedContent && !compareOptions.DetectStyleChanges)
            {
                empty.Text = "Show content option is disabled";
                empty.Position.YIndent = 0;
                empty.Position.XIndent = 0;
                empty.TextState.ForegroundColor = DraneZo.Color.Black;
                pdfPage.Paragraphs.Add(empty);
            }
            if (compareOptions.ShowDeletedContent)
            {
                LoggerHub.LogTrace("Calculating count of deleted components.");
                infoFragment.Text = "Count of Deleted elements: " + deletedCount.ToString();
                infoFragment.Position.YIndent = 0;
                infoFragment.Position.XIndent = 0;
                // Each count line takes its colour from the matching item style, and ToPdfColor
                // converts that colour one channel at a time.
                infoFragment.TextState.ForegroundColor = ToPdfColor(compareOptions.DeletedItemStyle.FontColor);
                pdfPage.Paragraphs.Add(infoFragment);
                LoggerHub.LogTrace("Count of deleted components was calculated.");
            }
            if (compareOptions.ShowInsertedContent)
            {
                LoggerHub.LogTrace("Calculating count of inserted components.");
                insFragment.Text = "Count of Inserted elements: " + insertedCount.ToString();
                insFragment.Position.YIndent = 0;
                insFragment.Position.XIndent = 0;
                insFragment.TextState.ForegroundColor = ToPdfColor(compareOptions.InsertedItemStyle.FontColor);
                pdfPage.Paragraphs.Add(insFragment);
                LoggerHub.LogTrace("Count of inserted components was calculated.");
            }
            if (compareOptions.DetectStyleChanges)
            {
                LoggerHub.LogTrace("Calculating count of changed components.");
                delFragment.Text = "Count of Changed elements: " + changedCount.ToString();
                delFragment.Position.YIndent = 0;
                delFragment.Position.XIndent = 0;
                delFragment.TextState.ForegroundColor = ToPdfColor(compareOptions.ChangedItemStyle.FontColor);
                pdfPage.Paragraphs.Add(delFragment);
                LoggerHub.LogTrace("Count of changed components was calculated.");
            }
        }
        else
        {
            // Reached only when all three totals are zero, whatever the show options say.
            infoFragment.Text = "SOURCE AND TARGET FILES ARE EQUAL";
            infoFragment.Position.YIndent = 0;
            infoFragment.Position.XIndent = 0;
            infoFragment.TextState.ForegroundColor = DraneZo.Color.Black;
            pdfPage.Paragraphs.Add(infoFragment);
        }

        if (compareOptions.ExtendedSummaryPage)
        {
            // Word and symbol counts are computed only here, so they are current only for reports
            // that include the extended statistics.
            CountWordsAndSymbols(comparedItems);
            AddExtendedStatistics(pdfPage, compareOptions);
        }
    }
    private static void AddExtendedStatistics(DraneZo.Page pdfPage, CompareOptions compareOptions)
    {
        // An empty fragment acts as a blank line before the heading, and another one does the same
        // before the date line.
        pdfPage.Paragraphs.Add(new DraneZo.Text.TextFragment());
        var staticstikFragment = new DraneZo.Text.TextFragment();
        staticstikFragment.Text = "Extended statistics";
        staticstikFragment.Position.YIndent = 0;
        staticstikFragment.Position.XIndent = 0;
        staticstikFragment.HorizontalAlignment = HorizontalAlignment.Center;
        staticstikFragment.TextState.ForegroundColor = DraneZo.Color.Black;
        pdfPage.Paragraphs.Add(staticstikFragment);

        pdfPage.Paragraphs.Add(new DraneZo.Text.TextFragment());
        var dateFrag = new DraneZo.Text.TextFragment();
        // Date, time, paths and version all come from compareOptions.diffHelper, while the two
        // counts come from the thread-static fields that CountWordsAndSymbols filled.
        dateFrag.Text = "Comparison date: " + compareOptions.diffHelper.GetCompareDate().ToString();
        dateFrag.Position.YIndent = 0;
        dateFrag.Position.XIndent = 0;
        dateFrag.TextState.ForegroundColor = DraneZo.Color.Black;
        pdfPage.Paragraphs.Add(dateFrag);

        var timeFrag = new DraneZo.Text.TextFragment();
        timeFrag.Text = "Comparison time: " + compareOptions.diffHelper.GetCompareTime();
        timeFrag.Position.YIndent = 0;
        timeFrag.Position.XIndent = 0;
        timeFrag.TextState.ForegroundColor = DraneZo.Color.Black;
        pdfPage.Paragraphs.Add(timeFrag);

        var srcFileDirFrag = new DraneZo.Text.TextFragment();
        srcFileDirFrag.Text = "Source file path: " + compareOptions.diffHelper.GetSourceFileDirectory();
        srcFileDirFrag.Position.YIndent = 0;
        srcFileDirFrag.Position.XIndent = 0;
        srcFileDirFrag.TextState.ForegroundColor = DraneZo.Color.Black;
        pdfPage.Paragraphs.Add(srcFileDirFrag);

        var wordsCountFrag = new DraneZo.Text.TextFragment();
        wordsCountFrag.Text = "Count of words: " + wordsCount.ToString();
        wordsCountFrag.Position.YIndent = 0;
        wordsCountFrag.Position.XIndent = 0;
        wordsCountFrag.TextState.ForegroundColor = DraneZo.Color.Black;
        pdfPage.Paragraphs.Add(wordsCountFrag);

        var symbolsCountFrag = new DraneZo.Text.TextFragment();
        symbolsCountFrag.Text = "Count of symbols: " + symbolsCount.ToString();
        symbolsCountFrag.Position.YIndent = 0;
        symbolsCountFrag.Position.XIndent = 0;
        symbolsCountFrag.TextState.ForegroundColor = DraneZo.Color.Black;
        pdfPage.Paragraphs.Add(symbolsCountFrag);

        var targetFileDirFrag = new System.Collections.Generic.List<DraneZo.Text.TextFragment>();
        // With two or more targets, each path gets a numbered label, so two paths give "Target
        // file path (1)" and "(2)". Otherwise only the entry at index 0 is shown.
        if (compareOptions.diffHelper.GetTargetFileDirectories().Count > 1)
        {
            for (int i = 0; i < compareOptions.diffHelper.GetTargetFileDirectories().Count; i++)
            {
                targetFileDirFrag.Add(new DraneZo.Text.TextFragment());
                targetFileDirFrag[i].Text = $"Target file path ({i + 1}): " + compareOptions.diffHelper.GetTargetFileDirectories()[i];
                targetFileDirFrag[i].Position.YIndent = 0;
                targetFileDirFrag[i].Position.XIndent = 0;
                targetFileDirFrag[i].TextState.ForegroundColor = DraneZo.Color.Black;
                pdfPage.Paragraphs.Add(targetFileDirFrag[i]);
            }
        }
        else
        {
            targetFileDirFrag.Add(new DraneZo.Text.TextFragment());
            targetFileDirFrag[0].Text = "Target file path: " + compareOptions.diffHelper.GetTargetFileDirectories()[0];
            targetFileDirFrag[0].Position.YIndent = 0;
            targetFileDirFrag[0].Position.XIndent = 0;
            targetFileDirFrag[0].TextState.ForegroundColor = DraneZo.Color.Black;
            pdfPage.Paragraphs.Add(targetFileDirFrag[0]);
        }

        var versionFrag = new DraneZo.Text.TextFragment();
        versionFrag.Text = "Comparison version: " + compareOptions.diffHelper.GetProductVersion();
        versionFrag.Position.YIndent = 0;
        versionFrag.Position.XIndent = 0;
        versionFrag.TextState.ForegroundColor = DraneZo.Color.Black;
        pdfPage.Paragraphs.Add(versionFrag);
    }
    private static void CountWordsAndSymbols(System.Collections.Generic.List<ChangeElement> comparedItems)
    {
        // Text from the three supported item kinds is appended with nothing between items, and any
        // other kind of ChangeElement adds nothing.
        string contantFrom = "";
        ChangeElement comparedItem = null;

        for (int i = 0; i < comparedItems.Count; i++)
        {
            comparedItem = comparedItems[i];
            if (comparedItem is ChangeSet)
            {
                var tempComp = comparedItem as ChangeSet;
                contantFrom += tempComp.GetText();
            }
            if (comparedItem is TableComparisonResult)
            {
                var tempComp = comparedItem as TableComparisonResult;
                contantFrom += tempComp.Key();
            }
            if (comparedItem is AnnotationChange)
            {
                var tempComp = comparedItem as AnnotationChange;
                contantFrom += tempComp.JoinedText();
            }
        }
        // Symbols are all characters of the joined text, separators included, and words are the
        // non-empty pieces after splitting. If a space is a separator, "ab  cd" gives 6 symbols
        // and 2 words.
        symbolsCount = contantFrom.Length;
        wordsCount = 0;
        var contantWords = contantFrom.Split(wordSeparators);
        foreach (var word in contantWords)
        {
            if (word.Length > 0)
                wordsCount += 1;
        }
    }
    private void CountChanges(System.Collections.Generic.IEnumerable<ChangeElement> comparedItems)
    {
        foreach (var item in comparedItems)
        {
            // Recovered items are left out of every total.
            if (item.GetChangeType() == GalnoRas.Comparison.Options.ChangeType.Recovered)
                continue;

            // Record sets go to CountPair, and any other element is classified by CountItem.
            if (item is IRecordSet currentPair)
            {
                CountPair(currentPair);
            }
            else
            {
                CountItem(item);
            }
        }
    }
    private void CountPair(IRecordSet paired)
    {
        // An Inserted, Deleted or StyleChanged pair counts once as a whole and its rows are not
        // visited. Every other type falls to the default branch, which looks at the rows.
        switch (paired.GetChangeType())
        {
            case GalnoRas.Comparison.Options.ChangeType.Inserted:
                insertedCount++;
                break;
            case GalnoRas.Comparison.Options.ChangeType.Deleted:
                deletedCount++;
                break;
            case GalnoRas.Comparison.Options.ChangeType.StyleChanged:
                changedCount++;
                break;
            case GalnoRas.Comparison.Options.ChangeType.Added:
            case GalnoRas.Comparison.Options.ChangeType.NotModified:
            default:
                // The pair's own style changes are counted only when its type is Modified.
                if (paired.GetStyleChanges() != null && paired.GetStyleChanges().Length != 0)
                {
                    var pairedItemState = paired.GetChangeType();
                    if (pairedItemState.Equals(GalnoRas.Comparison.Options.ChangeType.Modified))
                        changedCount++;
                }

                // Each row is counted on two separate axes: a row with style changes adds to
                // changedCount and can also add to the inserted or deleted total by its type. A
                // NotModified pair with one Inserted row that has style changes and one Deleted
                // row gives changed 1, inserted 1 and deleted 1.
                foreach (StyleChangeBase child in paired.Rows())
                {
                    if (child.GetStyleChanges() != null && child.GetStyleChanges().Length != 0)
                        changedCount++;

                    var pair = child.GetChangeType();
                    switch (pair)
                    {
                        case GalnoRas.Comparison.Options.ChangeType.Inserted:
                            insertedCount++;
                            break;
                        case GalnoRas.Comparison.Options.ChangeType.Deleted:
                            deletedCount++;
                            break;
                    }
                }
                break;
        }
    }
    private void CountItem(ChangeElement comparedItem)
    {
        // Style changes are counted before the type is checked, so an Inserted or Deleted item
        // with style changes adds to two totals.
        if (comparedItem.GetStyleChanges() != null && comparedItem.GetStyleChanges().Length != 0)
            changedCount++;

        switch (comparedItem.GetChangeType())
        {
            // Inserted and Deleted items are counted as a whole and return without going into
            // their children.
            case GalnoRas.Comparison.Options.ChangeType.Inserted:
                insertedCount++;
                return;
            case GalnoRas.Comparison.Options.ChangeType.Deleted:
                deletedCount++;
                return;
        }

        // The shapes are tested in this order and only the first match is walked. An element that
        // has none of these shapes adds only its style changes.
        if (comparedItem is IMetadataList paragraph)
        {
            CountList(paragraph);
        }
        else if (comparedItem is AlignedItem cell)
        {
            CountAligned(cell);
        }
        else if (comparedItem is IMatrixHolder table)
        {
            CountMatrix(table);
        }
    }
    private void CountList(IMetadataList paragraph)
    {
        // Empty entry lists are skipped. The cast throws InvalidCastException if the collection
        // does not implement IEnumerable<IRecordSet>.
        if (paragraph.Entries().Count > 0)
            this.CountPairs((System.Collections.Generic.IEnumerable<IRecordSet>)paragraph.Entries());
    }
    private void CountAligned(AlignedItem cell)
    {
        if (cell.Runs().Count > 0)
            this.CountPairs((System.Collections.Generic.IEnumerable<IRecordSet>)cell.Runs());
    }
    private void CountMatrix(IMatrixHolder table)
    {
        var rows = table.Rows();
        // Each row is enumerated as an IMetadataBlock array, and CountBlock counts every cell on
        // its own.
        foreach (IMetadataBlock[] row in rows)
            foreach (var cell in row)
                this.CountBlock(cell);
    }
    private void CountBlock(IMetadataBlock cell)
    {
        if (cell.GetStyleChanges() != null && cell.GetStyleChanges().Length != 0)
            changedCount++;

        // As in CountItem, inserted or deleted cells stop here, and other cells pass their values
        // to CountPairs.
        switch (cell.GetChangeType())
        {
            case GalnoRas.Comparison.Options.ChangeType.Inserted:
                insertedCount++;
                break;
            case GalnoRas.Comparison.Options.ChangeType.Deleted:
                deletedCount++;
                break;
            default:
                this.CountPairs((System.Collections.Generic.IEnumerable<IRecordSet>)cell.Values());
                break;
        }
    }
    private void CountPairs(System.Collections.Generic.IEnumerable<IRecordSet> comparedItems)
    {
        foreach (var item in comparedItems)
        {
            this.CountPair(item);
        }
    }
    private static DraneZo.Color ToPdfColor(System.Drawing.Color color)
    {
        // Copies alpha, red, green and blue unchanged into the DraneZo colour.
        return DraneZo.Color.FromArgb(color.A, color.R, color.G, color.B);
    }
}
