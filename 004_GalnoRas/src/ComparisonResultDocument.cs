using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using Aspose.Html;
using Aspose.Html.Converters;
using System.Linq;
using GalnoRas.Comparison;
using GalnoRas.Comparison.Options;
using GalnoRas.Comparison.Result;

/// <summary>
/// Html Result.
/// </summary>
internal sealed class ComparisonResultDocument : ComparisonResultBase
{
    /// <summary>
    /// The compare options
    /// </summary>
    private readonly CompareOptions compareOptions;

    /// <summary>
    /// The apply change options
    /// </summary>
    private ApplyChangeOptions applyChangeOptions;
    /// <summary>
    /// marker
    /// </summary>
    private string resultText;

    /// <summary>
    /// The compared items
    /// </summary>
    private List<IChangeInfo> comparedItems;



    /// <summary>
    /// Initializes a new instance of the <see cref="ComparisonResultDocument" /> class.
    /// </summary>
    /// <param name="compareOptions">Compare options</param>
    /// <param name="comparedItems">The List of Compared items</param>
    internal ComparisonResultDocument(CompareOptions compareOptions, List<IChangeInfo> comparedItems)
    {
        // Items are stored before the text is rendered, because rendering reads them back through
        // GetItems. The text rendered here is what GetStream and GetResultText return until
        // UpdateChanges or SaveDocument replaces it.
        this.SetItems(comparedItems); //preparing and refinement collection
        this.compareOptions = compareOptions;
        LoggerHub.LogTrace("Start converting to document.");

        //call external changer
        this.resultText = ChangeReportBuilder2.RenderText(this.GetItems(), compareOptions);

        LoggerHub.LogTrace("End converting to document.");
    }


    /// <summary>
    /// Get items.
    /// </summary>
    /// <returns></returns>
    private List<IChangeInfo> GetItems() {
        return this.comparedItems;
    }

    /// <summary>
    /// Set items.
    /// </summary>
    /// <returns></returns>
    private void SetItems(List<IChangeInfo> b) {
        this.comparedItems = b;
    }

