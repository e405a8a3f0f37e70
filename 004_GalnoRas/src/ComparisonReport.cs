/*
 * Appends a summary page to the end of a DraneZo document. AddChangeSummary counts deleted,
 * inserted and style-changed entries in the change array and writes a centered title through
 * WriteSummaryText. It then adds one colored count line for each enabled option, and the extended
 * statistics block when CompareOptions asks for it. All text goes onto the one page added at the
 * start, as TextFragment paragraphs with zero X and Y indents, stacked in the order they are
 * added. Colors come from the option styles through ToPdfColor.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using DraneZo;
using DraneZo.Text;
using GalnoRas.Comparison.Options;
using GalnoRas.Comparison.Result;


internal static class ComparisonReport
{
    /// <summary>
    /// Adds exactly one page, and every paragraph below goes to it. The change array is read three
    /// times, once per counted type; ChangeType values other than Deleted, Inserted and
    /// StyleChanged are not counted anywhere.
    /// </summary>
    internal static void AddChangeSummary(Document doc, ChangeInfo[] changeInfoArray, CompareOptions compareOptions)
    {
        doc.Pages.Add();
        // DraneZo page collections are 1-based, so index Count is the page just added.
        DraneZo.Page page = doc.Pages[doc.Pages.Count];
        var deletedCountItem = new TextFragment();
        var insertedCountItem = new TextFragment();
        var changedCountItem = new TextFragment();
        var documentComparison = new TextFragment();
        var spaceLine = new TextFragment();
        var odsAndCsv = new TextFragment();
        

        // Example: changes Deleted, Inserted, Inserted and StyleChanged, with all Show options on,
        // give delCount 1, insCount 2 and styleCount 1.
        int delCount = 0, insCount = 0, styleCount = 0;
        LoggerHub.LogTrace("Calculating count of deleted and inserted components.");
        // Deleted entries are counted only when ShowDeletedContent is set. Otherwise delCount
        // stays 0, which matches the deleted line not being written in that case.
        foreach (ChangeInfo unused in from ChangeInfo change in changeInfoArray
                 where change.Type == ChangeType.Deleted && compareOptions.ShowDeletedContent
                 select change)
        {
            delCount++;
        }

        // Inserted entries are counted whatever ShowInsertedContent says; the option only decides
        // below whether the count is printed.
        foreach (ChangeInfo unused in from ChangeInfo change in changeInfoArray
                 where change.Type == ChangeType.Inserted
                 select change)
        {
            insCount++;
        }

        foreach (ChangeInfo unused in from ChangeInfo change in changeInfoArray
                                               where change.Type == ChangeType.StyleChanged
                                               select change)
        {
            styleCount++;
        }

        LoggerHub.LogTrace("Count of deleted components was calculated.");
        LoggerHub.LogTrace("Count of inserted components was calculated.");

        // Title and spacer must be added first, because paragraphs appear in the order they are
        // added to the page.
        WriteSummaryText(documentComparison, spaceLine, page,compareOptions);
        // The notice appears only when all three content options are off, and the Changed count
        // line below is still written in that case.
        if(!compareOptions.ShowInsertedContent && !compareOptions.ShowDeletedContent && !compareOptions.DetectStyleChanges)
        {
            odsAndCsv.Text = "Show content option is disabled";
            odsAndCsv.Position.YIndent = 0;
            odsAndCsv.Position.XIndent = 0;
            odsAndCsv.TextState.ForegroundColor = Color.Black;
            page.Paragraphs.Add(odsAndCsv);
        }
        if (compareOptions.ShowDeletedContent)
        {
            deletedCountItem.Text = "Count of Deleted elements: " + delCount.ToString();
            deletedCountItem.Position.YIndent = 0;
            deletedCountItem.Position.XIndent = 0;
            deletedCountItem.TextState.ForegroundColor = ToPdfColor(compareOptions.DeletedItemStyle.FontColor);
            page.Paragraphs.Add(deletedCountItem);
        }
        if (compareOptions.ShowInsertedContent)
        {
            insertedCountItem.Text = "Count of Inserted elements: " + insCount.ToString();
            insertedCountItem.Position.YIndent = 0;
            insertedCountItem.Position.XIndent = 0;
            insertedCountItem.TextState.ForegroundColor = ToPdfColor(compareOptions.InsertedItemStyle.FontColor);
            page.Paragraphs.Add(insertedCountItem);
        }

        // Unlike the other two counts, this line is written whatever DetectStyleChanges says.
        changedCountItem.Text  = "Count of Changed elements: " + styleCount.ToString();
        changedCountItem.Position.YIndent = 0;
        changedCountItem.Position.XIndent = 0;
        changedCountItem.TextState.ForegroundColor = ToPdfColor(compareOptions.ChangedItemStyle.FontColor);
        page.Paragraphs.Add(changedCountItem);

        // Extended statistics follow the count lines on the same page.
        if (compareOptions.ExtendedSummaryPage)
        {
            AddExtendedStatistics(page, compareOptions);
        }
    }

    /// <summary>
    /// Fills the caller's two fragments and adds them to the page in order: first a centered
    /// 18-point title in the highlight color, then a fragment holding a single space that acts as a
    /// blank spacer line. The spacer's color comes from the deleted style, but since it holds only
    /// a space it shows no visible text.
    /// </summary>
    internal static void WriteSummaryText(DraneZo.Text.TextFragment text, DraneZo.Text.TextFragment text2, DraneZo.Page asposePage, CompareOptions options)
    {
        text.Text = "Summary Page";
        text.Position.YIndent = 0;
        text.Position.XIndent = 0;
        text.TextState.ForegroundColor = ToPdfColor(options.GetHighlightColor());
        text.TextState.FontSize = 18F;
        text.TextState.HorizontalAlignment = HorizontalAlignment.Center; 
        asposePage.Paragraphs.Add(text);
        text2.Text = " ";
        text2.Position.YIndent = 0;
        text2.Position.XIndent = 0;
        text2.TextState.ForegroundColor = ToPdfColor(options.DeletedItemStyle.FontColor);
        asposePage.Paragraphs.Add(text2);
    }

    /// <summary>
    /// Copies alpha, red, green and blue one to one, so a semi-transparent option color stays
    /// semi-transparent in the output.
    /// </summary>
    private static DraneZo.Color ToPdfColor(System.Drawing.Color color)
    {
        return DraneZo.Color.FromArgb(color.A, color.R, color.G, color.B);
    }
    /// <summary>
    /// Writes, in order: an empty line, a centered black heading, another empty line, then black
    /// label lines for comparison date, time, source path, target path or paths, and version. Each
    /// label is followed by the string returned from the matching diffHelper call.
    /// </summary>
    private static void AddExtendedStatistics(Page asposePage, CompareOptions options)
    {
        var emptyLine = new TextFragment();
        asposePage.Paragraphs.Add(emptyLine);
        var statTitle = new TextFragment();
        statTitle.Text = "Extended statistics";
        statTitle.Position.YIndent = 0;
        statTitle.Position.XIndent = 0;
        ((BaseParagraph)statTitle).HorizontalAlignment = HorizontalAlignment.Center;
        statTitle.TextState.ForegroundColor = DraneZo.Color.Black;
        asposePage.Paragraphs.Add(statTitle);
        asposePage.Paragraphs.Add(new TextFragment());
        var compTime = new TextFragment();
        compTime.Text = "Comparison date: " + options.diffHelper.ajfy();
        compTime.Position.YIndent = 0;
        compTime.Position.XIndent = 0;
        compTime.TextState.ForegroundColor = DraneZo.Color.Black;
        asposePage.Paragraphs.Add(compTime);
        var comptime2 = new TextFragment();
        comptime2.Text = "Comparison time: " + options.diffHelper.ajgc();
        comptime2.Position.YIndent = 0;
        comptime2.Position.XIndent = 0;
        comptime2.TextState.ForegroundColor = DraneZo.Color.Black;
        asposePage.Paragraphs.Add(((BaseParagraph)comptime2));
        var comptime3 = new TextFragment();
        comptime3.Text = "Source file path: " + options.diffHelper.ajfv();
        comptime3.Position.YIndent = 0;
        comptime3.Position.XIndent = 0;
        comptime3.TextState.ForegroundColor = DraneZo.Color.Black;
        asposePage.Paragraphs.Add(((BaseParagraph)comptime3));
        List<DraneZo.Text.TextFragment> targPathText = new List<DraneZo.Text.TextFragment>();
        // With more than one target, each path is numbered from 1, so two targets give "Target
        // file path (1): ..." and "Target file path (2): ...". With a single target, the
        // unnumbered label is used with element 0.
        if (options.diffHelper.ajfx().Count > 1)
        {
            for (int i = 0; i < options.diffHelper.ajfx().Count; i++)
            {
                var text = new DraneZo.Text.TextFragment();
                text.Text = "Target file path (" + (i + 1) + "): " + (options.diffHelper.ajfx())[i];
                text.Position.YIndent = 0;
                text.Position.XIndent = 0;
                text.TextState.ForegroundColor = DraneZo.Color.Black;
                asposePage.Paragraphs.Add(text);
                targPathText.Add(text);

            }
        }
        else
        {
            var text = new DraneZo.Text.TextFragment();
            text.Text = "Target file path: " + (options.diffHelper.ajfx())[0];
            text.Position.YIndent = 0;
            text.Position.XIndent = 0;
            text.TextState.ForegroundColor = DraneZo.Color.Black;
            asposePage.Paragraphs.Add(text);
            targPathText.Add(text);
        }
        var comptime4 = new TextFragment();
        comptime4.Text = "Comparison version: " + options.diffHelper.ajfz();
        comptime4.Position.YIndent = 0;
        comptime4.Position.XIndent = 0;
        comptime4.TextState.ForegroundColor = DraneZo.Color.Black;
        asposePage.Paragraphs.Add(comptime4);
    }
}
