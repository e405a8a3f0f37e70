/*
 * Builds a localized summary worksheet in an Aspose.Cells workbook from a tree of comparison
 * change nodes. BuildSummaryPage resolves a culture and adds a sheet named after the localized
 * summary title. It then uses CountChanges to fill instance counters for inserted, deleted and
 * style-changed nodes, and writes labels in column A with counts in column F, each merged over two
 * rows. When the extended summary option is on, it resets static word, symbol and cell totals,
 * fills them with CollectStatistics, and lets BuildExtendedStatistics add more rows below. All
 * three of those steps run under one shared static lock.
 */
using System;

using System.Buffers;


using System.Drawing;

using System.Drawing.Imaging;



using System.Runtime.InteropServices;

using System.Runtime.Versioning;

using System.Security;


using System.Threading;




using System;

using System.Collections.Generic;



using System.Drawing;

using System.Drawing.Imaging;


using System.Linq;


using System.Runtime.InteropServices;

using System.Runtime.Versioning;

using System.Security;


using System.Threading;





using GalnoRas.Comparison.Options;







internal sealed partial class ComparisonReportBuilder
{
    /// <summary>
    /// Counts are added to the instance counters without resetting them first, so a second call on
    /// the same instance reports the sum of both trees.
    /// </summary>
    public void BuildSummaryPage(System.Collections.Generic.List<ChangeStateBase> changes, Aspose.Cells.Workbook workbook, GalnoRas.Comparison.Options.CompareOptions options)
    {
        System.Globalization.CultureInfo cultureInfo = System.Threading.Thread.CurrentThread.CurrentCulture;
        // An unsupported culture falls back to en-US, so every localized lookup here and in
        // BuildExtendedStatistics resolves against a supported locale.
        if (!GalnoRas.Comparison.Localization.SupportedLocales.IsLocaleSupported(cultureInfo))
        {
            LoggerHub.LogWarning("current culture is not supported, set default culture");
            cultureInfo = new System.Globalization.CultureInfo("en-US");
        }
        Localizer localizer = new Localizer();
        string text = localizer.__ne06704c2bec16abf367d6eb6("SUMMARY.PAGE", cultureInfo);
        LoggerHub.LogTrace("Calculating count of deleted and inserted components.");
        string text3 = localizer.__ne06704c2bec16abf367d6eb6("SHOW.CONTENT.DISABLED", cultureInfo);
        string str = localizer.__ne06704c2bec16abf367d6eb6("COUNT.OF.DELETED.COMPONENTS", cultureInfo);
        string str2 = localizer.__ne06704c2bec16abf367d6eb6("COUNT.OF.INSERTED.COMPONENTS", cultureInfo);
        string text4 = localizer.__ne06704c2bec16abf367d6eb6("NUMBER.OF.CHANGED.STYLES", cultureInfo);
        string equalsLabel = localizer.__ne06704c2bec16abf367d6eb6("SOURCE.AND.TARGET.FILE.ARE.EQUALS", cultureInfo);
        LoggerHub.LogTrace("Count of deleted components was calculated.");
        LoggerHub.LogTrace("Count of inserted components was calculated.");
        // The sheet is created under the localized title and then found by that same string
        // everywhere. BuildExtendedStatistics fetches the title again with the same culture to
        // reach this sheet.
        workbook.Worksheets.Add(text);
        Aspose.Cells.CellsFactory cellsFactory = new Aspose.Cells.CellsFactory();
        workbook.Worksheets[text].Cells["A1"].Value = text;
        Aspose.Cells.Style style = cellsFactory.CreateStyle();
        style.Font.Size = 24;
        style.Font.IsBold = true;
        style.Font.Color = options.GetHighlightColor();
        workbook.Worksheets[text].Cells["A1"].SetStyle(style);
        // Merge takes a zero-based first row, first column, row count and column count, so (0, 0,
        // 3, 5) spans A1:E3 and the title fills the top three rows.
        workbook.Worksheets[text].Cells.Merge(0, 0, 3, 5);
        Aspose.Cells.Style style2 = cellsFactory.CreateStyle();
        // The counters must be filled before the branch below reads them.
        this.CountChanges(changes);
        // Equality is judged from the counts alone, whatever the Show options say. For example,
        // zero inserts, deletes and style changes puts the equals message in A4 even when every
        // display option is off.
        if (this.deletedCount == 0 && this.insertedCount == 0 && this.styleChangedCount == 0)
        {
            workbook.Worksheets[text].Cells["A4"].Value = equalsLabel;
            style2.Font.Color = System.Drawing.Color.Black;
            style2.Font.Size = 16;
            workbook.Worksheets[text].Cells["A4"].SetStyle(style2);
        }
        else
        {
            // Reached only when something changed but none of the three categories is shown. It
            // cannot clash with the deleted label below, which needs ShowDeletedContent.
            if (!options.ShowDeletedContent && !options.ShowInsertedContent && !options.DetectStyleChanges)
            {
                workbook.Worksheets[text].Cells["A4"].Value = text3;
                style2.Font.Color = System.Drawing.Color.Black;
                style2.Font.Size = 16;
                workbook.Worksheets[text].Cells["A4"].SetStyle(style2);
            }
            if (options.ShowDeletedContent)
            {
                workbook.Worksheets[text].Cells["A4"].Value = str;
                style2.Font.Color = options.DeletedItemStyle.FontColor;
                style2.Font.Size = 16;
                workbook.Worksheets[text].Cells["A4"].SetStyle(style2);
            }
            // Layout: deleted on rows 4–5, inserted on rows 6–7 and changed styles on rows 8–9.
            // Each label is merged across A:E and each count across two rows of F, e.g. Merge(3,
            // 5, 2, 1) spans F4:F5.
            workbook.Worksheets[text].Cells.Merge(3, 0, 2, 5);
            if (options.ShowInsertedContent)
            {
                workbook.Worksheets[text].Cells["A6"].Value = str2;
            }
            style2.Font.Color = options.InsertedItemStyle.FontColor;
            style2.Font.Size = 16;
            workbook.Worksheets[text].Cells["A6"].SetStyle(style2);
            workbook.Worksheets[text].Cells.Merge(5, 0, 2, 5);
            if (options.DetectStyleChanges)
            {
                workbook.Worksheets[text].Cells["A8"].Value = text4;
            }
            style2.Font.Color = options.ChangedItemStyle.FontColor;
            style2.Font.Size = 16;
            workbook.Worksheets[text].Cells["A8"].SetStyle(style2);
            workbook.Worksheets[text].Cells.Merge(7, 0, 2, 5);
            if (options.ShowDeletedContent)
            {
                workbook.Worksheets[text].Cells["F4"].Value = this.deletedCount;
                workbook.Worksheets[text].Cells.Merge(3, 5, 2, 1);
            }
            if (options.ShowInsertedContent)
            {
                workbook.Worksheets[text].Cells["F6"].Value = this.insertedCount;
                workbook.Worksheets[text].Cells.Merge(5, 5, 2, 1);
            }
            if (options.DetectStyleChanges)
            {
                workbook.Worksheets[text].Cells["F8"].Value = this.styleChangedCount;
                workbook.Worksheets[text].Cells.Merge(7, 5, 2, 1);
            }
        }
        if (options.ExtendedSummaryPage)
        {
            // The statistics fields are static, so the reset, the collection and the write all run
            // under one static lock. This keeps two builders from mixing their totals on the
            // shared fields.
            lock (ComparisonReportBuilder.statisticsLock)
            {
                // Totals are zeroed first because CollectStatistics only ever adds to them.
                ComparisonReportBuilder.wordCount = 0;
                ComparisonReportBuilder.symbolCount = 0;
                ComparisonReportBuilder.cellCount = 0;
                ComparisonReportBuilder.CollectStatistics(changes);
                ComparisonReportBuilder.BuildExtendedStatistics(workbook, options, cultureInfo, localizer);
            }
        }
    }