    /// <summary>
    /// Save html document to stream.
    /// </summary>
    /// <param name="stream">Output stream</param>
    /// <param name="sourceDoc">Source document</param>
    /// <param name="targetDoc">Target document</param>
    public override void SaveDocument(Stream stream, Document sourceDoc, Document targetDoc, SaveOptions saveOptions)
    {
        // A FileStream whose name ends in .pdf gets a PDF written to its path. Any other
        // FileStream gets an .html report beside it and then the plain text. Other streams get
        // only the plain text.
        if (stream != null) {//check if we need to convert to pdf
            //change html and save it to temp dir
            List<IChangeInfo> items = this.GetItems();

            //test if we need to flat-list changes
            if (this.applyChangeOptions != null) {
                // The stored items are cloned so that nulling entries for this save leaves them
                // intact for later calls. A change's Tag holds the index of its item, set in
                // GetChanges. Only changes still at ComparisonAction.None drop their item from
                // this copy.
                items = this.CloneItems(); //clone items-list
                ChangeInfo[] changesArray = FilterRequestedChanges(this.applyChangeOptions.Changes);
                for (int i = 0; i < items.Count; i++) {
                    if (items[i] != null) {//some items may be null, we will skip it later
                        foreach (ChangeInfo changeInfo in changesArray) {
                            if (changeInfo.ComparisonAction == ComparisonAction.None) {
                                if (Convert.ToUInt32(changeInfo.GetTag()) == i) {
                                    items[i] = null; //pass through
                                }
                            }
                        }
                    }
                }
            }

            // The caller's GenerateSummaryPage value is kept and restored after rendering, because
            // the HTML is rendered with the summary page forced on and GetSummaryHtml looks for
            // it.
            bool forPdf = compareOptions.GenerateSummaryPage;
            compareOptions.GenerateSummaryPage = true; //SAVE in this mode ONLY!
            HTMLDocument htmlDoc = ChangeReportBuilder2.RenderHtml(items, compareOptions);
            TypeKeyProbe.Verify(htmlDoc, global::GalnoRas.Comparison.License.IsTrialLicense || global::GalnoRas.Comparison.License.IsLicenseExpired);
            compareOptions.GenerateSummaryPage = forPdf;

            //if file name ends with .pdf we need to convert with pdf converter from saved HTML file
            if (stream is FileStream fs) {

                //clear html tags inside deleted spans and replace markers
                string html = htmlDoc.DocumentElement.InnerHTML;

                // The summary is taken before the rewrite because StripSpanMarkers keeps only span
                // elements and would drop it. It is appended again afterwards.
                string summaryHtml = GetSummaryHtml(htmlDoc);

                // Order matters. Numeric markers are cut from the spans first, then the colored
                // spans become ins and del tags, and only then can ColorizeMarkers find bare ins
                // and del tags to style.
                html = StripSpanMarkers(html);
                html = ReplaceSpansWithMarkers(html);
                html = ColorizeMarkers(html);

                html += summaryHtml;

                //save html with added styles
                string filename = fs.Name;
                // The report saved here is the rendered document, not the rewritten string; for
                // "out.pdf" it lands at "out.html".
                string tmpReportFile = ChangeExtension(filename, ".html");
                if (!string.Equals(tmpReportFile, filename, StringComparison.OrdinalIgnoreCase)) {
                    htmlDoc.Save(tmpReportFile);
                }
                htmlDoc.Dispose();

                // The stream is closed before converting because the converter writes the PDF to
                // the same path itself. Returning skips the text write below.
                if (filename.EndsWith(".pdf", StringComparison.OrdinalIgnoreCase)) {
                    //close html file
                    fs.Close();

                    //convert html to pdf
                    ConvertHtmlToPdf(filename, html);
                    return;
                }
            }
            else {
                htmlDoc.Dispose();
            }
        }

        //if converting from stream
        //save html with ADDED STYLES to stream
        //add external markers
        StreamWriter writer = new StreamWriter(stream);
        // Decisions from UpdateChanges are applied to a clone and the text is rendered again from
        // it, so resultText matches what is written.
        List<IChangeInfo> comparisonItems = this.GetItems();
        if (this.applyChangeOptions != null) {
            comparisonItems = this.GetUpdatedItems(this.applyChangeOptions);
        }
        this.resultText = ChangeReportBuilder2.RenderText(comparisonItems, this.compareOptions);

        writer.Write(this.resultText);
        if (stream != null) {
            writer.Flush();
        }
        // Rewound so the caller can read the result from the start.
        stream.Seek(0, SeekOrigin.Begin);
        // Closing the writer also closes the stream, so this is done only for file streams; other
        // streams stay open for the caller.
        if (stream is FileStream)
            writer.Close();
    }


    /// <summary>
    /// Gets the updated html.
    /// </summary>
    /// <param name="htmlDoc">The HTML document.</param>
    /// <returns></returns>
    private static string GetSummaryHtml(HTMLDocument htmlDoc)
    {
        // Without Singleline the dot does not cross line breaks, so the summary heading and the
        // closing body tag must be on one line. When several match, the last one is used; with no
        // match the summary is empty.
        string regex = "(<p style=\"font-size: 25px; text-align: center; color: black;\">Summary page</p>.*)</body>";

        MatchCollection matches = Regex.Matches(htmlDoc.DocumentElement.InnerHTML, regex);
        if (matches.Count > 0) {
            return matches[matches.Count - 1].Groups[1].Value;
        }

        return string.Empty;
    }

