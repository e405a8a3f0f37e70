/*
 * Builds a summary section onto an HTML comparison result. It walks the tree of comparison
 * containers to count inserted, deleted and style-changed items, then appends localized paragraphs
 * with those counts to the result document's body. BuildSummary drives a fixed order: pick a
 * culture, reset every counter, count changes, and write the heading and count lines. When
 * ExtendedSummaryPage is on, it then counts words, symbols and tags in the result document before
 * appending extended statistics that read those counts. The word, symbol and tag counters are
 * static, so all instances share them, and they hold fresh values only right after BuildSummary
 * has reset and refilled them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Aspose.Html;
using Aspose.Html.Collections;
using Aspose.Html.Dom;
using System.Globalization;
using System.Threading;
using GalnoRas.Comparison.Localization;
using Panel = Aspose.Html.HTMLParagraphElement;
using fdb = GalnoRas.Comparison.Options;

/// <summary>Summary page</summary>
internal sealed class ComparisonSummaryBuilder
{
    /// <summary>
    /// Per-call change tallies filled by CountChanges and reset at the start of each BuildSummary
    /// call.
    /// </summary>
    private int insertedCount;
    private int deletedCount;
    private int styleChangedCount;
    /// <summary>
    /// Static counters shared by all instances: CountWordsAndSymbols and SeparateChildTexts add to
    /// them, and AppendExtendedStatistics prints them.
    /// </summary>
    private static int wordsCount = 0;
    private static int symbolsCount = 0;
    private static int tagsCount = 0;
    /// <summary>
    /// Per-tag tallies for the extended page, keyed by upper-case NodeName values. In CountTags,
    /// 'TABLE' also absorbs table parts and 'H' absorbs H1 to H6. Only non-zero entries are
    /// printed, each with the localization key 'COUNT.OF.' plus the key.
    /// </summary>
    private static Dictionary<string, int> tagCounts = new Dictionary<string, int>
{
  { "DIV", 0 },
  { "SPAN", 0 },
  { "P", 0 },
  { "OL", 0 },
  { "LI", 0 },
  { "H", 0 },
  { "HR", 0 },
  { "UL", 0 },
  { "TABLE", 0 },
  { "FORM", 0 },
  { "INPUT", 0 },
  { "BUTTON", 0 },
  { "SELECT", 0 },
  { "OUTPUT", 0 }
};
    /// <summary>
    /// Table part names that CountTags folds into the 'TABLE' tally when a name is not itself a key
    /// of tagCounts.
    /// </summary>
    private static string[] tableTags = new string[]
{
  "TABLE",
  "THEAD",
  "TBODY",
  "TR",
  "TD",
  "TH"
};
    /// <summary>
    /// Heading levels that CountTags folds into the single 'H' tally.
    /// </summary>
    private static string[] headerTags = new string[]
{
  "H1",
  "H2",
  "H3",
  "H4",
  "H5",
  "H6"
};
    /// <summary>
    /// Characters that split text into words in CountWordsAndSymbols; adjacent separators produce
    /// empty pieces, which are not counted as words.
    /// </summary>
    private static char[] separators = new char[]
{
  '.',
  ',',
  '\\',
  '/',
  '?',
  '!',
  '@',
  '#',
  '$',
  '%',
  '^',
  '&',
  '*',
  '(',
  ')',
  '-',
  '_',
  '=',
  '+',
  '}',
  ']',
  '{',
  '[',
  ' ',
  '|',
  '\t',
  '\n',
  '\r'
};

    /// <summary>
    /// Appends paragraphs to resultDoc's body in a fixed order: the heading, then either the
    /// 'equal' message or the enabled count lines, then the optional extended block.
    /// </summary>
    internal void BuildSummary(List<IComparisonContainer> list, HTMLDocument resultDoc, fdb::CompareOptions options)
    {
        Localizer localizator = new Localizer();
        CultureInfo cultureInfo = Thread.CurrentThread.CurrentCulture;
        // Falls back to en-US when the thread culture is not in SupportedLocales, so every
        // localized string below is looked up in that one culture.
        if (!SupportedLocales.IsLocaleSupported(cultureInfo))
        {
            string str = "current culture is not supported, set default culture";
            LoggerHub.LogWarning(str);
            cultureInfo = new CultureInfo("en-US");
        }
        insertedCount = 0;
        deletedCount = 0;
        styleChangedCount = 0;
        wordsCount = 0;
        symbolsCount = 0;
        tagsCount = 0;
        // Keys are copied with ToList so the loop enumerates a snapshot while the values are being
        // reset to zero.
        foreach (string key in tagCounts.Keys.ToList())
        {
            tagCounts[key] = 0;
        }
        // Counting must finish here, because the count paragraphs built below read these fields.
        CountChanges(list);
        LoggerHub.LogTrace(string.Format("Count of deleted components was calculated. {0}", deletedCount));
        LoggerHub.LogTrace(string.Format("Count of inserted components was calculated. {0}", insertedCount));
        Panel element = resultDoc.CreateElement("P") as Panel;
        if (element != null)
        {
            element.TextContent = localizator.GetString("SUMMARY.PAGE", cultureInfo);
            element.Style.CSSText = "font-size:25px;text-align: center;color:black";
            resultDoc.Body.AppendChild(element);
        }
        // When all three tallies are zero, only the 'equal' message is shown and the display
        // options are not consulted.
        if (insertedCount == 0 && deletedCount == 0 && styleChangedCount == 0)
        {
            Panel child = resultDoc.CreateElement("P") as Panel;
            child.TextContent = localizator.GetString("SOURCE.AND.TARGET.FILE.ARE.EQUALS", cultureInfo);
            child.Style.CSSText = "font-size:20px;text-align: center;color:black";
            resultDoc.Body.AppendChild(child);
        }
        else
        {
            // With all three display options off, a notice replaces the count lines. Otherwise
            // each enabled option adds its own line, coloured with the font colour of its item
            // style.
            if (!options.ShowInsertedContent && !options.ShowDeletedContent && !options.DetectStyleChanges)
            {
                Panel panel = resultDoc.CreateElement("P") as Panel;
                if (panel != null)
                {
                    panel.TextContent = localizator.GetString("SHOW.CONTENT.DISABLED", cultureInfo);
                    panel.Style.CSSText = "font-size:16px; color:" + ZenviNor.Color.Black.Name + ";";
                    resultDoc.Body.AppendChild(panel);
                }
            }
            if (options.ShowDeletedContent)
            {
                Panel panel = resultDoc.CreateElement("P") as Panel;
                if (panel != null)
                {
                    panel.TextContent = localizator.GetString("COUNT.OF.DELETED.COMPONENTS", cultureInfo) + deletedCount.ToString();
                    panel.Style.CSSText = "font-size:16px; color:" + options.DeletedItemStyle.FontColor.Name + ";";
                    resultDoc.Body.AppendChild(panel);
                }
            }
            if (options.ShowInsertedContent)
            {
                Panel panel = resultDoc.CreateElement("P") as Panel;
                if (panel != null)
                {
                    panel.TextContent = localizator.GetString("COUNT.OF.INSERTED.COMPONENTS", cultureInfo) + insertedCount.ToString();
                    panel.Style.CSSText = "font-size:16px; color:" + options.InsertedItemStyle.FontColor.Name + ";";
                    resultDoc.Body.AppendChild(panel);
                }
            }
            if (options.DetectStyleChanges)
            {
                Panel panel = resultDoc.CreateElement("P") as Panel;
                if (panel != null)
                {
                    panel.TextContent = localizator.GetString("NUMBER.OF.CHANGED.STYLES", cultureInfo) + styleChangedCount.ToString();
                    panel.Style.CSSText = "font-size:16px; color:" + options.ChangedItemStyle.FontColor.Name + ";";
                    resultDoc.Body.AppendChild(panel);
                }
            }
        }
        if (options.ExtendedSummaryPage)
        {
            // Runs over resultDoc after the summary paragraphs were appended, so their text and
            // tags are counted, but the extended paragraphs added next are not. It must come
            // before AppendExtendedStatistics, which prints the static counters.
            CountWordsAndSymbols(resultDoc);
            AppendExtendedStatistics(resultDoc, options, cultureInfo, localizator);
        }
    }

    /// <summary>
    /// Walks the container tree depth-first, and one item can add to two tallies. A non-empty
    /// StyleChanged array or the StyleChanged type adds a style change, and a Deleted or Inserted
    /// type also adds to its own tally. A STYLE item recurses into its potential sub-attributes
    /// only when it is a StyleNode2; any other STYLE item recurses into nothing. All other items
    /// recurse into ChildsList.
    /// </summary>
    private void CountChanges(IEnumerable<IComparisonContainer> list)
    {
        foreach (IComparisonContainer item in list)
        {
            if ((item.StyleChanged != null && item.StyleChanged.Length > 0) || item.Type == fdb::ChangeType.StyleChanged)
            {
                styleChangedCount++;
            }
            if (item.Type == fdb::ChangeType.Deleted)
            {
                deletedCount++;
            }
            if (item.Type == fdb::ChangeType.Inserted)
            {
                insertedCount++;
            }
            List<IComparisonContainer> potentialStyleChildNodes = new List<IComparisonContainer>(0);
            if (item.NodeName.Equals("STYLE"))
            {
                StyleNode2 styleNode = item as StyleNode2;
                if (styleNode != null)
                {
                    potentialStyleChildNodes = styleNode.GetPotentialSubAttributes();
                }
            }
            else
            {
                potentialStyleChildNodes = item.ChildsList;
            }
            if (potentialStyleChildNodes.Count > 0)
            {
                CountChanges(potentialStyleChildNodes);
            }
        }
    }

    /// <summary>
    /// Appends the extended block in a fixed order: title, comparison date and time, source path,
    /// word, symbol and tag totals, non-zero per-tag counts, target paths and version. It reads the
    /// static counters, so CountWordsAndSymbols has to run first within the same BuildSummary call.
    /// </summary>
    private static void AppendExtendedStatistics(HTMLDocument renderingHtmlDoc, fdb::CompareOptions options, CultureInfo curCulture, Localizer localizator)
    {
        HTMLParagraphElement htmlParagraphElement = renderingHtmlDoc.CreateElement("P") as HTMLParagraphElement;
        htmlParagraphElement.TextContent = localizator.GetString("EXTENDED.STATISTICS", curCulture);
        htmlParagraphElement.Style.CSSText = "font-size:16px;text-align: center;color:black";
        renderingHtmlDoc.Body.AppendChild(htmlParagraphElement);
        HTMLParagraphElement htmlParagraphElement2 = renderingHtmlDoc.CreateElement("P") as HTMLParagraphElement;
        string str1 = localizator.GetString("COMPARISON.DATE", curCulture);
        DateTime dateTime = options.diffHelper.GetComparisonDate();
        string str2 = dateTime.ToString();
        htmlParagraphElement2.TextContent = str1 + str2;
        htmlParagraphElement2.Style.CSSText = "font-size:16px; color:black";
        renderingHtmlDoc.Body.AppendChild(htmlParagraphElement2);
        HTMLParagraphElement htmlParagraphElement3 = renderingHtmlDoc.CreateElement("P") as HTMLParagraphElement;
        htmlParagraphElement3.TextContent = localizator.GetString("COMPARISON.TIME", curCulture) + options.diffHelper.GetComparisonTime();
        htmlParagraphElement3.Style.CSSText = "font-size:16px; color:black";
        renderingHtmlDoc.Body.AppendChild(htmlParagraphElement3);
        HTMLParagraphElement htmlParagraphElement4 = renderingHtmlDoc.CreateElement("P") as HTMLParagraphElement;
        htmlParagraphElement4.TextContent = localizator.GetString("SOURCE.PATH", curCulture) + options.diffHelper.GetSourcePath();
        htmlParagraphElement4.Style.CSSText = "font-size:16px; color:black";
        renderingHtmlDoc.Body.AppendChild(htmlParagraphElement4);
        HTMLParagraphElement htmlParagraphElement5 = renderingHtmlDoc.CreateElement("P") as HTMLParagraphElement;
        htmlParagraphElement5.TextContent = localizator.GetString("COUNT.OF.WORDS", curCulture) + wordsCount.ToString();
        htmlParagraphElement5.Style.CSSText = "font-size:16px; color:black";
        renderingHtmlDoc.Body.AppendChild(htmlParagraphElement5);
        HTMLParagraphElement htmlParagraphElement6 = renderingHtmlDoc.CreateElement("P") as HTMLParagraphElement;
        htmlParagraphElement6.TextContent = localizator.GetString("COUNT.OF.SYMBOLS", curCulture) + symbolsCount.ToString();
        htmlParagraphElement6.Style.CSSText = "font-size:16px; color:black";
        renderingHtmlDoc.Body.AppendChild(htmlParagraphElement6);
        HTMLParagraphElement htmlParagraphElement7 = renderingHtmlDoc.CreateElement("P") as HTMLParagraphElement;
        htmlParagraphElement7.TextContent = localizator.GetString("COUNT.OF.TAGS", curCulture) + tagsCount.ToString();
        htmlParagraphElement7.Style.CSSText = "font-size:16px; color:black";
        renderingHtmlDoc.Body.AppendChild(htmlParagraphElement7);
        foreach (KeyValuePair<string, int> tagCount in tagCounts)
        {
            if (tagCount.Value != 0)
            {
                // htmlParagraphElement2 is reused for each remaining paragraph. The date paragraph
                // was already appended, so reassigning the variable leaves that paragraph as it
                // is.
                htmlParagraphElement2 = renderingHtmlDoc.CreateElement("P") as HTMLParagraphElement;
                htmlParagraphElement2.TextContent = localizator.GetString("COUNT.OF." + tagCount.Key, curCulture) + tagCount.Value.ToString();
                htmlParagraphElement2.Style.CSSText = "font-size:16px; color:black";
                renderingHtmlDoc.Body.AppendChild(htmlParagraphElement2);
            }
        }
        // With several targets, each line is numbered from 1, for example 'TARGET.PATH (1): a' and
        // 'TARGET.PATH (2): b'. A single target gets ': ' and its path. First() needs at least one
        // target path and throws on an empty sequence.
        if (options.diffHelper.GetTargetPaths().Count > 1)
        {
            int num = 0;
            foreach (string str3 in options.diffHelper.GetTargetPaths())
            {
                htmlParagraphElement2 = renderingHtmlDoc.CreateElement("P") as HTMLParagraphElement;
                htmlParagraphElement2.TextContent = localizator.GetString("TARGET.PATH", curCulture) + string.Format(" ({0}): ", ++num) + str3;
                htmlParagraphElement2.Style.CSSText = "font-size:16px; color:black";
                renderingHtmlDoc.Body.AppendChild(htmlParagraphElement2);
            }
        }
        else
        {
            htmlParagraphElement2 = renderingHtmlDoc.CreateElement("P") as HTMLParagraphElement;
            htmlParagraphElement2.TextContent = localizator.GetString("TARGET.PATH", curCulture) + ": " + options.diffHelper.GetTargetPaths().First();
            htmlParagraphElement2.Style.CSSText = "font-size:16px; color:black";
            renderingHtmlDoc.Body.AppendChild(htmlParagraphElement2);
        }
        htmlParagraphElement2 = renderingHtmlDoc.CreateElement("P") as HTMLParagraphElement;
        htmlParagraphElement2.TextContent = localizator.GetString("COMPARISON.VERSION", curCulture) + options.diffHelper.GetVersion();
        htmlParagraphElement2.Style.CSSText = "font-size:16px; color:black";
        renderingHtmlDoc.Body.AppendChild(htmlParagraphElement2);
    }

    /// <summary>
    /// Counts over each top-level child of the document. CountTags tallies tags in the whole
    /// subtree, words come from the text rebuilt by SeparateChildTexts, and symbols are the raw
    /// TextContent length including whitespace. As a result, the padding spaces added for word
    /// splitting never count as symbols.
    /// </summary>
    private void CountWordsAndSymbols(HTMLDocument resultDoc)
    {
        foreach (Element child in resultDoc.Children)
        {
            Element element = child;
            CountTags(element);
            // Padding splits glued child texts. For example, the parent text 'HelloWorld' with
            // children 'Hello' and 'World' becomes ' Hello  World ', which splits into 2 words
            // instead of 1.
            string[] strArray = SeparateChildTexts(element.Children, element, element.TextContent).Split(separators);
            for (int index = 0; index < strArray.Length; ++index)
            {
                if (strArray[index].Length > 0)
                    ++wordsCount;
            }
            symbolsCount += element.TextContent.Length;
        }
    }

    /// <summary>
    /// Recursively tallies every descendant of node, but not node itself. Elements whose class is
    /// exactly 'comparisonWrappedSpan' are not tallied, but the walk still descends into them.
    /// </summary>
    private void CountTags(Element node)
    {
        foreach (Element child in node.Children)
        {
            Element element = child;
            if (tagCounts.ContainsKey(element.NodeName) && element.ClassName != "comparisonWrappedSpan")
            {
                Dictionary<string, int> dictionary = tagCounts;
                string nodeName = element.NodeName;
                dictionary[nodeName] = dictionary[nodeName] + 1;
            }
            else if (((IEnumerable<string>)tableTags).Contains<string>(element.NodeName) && element.ClassName != "comparisonWrappedSpan")
                tagCounts["TABLE"]++;
            else if (((IEnumerable<string>)headerTags).Contains<string>(element.NodeName) && element.ClassName != "comparisonWrappedSpan")
                tagCounts["H"]++;
            CountTags(element);
        }
    }

    /// <summary>
    /// Rewrites the parent's text so that each child's text is surrounded by spaces. It recurses
    /// first into children that have their own children and adds one to tagsCount for every element
    /// visited.
    /// </summary>
    private string SeparateChildTexts(
      HTMLCollection list,
      Element parentNode,
      string stringBuilder)
    {
        int searchFrom = 0;
        foreach (Element element in list)
        {
            Element current = element;
            ++tagsCount;
            string str = "";
            if (current.Children.Length > 0)
            {
                str = " " + SeparateChildTexts(current.Children, current, current.TextContent) + " ";
            }
            else
            {
                str = " " + current.TextContent + " ";
            }
            // Empty child text is skipped because an empty search string matches at any position.
            if (current.TextContent.Length > 0)
            {
                // Replaces only the next occurrence of the child text in the parent, after the
                // previous child's span.
                int pos = stringBuilder.IndexOf(current.TextContent, searchFrom, StringComparison.Ordinal);
                // A child text not found after searchFrom leaves the string unchanged for that
                // child.
                if (pos >= 0)
                {
                    stringBuilder = stringBuilder.Remove(pos, current.TextContent.Length).Insert(pos, str);
                    // Moving searchFrom past the inserted text stops a later child with the same
                    // text from matching what was already replaced. For example, 'aa' with two
                    // children 'a' becomes ' a a' with searchFrom 3, then ' a  a '.
                    searchFrom = pos + str.Length;
                }
            }
        }
        return stringBuilder;
    }
}