    /// <summary>
    /// Walks workbook and container children. Each table adds to the static cell, word and
    /// symbol counts, so they end up describing all tables visited.
    /// </summary>
    private static void CollectStatistics(System.Collections.Generic.List<ChangeStateBase> items)
    {
        foreach (ChangeStateBase item in items)
        {
            if (item is WorkbookDocumentInfo)
            {
                ComparisonReportBuilder.CollectStatistics((item as WorkbookDocumentInfo).children);
            }
            if (item is ContainerItem3)
            {
                ComparisonReportBuilder.CollectStatistics((item as ContainerItem3).children);
            }
            if (item is TableItem)
            {
                TableItem tableItem = item as TableItem;
                // Every child of a table counts as one cell.
                ComparisonReportBuilder.cellCount += tableItem.children.Count<ChangeStateBase>();
                string text = "";
                foreach (ChangeStateBase cell in tableItem.children)
                {
                    // Each table child is cast to CellComparisonItem2; a child of any other type
                    // throws InvalidCastException here.
                    foreach (ComparisonRunItem runItem in ((CellComparisonItem2)cell).children)
                    {
                        // Every run name is followed by a space, so the last word of one run or
                        // cell splits apart from the first word of the next.
                        text = text + runItem.ItemName() + " ";
                    }
                }
                // Split keeps empty pieces: "a, b " gives "a", "", "b", "". The predicate decides
                // which pieces count as words, and the selector gives each piece's share of the
                // symbol total.
                string[] source = text.Split(ComparisonReportBuilder.wordSeparators);
                // Both delegates are built on first use and cached in static fields of
                // StatisticsCallbacks, so later tables and later calls reuse them.
                ComparisonReportBuilder.wordCount += source.Count(ComparisonReportBuilder.StatisticsCallbacks.CountPredicate ?? (ComparisonReportBuilder.StatisticsCallbacks.CountPredicate = new System.Func<string, bool>(ComparisonReportBuilder.StatisticsCallbacks.Instance.atxs)));
                ComparisonReportBuilder.symbolCount += source.Sum(ComparisonReportBuilder.StatisticsCallbacks.LengthSelector ?? (ComparisonReportBuilder.StatisticsCallbacks.LengthSelector = new System.Func<string, int>(ComparisonReportBuilder.StatisticsCallbacks.Instance.atxt)));
            }
        }
    }