    /// <summary>
    ///  clear html tags inside deleted spans and replace markers.
    /// </summary>
    /// <param name="html">The HTML.</param>
    /// <returns>new preprocesed html</returns>
    private static string StripSpanMarkers(string html)
    {
        // Only span elements survive and text between them is dropped. Inside each span a digit
        // run followed by " + ", " - " or a space is removed, e.g. "<span>12 + word</span>"
        // becomes "<span>word</span>".
        string regex = @"<span.*?>(.*?)<\/span>";
        RegexOptions options = RegexOptions.Multiline | RegexOptions.Singleline;
        string regExpr = @"(\d+ \+ )|(\d+ \- )|(\d+ )";
        StringBuilder stringBuilder = new StringBuilder();
        foreach (Match match in Regex.Matches(html, regex, options)) {
            Regex regEx = new Regex(regExpr, options);
            stringBuilder.Append(regEx.Replace(match.Value, ""));
        }

        return stringBuilder.ToString();
    }

    /// <summary>
    ///  clear html tags inside deleted spans and replace markers.
    /// </summary>
    /// <param name="html">The HTML.</param>
    /// <returns>new preprocesed html</returns>
    private static string ReplaceSpansWithMarkers(string html)
    {
        // Red-background spans become del with the text in square brackets, and blue-background
        // spans become ins with the text in braces, e.g. a red span around "old" gives
        // "<del>[old]</del>". The style strings must match the markup character for character, or
        // spans pass through unchanged.
        string replace = "(<span style=\"white-space: pre; background-color: red;\">)(.+?)(</span>)";
        string removal = "(<span style=\"white-space: pre; background-color: blue; color: white;\">)(.+?)(</span>)";
        string replacement = @"<ins>{$2}</ins>";
        string removalWith = @"<del>[$2]</del>";
        RegexOptions options = RegexOptions.Multiline | RegexOptions.Singleline;
        Regex regex = new Regex(replace, options);
        html = regex.Replace(html, removalWith);
        Regex removalRegex = new Regex(removal, options);
        string result = removalRegex.Replace(html, replacement);
        return result;
    }


    /// <summary>
    ///  replace markers by external intenal text mark
    /// </summary>
    /// <param name="html">The HTML.</param>
    /// <returns>updated html</returns>
    private string ColorizeMarkers(string html)
    {
        // Only bare ins and del tags are matched; tags that already carry attributes are left
        // alone.
        string addedColor = compareOptions.InsertedItemStyle.FontColor.Name;
        string removedColor = compareOptions.DeletedItemStyle.FontColor.Name;
        html = Regex.Replace(html, @"(\<ins\>)", "<ins style=\"color:" + addedColor + ";\">", RegexOptions.Multiline);
        html = Regex.Replace(html, @"(\<del\>)", "<del style=\"color:" + removedColor + ";\">", RegexOptions.Multiline);
        return html;
    }

    ///<summary>
    /// Converting method html to PDF in file based on given output file name and HTML content
    ///</summary>
    private static void ConvertHtmlToPdf(string outputFileName, string html)
    {
        //create html document
        HTMLDocument htmlDoc = new HTMLDocument(html, ".");

        //convert list of html documents and one summary document to pdf format base on save settings and saving in pdf document
        TypeKeyProbe.Verify(htmlDoc, global::GalnoRas.Comparison.License.IsTrialLicense || global::GalnoRas.Comparison.License.IsLicenseExpired);

        // The document is built from the rewritten string with "." as its base, so relative
        // references resolve against the current directory.
        Aspose.Html.Saving.PdfSaveOptions pdfSaveOptions = new Aspose.Html.Saving.PdfSaveOptions();

        string destFilePath = outputFileName;
        Converter.ConvertHTML(htmlDoc, pdfSaveOptions, destFilePath);
        htmlDoc.Dispose();
    }

    /// <summary>
    /// Add extension to a file name.
    /// </summary>
    /// <param name="filename">Input file name</param>
    /// <param name="extension">Extension</param>
    /// <returns>File name with extension</returns>
    private static string ChangeExtension(string filename, string extension)
    {
        // The last dot in the whole string is used, so "out.pdf" gives "out.html". A name without
        // a dot gets the extension appended, as "report" gives "report.html".
        int dotPos = filename.LastIndexOf('.');
        if (dotPos < 0) {
            return filename + extension;
        }
        return filename.Substring(0, dotPos) + extension;
    }

