using System;
using System.Collections.Generic;
using System.Text;
using System.Threading;
using System.Globalization;
using Aspose.Html;
using Aspose.Html.Dom;
using Aspose.Html.Dom.Css;
using GalnoRas.Comparison.Localization;
using GalnoRas.Comparison.Options;

/// <summary>
/// Represent summary page builder class
/// </summary>
internal sealed class SummaryWriter
{
    /// <summary>
    /// Deleted items count
    /// </summary>
    private int _deletedItemsCount;

    /// <summary>
    /// Inserted items count
    /// </summary>
    private int _insertedItemsCount;

    /// <summary>
    /// Style changed items count
    /// </summary>
    private int _styleChangedItemsCount;
    /// <summary>
    /// Count of symbols
    /// </summary>
    [System.ThreadStatic]
    private static int _symbolsCount;

    /// <summary>
    /// Count of words
    /// </summary>
    [System.ThreadStatic]
    private static int _wordsCount;

    /// <summary>
    /// Delimiters whitespace symbols
    /// </summary>
    private static readonly char[] Delimiters =
    {
        Convert.ToChar(10), Convert.ToChar(13), Convert.ToChar(9), Convert.ToChar(11), Convert.ToChar(12),
        Convert.ToChar(160)
    };

    /// <summary>
    /// Appends the plain-text summary page to sb after two blank lines. The insert and delete
    /// counters are instance fields that are never reset, so one writer serves one summary. A
    /// second call on the same instance adds the new counts to the old ones.
    /// </summary>
    internal void AppendSummary(List<IChangeInfo> content, StringBuilder sb, CompareOptions results)
    {
        //get culture
        CultureInfo cultureInfo = Thread.CurrentThread.CurrentCulture;
        // An unsupported current culture falls back to en-US, so every resource lookup below is
        // made for a supported culture.
        if (!SupportedLocales.IsLocaleSupported(cultureInfo))
        {
            LoggerHub.LogWarning("current culture is not supported, set default culture");
            cultureInfo = new CultureInfo("en-US");
        }

        //get resource manager
        Localizer resourceManager = new Localizer();

        //add one line
        sb.AppendLine();
        sb.AppendLine();

        // Both counts are taken before the branch. Style changes are not counted here, so a
        // comparison with only style changes writes the equal-files message.
        int countOfInsertedComponents = GetCountOfInsertedComponents(content);
        int countOfDeletedComponents = GetCountOfDeletedComponents(content);

        if (countOfInsertedComponents != 0 || countOfDeletedComponents != 0)
        {
            sb.AppendLine("\t" + resourceManager.GetString("SUMMARY.PAGE", cultureInfo));
            sb.AppendLine();

            // With both display flags off, a notice replaces the counts. With one flag on, only
            // that count is written.
            if (!results.ShowInsertedContent && !results.ShowDeletedContent)
            {
                sb.AppendLine(resourceManager.GetString("SHOW.CONTENT.DISABLED", cultureInfo));
            }

            if (results.ShowDeletedContent)
            {
                LoggerHub.LogTrace("Calculating count of deleted components.");
                sb.AppendLine(resourceManager.GetString("COUNT.OF.DELETED.COMPONENTS", cultureInfo) + countOfDeletedComponents);
                LoggerHub.LogTrace("Count of deleted components was calculated.");
            }

            if (results.ShowInsertedContent)
            {
                LoggerHub.LogTrace("Calculating count of inserted components.");
                sb.AppendLine(resourceManager.GetString("COUNT.OF.INSERTED.COMPONENTS", cultureInfo) + countOfInsertedComponents);
                LoggerHub.LogTrace("Count of inserted components was calculated.");
            }
        }
        else
        {
            sb.AppendLine("\t" + resourceManager.GetString("SOURCE.AND.TARGET.FILE.ARE.EQUALS", cultureInfo));
            sb.AppendLine();
        }

        // The word and symbol totals are static fields, so they are recalculated right before the
        // extended writer reads them.
        if (results.ExtendedSummaryPage)
        {
            CalculateCountOfWordsAndSymbols(content);
            WriteExtendedInfoAboutComparingDocuments(sb, results, cultureInfo, resourceManager);
        }
    }