    /// <summary>
    /// Each node adds to at most one counter, checked in the order inserted, deleted, then style
    /// changes. CompositeNode4 children are visited whatever the parent's own state, so an inserted
    /// composite with two inserted children adds 3 to insertedCount.
    /// </summary>
    private void CountChanges(System.Collections.Generic.IEnumerable<ChangeStateBase> items)
    {
        foreach (ChangeStateBase item in items)
        {
            GalnoRas.Comparison.Options.ChangeType changeType = item.ChangeType();
            if (changeType == GalnoRas.Comparison.Options.ChangeType.Inserted)
            {
                this.insertedCount++;
            }
            else
            {
                if (changeType == GalnoRas.Comparison.Options.ChangeType.Deleted)
                {
                    this.deletedCount++;
                }
                else
                {
                    if (item.StyleChanges().Count > 0)
                    {
                        this.styleChangedCount++;
                    }
                }
            }
            if (item is CompositeNode4)
            {
                this.CountChanges((item as CompositeNode4).children);
            }
        }
    }

    /// <summary>
    /// Writes the extended block from row 10 down on the sheet BuildSummaryPage created. It must
    /// run after that sheet exists and after CollectStatistics has filled the static totals.
    /// </summary>
    private static void BuildExtendedStatistics(Aspose.Cells.Workbook workbook, GalnoRas.Comparison.Options.CompareOptions options, System.Globalization.CultureInfo culture, Localizer localizer)
    {
        string text = localizer.__ne06704c2bec16abf367d6eb6("SUMMARY.PAGE", culture);
        string extendedStatisticsLabel = localizer.__ne06704c2bec16abf367d6eb6("EXTENDED.STATISTICS", culture);
        string dateLabel = localizer.__ne06704c2bec16abf367d6eb6("COMPARISON.DATE", culture);
        string timeLabel = localizer.__ne06704c2bec16abf367d6eb6("COMPARISON.TIME", culture);
        string sourcePathLabel = localizer.__ne06704c2bec16abf367d6eb6("SOURCE.PATH", culture);
        string text3 = localizer.__ne06704c2bec16abf367d6eb6("TARGET.PATH", culture);
        string wordsLabel = localizer.__ne06704c2bec16abf367d6eb6("COUNT.OF.WORDS", culture);
        string symbolsLabel = localizer.__ne06704c2bec16abf367d6eb6("COUNT.OF.SYMBOLS", culture);
        string cellsLabel = localizer.__ne06704c2bec16abf367d6eb6("COUNT.OF.CELLS", culture);
        string versionLabel = localizer.__ne06704c2bec16abf367d6eb6("COMPARISON.VERSION", culture);
        Aspose.Cells.CellsFactory cellsFactory = new Aspose.Cells.CellsFactory();
        Aspose.Cells.Style style = cellsFactory.CreateStyle();
        // One Style object is reused for every cell and changed between writes. Its horizontal
        // alignment is switched after the heading, its font drops to 10 for the column F values,
        // and the heading alignment returns for the last value.
        style.HorizontalAlignment = (Aspose.Cells.TextAlignmentType)1802;
        style.VerticalAlignment = (Aspose.Cells.TextAlignmentType)1802;
        style.Font.Color = System.Drawing.Color.Black;
        style.Font.Size = 16;
        workbook.Worksheets[text].Cells["A10"].Value = extendedStatisticsLabel;
        workbook.Worksheets[text].Cells["A10"].SetStyle(style);
        workbook.Worksheets[text].Cells.Merge(9, 0, 2, 5);
        style.HorizontalAlignment = (Aspose.Cells.TextAlignmentType)257;
        workbook.Worksheets[text].Cells["A12"].Value = dateLabel;
        workbook.Worksheets[text].Cells["A12"].SetStyle(style);
        workbook.Worksheets[text].Cells.Merge(11, 0, 2, 5);
        workbook.Worksheets[text].Cells["A14"].Value = timeLabel;
        workbook.Worksheets[text].Cells["A14"].SetStyle(style);
        workbook.Worksheets[text].Cells.Merge(13, 0, 2, 5);
        workbook.Worksheets[text].Cells["A16"].Value = wordsLabel;
        workbook.Worksheets[text].Cells["A16"].SetStyle(style);
        workbook.Worksheets[text].Cells.Merge(15, 0, 2, 5);
        workbook.Worksheets[text].Cells["A18"].Value = symbolsLabel;
        workbook.Worksheets[text].Cells["A18"].SetStyle(style);
        workbook.Worksheets[text].Cells.Merge(17, 0, 2, 5);
        workbook.Worksheets[text].Cells["A20"].Value = cellsLabel;
        workbook.Worksheets[text].Cells["A20"].SetStyle(style);
        workbook.Worksheets[text].Cells.Merge(19, 0, 2, 5);
        workbook.Worksheets[text].Cells["A22"].Value = sourcePathLabel;
        workbook.Worksheets[text].Cells["A22"].SetStyle(style);
        workbook.Worksheets[text].Cells.Merge(21, 0, 2, 5);
        // num2 is the zero-based row of the next label, while A1 notation is one-based, so 23
        // writes "A24" and merges rows 24–25.
        int num2 = 23;
        // With more than one entry, each target label gets a number: three entries fill A24, A26
        // and A28, and the version label then lands at A30. A single entry gets one unnumbered
        // label at A24, with the version at A26.
        if (options.diffHelper.ajfx().Count > 1)
        {
            for (int i = 0; i < options.diffHelper.ajfx().Count; i++)
            {
                workbook.Worksheets[text].Cells["A" + (num2 + 1)].Value = text3 + string.Format(" ({0}):", i + 1);
                workbook.Worksheets[text].Cells["A" + (num2 + 1)].SetStyle(style);
                workbook.Worksheets[text].Cells.Merge(num2, 0, 2, 5);
                num2 += 2;
            }
        }
        else
        {
            workbook.Worksheets[text].Cells["A" + (num2 + 1)].Value = text3 + ":";
            workbook.Worksheets[text].Cells["A" + (num2 + 1)].SetStyle(style);
            workbook.Worksheets[text].Cells.Merge(num2, 0, 2, 5);
            num2 += 2;
        }
        workbook.Worksheets[text].Cells["A" + (num2 + 1)].Value = versionLabel;
        workbook.Worksheets[text].Cells["A" + (num2 + 1)].SetStyle(style);
        workbook.Worksheets[text].Cells.Merge(num2, 0, 2, 5);
        style.Font.Size = 10;
        // Values in F12 through F22 sit beside the fixed labels in A12 through A22; the first five
        // merge two columns wide.
        workbook.Worksheets[text].Cells["F12"].Value = options.diffHelper.ajfy().ToString();
        workbook.Worksheets[text].Cells["F12"].SetStyle(style);
        workbook.Worksheets[text].Cells.Merge(11, 5, 2, 2);
        workbook.Worksheets[text].Cells["F14"].Value = options.diffHelper.ajgc();
        workbook.Worksheets[text].Cells["F14"].SetStyle(style);
        workbook.Worksheets[text].Cells.Merge(13, 5, 2, 2);
        workbook.Worksheets[text].Cells["F16"].Value = ComparisonReportBuilder.wordCount;
        workbook.Worksheets[text].Cells["F16"].SetStyle(style);
        workbook.Worksheets[text].Cells.Merge(15, 5, 2, 2);
        workbook.Worksheets[text].Cells["F18"].Value = ComparisonReportBuilder.symbolCount;
        workbook.Worksheets[text].Cells["F18"].SetStyle(style);
        workbook.Worksheets[text].Cells.Merge(17, 5, 2, 2);
        workbook.Worksheets[text].Cells["F20"].Value = ComparisonReportBuilder.cellCount;
        workbook.Worksheets[text].Cells["F20"].SetStyle(style);
        workbook.Worksheets[text].Cells.Merge(19, 5, 2, 2);
        workbook.Worksheets[text].Cells["F22"].Value = options.diffHelper.ajfv();
        workbook.Worksheets[text].Cells["F22"].SetStyle(style);
        // This value and the target values take their merge width from GetMergeWidth instead of
        // the fixed two columns.
        workbook.Worksheets[text].Cells.Merge(21, 5, 2, ComparisonReportBuilder.GetMergeWidth(options.diffHelper.ajfv()));
        // num2 restarts at 23 so the column F entries line up row for row with the target labels
        // written above.
        num2 = 23;
        if (options.diffHelper.ajfx().Count > 1)
        {
            for (int j = 0; j < options.diffHelper.ajfx().Count; j++)
            {
                workbook.Worksheets[text].Cells["F" + (num2 + 1)].Value = options.diffHelper.ajfx()[j];
                workbook.Worksheets[text].Cells["F" + (num2 + 1)].SetStyle(style);
                workbook.Worksheets[text].Cells.Merge(num2, 5, 2, ComparisonReportBuilder.GetMergeWidth(options.diffHelper.ajfx()[j]));
                num2 += 2;
            }
        }
        else
        {
            workbook.Worksheets[text].Cells["F" + (num2 + 1)].Value = options.diffHelper.ajfx()[0];
            workbook.Worksheets[text].Cells["F" + (num2 + 1)].SetStyle(style);
            workbook.Worksheets[text].Cells.Merge(num2, 5, 2, ComparisonReportBuilder.GetMergeWidth(options.diffHelper.ajfx()[0]));
            num2 += 2;
        }
        style.HorizontalAlignment = (Aspose.Cells.TextAlignmentType)1802;
        // The last value ends up on the same row as the version label because num2 advances
        // exactly as it did in the label loop.
        workbook.Worksheets[text].Cells["F" + (num2 + 1)].Value = options.diffHelper.ajfz();
        workbook.Worksheets[text].Cells["F" + (num2 + 1)].SetStyle(style);
        workbook.Worksheets[text].Cells.Merge(num2, 5, 2, 2);
    }