    /// <summary>
    /// Gets the stream.
    /// </summary>
    /// <returns>memory stream with saved data</returns>
    public override Stream GetStream()
    {
        // Each call returns a new, rewound stream. The writer is not disposed, since that would
        // close the stream before the caller reads it.
        MemoryStream stream = new MemoryStream();
        StreamWriter writer = new StreamWriter(stream);
        writer.Write(this.resultText);
        writer.Flush();
        stream.Seek(0, SeekOrigin.Begin);
        return stream;
    }

    /// <summary>
    /// Get changes in document.
    /// </summary>
    /// <param name="getChangeOptions">Options</param>
    /// <returns>Array of comparing results</returns>
    public override ChangeInfo[] GetChanges(GetChangeOptions getChangeOptions)
    {
        ChangeInfo changeInfo;
        IChangeInfo comparedItem;
        List<ChangeInfo> changes = new List<ChangeInfo>();
        List<ChangeInfo> changeInfosOfSameList = new List<ChangeInfo>();
        // Id counts only the changes reported here, so it depends on the filter. The Tag keeps the
        // item's index in the full list for GetUpdatedItems and SaveDocument.
        int id = 0;
        string currentTextDeletedWords = null, currentTextInsertedWords = null;

        //loop to get all changes which document contains
        for (int i = 0; i < this.GetItems().Count; i++) {
            if (this.GetItems()[i] != null) {
                comparedItem = this.GetItems()[i];
                changeInfo = null;

                //highlight changes in document
                if (comparedItem.Kind().Equals(ChangeType.Inserted) && compareOptions.ShowInsertedContent || comparedItem.Kind().Equals(ChangeType.Deleted) && compareOptions.ShowDeletedContent) {
                    // Only inserted or deleted items whose kind the options show become changes.
                    // Every non-null item still feeds the accumulated text below.
                    if (MatchesFilter(getChangeOptions, comparedItem)) {
                        changeInfo = new ChangeInfo();
                        changeInfo.Text = comparedItem.Author();
                        changeInfo.ComponentType = comparedItem.Text();
                        changeInfo.SetType(comparedItem.Kind());
                        changeInfo.ComparisonAction = ComparisonAction.None;
                        changeInfo.PageInfo = new PageInfo(1, 0, 0);
                        changeInfo.StyleChanges = new StyleChangeInfo[0];

                        changeInfo.Id = id++;

                        //id key and html id set different because need to support saving out source documents and changes from one document;
                        changeInfo.SetTag(i.ToString());
                    }
                }

                // form list with results
                CollectChangeText(comparedItem, changeInfo, changes, changeInfosOfSameList, ref currentTextDeletedWords, ref currentTextInsertedWords);
                // Text changes are recorded after their own text has been accumulated and receive
                // the line's text at the next flush. ComparisonParagraph2 changes are added inside
                // CollectChangeText instead.
                if (changeInfo != null && comparedItem is TextChangeNode) {//only text item is candidate to change info
                                                                 //add into work list too
                    changes.Add(changeInfo); //generic list
                    changeInfosOfSameList.Add(changeInfo); //temp list related to items of the same type
                }
            }
        }

        //fill data in all changes
        if (changeInfosOfSameList.Count > 0) {
            // Flushes the changes on a last line that had no line break after it.
            FlushAccumulatedText(changeInfosOfSameList, ref currentTextDeletedWords, ref currentTextInsertedWords);
        }

        return changes.ToArray();
    } // END GET CHANGES