    /// <summary>
    /// Build HTML summary page method
    /// </summary>
    /// <param name="content">Content</param>
    /// <param name="doc">Document</param>
    /// <param name="results">Compare results</param>
    internal void AppendSummaryToHtml(List<IChangeInfo> content, HTMLDocument doc, CompareOptions results)
    {
        //get culture
        CultureInfo cultureInfo = Thread.CurrentThread.CurrentCulture;
        if (!SupportedLocales.IsLocaleSupported(cultureInfo))
        {
            LoggerHub.LogWarning("current culture is not supported, set default culture");
            cultureInfo = new CultureInfo("en-US");
        }

        //get resource manager
        Localizer resourceManager = new Localizer();

        HTMLParagraphElement paragraph;

        //get the number of each type elements
        int insertedCount = GetCountOfInsertedComponents(content);
        // Unlike the text summary, style changes alone also lead to the summary heading, though
        // their count is not written.
        int deletedCount = GetCountOfDeletedComponents(content);
        int styleChangedCount = GetCountOfStyleChangedComponents(content);

        LoggerHub.LogTrace($"Count of deleted components was calculated: {deletedCount}");
        LoggerHub.LogTrace($"Count of inserted components was calculated: {insertedCount}");

        //calculate sum
        if (insertedCount != 0 || deletedCount != 0 || styleChangedCount != 0)
        {
            //create a paragraph
            paragraph = doc.CreateElement("P") as HTMLParagraphElement;
            paragraph.TextContent = resourceManager.GetString("SUMMARY.PAGE", cultureInfo);
            paragraph.Style.CSSText = "font-size:25px;text-align: center;color:black";
            //add text element to document
            doc.Body.AppendChild(paragraph);

            //create a paragraph
            paragraph = doc.CreateElement("P") as HTMLParagraphElement;
            paragraph.TextContent = resourceManager.GetString("COUNT.OF.DELETED.COMPONENTS", cultureInfo) + deletedCount;
            // The count uses the font colour of the deleted-item style, so it matches how
            // deletions are marked. The colour's Name becomes the CSS value.
            paragraph.Style.CSSText = "font-size:16px; color:" + results.DeletedItemStyle.FontColor.Name + ";";
            //add text element to document
            doc.Body.AppendChild(paragraph);

            //create a paragraph
            paragraph = doc.CreateElement("P") as HTMLParagraphElement;
            paragraph.TextContent = resourceManager.GetString("COUNT.OF.INSERTED.COMPONENTS", cultureInfo) + insertedCount;
            paragraph.Style.CSSText = "font-size:16px; color:" + results.InsertedItemStyle.FontColor.Name + ";";
            //add text element to document
            doc.Body.AppendChild(paragraph);
        }
        else
        {
            paragraph = doc.CreateElement("P") as HTMLParagraphElement;
            paragraph.TextContent = @"SOURCE AND TARGET FILES ARE EQUAL";
            paragraph.Style.CSSText = "font-size:16px;text-align: center;color:black";
            //add text element to document
            doc.Body.AppendChild(paragraph);
        }

        //check is enabled of extended summary page
        if (results.ExtendedSummaryPage)
        {
            //calculate amount of words and symbols
            CalculateCountOfWordsAndSymbols(content);
            //call extended builder method
            WriteExtendedInfoAboutComparingDocuments(doc, results, cultureInfo, resourceManager);
        }
    }

    /// <summary>
    /// Write extended about comparing documents method
    /// </summary>
    /// <param name="sb">String builder</param>
    /// <param name="results">Compare results</param>
    /// <param name="cultureInfo">Culture info</param>
    /// <param name="resourceManager">Resource manager</param>
    private static void WriteExtendedInfoAboutComparingDocuments(StringBuilder sb, CompareOptions results, CultureInfo cultureInfo, Localizer resourceManager)
    {
        // Writes date, time, source path, word and symbol totals, target paths and version.
        // CalculateCountOfWordsAndSymbols must have run for the same content first.
        sb.AppendLine();
        sb.AppendLine("\t" + resourceManager.GetString("EXTENDED.STATISTICS", cultureInfo));
        sb.AppendLine();

        sb.AppendLine(resourceManager.GetString("COMPARISON.DATE", cultureInfo) + results.diffHelper.GetCreatedDateTime());
        sb.AppendLine(resourceManager.GetString("COMPARISON.TIME", cultureInfo) + results.diffHelper.GetCreatedTime());
        sb.AppendLine(resourceManager.GetString("SOURCE.PATH", cultureInfo) + results.diffHelper.GetPath());

        sb.AppendLine(resourceManager.GetString("COUNT.OF.WORDS", cultureInfo) + _wordsCount);
        sb.AppendLine(resourceManager.GetString("COUNT.OF.SYMBOLS", cultureInfo) + _symbolsCount);

        // With several targets, each path is numbered from 1, e.g. "(1): a.docx", "(2): b.docx".
        // Otherwise the single path follows ": ". The else branch reads element 0, so at least one
        // target path is expected.
        if (results.diffHelper.GetTargetPaths().Count > 1)
        {

            int index = 0;
            foreach (var target in results.diffHelper.GetTargetPaths())
            {
                sb.AppendLine(resourceManager.GetString("TARGET.PATH", cultureInfo) + $" ({++index}): " + target);
            }
        }
        else
        {
            sb.AppendLine(resourceManager.GetString("TARGET.PATH", cultureInfo) + ": " + results.diffHelper.GetTargetPaths()[0]);
        }

        sb.AppendLine(resourceManager.GetString("COMPARISON.VERSION", cultureInfo) + results.diffHelper.GetVersion());
    }