    /// <summary>
    /// Integer division by 8: a 20-character string gives 2 columns, anything shorter than 8
    /// characters gives 0, and a null string throws NullReferenceException.
    /// </summary>
    private static int GetMergeWidth(string value)
    {
        return value.Length / 8;
    }

    /// <summary>
    /// Per-instance counters filled by CountChanges and read by BuildSummaryPage.
    /// </summary>
    private int deletedCount;

    private int insertedCount;

    private int styleChangedCount;

    /// <summary>
    /// Static totals shared by every instance; BuildSummaryPage resets and reads them under
    /// statisticsLock.
    /// </summary>
    private static int wordCount = 0;

    private static int symbolCount = 0;

    private static int cellCount = 0;

    private static readonly object statisticsLock = new object();

    /// <summary>
    /// Characters that break the joined run text into candidate words: common punctuation, space,
    /// tab and line breaks.
    /// </summary>
    private static char[] wordSeparators = new char[]
    {
        '.', ',', '\\', '/', '?', '!', '@', '#', '$', '%',
        '^', '&', '*', '(', ')', '-', '_', '=', '+', '}',
        ']', '{', '[', ' ', '|', '\t', '\n', '\r'
    };

    [Serializable]
    private sealed partial class StatisticsCallbacks
    {
        /// <summary>
        /// Single shared instance whose methods back the two cached delegates below.
        /// </summary>
        public static readonly ComparisonReportBuilder.StatisticsCallbacks Instance = new ComparisonReportBuilder.StatisticsCallbacks();

        /// <summary>
        /// Assigned by CollectStatistics on first use and reused afterwards.
        /// </summary>
        public static Func<string, bool> CountPredicate;

        public static Func<string, int> LengthSelector;
    }
}