    /// <summary>
    /// Test if item is listed in Options.
    /// </summary>
    /// <param name="options">User's options</param>
    /// <param name="item">Item to test</param>
    /// <returns>True if item hit Options</returns>
    private static bool MatchesFilter(GetChangeOptions options, IChangeInfo item)
    {
        // ChangeType.None means no filter.
        if (options.Filter == ChangeType.None) {//any
            return true;
        }

        if (options.Filter == item.Kind()) {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Update changes in document and save it to Result
    /// </summary>
    /// <param name="saveOptions">SaveOptions</param>
    /// <param name="applyChangeOptions">The applyChangeOptions data of the changes to update the document.</param>
    public override void UpdateChanges(SaveOptions saveOptions, ApplyChangeOptions applyChangeOptions)
    {
        // The options are kept so that a later SaveDocument applies the same decisions.
        this.applyChangeOptions = applyChangeOptions;

        //preparing
        List<IChangeInfo> flatComparingItems = this.GetUpdatedItems(this.applyChangeOptions);

        //update marker
        this.resultText = ChangeReportBuilder2.RenderText(flatComparingItems, this.compareOptions);
    }

    /// <summary>
    /// Clone and flat list of comparing items
    /// </summary>
    /// <returns>Cloned items</returns>
    private List<IChangeInfo> CloneItems()
    {
        // Each item is cloned so that SetKind and nulling on the copy leave the stored list
        // unchanged.
        List<IChangeInfo> items = new List<IChangeInfo>();
        foreach (IChangeInfo item in this.GetItems()) {
            items.Add(item.Clone() as IChangeInfo);
        }
        return items;
    }


    /// <summary>
    /// Update all changes with new changes.
    /// </summary>
    /// <param name="applyChangeOptions">All changes in document</param>
    /// <returns>List of updated comparing items.</returns>
    private List<IChangeInfo> GetUpdatedItems(ApplyChangeOptions applyChangeOptions)
    {
        //init items
        List<IChangeInfo> items = this.CloneItems();
        LoggerHub.LogTrace("Start updating changes.");

        //loop to modify changes item by item
        ChangeInfo changeInfo; IChangeInfo p; int index;
        // A change's Tag is the index of its item, so it indexes the clone directly. This needs
        // the clone to have the same length and order as the list GetChanges ran over.
        ChangeInfo[] changesArray = this.FilterRequestedChanges(applyChangeOptions.Changes);
        for (int i = 0; i < changesArray.Length; i++) {
            changeInfo = changesArray[i];
            index = Convert.ToInt32(changeInfo.GetTag());
            p = items[index];

            //check whether change item type is inserted or deleted and select the respective item (old or new)
            if (p.Kind().Equals(ChangeType.Inserted)) {
                // Accepting an insertion keeps its text as unchanged and rejecting it removes it;
                // for deletions the reverse holds. A change left at None keeps its item as it was.
                if (changeInfo.ComparisonAction.ToString().Equals("Accept")) {
                    items[index].SetKind(ChangeType.NotModified);
                }
                else if (changeInfo.ComparisonAction.ToString().Equals("Reject")) {
                    items[index] = null;
                }
            }
            else if (p.Kind().Equals(ChangeType.Deleted)) {
                if (changeInfo.ComparisonAction.ToString().Equals("Accept")) {
                    items[index] = null;
                }
                else if (changeInfo.ComparisonAction.ToString().Equals("Reject")) {
                    items[index].SetKind(ChangeType.NotModified);
                }
            }
        }

        LoggerHub.LogTrace("End updating changes.");
        return items;
    }

    /// <summary>
    /// Update and filter changes based on input changes.
    /// Some changes may rejected or approved after user got them and filed into applyChangeOptions
    ///</summary>
    private ChangeInfo[] FilterRequestedChanges(ChangeInfo[] changes)
    {
        // Changes are recomputed with default options and matched by Id, so an Id lines up only
        // with one numbered the same way. The caller's action is copied onto the fresh change,
        // which carries the Tag. The first match wins, the result keeps GetChanges order, and
        // input Ids with no match are ignored.
        List<ChangeInfo> resultChanges = new List<ChangeInfo>();
        foreach (ChangeInfo realChangeInfo in this.GetChanges(new GetChangeOptions())) {
            foreach (ChangeInfo changeInfo in changes) {
                if (changeInfo.Id.Equals(realChangeInfo.Id)) {
                    realChangeInfo.ComparisonAction = changeInfo.ComparisonAction;
                    resultChanges.Add(realChangeInfo);
                    break;
                }
            }
        }

        return resultChanges.ToArray();
    }

    /// <summary>
    /// Prepare comparing items for output.
    /// </summary>
    /// <param name="item">The item.</param>
    /// <param name="currentChangeInfo">The current change information.</param>
    /// <param name="changes">The changes.</param>
    /// <param name="changeInfosOfSameList">The change information of same list.</param>
    /// <param name="currentTextDeletedWords">The current text deleted words.</param>
    /// <param name="currentTextInsertedWords">The current text inserted words.</param>
    private static void CollectChangeText(IChangeInfo item, ChangeInfo currentChangeInfo, List<ChangeInfo> changes, List<ChangeInfo> changeInfosOfSameList, ref string currentTextDeletedWords, ref string currentTextInsertedWords)
    {
        //accumulate document text and collect changes
        if (item is TextChangeNode) {
            // Unchanged text goes to both sides, so each side builds the whole line as it reads
            // before or after. A null string concatenates as empty.
            if (item.Kind() == ChangeType.Inserted) {
                currentTextInsertedWords = currentTextInsertedWords + item.Author();
            }
            else if (item.Kind() == ChangeType.Deleted) {
                currentTextDeletedWords = currentTextDeletedWords + item.Author();
            }
            else if (item.Kind() == ChangeType.NotModified) {
                currentTextInsertedWords = currentTextInsertedWords + item.Author();
                currentTextDeletedWords = currentTextDeletedWords + item.Author();
            }

            // An unchanged item containing a line break ends the line, and its text is added
            // before the flush. Example: "The ", deleted "cat", inserted "dog", " ran\r\n" give
            // both changes SourceText "The cat ran\r\n" and TargetText "The dog ran\r\n".
            if (item.Author().Contains("\r\n") && item.Kind() == ChangeType.NotModified) {
                //fill all changes with accumulated texts
                FlushAccumulatedText(changeInfosOfSameList, ref currentTextDeletedWords, ref currentTextInsertedWords);
            }
        }

        // Pending text changes are flushed first so they do not take this item's text. This item's
        // change gets its text on its own side and is added to the list here.
        if (item is ComparisonParagraph2) {//table; assume no "mixed" changes in one table
            //fill all changes with accumulated texts
            if (changeInfosOfSameList.Count > 0) {
                FlushAccumulatedText(changeInfosOfSameList, ref currentTextDeletedWords, ref currentTextInsertedWords);
            }

            if (currentChangeInfo != null && item.Kind() != ChangeType.NotModified) {
                if (item.Kind() == ChangeType.Inserted) {
                    currentChangeInfo.TargetText += item.Author();
                }
                else if (item.Kind() == ChangeType.Deleted) {
                    currentChangeInfo.SourceText += item.Author();
                }

                //get changes
                changes.Add(currentChangeInfo);
            }
        }
    }

    /// <summary>
    /// Fill all changes with accumulated texts and clear temp array of changeInfos.
    /// </summary>
    /// <param name="changeInfosOfSameList">Temp list of changes to update</param>
    /// <param name="deleted">deleted text</param>
    /// <param name="inserted">inserted text</param>
    private static void FlushAccumulatedText(List<ChangeInfo> changeInfosOfSameList, ref string deleted, ref string inserted)
    {
        // Every change in the group gets the same whole before and after text. The group and both
        // texts are reset so the next line starts empty.
        foreach (ChangeInfo changeInfo in changeInfosOfSameList) {
            //get modified text
            changeInfo.TargetText = inserted;
            //get original text
            changeInfo.SourceText = deleted;
        }
        changeInfosOfSameList.Clear();
        //clear accumulate texts
        deleted = null; inserted = null;
    }

    /// <summary>
    /// Return html code
    /// </summary>
    /// <returns>Html code</returns>
    public string GetResultText()
    {
        // Never returns null.
        if (this.resultText != null) {
            return this.resultText;
        }
        return string.Empty;
    }

}