    /// <summary>
    /// Write extended about comparing documents method
    /// </summary>
    /// <param name="doc">Document</param>
    /// <param name="results">Compare results</param>
    /// <param name="cultureInfo">Culture info</param>
    /// <param name="resourceManager">Resource manager</param>
    private static void WriteExtendedInfoAboutComparingDocuments(HTMLDocument doc, CompareOptions results, CultureInfo cultureInfo, Localizer resourceManager)
    {
        // Writes the same lines as the text version, one black 16px paragraph each, and reads the
        // same static word and symbol totals.
        HTMLParagraphElement paragraph;

        //create a paragraph
        paragraph = doc.CreateElement("P") as HTMLParagraphElement;
        paragraph.TextContent = resourceManager.GetString("EXTENDED.STATISTICS", cultureInfo);
        paragraph.Style.CSSText = "font-size:16px;text-align: center;color:black";
        //add text element to document
        doc.Body.AppendChild(paragraph);

        //create a paragraph
        paragraph = doc.CreateElement("P") as HTMLParagraphElement;
        paragraph.TextContent = resourceManager.GetString("COMPARISON.DATE", cultureInfo) + results.diffHelper.GetCreatedDateTime();
        paragraph.Style.CSSText = "font-size:16px; color:black";
        //add text element to document
        doc.Body.AppendChild(paragraph);

        //create a paragraph
        paragraph = doc.CreateElement("P") as HTMLParagraphElement;
        paragraph.TextContent = resourceManager.GetString("COMPARISON.TIME", cultureInfo) + results.diffHelper.GetCreatedTime();
        paragraph.Style.CSSText = "font-size:16px; color:black";

        //add text element to document
        doc.Body.AppendChild(paragraph);

        //create a paragraph
        paragraph = doc.CreateElement("P") as HTMLParagraphElement;
        paragraph.TextContent = resourceManager.GetString("SOURCE.PATH", cultureInfo) + results.diffHelper.GetPath();
        paragraph.Style.CSSText = "font-size:16px; color:black";
        //add text element to document
        doc.Body.AppendChild(paragraph);

        paragraph = doc.CreateElement("P") as HTMLParagraphElement;
        paragraph.TextContent = resourceManager.GetString("COUNT.OF.WORDS", cultureInfo) + _wordsCount;
        paragraph.Style.CSSText = "font-size:16px; color:black";
        //add text element to document
        doc.Body.AppendChild(paragraph);

        paragraph = doc.CreateElement("P") as HTMLParagraphElement;
        paragraph.TextContent = resourceManager.GetString("COUNT.OF.SYMBOLS", cultureInfo) + _symbolsCount;
        paragraph.Style.CSSText = "font-size:16px; color:black";
        //add text element to document
        doc.Body.AppendChild(paragraph);

        // Numbering and the single-target case follow the text version, including the need for at
        // least one target path.
        if (results.diffHelper.GetTargetPaths().Count > 1)
        {

            int index = 0;
            foreach (var target in results.diffHelper.GetTargetPaths())
            {
                //create a paragraph
                paragraph = doc.CreateElement("P") as HTMLParagraphElement;
                paragraph.TextContent = resourceManager.GetString("TARGET.PATH", cultureInfo) + $" ({++index}): " + target;
                paragraph.Style.CSSText = "font-size:16px; color:black";
                //add text element to document
                doc.Body.AppendChild(paragraph);
            }
        }
        else
        {
            paragraph = doc.CreateElement("P") as HTMLParagraphElement;
            paragraph.TextContent = resourceManager.GetString("TARGET.PATH", cultureInfo) + ": " + results.diffHelper.GetTargetPaths()[0];
            paragraph.Style.CSSText = "font-size:16px; color:black";
            //add text element to document
            doc.Body.AppendChild(paragraph);
        }

        //create a paragraph
        paragraph = doc.CreateElement("P") as HTMLParagraphElement;
        paragraph.TextContent = resourceManager.GetString("COMPARISON.VERSION", cultureInfo) + results.diffHelper.GetVersion();
        paragraph.Style.CSSText = "font-size:16px; color:black";
        //add text element to document
        doc.Body.AppendChild(paragraph);
    }

    /// <summary>
    /// Calculate count of words and symbols method
    /// </summary>
    /// <param name="content">Content</param>
    private static void CalculateCountOfWordsAndSymbols(List<IChangeInfo> content)
    {
        // The totals are reset first because the fields are static and shared by every instance
        // on the thread.
        _symbolsCount = 0;
        _wordsCount = 0;

        //get all content components
        for (int i = 0; i < content.Count; i++)
        {
            //get component
            var component = content[i];

            //summarize sum of the symbols in all components
            _symbolsCount += component.Author().Length;

            //get text array
            var splitTextArray = component.Author().Split(Delimiters);

            //get words count
            foreach (var text in splitTextArray)
            {
                // Adjacent delimiters produce empty pieces, which are skipped here. Delimiters
                // holds no ordinary space, so words separated only by spaces count as one. For
                // example, "line one\nline two" gives 2 words and 17 symbols, delimiters included.
                if (text.Length > 0)
                    _wordsCount++;
            }
        }
    }

    /// <summary>
    /// Get count of inserted components method
    /// </summary>
    /// <param name="content">Content</param>
    /// <returns>Return count of inserted components</returns>
    private int GetCountOfInsertedComponents(List<IChangeInfo> content)
    {
        // The running total lives in _insertedItemsCount. Recursive calls add to it, and their
        // return values are ignored. Only Modified components that are IChildNode with children
        // are descended into. Null entries are skipped.
        IChangeInfo component = null;

        //get all content components
        foreach (var c in content)
        {
            //get component
            component = c;
            if (component == null) continue;

            //check component type
            if (component.Kind() == ChangeType.Inserted)
                _insertedItemsCount++;

            //check is exist children
            if (component.Kind() == ChangeType.Modified && component is IChildNode collection && collection.Children().Count > 0)
                GetCountOfInsertedComponents(collection.Children());
        }

        return _insertedItemsCount;
    }

    /// <summary>
    /// Get count of deleted components method
    /// </summary>
    /// <param name="content">Content</param>
    /// <returns>Return count of deleted components</returns>
    private int GetCountOfDeletedComponents(List<IChangeInfo> content)
    {
        // Uses the same traversal as GetCountOfInsertedComponents, accumulating into
        // _deletedItemsCount.
        IChangeInfo component = null;

        //get all content components
        foreach (var c in content)
        {
            //get component
            component = c;
            if (component == null) continue;

            //check component type
            if (component.Kind() == ChangeType.Deleted)
                _deletedItemsCount++;

            //check is exist children
            if (component.Kind() == ChangeType.Modified && component is IChildNode collection && collection.Children().Count > 0)
                GetCountOfDeletedComponents(collection.Children());
        }

        return _deletedItemsCount;
    }

    /// <summary>
    /// Counts StyleChanged components into _styleChangedItemsCount, descending only into Modified
    /// nodes with children, like the other counters.
    /// </summary>
    private int GetCountOfStyleChangedComponents(List<IChangeInfo> content)
    {
        IChangeInfo component = null;
        //get all content components
        foreach (var c in content)
        {
            //get component
            component = c;
            if (component == null) continue;
            //check component type
            if (component.Kind() == ChangeType.StyleChanged)
                _styleChangedItemsCount++;
            //check is exist children
            if (component.Kind() == ChangeType.Modified && component is IChildNode collection && collection.Children().Count > 0)
                GetCountOfStyleChangedComponents(collection.Children());
        }
        return _styleChangedItemsCount;
    }
}
